using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;
using ZalmeNia;

namespace ZalmeNia.Tests
{
    public class ElementTests
    {
        // Job: a model of nodes, links, groups and subnetworks comes into a box with the children,
        // is found by ID, and each link knows its nodes and each node its links.
        [Fact]
        public void ModelComesIntoBox()
        {
            ElementBox box = new ElementBox();
            Group group = new Group("g");
            group.SetSize(60, 50);
            group.IsExpanded = true;
            Node a = new Node("a");
            a.SetSize(20, 20);
            a.Parent = group;
            SubNetwork subNetwork = new SubNetwork("s");
            Node inner = new Node("inner");
            inner.Parent = subNetwork;
            Link link = new Link("l", a, inner);
            LinkSubNetwork linkSubNetwork = new LinkSubNetwork("ls", a, a);
            Bus bus = new Bus("bus");
            ShapeLink shapeLink = new ShapeLink("sl");
            shapeLink.FromNode = a;
            shapeLink.ToNode = bus;
            box.Add(group);
            box.Add(subNetwork);
            box.Add(link);
            box.Add(linkSubNetwork);
            box.Add(bus);
            box.Add(shapeLink);

            Assert.Equal(8, box.Count);
            Assert.Same(inner, box.GetDataByID("inner"));
            Assert.Same(a, link.FromAgent);
            Assert.Same(subNetwork, link.ToAgent);
            Assert.Equal(new Link[] { link, linkSubNetwork, shapeLink }, a.Links);
            Assert.True(linkSubNetwork.IsLooped());
            Assert.Equal(new Link[] { linkSubNetwork }, a.LoopedLinks);
        }

        // Rule: a collapsed group stands for its hidden children as the agent of their links, and
        // tells of the agent change; expanding it gives the link its own nodes back.
        [Fact]
        public void CollapsedGroupIsAgentOfChildLinks()
        {
            Group group = new Group("g");
            group.SetSize(60, 50);
            Node a = new Node("a");
            a.SetSize(20, 20);
            Node b = new Node("b");
            Link link = new Link(a, b);
            List<string> log = new List<string>();
            link.PropertyChange += e => log.Add(e.PropertyName + " " + e.OldValue + ">" + e.NewValue);
            a.Parent = group;
            Assert.Same(group, link.FromAgent);
            Assert.True(group.HasAgentLinks());
            Assert.False(a.HasAgentLinks());
            group.IsExpanded = true;
            Assert.Same(a, link.FromAgent);
            Assert.True(group.IsAdjustedToBottom());
            Assert.Equal(new[] { "FromAgent a>g", "FromAgent g>a" }, log);
        }

        // Job: styles and client properties read back their value, and a style not set (or set to
        // null) reads the global default.
        [Fact]
        public void StylesAndClientsReadBack()
        {
            Link link = new Link();
            List<string> log = new List<string>();
            link.PropertyChange += e => log.Add(e.PropertyName + " " + e.OldValue + ">" + e.NewValue);
            Assert.Equal(2.0, link.GetStyle<double>("link.width"));
            Assert.Null(link.GetStyle("link.width", false));
            link.SetStyle("link.width", 5);
            Assert.Equal(5.0, link.GetStyle<double>("link.width"));
            link.SetStyle("link.width", null);
            Assert.Equal(2.0, link.GetStyle<double>("link.width"));
            Assert.Empty(link.StyleProperties);
            Assert.Equal("parallel", link.GetStyle<string>("link.type"));
            link.SetClient("weight", 3);
            Assert.Equal(3, link.GetClient<int>("weight"));
            Assert.Equal(new[] { "S:link.width >5", "S:link.width 5>", "C:weight >3" }, log);
        }

        // Job: a follower moves with its host by the same offset.
        [Fact]
        public void FollowerFollowsItsHost()
        {
            Node host = new Node("h");
            Follower follower = new Follower("f");
            follower.SetLocation(10, 10);
            follower.Host = host;
            host.SetLocation(5, -5);
            Assert.Equal(new Point(15, 5), follower.Location);
            follower.Host = null;
            host.SetLocation(0, 0);
            Assert.Equal(new Point(15, 5), follower.Location);
            Assert.Empty(host.Followers);
        }

        // Rule: followers whose hosts loop move once each, and a follower inside its host (a
        // child of a group it follows) moves only with the group's children.
        [Fact]
        public void LoopedAndRelatedFollowersMoveOnce()
        {
            Follower first = new Follower("1");
            Follower second = new Follower("2");
            first.Host = second;
            second.Host = first;
            Assert.True(first.IsLoopedHostOn(second));
            first.SetLocation(3, 4);
            Assert.Equal(new Point(3, 4), second.Location);

            Group group = new Group("g");
            group.SetSize(60, 50);
            Follower child = new Follower("c");
            child.SetSize(20, 20);
            child.Parent = group;
            child.Host = group;
            Point start = child.Location;
            group.SetLocation(group.X + 10, group.Y);
            Assert.Equal(start.X + 10, child.X);
        }

