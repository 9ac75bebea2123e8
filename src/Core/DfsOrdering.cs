namespace ZalmeNia.Core  {
/// <summary>
/// 按深度优先遍历的完成次序排列节点
/// </summary>
    public class DfsOrdering
    {
        public static ElementList completionOrder(Graph graph)
        {
            // Sized by nodeIndexLimit so every element.index() is a valid slot.
            int[] numbers = new int[graph.nodeIndexLimit()];
            new CompletionNumbering().run(graph, numbers);
            return completionOrder(graph, numbers);
        }

        public static ElementList completionOrder(Graph graph, int[] numbers)
        {
            // Assumes the numbers form a permutation of 0..nodeCount-1; any -1 or gap would throw
            // or leave a null.
            IElement[] ordered = new IElement[graph.nodeCount()];
            IElementCursor cursor = graph.elements();
            while (cursor.ok())
            {
                IElement element = cursor.element();
                int index = element.index();
                ordered[numbers[index]] = element;
                cursor.next();
            }
            return new ElementList(ordered);
        }

        private class CompletionNumbering
        {
            internal int counter;

            public void run(Graph graph, int[] numbers)
            {
                this.counter = 0;
                // -1 marks unvisited; -2 marks on the current DFS path and not yet finished.
                for (int i = numbers.Length - 1; i >= 0; i--)
                {
                    numbers[i] = -1;
                }
                IElementCursor startCursor = graph.elements();
                while (startCursor.ok())
                {
                    IElement start = startCursor.element();
                    // Starts from the first node with no incoming links, then covers every
                    // still-unvisited node so disconnected parts and cycles are numbered too.
                    if (start.inDegree() == 0)
                    {
                        visit(start, start.index(), numbers);
                        break;
                    }
                    startCursor.next();
                }
                IElementCursor cursor = graph.elements();
                while (cursor.ok())
                {
                    IElement element = cursor.element();
                    int index = element.index();
                    if (numbers[index] == -1)
                    {
                        visit(element, index, numbers);
                    }
                    cursor.next();
                }
            }

            private void visit(IElement element, int index, int[] numbers)
            {
                numbers[index] = -2;
                // Targets marked -2 are skipped, which stops the search from looping forever on a
                // cycle.
                for (ILink link = element.firstOutLink(); link != null; link = link.nextOutLink())
                {
                    IElement target = link.target();
                    int targetIndex = target.index();
                    if (numbers[targetIndex] == -1)
                    {
                        visit(target, targetIndex, numbers);
                    }
                }
                // Numbers are assigned in finishing order, so a node finishes after all nodes
                // reachable through unvisited targets.
                numbers[index] = this.counter++;
            }
        }
    }
}
