/*
 * Supplies the storage and traversal pieces a graph core builds on. eval_co links eval_b6 items
 * into a list and gives a cursor over them. eval_b4 hands out slot indices into each item's eval_c
 * object array, and when slots run out it grows the arrays of every item in a list. Its eval_bn
 * and eval_b5 maps read and write one such slot. eval_b7 wraps plain arrays, indexed by an
 * element's vmethod_5(), as maps. eval_b1 runs a recursive depth-first search that keeps visit
 * state in one node map and used-edge marks in one edge map, and reports through overridable
 * hooks; eval_aw is a fixed-capacity stack and eval_c2 a line with intersection.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core
{
    using System;

    /// <summary>
    /// Doubly linked list that rewires items through their own link setters: vmethod_4 on an item
    /// sets its predecessor and vmethod_3 its successor, while vmethod_2 and vmethod_1 read them
    /// back. first and last are null exactly when count is zero.
    /// </summary>
    internal class eval_co
    {
        private eval_b6 first;
        private eval_b6 last;
        private int count;

        /// <summary>
        /// Appends at the tail. The item's successor is set to null and its predecessor to the old
        /// tail, so any links it had before are overwritten. In an empty list the item becomes both
        /// first and last.
        /// </summary>
        public virtual void vmethod_4(eval_b6 item)
        {
            this.count++;
            item.vmethod_4(this.last);
            item.vmethod_3(null);
            if (this.last != null)
            {
                this.last.vmethod_3(item);
                this.last = item;
            }
            else
            {
                this.last = this.first = item;
            }
        }

        public virtual int vmethod_0()
        {
            return this.count;
        }

        internal virtual bool vmethod_1()
        {
            return (this.count == 0);
        }

        internal virtual eval_b6 vmethod_2()
        {
            return this.first;
        }

        /// <summary>
        /// Successor lookup used by loops such as eval_b4.vmethod_2; it returns null after the last
        /// item, which ends those loops.
        /// </summary>
        internal virtual eval_b6 vmethod_3(eval_b6 item)
        {
            return item.vmethod_1();
        }

        /// <summary>
        /// Inserts item directly before `before`, and a null `before` means append. Example: in
        /// list A,B with before = B, A's successor becomes item, item sits between A and B, and
        /// count goes from 2 to 3. When before is first, item becomes the new first. count is
        /// raised here only in the splice branch because vmethod_4 raises it itself.
        /// </summary>
        internal virtual void vmethod_5(eval_b6 item, eval_b6 before)
        {
            if (before == null)
            {
                this.vmethod_4(item);
            }
            else
            {
                eval_b6 previous = before.vmethod_2();
                if (previous != null)
                {
                    previous.vmethod_3(item);
                }
                else
                {
                    this.first = item;
                }
                item.vmethod_4(previous);
                item.vmethod_3(before);
                before.vmethod_4(item);
                this.count++;
            }
        }

        /// <summary>
        /// Unlinks item by joining its neighbours, and moves first or last when item was at an end.
        /// The item's own predecessor and successor are left as they were. item must belong to this
        /// list, since count is decremented whatever is passed.
        /// </summary>
        internal virtual void vmethod_6(eval_b6 item)
        {
            eval_b6 next = item.vmethod_1();
            eval_b6 previous = item.vmethod_2();
            this.count--;
            if (next != null)
            {
                next.vmethod_4(previous);
            }
            else
            {
                this.last = previous;
            }
            if (previous != null)
            {
                previous.vmethod_3(next);
            }
            else
            {
                this.first = next;
            }
        }

        public eval_co()
        {
        }

        /// <summary>
        /// Returns a fresh cursor positioned at the current first item.
        /// </summary>
        internal virtual eval_ac vmethod_7()
        {
            return new eval_co.eval_a(this);
        }

        /// <summary>
        /// Cursor over an eval_co where a null current means it has run off the list, which
        /// imethod_0 reports. It holds the list by reference, so imethod_3 and the first/last jumps
        /// reflect changes made after the cursor was created.
        /// </summary>
        internal class eval_a : eval_ac
        {
            private eval_co owner;
            private eval_b6 current;

            public virtual bool imethod_0()
            {
                return (null != this.current);
            }

            /// <summary>
            /// Moves along the current item's eval_b6_0 field. Calling this when imethod_0 is false
            /// throws NullReferenceException.
            /// </summary>
            public virtual void imethod_1()
            {
                this.current = this.current.eval_b6_0;
            }

            /// <summary>
            /// Moves along the current item's eval_b field, and like imethod_1 it needs a current
            /// item.
            /// </summary>
            public virtual void imethod_2()
            {
                this.current = this.current.eval_b;
            }

            public virtual void eval_e()
            {
                this.current = this.ko().last;
            }

            public virtual void eval_d()
            {
                this.current = this.ko().first;
            }

            private void SetOwner(eval_co list)
            {
                this.owner = list;
            }

            public virtual int imethod_3()
            {
                return this.ko().count;
            }

            public virtual object eval_as()
            {
                return this.current;
            }

            /// <summary>
            /// Views the current item as a node, and throws InvalidCastException if that item is
            /// not an eval_c4. imethod_4 does the same for edges.
            /// </summary>
            public virtual eval_c4 imethod_5()
            {
                return (eval_c4)(object)this.current;
            }

            public virtual eval_dg imethod_4()
            {
                return (eval_dg)(object)this.current;
            }

            internal eval_a(eval_co list)
            {
                this.SetOwner(list);
                this.current = this.ko().first;
            }

            public eval_co ko() { return this.owner; }
        }

    }

    /// <summary>
    /// Slot allocator for the per-element eval_c arrays. eval_a is the array length it has grown
    /// elements to, int_0 is how many slots each growth adds, eval_c is a stack of free slot
    /// indices, and eval_d holds the maps that currently own a slot.
    /// </summary>
    internal class eval_b4
    {
        internal int eval_a;
        internal int int_0;
        internal System.Collections.Generic.List<int> eval_c;
        internal System.Collections.Generic.List<object> eval_d;

        private eval_b4()
        {
        }

        internal eval_b4(int initialSize, int growth)
        {
            this.eval_a = initialSize;
            this.int_0 = growth;
            this.eval_c = new System.Collections.Generic.List<int>();
            // Pushes slots in descending order so that popping from the end hands out 0, 1, 2 and
            // so on. Example: initialSize 3 gives the stack [2,1,0], and the first map gets slot
            // 0.
            for (int i = this.eval_a - 1; i >= 0; i--)
            {
                this.eval_c.Add(i);
            }
            this.eval_d = new System.Collections.Generic.List<object>();
        }

        /// <summary>
        /// Pops a free slot. When none is left it grows the element arrays by int_0 and returns the
        /// first new index. Example: with eval_a 4, int_0 2 and an empty stack, the arrays grow
        /// from 4 to 6, slot 5 is pushed, 4 is returned and eval_a becomes 6. Only elements in
        /// `list` are grown, so it must hold every element the maps are used on.
        /// </summary>
        private int NextFreeSlot(eval_co list)
        {
            if (this.eval_c.Count == 0)
            {
                this.vmethod_2(list, this.eval_a, this.eval_a + this.int_0);
                for (int i = this.eval_a + this.int_0 - 1; i > this.eval_a; i--)
                {
                    this.eval_c.Add(i);
                }
                int slot = this.eval_a;
                this.eval_a += this.int_0;
                return slot;
            }
            int freeSlot = this.eval_c[this.eval_c.Count - 1];
            this.eval_c.RemoveAt(this.eval_c.Count - 1);
            return freeSlot;
        }

        /// <summary>
        /// Creates a node map on a fresh slot and clears that slot on every element in the list, so
        /// values left by an earlier map on the same slot read as unset. vmethod_1 is the edge-map
        /// counterpart.
        /// </summary>
        internal virtual eval_a5 vmethod_0(eval_co list)
        {
            int slot = this.NextFreeSlot(list);
            eval_bn map = new eval_bn(slot, this);
            this.eval_d.Add(map);
            this.vmethod_4(list, slot);
            return map;
        }

        internal virtual eval_am vmethod_1(eval_co list)
        {
            int slot = this.NextFreeSlot(list);
            eval_b5 map = new eval_b5(slot, this);
            this.eval_d.Add(map);
            this.vmethod_4(list, slot);
            return map;
        }

        /// <summary>
        /// Replaces each element's array with one of newSize and copies the first oldSize entries,
        /// so the added entries start null. Array.Copy throws if oldSize exceeds an element's
        /// current length.
        /// </summary>
        internal virtual void vmethod_2(eval_co list, int oldSize, int newSize)
        {
            for (eval_b6 item = list.vmethod_2(); item != null; item = list.vmethod_3(item))
            {
                object[] values = new object[newSize];
                Array.Copy(item.eval_c, 0, values, 0, oldSize);
                item.eval_c = values;
            }
        }

        /// <summary>
        /// Applies the same resize to one element only.
        /// </summary>
        internal virtual void vmethod_3(eval_b6 item, int oldSize, int newSize)
        {
            object[] values = new object[newSize];
            Array.Copy(item.eval_c, 0, values, 0, oldSize);
            item.eval_c = values;
        }

        /// <summary>
        /// Nulls the slot on every element in the list, so a new or released map leaves no stale
        /// value behind.
        /// </summary>
        internal virtual void vmethod_4(eval_co list, int slot)
        {
            for (eval_b6 item = list.vmethod_2(); item != null; item = list.vmethod_3(item))
            {
                item.eval_c[slot] = null;
            }
        }

        /// <summary>
        /// Releases a node map's slot. A second release of the same map throws SystemException;
        /// otherwise the map is marked disposed. Unless the slot is already on the free stack, the
        /// slot is cleared on all elements, pushed back for reuse and the map is dropped from
        /// eval_d. Maps of other types are ignored. vmethod_6 does the same for edge maps.
        /// </summary>
        internal virtual void vmethod_5(eval_a5 nodeMap, eval_co list)
        {
            if (nodeMap is eval_bn)
            {
                bool disposed = ((eval_bn)nodeMap).method_0();
                if (disposed)
                {
                    throw new System.SystemException();
                }
                ((eval_bn)nodeMap).method_1();
                int slot = ((eval_bn)nodeMap).int_0;
                if (!this.eval_c.Contains(slot))
                {
                    this.vmethod_4(list, slot);
                    this.eval_c.Add(slot);
                    this.eval_d.Remove(nodeMap);
                }
            }
        }

        internal virtual void vmethod_6(eval_am edgeMap, eval_co list)
        {
            if (edgeMap is eval_b5)
            {
                bool disposed = ((eval_b5)edgeMap).method_0();
                if (disposed)
                {
                    throw new System.SystemException();
                }
                ((eval_b5)edgeMap).method_1();
                int slot = ((eval_b5)edgeMap).int_0;
                if (!this.eval_c.Contains(slot))
                {
                    this.vmethod_4(list, slot);
                    this.eval_c.Add(slot);
                    this.eval_d.Remove(edgeMap);
                }
            }
        }

        /// <summary>
        /// Copies every registered map's value from source to target. Each entry of eval_d is cast
        /// to eval_bn, so this works only while the registry holds node maps alone; a registered
        /// edge map throws InvalidCastException. vmethod_8 has the mirror rule with eval_b5.
        /// </summary>
        internal virtual void vmethod_7(eval_c4 source, eval_c4 target)
        {
            for (int i = 0; i < this.eval_d.Count; i++)
            {
                int slot = ((eval_bn)this.eval_d[i]).int_0;
                ((eval_b6)target).eval_c[slot] = ((eval_b6)source).eval_c[slot];
            }
        }

        internal virtual void vmethod_8(eval_dg source, eval_dg target)
        {
            for (int i = 0; i < this.eval_d.Count; i++)
            {
                int slot = ((eval_b5)this.eval_d[i]).int_0;
                ((eval_b6)target).eval_c[slot] = ((eval_b6)source).eval_c[slot];
            }
        }

        /// <summary>
        /// Copies the capacity, growth and both lists into a new allocator. The lists are new, so
        /// later allocation on one does not change the other, but the map objects in eval_d are the
        /// same instances.
        /// </summary>
        internal virtual eval_b4 vmethod_9()
        {
            eval_b4 copy = new eval_b4();
            copy.eval_a = this.eval_a;
            copy.int_0 = this.int_0;
            copy.eval_d = new System.Collections.Generic.List<object>(this.eval_d);
            copy.eval_c = new System.Collections.Generic.List<int>(this.eval_c);
            return copy;
        }
    }

    /// <summary>
    /// Recursive depth-first search whose visit state lives in eval_f: null when unvisited,
    /// eval_bg.object_0 while the node is on the recursion path, and eval_bg.object_1 once it is
    /// finished. Subclasses follow the search through empty hooks: eval_ah on entry with the
    /// discovery number, eval_ai for each newly used edge, eval_x after returning over a tree edge,
    /// eval_a on finish and eval_aj before each later root.
    /// </summary>
    public class eval_b1
    {
        private eval_am edgeMarks;
        /// <summary>
        /// dfsCounter numbers nodes in the order they are entered, and completionCounter in the
        /// order they finish; both give 1 to the first node.
        /// </summary>
        private int dfsCounter;
        private int completionCounter;
        private bool visitAllComponents;
        /// <summary>
        /// When false, only the edges from node.vmethod_6() are followed; when true, those from
        /// node.eval_n() are. It is set through eval_b.
        /// </summary>
        private bool useAllEdges;
        protected internal eval_a5 eval_f;

        public virtual void eval_b(bool value)
        {
            this.useAllEdges = value;
        }

        public virtual void eval_a(bool value)
        {
            this.visitAllComponents = value;
        }

        public eval_b1()
        {
            this.useAllEdges = false;
            this.visitAllComponents = true;
        }

        /// <summary>
        /// Starts at the first node the graph's node cursor yields. A graph whose eval_i() is zero
        /// is skipped without fetching any maps.
        /// </summary>
        public virtual void vmethod_0(al graph)
        {
            if (graph.eval_i() != 0)
            {
                this.vmethod_1(graph, graph.vmethod_4().imethod_5());
            }
        }

        /// <summary>
        /// Fetches fresh maps from the graph, resets both counters and visits startNode, which gets
        /// no eval_aj call. With visitAllComponents set, it then scans all nodes and starts a new
        /// tree from each one still unvisited. Both maps are passed back to graph.eval_a at the
        /// end.
        /// </summary>
        public virtual void vmethod_1(al graph, eval_c4 startNode)
        {
            this.eval_f = graph.eval_n();
            this.edgeMarks = graph.eval_h();
            this.dfsCounter = 0;
            this.completionCounter = 0;
            this.Visit(startNode);
            if (this.visitAllComponents)
            {
                eval_q nodes = graph.vmethod_4();
                while (nodes.imethod_0())
                {
                    eval_c4 node = nodes.imethod_5();
                    if (this.eval_f.eval_s(node) == null)
                    {
                        this.eval_aj(node);
                        this.Visit(node);
                    }
                    nodes.imethod_1();
                }
            }
            graph.eval_a(this.eval_f);
            graph.eval_a(this.edgeMarks);
        }

        private void Visit(eval_c4 node)
        {
            int next;
            // The increment comes first, so the first node entered gets 1. Example: for start A
            // with child B, A gets 1 and B gets 2; B then finishes with completion number 1 and A
            // with 2.
            this.dfsCounter = next = this.dfsCounter + 1;
            int dfsNumber = next;
            // The node is marked in progress before its edges are scanned, so an edge leading back
            // to it from a descendant finds it already visited and is not followed.
            this.eval_f.eval_a2(node, eval_bg.object_0);
            this.eval_ah(node, dfsNumber);
            eval_b9 edges = this.useAllEdges ? node.eval_n() : node.vmethod_6();
            while (edges.imethod_0())
            {
                eval_dg edge = edges.imethod_4();
                // Each edge is used once across the whole search. When both endpoints list the
                // same edge, the second endpoint skips it instead of reporting it again.
                if (!this.edgeMarks.eval_v(edge))
                {
                    this.edgeMarks.eval_an(edge, true);
                    eval_c4 opposite = edge.eval_a(node);
                    // An unvisited opposite makes this a tree edge and is entered recursively. A
                    // node that is in progress or finished is reported as a non-tree edge.
                    // Recursion depth equals the length of the current tree path, so a very long
                    // path can exhaust the call stack.
                    if (this.eval_f.eval_s(opposite) == null)
                    {
                        this.eval_ai(edge, opposite, true);
                        this.Visit(opposite);
                        this.eval_x(edge, opposite);
                    }
                    else
                    {
                        this.eval_ai(edge, opposite, false);
                    }
                }
                edges.imethod_1();
            }
            // The completion number is taken after all descendants have finished, so a node always
            // finishes after its children.
            this.eval_a(node, dfsNumber, this.completionCounter = this.completionCounter + 1);
            this.eval_f.eval_a2(node, eval_bg.object_1);
        }

        public virtual void eval_ah(eval_c4 node, int dfsNumber)
        {
        }

        protected internal virtual void eval_a(eval_c4 node, int dfsNumber, int completionNumber)
        {
        }

        protected internal virtual void eval_ai(eval_dg edge, eval_c4 node, bool isTreeEdge)
        {
        }

        protected internal virtual void eval_x(eval_dg edge, eval_c4 node)
        {
        }

        protected internal virtual void eval_aj(eval_c4 node)
        {
        }
    }

    /// <summary>
    /// Fixed-capacity stack on an object array, where top is the index of the top item and -1 when
    /// empty. It never grows, so pushing past capacity, or peeking or popping an empty stack,
    /// throws IndexOutOfRangeException.
    /// </summary>
    public class eval_aw
    {
        private object[] items;
        private int top;

        public eval_aw(int capacity)
        {
            this.items = new object[capacity];
            this.top = -1;
        }

        public virtual object vmethod_0()
        {
            return this.items[this.top];
        }

        /// <summary>
        /// Returns the top item and moves top down one. The array entry keeps its reference until a
        /// later push overwrites it.
        /// </summary>
        public virtual object vmethod_1()
        {
            object[] array = this.items;
            int index;
            this.top = (index = this.top) - 1;
            return array[index];
        }

        public virtual void vmethod_2(object item)
        {
            this.items[this.top = this.top + 1] = item;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual bool eval_b()
        {
            return (this.top < 0);
        }
    }

    /// <summary>
    /// Factories that wrap caller arrays as maps indexed by each element's vmethod_5(). Only the
    /// array of the chosen type is set and the others stay null, so an accessor of another type
    /// throws NullReferenceException. The arrays are used directly, so writes through the map show
    /// up in the caller's array. Each array must be longer than the largest index used.
    /// </summary>
    public class eval_b7
    {
        public static eval_a5 eval_a(double[] values)
        {
            return new av(values, null, null, null);
        }

        public static eval_a5 eval_b(int[] values)
        {
            return new av(null, values, null, null);
        }

        public static eval_a5 eval_b(bool[] values)
        {
            return new av(null, null, values, null);
        }

        public static eval_am eval_a(int[] values)
        {
            return new EdgeArrayMap(null, values, null, null);
        }

        public static eval_am eval_a(bool[] values)
        {
            return new EdgeArrayMap(null, null, values, null);
        }

        public static eval_am eval_a(object[] values)
        {
            return new EdgeArrayMap(null, null, null, values);
        }

        private sealed class EdgeArrayMap : eval_am
        {
            internal double[] doubles;
            internal int[] ints;
            internal bool[] bools;
            internal object[] objects;

            /// <summary>
            /// The key must be an eval_dg, and its vmethod_5() picks the array entry.
            /// </summary>
            public object eval_s(object key)
            {
                return this.objects[((eval_dg)key).vmethod_5()];
            }

            public double eval_u(object key)
            {
                return this.doubles[((eval_dg)key).vmethod_5()];
            }

            public int eval_t(object key)
            {
                return this.ints[((eval_dg)key).vmethod_5()];
            }

            public bool eval_v(object key)
            {
                return this.bools[((eval_dg)key).vmethod_5()];
            }

            public void eval_ak(object key, object value)
            {
                this.objects[((eval_dg)key).vmethod_5()] = value;
            }

            public void eval_al(object key, double value)
            {
                this.doubles[((eval_dg)key).vmethod_5()] = value;
            }

            public void imethod_0(object key, int value)
            {
                this.ints[((eval_dg)key).vmethod_5()] = value;
            }

            public void eval_an(object key, bool value)
            {
                this.bools[((eval_dg)key).vmethod_5()] = value;
            }

            internal EdgeArrayMap(double[] doubleValues, int[] intValues, bool[] boolValues, object[] objectValues)
            {
                this.doubles = doubleValues;
                this.ints = intValues;
                this.bools = boolValues;
                this.objects = objectValues;
            }
        }

        /// <summary>
        /// Node counterpart of EdgeArrayMap, keyed by eval_c4 instead of eval_dg.
        /// </summary>
        internal sealed class av : eval_a5
        {
            internal double[] double_0;
            internal int[] int_0;
            internal bool[] bool_0;
            internal object[] object_0;

            public object eval_s(object key)
            {
                return this.object_0[((eval_c4)key).vmethod_5()];
            }

            public double eval_u(object key)
            {
                return this.double_0[((eval_c4)key).vmethod_5()];
            }

            public int eval_t(object key)
            {
                return this.int_0[((eval_c4)key).vmethod_5()];
            }

            public bool eval_v(object key)
            {
                return this.bool_0[((eval_c4)key).vmethod_5()];
            }

            public void eval_a2(object key, object value)
            {
                this.object_0[((eval_c4)key).vmethod_5()] = value;
            }

            public void eval_a5(object key, double value)
            {
                this.double_0[((eval_c4)key).vmethod_5()] = value;
            }

            public void imethod_0(object key, int value)
            {
                this.int_0[((eval_c4)key).vmethod_5()] = value;
            }

            public void eval_a3(object key, bool value)
            {
                this.bool_0[((eval_c4)key).vmethod_5()] = value;
            }

            internal av(double[] doubleValues, int[] intValues, bool[] boolValues, object[] objectValues)
            {
                this.double_0 = doubleValues;
                this.int_0 = intValues;
                this.bool_0 = boolValues;
                this.object_0 = objectValues;
            }
        }

    }

    /// <summary>
    /// Line stored as a·x + b·y + c = 0.
    /// </summary>
    public class eval_c2
    {
        private double a;
        private double b;
        private double c;

        /// <summary>
        /// A vertical segment, with x values within 0.00001, gives 1·x + 0·y − x0 = 0. Any other
        /// segment gives slope·x − y + intercept = 0. Example: (0,1) to (2,5) has slope 2 and
        /// intercept 1, so a=2, b=−1, c=1. Two equal points fall in the vertical branch.
        /// </summary>
        public eval_c2(eval_ax start, eval_ax end)
        {
            if (AreClose(start.GetX(), end.GetX()))
            {
                this.a = 1;
                this.b = 0;
                this.c = -start.GetX();
            }
            else
            {
                this.b = -1;
                double slope = (end.GetY() - start.GetY()) / (end.GetX() - start.GetX());
                double intercept = start.GetY() - start.GetX() * slope;
                this.a = slope;
                this.c = intercept;
            }
        }

        /// <summary>
        /// Returns null when the lines are parallel: both horizontal (both a near zero), both
        /// vertical (both b near zero), or of the same slope.
        /// </summary>
        public static eval_ax eval_a(eval_c2 first, eval_c2 second)
        {
            if (IsZero(first.vmethod_0()) && IsZero(second.vmethod_0()))
            {
                return null;
            }
            if (IsZero(first.vmethod_1()) && IsZero(second.vmethod_1()))
            {
                return null;
            }
            // If the second line is vertical or the first horizontal, the lines are swapped so the
            // first keeps an x term to recover x from and the second a y term to solve for.
            if (IsZero(second.vmethod_1()) || IsZero(first.vmethod_0()))
            {
                eval_c2 swap = first;
                first = second;
                second = swap;
            }
            // x is eliminated from the second equation by subtracting a2/a1 times the first.
            // Example: with 2x − y + 1 = 0 first and x = 3 second, the swap puts (1, 0, −3) first,
            // so a1=1, b1=0 and rhs1=3. Then b2=−1 and rhs2 = −1 − 2·3 = −7, so y=7 and x=3.
            double a1 = first.vmethod_0();
            double b1 = first.vmethod_1();
            double rhs1 = -first.vmethod_2();
            double b2;
            double rhs2;
            if (!IsZero(first.vmethod_0()))
            {
                b2 = second.vmethod_1() - second.vmethod_0() / first.vmethod_0() * first.vmethod_1();
                rhs2 = -second.vmethod_2() - second.vmethod_0() / first.vmethod_0() * -first.vmethod_2();
            }
            else
            {
                b2 = second.vmethod_1();
                rhs2 = -second.vmethod_2();
            }
            // y comes from the reduced second equation, and x is then recovered from the first
            // line. With no y term left the lines are parallel.
            if (IsZero(b2))
            {
                return null;
            }
            double y = rhs2 / b2;
            double x = (rhs1 - y * b1) / a1;
            return new eval_ax(x, y);
        }

        private static bool IsZero(double value)
        {
            return AreClose(value, 0);
        }

        /// <summary>
        /// The tolerance is absolute, so very large and very small coefficients are compared
        /// against the same 0.00001.
        /// </summary>
        private static bool AreClose(double value1, double value2)
        {
            return System.Math.Abs(value1 - value2) < 0.00001;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual double vmethod_0()
        {
            return this.a;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual double vmethod_1()
        {
            return this.b;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual double vmethod_2()
        {
            return this.c;
        }
    }
    /// <summary>
    /// Map that keeps its values in one slot of each node's or edge's data array; the slot is handed
    /// out and taken back by eval_b4. An unset value reads as null, 0 or false.
    /// </summary>
    internal abstract class SlotMap
    {
        /// <summary>
        /// Slot index read and written in each key's eval_c array; it stays fixed for the map's
        /// life.
        /// </summary>
        internal int int_0;
        /// <summary>
        /// Set once by eval_b4 on release and checked there to reject a second release.
        /// </summary>
        private bool disposed;

        internal SlotMap(int slot, eval_b4 owner)
        {
            this.int_0 = slot;
        }

        internal bool method_0()
        {
            return this.disposed;
        }

        internal void method_1()
        {
            this.disposed = true;
        }

        /// <summary>
        /// Reads the raw slot value. The key must be an eval_b6 whose array reaches this slot.
        /// </summary>
        public object eval_s(object key)
        {
            return ((eval_b6)key).eval_c[this.int_0];
        }

        /// <summary>
        /// An unset slot reads as 0. A set value is unboxed as int, so a slot written with a double
        /// or a bool throws InvalidCastException here. eval_u and eval_v follow the same rule for
        /// their types.
        /// </summary>
        public int eval_t(object key)
        {
            object value = this.eval_s(key);
            return value == null ? 0 : (int)value;
        }

        public double eval_u(object key)
        {
            object value = this.eval_s(key);
            return value == null ? 0.0 : (double)value;
        }

        public bool eval_v(object key)
        {
            object value = this.eval_s(key);
            return value != null && (bool)value;
        }

        /// <summary>
        /// Boxes the value into the key's slot, and the typed readers expect that same type back.
        /// </summary>
        protected void Set(object key, object value)
        {
            ((eval_b6)key).eval_c[this.int_0] = value;
        }

        public void imethod_0(object key, int value)
        {
            this.Set(key, value);
        }
    }

    /// <summary>Node map over one slot of each node's data array.</summary>
    internal sealed class eval_bn : SlotMap, INodeMap
    {
        internal eval_bn(int slot, eval_b4 owner) : base(slot, owner)
        {
        }

        public void eval_a2(object key, object value)
        {
            this.Set(key, value);
        }

        /// <summary>
        /// Stores a boxed bool, so this slot must be read back through eval_v or eval_s.
        /// </summary>
        public void eval_a3(object key, bool value)
        {
            this.Set(key, value);
        }

        public void eval_a5(object key, double value)
        {
            this.Set(key, value);
        }
    }

    /// <summary>Edge map over one slot of each edge's data array.</summary>
    internal sealed class eval_b5 : SlotMap, IEdgeMap
    {
        internal eval_b5(int slot, eval_b4 owner) : base(slot, owner)
        {
        }

        public void eval_ak(object key, object value)
        {
            this.Set(key, value);
        }

        public void eval_an(object key, bool value)
        {
            this.Set(key, value);
        }

        public void eval_al(object key, double value)
        {
            this.Set(key, value);
        }
    }

    /// <summary>
    /// Cursor over the graph's own node or edge list, read as nodes or as edges.
    /// </summary>
    internal interface eval_ac : INodeCursor, IEdgeCursor
    {
    }
}
