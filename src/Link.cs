using System;
using System.Xml;
using ZalmeNia.Core;

namespace ZalmeNia
{
    /// <summary>
    /// A link from one node to another. It is drawn between its agents: the nodes themselves, or
    /// the collapsed group or subnetwork shown in place of a hidden end. Links between the same two
    /// agents form bundles (<see cref="ZalmeNia.BundleLinks"/>).
    /// </summary>
    public class Link : Element
    {
        private Node fromNode;
        private Node toNode;
        private Node fromAgent;
        private Node toAgent;
        private BundleLinks bundleLinks;

        public Link() : this(null)
        {
        }

        public Link(object id) : this(id, null, null)
        {
        }

        public Link(Node fromNode, Node toNode) : this(null, fromNode, toNode)
        {
        }

        public Link(object id, Node fromNode, Node toNode) : base(id)
        {
            Icon = Defaults.ICON_LINK;
            FromNode = fromNode;
            ToNode = toNode;
        }

        public override Type ElementUIClass
        {
            get { return typeof(ZalmeNia.Network.UI.LinkUI); }
        }

        public Node FromNode
        {
            get
            {
                return fromNode;
            }
            set
            {
                if (fromNode == value)
                {
                    return;
                }
                Node oldValue = fromNode;
                // A looped link stays in the links of its node through its other end.
                if (oldValue != null && oldValue != toNode)
                {
                    oldValue.RemoveLink(this);
                }
                fromNode = value;
                if (value != null)
                {
                    value.AddLink(this);
                }
                DispatchPropertyChangeEvent("FromNode", oldValue, value);
                CheckLinkAgent();
            }
        }

        public Node ToNode
        {
            get
            {
                return toNode;
            }
            set
            {
                if (toNode == value)
                {
                    return;
                }
                Node oldValue = toNode;
                if (oldValue != null && oldValue != fromNode)
                {
                    oldValue.RemoveLink(this);
                }
                toNode = value;
                if (value != null)
                {
                    value.AddLink(this);
                }
                DispatchPropertyChangeEvent("ToNode", oldValue, value);
                CheckLinkAgent();
            }
        }

        /// <summary>The node the link is drawn from.</summary>
        public Node FromAgent
        {
            get { return fromAgent; }
        }

        /// <summary>The node the link is drawn to.</summary>
        public Node ToAgent
        {
            get { return toAgent; }
        }

        public bool IsLooped()
        {
            return fromNode != null && fromNode == toNode;
        }

        /// <summary>
        /// Finds the agents again. When they change, the link moves to the agent links of the new
        /// agents, and the bundles between the old agents and between the new ones are made again.
        /// </summary>
        internal void CheckLinkAgent()
        {
            Node newFromAgent = NodeHelper.GetFromAgent(this);
            Node newToAgent = NodeHelper.GetToAgent(this);
            Node oldFromAgent = fromAgent;
            Node oldToAgent = toAgent;
            if (newFromAgent == oldFromAgent && newToAgent == oldToAgent)
            {
                return;
            }
            fromAgent = newFromAgent;
            toAgent = newToAgent;
            if (oldFromAgent != null && oldFromAgent != newFromAgent && oldFromAgent != newToAgent)
            {
                oldFromAgent.RemoveAgentLink(this);
            }
            if (oldToAgent != null && oldToAgent != newFromAgent && oldToAgent != newToAgent)
            {
                oldToAgent.RemoveAgentLink(this);
            }
            if (newFromAgent != null)
            {
                newFromAgent.AddAgentLink(this);
            }
            if (newToAgent != null)
            {
                newToAgent.AddAgentLink(this);
            }
            BundleLinks = null;
            NodeHelper.UpdateBundleLinks(oldFromAgent, oldToAgent);
            NodeHelper.UpdateBundleLinks(newFromAgent, newToAgent);
            if (newFromAgent != oldFromAgent)
            {
                DispatchPropertyChangeEvent("FromAgent", oldFromAgent, newFromAgent);
            }
            if (newToAgent != oldToAgent)
            {
                DispatchPropertyChangeEvent("ToAgent", oldToAgent, newToAgent);
            }
        }

        /// <summary>The bundle of the link, or null when it is bundled with no other link.</summary>
        public BundleLinks BundleLinks
        {
            get
            {
                return bundleLinks;
            }
            internal set
            {
                if (bundleLinks == value)
                {
                    return;
                }
                BundleLinks oldValue = bundleLinks;
                bundleLinks = value;
                DispatchPropertyChangeEvent("BundleLinks", oldValue, value);
            }
        }

        /// <summary>
        /// Whether the link stands for its collapsed bundle: the first link of a bundle whose
        /// "link.bundle.expanded" is false.
        /// </summary>
        public bool IsBundleAgent()
        {
            return bundleLinks != null && bundleLinks.Links[0] == this && !GetStyle<bool>("link.bundle.expanded");
        }

        /// <summary>
        /// Expands the bundle of the link when collapsed, collapses it when expanded. Returns
        /// false when the link has no bundle.
        /// </summary>
        public bool ReverseBundleExpanded()
        {
            if (bundleLinks == null)
            {
                return false;
            }
            bool expanded = !GetStyle<bool>("link.bundle.expanded");
            foreach (Link link in bundleLinks.Links)
            {
                link.SetStyle("link.bundle.expanded", expanded);
            }
            return true;
        }

        /// <summary>
        /// Makes the bundles between the agents of the link again, after the bundle styles of
        /// links have changed.
        /// </summary>
        public void ResetBundleLinks()
        {
            NodeHelper.UpdateBundleLinks(fromAgent, toAgent);
        }

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            base.SerializeXML(serializer, writer, newInstance);
            SerializeProperty(serializer, writer, "FromNode", newInstance);
            SerializeProperty(serializer, writer, "ToNode", newInstance);
        }
    }
}
