using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;
using ZalmeNia;

namespace ZalmeNia.Tests
{
    public class DataBoxTests
    {
        // A node without a size takes it from its image, which needs WPF; tests give one.
        private static T Sized<T>(T node) where T : Node
        {
            node.SetSize(20, 10);
            return node;
        }

        // Job: the box tells of each add, property change, remove and clear; its index listeners
        // (PriorDataBoxChange) hear of it before the ordinary ones.
        [Fact]
        public void BoxRaisesItsEvents()
        {
            ElementBox box = new ElementBox();
            List<string> log = new List<string>();
            box.PriorDataBoxChange += e => log.Add("prior " + e.Kind);
            box.DataBoxChange += e => log.Add(e.Kind + " " + (e.Data == null ? e.Datas.Count.ToString() : e.Data.ID));
            box.DataPropertyChange += e => log.Add(e.PropertyName + " " + e.OldValue + ">" + e.NewValue);
            Node a = new Node("a");
            Node b = new Node("b");
            box.Add(a);
            box.Add(b);
            a.Name = "A";
            box.Remove(a);
            a.Name = "gone";
            box.Clear();
            Assert.Equal(new[] { "prior add", "add a", "prior add", "add b", "Name >A", "prior remove", "remove a", "prior clear", "clear 1" }, log);
            Assert.Equal(0, box.Count);
        }

        // Job: the ElementBox keeps a child over its parent, telling each move by IndexChange.
        [Fact]
        public void ElementBoxRaisesChildAndTellsIndexChange()
        {
            ElementBox box = new ElementBox();
            Node a = new Node("a");
            Node b = new Node("b");
            Node c = new Node("c");
            box.Add(a);
            box.Add(b);
            box.Add(c);
            List<string> log = new List<string>();
            box.IndexChange += e => log.Add(e.Element.ID + " " + e.OldIndex + ">" + e.NewIndex);
            a.Parent = b;
            c.Parent = b;
            Assert.Equal(new[] { "a 0>2", "c 1>2" }, log);
            Assert.Equal(new IElement[] { b, a, c }, box.Datas);

            // A group with a link inside goes below its contents, and its parent below it even
            // when the group is already at the bottom.
            box.Clear();
            Group inner = Sized(new Group("inner"));
            Group outer = Sized(new Group("outer"));
            inner.IsExpanded = true;
            box.Add(inner);
            Node d = Sized(new Node("d"));
            Node e = Sized(new Node("e"));
            d.Parent = inner;
            e.Parent = inner;
            box.Add(d);
            box.Add(e);
            box.Add(new Link(d, e));
            box.Add(outer);
            inner.Parent = outer;
            Assert.True(box.Datas.IndexOf(outer) < box.Datas.IndexOf(inner));
        }

        // Rule: an ID is unique in a box, and GetDataByID finds the data by it.
        [Fact]
        public void IdIsUniqueInBox()
        {
            ElementBox box = new ElementBox();
            Node a = new Node(1);
            box.Add(a);
            Assert.Same(a, box.GetDataByID(1));
            Assert.Throws<ArgumentException>(() => box.Add(new Node(1)));
            Assert.Null(box.GetDataByID("1"));
        }

        // Rule: a group comes into the box with its children and leaves with them; a data removed
        // alone is taken off its parent in the box.
        [Fact]
        public void ChildrenComeAndGoWithTheirParent()
        {
            ElementBox box = new ElementBox();
            Group group = Sized(new Group("g"));
            Node child = Sized(new Node("c"));
            Node other = Sized(new Node("o"));
            child.Parent = group;
            other.Parent = group;
            box.Add(group);
            Assert.True(box.Contains(child));
            box.Remove(other);
            Assert.Null(other.Parent);
            Assert.Equal(1, group.ChildrenCount);
            box.Remove(group);
            Assert.Equal(0, box.Count);
            Assert.Same(group, child.Parent);
        }

