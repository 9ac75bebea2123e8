/*
 * Arranges the visible nodes and links of a Network in one of six named styles, then moves them at
 * once, through an animation, or only writes the new centres into a caller's dictionary. DoLayout
 * gathers the elements and hands them to LayoutProcessor. LayoutProcessor expands each group, lays
 * out its children first with the same ILayouter, and remembers each group's old expanded state.
 * The chosen layouter then runs on the top-level model, whose centre points are read back using
 * xOffset and yOffset. For bottomtop, leftright and rightleft the points are also passed through
 * CreateMatrix and shifted so their bounding corner meets the offsets. RoundLayout builds the
 * angles and positions for the round style, and RestoreGroups runs after every completed layout,
 * including the animated path once the animation reports its end.
 */
namespace ZalmeNia.Network
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using ZalmeNia.Core;
    using ZalmeNia.Network.UI;
    using ElementList = System.Collections.Generic.List<ZalmeNia.IElement>;

    public class AutoLayouter
    {
        /// <summary>
        /// Top-left origin for the final positions; GetElements sets both fields, and DoLayout
        /// reads them after calling it, so they are only valid after that call.
        /// </summary>
        internal double xOffset;
        internal double yOffset;

        /// <summary>
        /// Returns eval_a4.eval_a built from the angle π/2, −π/2 or π for rightleft, leftright and
        /// bottomtop; every other string, including topbottom and null, gets the identity Matrix,
        /// so points pass through unchanged.
        /// </summary>
        internal static Matrix CreateMatrix(string type)
        {
            if (type == "rightleft") return eval_a4.eval_a(Math.PI / 2, 0, 0);
            if (type == "leftright") return eval_a4.eval_a(-Math.PI / 2, 0, 0);
            if (type == "bottomtop") return eval_a4.eval_a(Math.PI, 0, 0);
            return new Matrix();
        }

        public Network Network { get; internal set; }

        public bool IsAttachmentsAccounted { get; set; }

        public bool IsGroupExpanded { get; set; }

        public bool IsAnimated { get; set; }

        /// <summary>
        /// Multiplies every size from GetSize and divides the default offsets and the half-sizes in
        /// DoLayout, so values above 1 space nodes further apart.
        /// </summary>
        public double Repulsion { get; set; }

        public double? ExplicitXOffset { get; set; }

        public double? ExplicitYOffset { get; set; }

        /// <summary>
        /// Holds the style string from the last DoLayout call; LayoutProcessor.LayoutGroup reads it
        /// to give nested children the same direction matrix as the top level.
        /// </summary>
        internal string type { get; set; }

        public AutoLayouter(Network network)
        {
            Network = network;
            IsAttachmentsAccounted = false;
            IsGroupExpanded = false;
            IsAnimated = true;
            Repulsion = 1;
            ExplicitXOffset = null;
            ExplicitYOffset = null;
        }

        /// <summary>
        /// Returns a node's footprint for the layout: the body rectangle, or the union rectangle
        /// when attachments are accounted. If the node has no UI, the default is 2 by 2. Any width
        /// or height at or below zero becomes 5, and the result is scaled by Repulsion. Example: a
        /// body of 40 by 0 with Repulsion 1.5 becomes 40 by 5, then 60 by 7.5.
        /// </summary>
        public Size GetSize(Node node)
        {
            Group group = node as Group;
            // Group children are validated first, so the group's own rectangles are measured after
            // its children's UIs are current.
            if (group != null) ValidateChildren(group);
            Size size = new Size(2, 2);
            ElementUI ui = Network.GetElementUI(node);
            if (ui != null)
            {
                ui.ValidateNow();
                if (IsAttachmentsAccounted) size = new Size(ui.UnionRect.Width, ui.UnionRect.Height);
                else size = new Size(ui.BodyRect.Width, ui.BodyRect.Height);
            }
            if (size.Width <= 0) size.Width = 5;
            if (size.Height <= 0) size.Height = 5;
            return new Size(size.Width * Repulsion, size.Height * Repulsion);
        }

        /// <summary>
        /// Walks depth first, so nested groups and their nodes are validated before the enclosing
        /// group itself; children that are not Node are skipped.
        /// </summary>
        private void ValidateChildren(Group group)
        {
            ElementUI ui = null;
            foreach (IElement element in group.Children)
            {
                Node node = element as Node;
                if (node == null) continue;
                if (node is Group) ValidateChildren(node as Group);
                ui = Network.GetElementUI(element);
                if (ui != null) ui.ValidateNow();
            }
            ui = Network.GetElementUI(group);
            if (ui != null) ui.ValidateNow();
        }

        /// <summary>
        /// Collects what to lay out and sets the offsets. The source is the selection only when
        /// more than one element is selected; otherwise it is every element in the box. Invisible
        /// elements are dropped. Links are kept whether movable or not. Only movable Node elements
        /// join them, so fixed nodes are left out of the layout.
        /// </summary>
        protected virtual IList<IElement> GetElements()
        {
            IList<IElement> source;
            bool hasSelection = Network.SelectionModel.Count > 1;
            if (hasSelection) source = Network.SelectionModel.Selection;
            else source = Network.ElementBox.Datas;
            // −1 is the starting value for the selection minimum; if the selection holds no
            // movable node, both offsets stay −1.
            xOffset = -1;
            yOffset = -1;
            int i;
            List<IElement> elements = new List<IElement>();
            IElement element;
            for (i = 0; i < source.Count; i++)
            {
                element = source[i];
                if (!Network.IsVisible(element)) continue;
                if (element is Link)
                {
                    elements.Add(element);
                }
                else if (Network.IsMovable(element))
                {
                    if (!(element is Node)) continue;
                    elements.Add(element);
                    if (hasSelection)
                    {
                        Node node = element as Node;
                        // With a selection, the layout is anchored at the smallest X and Y among
                        // the selected nodes, so it stays roughly where the selection was.
                        if (xOffset < 0 || node.X < xOffset) xOffset = node.X;
                        if (yOffset < 0 || node.Y < yOffset) yOffset = node.Y;
                    }
                }
            }
            if (!hasSelection)
            {
                // Without a selection, an explicit offset wins; otherwise the offset is 50 /
                // Repulsion, for example 25 when Repulsion is 2.
                double? explicitX = ExplicitXOffset;
                if (explicitX != null) xOffset = ExplicitXOffset.Value;
                else xOffset = 50 / Repulsion;
                double? explicitY = ExplicitYOffset;
                if (explicitY != null) yOffset = ExplicitYOffset.Value;
                else yOffset = 50 / Repulsion;
            }
            return elements;
        }

        /// <summary>
        /// Runs a layout whose finish callback hands ZoomOverview to Network.CallLater2, so the
        /// zoom happens only after positions are applied or the animation ends.
        /// </summary>
        public bool DoLayoutAndZoomOverview(string type)
        {
            return DoLayout(type, () =>
            {
                Network.CallLater2(() => { Network.ZoomOverview(IsAnimated); });
            });
        }

        public bool DoLayout(string type)
        {
            return DoLayout(type, null, null);
        }

        public bool DoLayout(string type, Action finishFunction)
        {
            return DoLayout(type, finishFunction, null);
        }

        /// <summary>
        /// Returns false, changing nothing but the stored type, when the style string matches none
        /// of the six names; otherwise it lays out and returns true. When result is given, nodes
        /// are not moved and no animation runs; each computed centre is written into result
        /// instead.
        /// </summary>
        public bool DoLayout(string type, Action finishFunction, IDictionary<IElement, Point> result)
        {
            this.type = type;
            ILayouter layout = null;
            if ("round" == type) layout = new RoundLayout();
            else if ("symmetry" == type) layout = new eval_bl();
            else if ("topbottom" == type) layout = new eval_a9();
            else if ("bottomtop" == type) layout = new eval_a9();
            else if ("leftright" == type) layout = new eval_a9();
            else if ("rightleft" == type) layout = new eval_a9();
            // The four direction names share eval_a9; they differ only in the matrix applied
            // afterwards.
            if (layout == null) return false;
            // GetElements runs here, before the model exists, so xOffset and yOffset are set by
            // the time locations are read.
            LayoutProcessor processor = new LayoutProcessor(this, GetElements(), layout);
            IList<IElement> elements = processor.GetLayoutElements();
            eval_ct model = new eval_ct(this, elements);
            try
            {
                layout.eval_z(model);
            }
            catch
            {
                // Groups expanded by the failed attempt are restored before the fallback builds a
                // fresh processor. The fallback eval_ai is not guarded, so an exception from it
                // leaves DoLayout.
                processor.RestoreGroups();
                layout = new eval_ai();
                processor = new LayoutProcessor(this, GetElements(), layout);
                elements = processor.GetLayoutElements();
                model = new eval_ct(this, elements);
                layout.eval_z(model);
            }
            // Points are produced relative to the offsets; for the direction styles the offsets
            // are applied again below after the matrix moves them.
            IDictionary<IElement, Point> locations = model.eval_a(xOffset, yOffset);
            if (type == "bottomtop" || type == "leftright" || type == "rightleft")
            {
                Matrix matrix = CreateMatrix(type);
                double x = double.MaxValue, y = double.MaxValue;
                // Iterates a copy of the keys because the loop writes back into locations.
                foreach (IElement element in new ElementList(locations.Keys))
                {
                    Point original = locations[element];
                    Point point = matrix.Transform(original);
                    locations[element] = point;
                    // For the two sideways styles the model's eval_a and eval_b sizes are swapped
                    // between the X and Y bounds, matching the quarter-turn matrix; each half-size
                    // is divided by Repulsion.
                    if (!(type == "leftright") && !(type == "rightleft"))
                    {
                        double z = point.X - model.eval_a(element as Node) / 2 / Repulsion;
                        if (z < x) x = z;
                        z = point.Y - model.eval_b(element as Node) / 2 / Repulsion;
                        if (z < y) y = z;
                    }
                    else
                    {
                        double z = point.X - model.eval_b(element as Node) / 2 / Repulsion;
                        if (z < x) x = z;
                        z = point.Y - model.eval_a(element as Node) / 2 / Repulsion;
                        if (z < y) y = z;
                    }
                }
                // Shifts every point so the smallest left and top bound lands on the offsets.
                // Example: a minimum x of −300 with xOffset 50 subtracts −350, so that bound moves
                // to 50.
                foreach (IElement element in new ElementList(locations.Keys))
                {
                    Point point = locations[element];
                    point.X -= x - xOffset;
                    point.Y -= y - yOffset;
                    locations[element] = point;
                }
            }
            // On the animated path the method returns true before any node moves; RestoreGroups
            // and finishFunction run from the animation's completion callback instead.
            if (result == null && IsAnimated)
            {
                eval_c0.eval_a();
                eval_br animation = new eval_br((System.Collections.IDictionary)locations);
                animation.Start(() =>
                {
                    processor.RestoreGroups();
                    if (finishFunction != null) finishFunction();
                });
                eval_c0.smethod_0(animation);
                return true;
            }
            // Every key is cast to Node here, so the locations from the model are expected to hold
            // only nodes.
            foreach (IElement element in locations.Keys)
            {
                if (result == null)
                {
                    Point point = locations[element];
                    ((Node)element).SetCenterLocation(point.X, point.Y);
                }
                else result[element] = locations[element];
            }
            processor.RestoreGroups();
            if (finishFunction != null) finishFunction();
            return true;
        }
    }
}

