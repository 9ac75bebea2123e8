/*
 * Static helpers over the node tree. They test a node's "content.type" style, and they reduce a
 * selection to its top nodes before translating it. They split the links between two nodes into
 * bundles by their "link.bundle.id" style. They also find which node a link should attach to when
 * its ends sit in collapsed groups or in another subnetwork. GetFromAgent and GetToAgent pass each
 * end through GetVisibleNode and then GetAgentNode, which compares subnetworks through
 * GetSubNetwork. UpdateBundleLinks takes its candidates from GetBundleEnabledLinks and writes the
 * resulting BundleLinks back onto every link.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
    internal sealed class NodeHelper
    {
        /// <summary>
        /// The two combined values "default.vector" and "vector.default" also satisfy
        /// IsDefaultContent, so one node can count as both vector and default content.
        /// </summary>
        internal static bool IsVectorContent(Node node)
        {
            string contentType = node.GetStyle<string>("content.type");
            return ("vector" == contentType || "default.vector" == contentType || "vector.default" == contentType);
        }

        internal static bool IsDefaultContent(Node node)
        {
            string contentType = node.GetStyle<string>("content.type");
            return ("default" == contentType || "default.vector" == contentType || "vector.default" == contentType);
        }

        /// <summary>
        /// Child nodes are searched before the node itself, and the search returns on the first
        /// hit; children that are not Nodes are skipped.
        /// </summary>
        internal static bool HasAgentLinksInTree(Node node)
        {
            foreach (IData child in node.Children)
            {
                if (child is Node && HasAgentLinksInTree((Node)child))
                {
                    return true;
                }
            }
            return node.HasAgentLinks();
        }

        internal static void TranslateNodes<T>(IList<T> datas, double dx, double dy, Predicate<T> predicate) where T : IData
        {
            // Only nodes kept by GetTopNodes are translated, so a member of a listed group or a
            // follower of a listed host is not moved directly; whether it moves with its container
            // is left to that node's Translate.
            IList<T> elements = GetTopNodes<T>(datas, predicate);
            foreach (T element in elements)
            {
                Node node = element as Node;
                if (node != null)
                {
                    node.Translate(dx, dy);
                }
            }
        }

        /// <summary>
        /// Builds the result incrementally. Each matching Node is compared with every node already
        /// kept: kept nodes that it covers are removed, and the candidate is rejected if a kept
        /// node covers it. For example, [child C of group G, G] first keeps C, then adding G
        /// removes C; the order [G, C] rejects C. Either way the result is [G].
        /// </summary>
        internal static IList<T> GetTopNodes<T>(IList<T> datas, Predicate<T> predicate) where T : IData
        {
            List<T> result = new List<T>();
            foreach (T data in datas)
            {
                if (data is Node && (predicate == null || predicate(data)))
                {
                    bool flag = true;
                    // The snapshot lets kept nodes be removed from result inside the loop without
                    // breaking the enumeration.
                    IList<T> followers = result.ToArray();
                    foreach (T follower in followers)
                    {
                        // Only the first matching branch applies to each kept node. Once flag is
                        // false, the branches that could reject the candidate are skipped, but the
                        // branches that remove covered nodes still run.
                        if (flag && follower is Follower && data is Follower && (data as Follower).IsLoopedHostOn(follower as Follower))
                        {
                            flag = false;
                        }
                        else if (follower is Follower && (follower as Follower).IsHostOn(data as Node))
                        {
                            result.Remove(follower);
                        }
                        else if (flag && data is Follower && follower is Node && (data as Follower).IsHostOn(follower as Node))
                        {
                            flag = false;
                        }
                        else if (IsInsideGroup(follower, data))
                        {
                            result.Remove(follower);
                        }
                        else if (flag && IsInsideGroup(data, follower))
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        result.Add(data);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks up from the parent of data only while the ancestors are Groups, so a group above a
        /// non-group ancestor is never found. Null data, a group argument that is not a Group, or a
        /// group without children all give false.
        /// </summary>
        internal static bool IsInsideGroup(IData data, IData group)
        {
            if (data != null && group is Group)
            {
                if (!group.HasChildren)
                {
                    return false;
                }
                for (data = data.Parent; data is Group; data = data.Parent)
                {
                    if (data == group)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when there are no candidate links. A single link has its bundle cleared.
        /// Otherwise one BundleLinks is made per distinct bundle id: ids A, B, A on links l1, l2,
        /// l3 give [l1, l3] then [l2].
        /// </summary>
        internal static void UpdateBundleLinks(Node node1, Node node2)
        {
            IList<Link> links = GetBundleEnabledLinks(node1, node2);
            if (links != null && links.Count != 0)
            {
                if (links.Count == 1)
                {
                    Link link = links[0];
                    link.BundleLinks = null;
                    return;
                }
                // Distinct ids are kept in order of first appearance; IndexOf compares them with
                // Equals.
                List<object> list = new List<object>();
                for (int i = 0; i < links.Count; i++)
                {
                    Link link = links[i];
                    object bundleId = link.GetStyle("link.bundle.id");
                    if (list.IndexOf(bundleId) < 0)
                    {
                        list.Add(bundleId);
                    }
                }
                // Sorting by string form fixes the bundle order regardless of the order of the
                // links.
                list.Sort(CompareByString);
                IList<BundleLinks> list2 = new List<BundleLinks>();
                for (int j = 0; j < list.Count; j++)
                {
                    object bundleId = list[j];
                    IList<Link> list3 = new List<Link>();
                    for (int i = 0; i < links.Count; i++)
                    {
                        Link link = links[i];
                        if (object.Equals(bundleId, link.GetStyle("link.bundle.id")))
                        {
                            list3.Add(link);
                        }
                    }
                    // Each bundle receives list2 itself, which at this point holds only the
                    // earlier bundles and keeps growing as later ones are added.
                    BundleLinks bundleLinks = new BundleLinks(list3, list2);
                    list2.Add(bundleLinks);
                }
                for (int k = 0; k < list2.Count; k++)
                {
                    BundleLinks bundleLinks = list2[k];
                    for (int i = 0; i < bundleLinks.Links.Count; i++)
                    {
                        Link link = bundleLinks.Links[i];
                        link.BundleLinks = bundleLinks;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// For a node paired with itself, returns a copy of its looped links without checking the
        /// enable style. For two different nodes, returns the links present in both AgentLinks
        /// lists whose "link.bundle.enable" style is true. It returns null instead of an empty list
        /// when either node or either list is null, or when no link is shared.
        /// </summary>
        internal static IList<Link> GetBundleEnabledLinks(Node node1, Node node2)
        {
            if (node1 != null && node2 != null)
            {
                IList<Link> links;
                if (node1 == node2)
                {
                    links = node1.LoopedLinks;
                    if (links == null)
                    {
                        return null;
                    }
                    return new List<Link>(links);
                }
                else
                {
                    IList<Link> result = null;
                    links = node1.AgentLinks;
                    IList<Link> links2 = node2.AgentLinks;
                    if (links != null && links2 != null)
                    {
                        foreach (Link link in links)
                        {
                            if (links2.Contains(link))
                            {
                                if (result == null)
                                {
                                    result = new List<Link>();
                                }
                                result.Add(link);
                            }
                        }
                        if (result != null)
                        {
                            for (int i = 0; i < result.Count; i++)
                            {
                                Link link = result[i];
                                // Dropping a disabled link also clears its BundleLinks, so it
                                // leaves any bundle it was in.
                                if (!link.GetStyle<bool>("link.bundle.enable"))
                                {
                                    link.BundleLinks = null;
                                    result.RemoveAt(i);
                                    // Stepping back after RemoveAt keeps the link that shifted
                                    // into slot i from being skipped.
                                    i--;
                                }
                            }
                        }
                        return result;
                    }
                    return null;
                }
            }
            return null;

        }

        /// <summary>
        /// A link belongs to a subnetwork only when both of its agents resolve to the same one;
        /// otherwise it gets null. Any other element climbs its ancestors, stepping over link
        /// parents, until it reaches an ISubNetwork or runs out of parents, which gives null.
        /// </summary>
        internal static ISubNetwork GetSubNetwork(IElement element)
        {
            if (element == null)
            {
                return null;
            }
            if (element is Link)
            {
                Link link = (Link)element;
                Node fromAgent = link.FromAgent;
                Node toAgent = link.ToAgent;
                if (fromAgent != null && toAgent != null)
                {
                    ISubNetwork subNetwork = GetSubNetwork(fromAgent);
                    ISubNetwork subNetwork2 = GetSubNetwork(toAgent);
                    if (subNetwork == subNetwork2)
                    {
                        return subNetwork;
                    }
                    return null;
                }
                return null;
            }
            else
            {
                if (element.Parent == null)
                {
                    return null;
                }
                IElement parent = (IElement)element.Parent;
                for (; parent is Link; parent = (IElement)parent.Parent)
                {
                    if (parent is ISubNetwork)
                    {
                        break;
                    }
                }
                if (parent is ISubNetwork)
                {
                    return (ISubNetwork)parent;
                }
                return GetSubNetwork(parent);
            }
        }

        /// <summary>
        /// Returns the node that stands in for this one while groups are collapsed. Below the
        /// topmost group, each collapsed group met on the way up replaces the node, so the
        /// outermost one wins. For N in G2 in G1 with only G2 collapsed, the result is G2; if G1 is
        /// collapsed, G1 wins. A node whose parent is not a Group is returned as is.
        /// </summary>
        private static Node GetVisibleNode(Node node)
        {
            if (node == null)
            {
                return null;
            }
            for (IData parent = node.Parent; parent is Group; parent = parent.Parent)
            {
                if (parent.Parent is Group)
                {
                    if (!((Group)parent).IsExpanded)
                    {
                        node = (Node)parent;
                    }
                }
                else
                {
                    if (((Group)parent).IsExpanded)
                    {
                        return node;
                    }
                    return (Node)parent;
                }
            }
            return node;
        }

        /// <summary>
        /// If the subnetwork of node is the same as, or encloses, the subnetwork of otherNode, node
        /// itself is the agent. Otherwise, among node and its ancestors that do not contain
        /// otherNode, the outermost collapsed group or subnetwork is returned, and node is returned
        /// if there is none.
        /// </summary>
        private static Node GetAgentNode(Node node, Node otherNode)
        {
            if (node != null && otherNode != null)
            {
                ISubNetwork subNetwork = GetSubNetwork(node);
                ISubNetwork subNetwork2 = GetSubNetwork(otherNode);
                if (subNetwork != subNetwork2)
                {
                    while (subNetwork2 != null)
                    {
                        if (subNetwork == subNetwork2)
                        {
                            break;
                        }
                        subNetwork2 = GetSubNetwork((IElement)subNetwork2);
                    }
                    if (subNetwork == subNetwork2)
                    {
                        return node;
                    }
                    IList<Node> list = new List<Node>();
                    // Inserting at the front leaves the list ordered from the outermost ancestor
                    // down to node, so the first match in the foreach is the outermost one.
                    list.Insert(0, node);
                    for (Node ancestor = node.Parent as Node; ancestor != null; ancestor = ancestor.Parent as Node)
                    {
                        // The climb stops at the first ancestor shared with otherNode, because
                        // that container holds both ends.
                        if (otherNode.IsDescendantOf(ancestor))
                        {
                            break;
                        }
                        list.Insert(0, ancestor);
                    }
                    foreach (Node current in list)
                    {
                        if (current is Group && !((Group)current).IsExpanded)
                        {
                            return current;
                        }
                        if (current is ISubNetwork)
                        {
                            return current;
                        }
                    }
                    return node;
                }
                return node;
            }
            return node;
        }

        internal static Node GetFromAgent(Link link)
        {
            if (link.IsLooped())
            {
                return link.FromNode;
            }
            Node node = GetVisibleNode(link.FromNode);
            Node node2 = GetVisibleNode(link.ToNode);
            // When both ends collapse into the same visible node, the raw end is returned, so the
            // link is not reduced to a loop on that node.
            if (node == node2)
            {
                return link.FromNode;
            }
            return GetAgentNode(node, node2);
        }

        internal static Node GetToAgent(Link link)
        {
            if (link.IsLooped())
            {
                return link.ToNode;
            }
            Node node = GetVisibleNode(link.FromNode);
            Node node2 = GetVisibleNode(link.ToNode);
            if (node == node2)
            {
                return link.ToNode;
            }
            // The same as GetFromAgent with the arguments of GetAgentNode swapped, so the to-end
            // is resolved against the from-end.
            return GetAgentNode(node2, node);
        }

        /// <summary>
        /// String.CompareTo is culture-sensitive, so the order of bundle ids can depend on the
        /// current culture.
        /// </summary>
        private static int CompareByString(object first, object second)
        {
            return first.ToString().CompareTo(second.ToString());
        }
    }
}
