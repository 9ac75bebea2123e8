/*
 * Groups links into a bundle that also holds its sibling bundles. On construction it settles one
 * expanded flag for the whole bundle and can move an agent link to the front. It then writes that
 * flag onto every link.
 */
using System.Collections.Generic;
using System;

namespace ZalmeNia
{
    public class BundleLinks
    {
        private IList<BundleLinks> siblings;

        private IList<Link> links;

        internal BundleLinks(IList<Link> links, IList<BundleLinks> siblings)
        {
            this.links = links;
            this.siblings = siblings;

            // The global style is the starting point. The first link with its own value overrides
            // it, and if neither gives one the bundle defaults to expanded.
            object bundleExpanded = Styles.GetStyle("link.bundle.expanded");
            foreach (Link link in links)
            {
                object styleValue = link.GetStyle("link.bundle.expanded", false);
                if (styleValue != null)
                {
                    bundleExpanded = styleValue;
                    break;
                }
            }
            if (bundleExpanded == null)
            {
                bundleExpanded = true;
            }

            // The list passed in is reordered in place so that index 0 holds the agent, and the
            // caller sees this change. Reading links[0] expects at least one link.
            if (Defaults.LINK_BUNDLE_AGENT_FUNCTION != null)
            {
                Link defaultAgent = Defaults.LINK_BUNDLE_AGENT_FUNCTION(links);
                if (defaultAgent == null)
                {
                    defaultAgent = links[0];
                }
                else
                {
                    if (defaultAgent != links[0])
                    {
                        links.Remove(defaultAgent);
                        links.Insert(0, defaultAgent);
                    }
                }
            }

            // Every link gets the same value, so the bundle expands or collapses as one.
            foreach (Link link in links)
            {
                link.SetStyle("link.bundle.expanded", bundleExpanded);
            }
        }

        public IList<Link> Links
        {
            get
            {
                return links;
            }
        }

        public IList<BundleLinks> Siblings
        {
            get
            {
                return siblings;
            }
        }

        public void ForEachSiblingLink(Action<Link> callbackFunction)
        {
            if (callbackFunction == null)
            {
                throw new ArgumentNullException("callbackFunction");
            }

            // Visits bundles in sibling-list order and each bundle's links in their own order.
            foreach (BundleLinks bundleLink in siblings)
            {
                foreach (Link link in bundleLink.links)
                {
                    callbackFunction(link);
                }
            }
        }
    }
}