namespace ZalmeNia.Core
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using ZalmeNia.Network;

    /// <summary>
    /// Prepares a list of elements for one layout pass and lays out the inside of each group
    /// beforehand, remembering each group's expanded state so it can be put back.
    /// </summary>
    internal class LayoutProcessor
    {
        private ILayouter layout;
        private AutoLayouter autoLayouter;
        private IList<IElement> elements;
        /// <summary>
        /// Holds the original IsExpanded of every group visited, and doubles as the visited set
        /// that stops LayoutGroup from handling a group twice.
        /// </summary>
        private IDictionary<Group, bool> expandedStates = new Dictionary<Group, bool>();

        public LayoutProcessor(AutoLayouter autoLayouter, IList<IElement> elements, ILayouter layout)
        {
            this.autoLayouter = autoLayouter;
            this.elements = elements;
            this.layout = layout;
        }

        /// <summary>
        /// Puts each visited group back to its saved expanded state, or expands them all when
        /// IsGroupExpanded is set. It is safe to call more than once.
        /// </summary>
        public void RestoreGroups()
        {
            foreach (Group group in expandedStates.Keys)
            {
                if (autoLayouter.IsGroupExpanded) group.IsExpanded = true;
                else group.IsExpanded = expandedStates[group];
            }
        }

        /// <summary>
        /// Builds the top-level input: self-looped links are dropped, and elements whose parent is
        /// a Group are skipped because their group's own pass places them. Each top-level group is
        /// laid out internally as it is added.
        /// </summary>
        public IList<IElement> GetLayoutElements()
        {
            IList<IElement> result = new List<IElement>();
            foreach (IElement element in elements)
            {
                if (element is Link)
                {
                    if (!((Link)element).IsLooped()) result.Add(element);
                    continue;
                }
                if (element.Parent is Group) continue;
                result.Add(element);
                if (element is Group) LayoutGroup(element as Group);
            }
            return result;
        }

        /// <summary>
        /// Lays out one group's direct children around (0, 0), nested groups first, then re-expands
        /// the child groups. Any exception from the layout is swallowed, so children may keep
        /// positions from before the call.
        /// </summary>
        public void LayoutGroup(Group group)
        {
            if (expandedStates.ContainsKey(group)) return;
            expandedStates[group] = group.IsExpanded;
            // The group is expanded during the pass; its saved state comes back only through
            // RestoreGroups.
            group.IsExpanded = true;
            int i;
            IData data;
            IList<IElement> children = new List<IElement>();
            eval_ct model;
            for (i = 0; i < group.ChildrenCount; i++)
            {
                data = group.Children[i];
                // A nested group is laid out recursively and then collapsed, so it joins this
                // level in its collapsed state.
                if (data is Group)
                {
                    LayoutGroup(data as Group);
                    ((Group)data).IsExpanded = false;
                }
                if (data is Node)
                {
                    Node node = data as Node;
                    // A link shared by two children is added once; List.Contains keeps the list
                    // free of duplicates.
                    if (!children.Contains(node)) children.Add(node);
                    if (node.Links != null)
                    {
                        foreach (Link link in node.Links)
                        {
                            if (!children.Contains(link)) children.Add(link);
                        }
                    }
                }
            }
            model = new eval_ct(autoLayouter, children);
            try
            {
                layout.eval_z(model);
                Matrix matrix = AutoLayouter.CreateMatrix(autoLayouter.type);
                // Origin (0, 0) gives positions relative to the group, transformed by the same
                // style matrix as the outer layout.
                IDictionary<IElement, Point> locations = model.eval_a(0, 0);
                foreach (IElement element in locations.Keys)
                {
                    Point point = locations[element];
                    point = matrix.Transform(point);
                    ((Node)element).SetCenterLocation(point.X, point.Y);
                }
            }
            catch
            {
            }
            // Reopens the child groups collapsed above so their inner layout is visible again.
            foreach (IData child in group.Children)
            {
                if (child is Group) ((Group)child).IsExpanded = true;
            }
        }
    }

    /// <summary>
    /// Round layout: each group's members get an inner layout, the groups form a tree with angles
    /// taken from the members that link them, and members are finally placed around their group's
    /// centre.
    /// </summary>
    public class RoundLayout : eval_cj
    {
        private eval_b0 graph;
        private eval_bp innerLayouter;
        private eval_cc treeLayouter;

        public RoundLayout()
        {
            innerLayouter = new eval_bp();
            treeLayouter = new eval_cc();
        }

        public override bool eval_ao(eval_b0 model)
        {
            return true;
        }

        public override void eval_ap(eval_b0 model)
        {
            // Models with fewer than two eval_i entries are left untouched.
            if (model.eval_i() < 2) return;
            graph = model;
            eval_ba.eval_b(graph);
            eval_ba.eval_a(graph);
            eval_aj tree = new eval_aj(graph);
            tree.vmethod_18();
            tree.vmethod_14();
            eval_bz hider = new eval_bz(graph);
            hider.eval_b();
            INodeCursor groups = tree.vmethod_4();
            while (groups.imethod_0())
            {
                eval_c4 group = groups.imethod_5();
                YValuesLinkedList members = tree.vmethod_12(group);
                // Several members get the inner layout, and the resulting bounds size the group. A
                // single member is put at offset (0, 0) and gives its own eval_f value. An empty
                // group is sized 1 by 1.
                if (members.Count > 1)
                {
                    eval_o edges = tree.vmethod_15(group);
                    eval_bz.eval_b((al)graph, edges.vmethod_9());
                    innerLayouter.eval_ap(graph);
                    eval_a8 bounds = graph.eval_bb();
                    tree.eval_bs(group, bounds.eval_c(), bounds.eval_g());
                }
                else if (members.Count == 1)
                {
                    eval_c4 member = members.GetFirstValue();
                    tree.eval_a(group, graph.eval_f(member));
                    graph.eval_br(member, 0, 0);
                }
                else tree.eval_bs(group, 1, 1);
                eval_bz.eval_a((al)graph, graph.vmethod_5());
                groups.imethod_1();
            }
            hider.eval_c();
            // Order matters: angles must be computed and edges sorted before RotateRoot looks for
            // the largest gap, and the tree layout must finish before RotateChildren reads group
            // centres.
            eval_c4 root = FindRoot(tree);
            eval_s.eval_a((al)tree, root);
            INodeMap lengthModel = tree.eval_n();
            IEdgeMap rotationModel = tree.eval_h();
            ComputeAngles(tree, rotationModel, lengthModel);
            SortEdges(tree, rotationModel);
            RotateRoot(tree, root, rotationModel);
            treeLayouter.vmethod_8(rotationModel, lengthModel);
            treeLayouter.eval_ap(tree);
            RotateChildren(tree, root, lengthModel);
            groups = tree.vmethod_4();
            while (groups.imethod_0())
            {
                eval_c4 group = groups.imethod_5();
                Vector2d center = tree.eval_d(group);
                INodeCursor members = tree.vmethod_12(group).GetValuesIterator();
                while (members.imethod_0())
                {
                    eval_c4 member = members.imethod_5();
                    // A member's stored coordinates act as an offset from its group's centre, so
                    // its final place is centre plus offset.
                    graph.eval_br(member, center.GetX() + graph.eval_bl(member), center.GetY() + graph.eval_bm(member));
                    members.imethod_1();
                }
                groups.imethod_1();
            }
        }

        /// <summary>
        /// Picks the group with the most members; because the test is strictly greater, a tie keeps
        /// the first group met.
        /// </summary>
        internal virtual eval_c4 FindRoot(eval_aj tree)
        {
            int maxCount = -1;
            eval_c4 root = null;
            INodeCursor groups = tree.vmethod_4();
            while (groups.imethod_0())
            {
                eval_c4 group = groups.imethod_5();
                if (tree.vmethod_12(group).Count > maxCount)
                {
                    root = group;
                    maxCount = tree.vmethod_12(group).Count;
                }
                groups.imethod_1();
            }
            return root;
        }

        /// <summary>
        /// Sorts every node's edges by their stored rotation values, ascending, using
        /// AngleComparer.
        /// </summary>
        internal virtual void SortEdges(al tree, IEdgeMap rotationModel)
        {
            AngleComparer comparer = new AngleComparer(this, rotationModel);
            INodeCursor nodes = tree.vmethod_4();
            while (nodes.imethod_0())
            {
                nodes.imethod_5().eval_b(comparer);
                nodes.imethod_1();
            }
        }

        /// <summary>
        /// Fills parents so that each member's index maps to its group's index; the recursive
        /// overload uses this to tell which end of a link belongs to the current group.
        /// </summary>
        internal virtual void ComputeAngles(eval_aj tree, IEdgeMap rotationModel, INodeMap lengthModel)
        {
            int[] parents = new int[graph.eval_i()];
            INodeCursor groups = tree.vmethod_4();
            while (groups.imethod_0())
            {
                eval_c4 group = groups.imethod_5();
                YValuesLinkedList members = tree.vmethod_12(group);
                INodeCursor memberCursor = members.GetValuesIterator();
                while (memberCursor.imethod_0())
                {
                    eval_c4 member = memberCursor.imethod_5();
                    parents[member.vmethod_5()] = group.vmethod_5();
                    memberCursor.imethod_1();
                }
                groups.imethod_1();
            }
            eval_c4 root = eval_s.eval_c(tree);
            ComputeAngles(tree, root, parents, rotationModel, lengthModel);
        }

        internal virtual void RotateRoot(eval_aj tree, eval_c4 root, IEdgeMap rotationModel)
        {
            // A root with at most one member needs no turning.
            if (tree.vmethod_12(root).Count <= 1) return;
            // The scan expects edges in ascending angle order and measures gaps from 0. Example:
            // angles 30, 100 and 300 give gaps 30, 70 and 200, and the wrap gap 360−300=60 is
            // smaller. The centre is 200, and the angles become 190, 260 and 100.
            double previous = 0;
            double largestGap = 0;
            double gapCenter = 0;
            IEdgeCursor edges = root.eval_n();
            while (edges.imethod_0())
            {
                eval_dg edge = edges.imethod_4();
                double angle = rotationModel.eval_u(edge);
                if (angle - previous > largestGap)
                {
                    largestGap = angle - previous;
                    gapCenter = (previous + angle) / 2;
                }
                previous = angle;
                edges.imethod_1();
            }
            // The wrap-around gap from the last angle back to 360 is checked last, so a wide empty
            // arc at the end can also win.
            if (360 - previous > largestGap) gapCenter = (360 + previous) / 2;
            Rotate(tree, root, gapCenter);
            IEdgeCursor rotatedEdges = root.eval_n();
            while (rotatedEdges.imethod_0())
            {
                eval_dg edge = rotatedEdges.imethod_4();
                double angle = rotationModel.eval_u(edge);
                angle -= gapCenter;
                while (angle < 0) angle += 360;
                rotationModel.eval_al(edge, angle);
                rotatedEdges.imethod_1();
            }
            // Re-sorting is needed because subtracting the gap centre can change the edge order.
            root.eval_b(new AngleComparer(this, rotationModel));
        }

        /// <summary>
        /// Recurses down the tree from node. For each child edge, it sums the offsets of the linked
        /// members on this node's side and on the child's side. The near sum's angle, less this
        /// node's own stored value, becomes the edge's rotation. The far sum's angle is stored for
        /// the child and read back as its base angle when the recursion reaches it.
        /// </summary>
        internal virtual void ComputeAngles(eval_aj tree, eval_c4 node, int[] parents, IEdgeMap rotationModel, INodeMap lengthModel)
        {
            int index = node.vmethod_5();
            double baseAngle = lengthModel.eval_u(node);
            IEdgeCursor edges = node.eval_n();
            while (edges.imethod_0())
            {
                double farY, farX, nearX, nearY;
                eval_dg edge = edges.imethod_4();
                farX = 0;
                farY = 0;
                nearX = 0;
                nearY = 0;
                eval_o links = tree.vmethod_16(edge);
                IEdgeCursor linkCursor = links.vmethod_9();
                while (linkCursor.imethod_0())
                {
                    eval_dg link = linkCursor.imethod_4();
                    eval_c4 near, far;
                    // The end whose member belongs to this node's group is the near side; the
                    // other end lies in the child group.
                    if (parents[link.eval_d().vmethod_5()] == index)
                    {
                        near = link.eval_d();
                        far = link.eval_a();
                    }
                    else
                    {
                        near = link.eval_a();
                        far = link.eval_d();
                    }
                    nearX -= graph.eval_bl(near);
                    nearY += graph.eval_bm(near);
                    farX -= graph.eval_bl(far);
                    farY += graph.eval_bm(far);
                    linkCursor.imethod_1();
                }
                if (nearX != 0 || nearY != 0)
                {
                    // While loop, so however negative the difference, it ends in the range 0 up to
                    // 360.
                    double angle = eval_a4.eval_b(Math.Atan2(nearY, nearX)) - baseAngle;
                    while (angle < 0) angle += 360;
                    rotationModel.eval_al(edge, angle);
                }
                // As with the near check, only a zero sum on both axes leaves the child without a
                // stored offset.
                if (farX != 0 || farY != 0)
                {
                    double angle = eval_a4.eval_b(Math.Atan2(farY, farX));
                    if (angle < 0) angle += 360;
                    lengthModel.eval_a5(edge.eval_a(), angle);
                }
                ComputeAngles(tree, edge.eval_a(), parents, rotationModel, lengthModel);
                edges.imethod_1();
            }
        }

        /// <summary>
        /// Turns each child group by the direction from the root's centre to the child's centre
        /// plus the child's stored offset, if any, then repeats for that child's subtree.
        /// </summary>
        internal virtual void RotateChildren(eval_aj tree, eval_c4 root, INodeMap lengthModel)
        {
            Vector2d rootCenter = tree.eval_d(root);
            IEdgeCursor edges = root.eval_n();
            while (edges.imethod_0())
            {
                double angle;
                eval_dg edge = edges.imethod_4();
                eval_c4 child = edge.eval_a();
                Vector2d childCenter = tree.eval_d(child);
                double dx = childCenter.GetX() - rootCenter.GetX();
                double dy = childCenter.GetY() - rootCenter.GetY();
                angle = eval_a4.eval_b(Math.Atan2(dy, dx));
                if (lengthModel.eval_s(child) != null)
                {
                    double offset = lengthModel.eval_u(child);
                    angle += offset;
                }
                Rotate(tree, child, angle);
                RotateChildren(tree, child, lengthModel);
                edges.imethod_1();
            }
        }

        /// <summary>
        /// Rotates every member offset of a group by alpha about the group centre with the standard
        /// x cos − y sin, x sin + y cos formula; groups with one or no member are left alone.
        /// </summary>
        internal virtual void Rotate(eval_aj tree, eval_c4 root, double alpha)
        {
            alpha = eval_a4.eval_a(alpha);
            YValuesLinkedList members = tree.vmethod_12(root);
            if (members.Count <= 1) return;
            INodeCursor cursor = members.GetValuesIterator();
            while (cursor.imethod_0())
            {
                eval_c4 member = cursor.imethod_5();
                double x = graph.eval_bl(member);
                double y = graph.eval_bm(member);
                double cos = Math.Cos(alpha);
                double sin = Math.Sin(alpha);
                double rotatedX = x * cos - sin * y;
                double rotatedY = x * sin + cos * y;
                graph.eval_br(member, rotatedX, rotatedY);
                cursor.imethod_1();
            }
        }

        /// <summary>
        /// Orders tree edges by the value stored for them in rotationModel.
        /// </summary>
        internal class AngleComparer : IComparer<object>
        {
            private RoundLayout outer;
            internal IEdgeMap rotationModel;

            private void SetOuter(RoundLayout layout)
            {
                outer = layout;
            }

            public RoundLayout GetOuter()
            {
                return outer;
            }

            /// <summary>
            /// Returns 1, 0 or −1 from the sign of the difference in stored values, so equal angles
            /// compare as equal.
            /// </summary>
            public virtual int Compare(object first, object second)
            {
                eval_dg firstEdge = (eval_dg)first;
                eval_dg secondEdge = (eval_dg)second;
                double difference = rotationModel.eval_u(firstEdge) - rotationModel.eval_u(secondEdge);
                if (difference > 0) return 1;
                else if (difference >= 0) return 0;
                return -1;
            }

            internal AngleComparer(RoundLayout outer, IEdgeMap rotationModel)
            {
                SetOuter(outer);
                this.rotationModel = rotationModel;
            }
        }
    }
}
