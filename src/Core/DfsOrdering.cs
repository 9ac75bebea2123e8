/*
 * Numbers a graph's nodes in the order a depth-first search finishes them, then returns the nodes
 * arranged by those numbers. The one-argument completionOrder fills a fresh array through
 * CompletionNumbering.run and hands it to the two-argument overload, which puts each element at
 * the slot named by its number.
 */
namespace ZalmeNia.Core  {
    using Graph = al;
    using IElement = eval_c4;
    using IElementCursor = INodeCursor;
    using ILink = eval_dg;
    using ElementList = YValuesLinkedList;

/// <summary>
/// 按深度优先遍历的完成次序排列节点
/// </summary>
    public class DfsOrdering
    {
        public static ElementList completionOrder(Graph graph)
        {
            // Node indices run from 0 to the node count minus one, so every index is a valid slot.
            int[] numbers = new int[graph.eval_i()];
            new CompletionNumbering().run(graph, numbers);
            return completionOrder(graph, numbers);
        }

        /// <summary>
        /// Needs numbers[i] to be a distinct value below the array length for the element with
        /// index i, because a repeated value would overwrite one slot and leave another null. For
        /// links A to B to C searched from A, the numbers are C=0, B=1 and A=2, which gives the
        /// list C, B, A.
        /// </summary>
        public static ElementList completionOrder(Graph graph, int[] numbers)
        {
            IElement[] ordered = new IElement[graph.eval_i()];
            IElementCursor cursor = graph.vmethod_4();
            while (cursor.imethod_0())
            {
                IElement element = cursor.imethod_5();
                int index = element.vmethod_5();
                ordered[numbers[index]] = element;
                cursor.imethod_1();
            }
            return new ElementList(ordered);
        }

        private class CompletionNumbering
        {
            internal int counter;

            public void run(Graph graph, int[] numbers)
            {
                this.counter = 0;
                for (int i = numbers.Length - 1; i >= 0; i--)
                {
                    numbers[i] = -1;
                }
                IElementCursor startCursor = graph.vmethod_4();
                while (startCursor.imethod_0())
                {
                    IElement start = startCursor.imethod_5();
                    // The search starts first from the first element whose eval_a() is 0, and the
                    // second loop then starts from each element still at -1, so every element is
                    // numbered once.
                    if (start.eval_a() == 0)
                    {
                        visit(start, start.vmethod_5(), numbers);
                        break;
                    }
                    startCursor.imethod_1();
                }
                IElementCursor cursor = graph.vmethod_4();
                while (cursor.imethod_0())
                {
                    IElement element = cursor.imethod_5();
                    int index = element.vmethod_5();
                    if (numbers[index] == -1)
                    {
                        visit(element, index, numbers);
                    }
                    cursor.imethod_1();
                }
            }

            private void visit(IElement element, int index, int[] numbers)
            {
                // -2 marks an element in progress. It differs from the -1 of unreached elements,
                // so links leading back to it are not followed again.
                numbers[index] = -2;
                for (ILink link = element.eval_h(); link != null; link = link.eval_b())
                {
                    IElement target = link.eval_a();
                    int targetIndex = target.vmethod_5();
                    if (numbers[targetIndex] == -1)
                    {
                        visit(target, targetIndex, numbers);
                    }
                }
                // The number is given only after the loop, so targets first reached from here get
                // smaller numbers than this element.
                numbers[index] = this.counter++;
            }
        }
    }
}