        // Job: links between the same two nodes form a bundle whose first link is the agent;
        // ElementBox.ResetBundleLinks makes the bundles again after the bundle styles changed.
        [Fact]
        public void BundleLinksFormWithAnAgent()
        {
            ElementBox box = new ElementBox();
            Node a = new Node("a");
            Node b = new Node("b");
            Link l1 = new Link("1", a, b);
            Link l2 = new Link("2", b, a);
            Link l3 = new Link("3", a, b);
            box.Add(a);
            box.Add(b);
            box.Add(l1);
            box.Add(l2);
            box.Add(l3);
            Assert.Equal(new[] { l1, l2, l3 }, l2.BundleLinks.Links);
            Assert.False(l1.IsBundleAgent());

            l3.SetStyle("link.bundle.id", "x");
            box.ResetBundleLinks();
            Assert.Equal(new[] { l1, l2 }, l1.BundleLinks.Links);
            Assert.Equal(new[] { l3 }, l3.BundleLinks.Links);
            Assert.Equal(2, l1.BundleLinks.Siblings.Count);

            Assert.True(l2.ReverseBundleExpanded());
            Assert.True(l1.IsBundleAgent());
            Assert.False(l2.IsBundleAgent());
            Assert.False(l3.IsBundleAgent());
        }

        // Rule: a link with bundling off leaves the bundle, a link alone between its agents has
        // no bundle, and the agent function picks which link leads a bundle.
        [Fact]
        public void BundleRules()
        {
            Node a = new Node("a");
            Node b = new Node("b");
            Link l1 = new Link("1", a, b);
            Link l2 = new Link("2", a, b);
            Link l3 = new Link("3", a, b);
            l3.SetStyle("link.bundle.enable", false);
            l3.ResetBundleLinks();
            Assert.Null(l3.BundleLinks);
            Assert.Equal(new[] { l1, l2 }, l1.BundleLinks.Links);

            l2.ToNode = new Node("c");
            Assert.Null(l1.BundleLinks);
            Assert.Null(l2.BundleLinks);

            Defaults.LINK_BUNDLE_AGENT_FUNCTION = links => links[links.Count - 1];
            try
            {
                l2.ToNode = b;
                Assert.Equal(new[] { l2, l1 }, l1.BundleLinks.Links);
            }
            finally
            {
                Defaults.LINK_BUNDLE_AGENT_FUNCTION = null;
            }
        }

        // Rule: moving a link moves its two end nodes, each once.
        [Fact]
        public void MovingALinkMovesItsEnds()
        {
            Node a = new Node("a");
            Node b = new Node("b");
            Utils.MoveElements(new IElement[] { new Link(a, b), a }, 5, 5);
            Assert.Equal(new Point(5, 5), a.Location);
            Assert.Equal(new Point(5, 5), b.Location);
        }

        // Rule: a group centres itself on its node children when one is added or moved, and
        // moving the group moves its children by the same offset.
        [Fact]
        public void GroupFollowsItsChildren()
        {
            Group group = new Group("g");
            group.SetSize(20, 20);
            Node left = new Node("l");
            left.SetLocation(0, 0);
            left.SetSize(10, 10);
            Node right = new Node("r");
            right.SetLocation(90, 40);
            right.SetSize(10, 10);
            left.Parent = group;
            right.Parent = group;
            Assert.Equal(new Point(40, 15), group.Location);
            group.SetLocation(50, 15);
            Assert.Equal(new Point(10, 0), left.Location);
            Assert.Equal(new Point(100, 40), right.Location);
            right.SetLocation(190, 40);
            Assert.Equal(new Point(95, 15), group.Location);
        }

        // Rule: a shape node is where its points are; moving it moves them, and a bus keeps its
        // segments horizontal or vertical.
        [Fact]
        public void ShapeNodeIsItsPoints()
        {
            ShapeNode shape = new ShapeNode();
            shape.Points = new[] { new Point(10, 10), new Point(30, 50) };
            Assert.Equal(new Rect(10, 10, 20, 40), shape.Rect);
            shape.SetLocation(0, 0);
            Assert.Equal(new[] { new Point(0, 0), new Point(20, 40) }, shape.Points);

            Bus bus = new Bus();
            bus.Points = new[] { new Point(0, 0), new Point(10, 3), new Point(12, 20) };
            Assert.Equal(new[] { new Point(0, 0), new Point(10, 0), new Point(10, 20) }, bus.Points);
        }
    }
}