        // Rule: setting Parent moves the data from its old parent to the end of the new one's
        // children, tells of it once, and a parent inside the data's own subtree is refused.
        [Fact]
        public void ParentMovesChildAndRefusesLoops()
        {
            Node a = new Node("a");
            Node b = new Node("b");
            Node child = new Node("c");
            List<string> log = new List<string>();
            child.PropertyChange += e => log.Add(e.PropertyName + " " + e.OldValue + ">" + e.NewValue);
            Assert.True(a.AddChild(child));
            Assert.False(a.AddChild(child));
            child.Parent = b;
            Assert.Equal(0, a.ChildrenCount);
            Assert.Same(child, b[0]);
            Assert.Equal(new[] { "Parent >a", "Parent a>b" }, log);
            Assert.True(child.IsDescendantOf(b));
            Assert.True(b.IsRelatedTo(child));
            Assert.Throws<ArgumentException>(() => b.Parent = child);
            Assert.False(child.AddChild(b));
        }

        // Job: the selection holds datas of the box only, tells of each change, and loses a data
        // that leaves the box.
        [Fact]
        public void SelectionFollowsTheBox()
        {
            ElementBox box = new ElementBox();
            Group group = Sized(new Group("g"));
            Node child = Sized(new Node("c"));
            child.Parent = group;
            box.Add(group);
            SelectionModel<IElement> selection = box.SelectionModel;
            List<string> log = new List<string>();
            selection.SelectionChange += e => log.Add(e.Kind + " " + e.Datas.Count);
            selection.AppendSelection(new Node("outside"));
            selection.SetSelection(new IElement[] { child, group });
            selection.SetSelection(new IElement[] { group, child });
            Assert.Equal(new IElement[] { group }, selection.GetToppestSelectedElement());
            Assert.Same(group, selection.LastData);
            box.Remove(child);
            Assert.False(selection.Contains(child));
            selection.ClearSelection();
            Assert.Equal(new[] { "set 2", "remove 1", "clear 1" }, log);
        }

        // Job: ForEachByLayer visits the layers in LayerBox order, each layer's elements in box
        // order; an element on no layer of the box is on the default layer.
        [Fact]
        public void ForEachByLayerFollowsLayerOrder()
        {
            ElementBox box = new ElementBox();
            box.LayerBox.Add(new Layer("top"));
            Node high = new Node("high");
            high.LayerID = "top";
            Node low = new Node("low");
            Node lost = new Node("lost");
            lost.LayerID = "none";
            box.Add(high);
            box.Add(low);
            box.Add(lost);
            List<object> order = new List<object>();
            box.ForEachByLayer(e => order.Add(e.ID));
            Assert.Equal(new object[] { "low", "lost", "high" }, order);
            order.Clear();
            box.ForEachByLayerReverse(e => order.Add(e.ID));
            Assert.Equal(new object[] { "high", "lost", "low" }, order);
        }

        // Job: a box saved to XML and read into a new box gives back its datas, their IDs and
        // types, properties (null ones too; defaults are not written), location, size, group
        // state, client properties, styles, references (parent, link ends, host) and the layers.
        [Fact]
        public void XmlRoundTripOfABox()
        {
            ElementBox box = new ElementBox();
            Layer layer = new Layer();
            layer.IsVisible = false;
            box.LayerBox.Add(layer);
            box.SetStyle("box.style", 2.5);
            Group group = Sized(new Group(7));
            group.Name = "group";
            group.IsExpanded = true;
            Node node = Sized(new Node("n"));
            node.SetLocation(10, 20);
            node.Icon = null;
            node.LayerID = layer.ID;
            node.SetClient("weight", 3);
            node.SetStyle("label.text", "hello");
            node.Parent = group;
            Follower follower = new Follower("f");
            follower.Host = node;
            box.Add(node);
            box.Add(group);
            box.Add(follower);
            box.Add(new Link("l", node, follower));
            Point groupLocation = group.Location;

            string xml = new XMLSerializer<IElement>(box).Serialize();
            ElementBox copy = new ElementBox();
            new XMLSerializer<IElement>(copy).Deserialize(xml);

            Group group2 = Assert.IsType<Group>(copy.GetDataByID(7));
            Node node2 = Assert.IsType<Node>(copy.GetDataByID("n"));
            Follower follower2 = Assert.IsType<Follower>(copy.GetDataByID("f"));
            Assert.Equal("group", group2.Name);
            Assert.True(group2.IsExpanded);
            Assert.Equal(groupLocation, group2.Location);
            Assert.Equal(new Rect(10, 20, 20, 10), node2.Rect);
            Assert.Null(node2.Icon);
            Assert.DoesNotContain("\"ToolTip\"", xml);
            Assert.Same(group2, node2.Parent);
            Assert.Same(node2, follower2.Host);
            Link link2 = Assert.IsType<Link>(copy.GetDataByID("l"));
            Assert.Same(node2, link2.FromAgent);
            Assert.Same(follower2, link2.ToNode);
            Assert.Equal(3, node2.GetClient("weight"));
            Assert.Equal("hello", node2.GetStyle("label.text"));
            Assert.Equal(2.5, copy.GetStyle("box.style"));
            Assert.False(copy.LayerBox.GetLayerByElement(node2).IsVisible);
            Assert.Equal(4, copy.Count);
        }

        // Job: the points of a bus and of a shape link, and the segments of a shape, come back
        // from XML.
        [Fact]
        public void XmlRoundTripKeepsPoints()
        {
            ElementBox box = new ElementBox();
            Bus bus = new Bus("bus");
            bus.Points = new[] { new Point(0, 200), new Point(400, 200) };
            bus.Segments = new[] { "moveTo", "lineTo" };
            Node node = new Node("n");
            ShapeLink link = new ShapeLink("l");
            link.FromNode = node;
            link.ToNode = bus;
            link.Points = new[] { new Point(530, 200) };
            box.Add(bus);
            box.Add(node);
            box.Add(link);

            ElementBox copy = new ElementBox();
            new XMLSerializer<IElement>(copy).Deserialize(new XMLSerializer<IElement>(box).Serialize());

            Bus bus2 = Assert.IsType<Bus>(copy.GetDataByID("bus"));
            Assert.Equal(bus.Points, bus2.Points);
            Assert.Equal(bus.Segments, bus2.Segments);
            Assert.Equal(new Point(0, 200), bus2.Location);
            Assert.Equal(link.Points, Assert.IsType<ShapeLink>(copy.GetDataByID("l")).Points);
        }

        // Job: a QuickFinder finds datas by a property value and keeps up with renames, removes
        // and clears of the box.
        [Fact]
        public void QuickFinderFollowsChanges()
        {
            ElementBox box = new ElementBox();
            Node a = new Node("a");
            a.Name = "x";
            box.Add(a);
            QuickFinder<IElement> finder = new QuickFinder<IElement>(box, "Name");
            Node b = new Node("b");
            box.Add(b);
            Assert.Same(a, finder.FindFirst("x"));
            Assert.Equal(new IElement[] { b }, finder.Find(null));
            b.Name = "x";
            Assert.Equal(new IElement[] { a, b }, finder.Find("x"));
            Assert.Empty(finder.Find(null));
            // A style finder moves a data off the default it was found under.
            QuickFinder<IElement> widths = new QuickFinder<IElement>(box, "link.width", "style");
            b.SetStyle("link.width", 3.0);
            Assert.Equal(new IElement[] { a }, widths.Find(2.0));
            Assert.Same(b, widths.FindFirst(3.0));
            box.Remove(a);
            Assert.Equal(new IElement[] { b }, finder.Find("x"));
            box.Clear();
            Assert.Empty(finder.Find("x"));
        }

        // A propagator that sums the client "count" of each parent's children.
        private class CountPropagator : PropertyPropagator<IElement>
        {
            public CountPropagator(ElementBox box) : base(box, "count", "client") { }

            protected override void PropagateToParent(IElement child, IElement parent)
            {
                if (!parent.HasChildren)
                {
                    return;
                }
                int sum = 0;
                foreach (IData data in parent.Children)
                {
                    sum += data.GetClient<int>("count");
                }
                parent.SetClient("count", sum);
            }
        }

        // Job: PropertyPropagator hands a changed property up the parents, and again when a data
        // leaves its parent.
        [Fact]
        public void PropertyPropagatorHandsPropertyToParents()
        {
            ElementBox box = new ElementBox();
            Group top = Sized(new Group("top"));
            Group middle = Sized(new Group("middle"));
            Node leaf = Sized(new Node("leaf"));
            Node other = Sized(new Node("other"));
            middle.Parent = top;
            leaf.Parent = middle;
            other.Parent = middle;
            box.Add(top);
            new CountPropagator(box).IsEnable = true;
            leaf.SetClient("count", 2);
            other.SetClient("count", 5);
            Assert.Equal(7, top.GetClient<int>("count"));
            other.Parent = null;
            Assert.Equal(2, top.GetClient<int>("count"));
        }
    }
}
