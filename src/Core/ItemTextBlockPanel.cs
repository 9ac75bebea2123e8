/*
 * Pool of TextBlocks kept on a given panel. Borrow hands them out in order and Get reaches them by
 * position. Borrow advances a cursor and either reuses an existing block or creates and attaches a
 * new one. SetCount resets the cursor and detaches and forgets the blocks at and above the new
 * count.
 */
using System.Windows.Controls;

namespace ZalmeNia.Core {
    public class ItemTextBlockPanel {
        private Panel panel;
        private System.Collections.Generic.IList<TextBlock> itemList = new System.Collections.Generic.List<TextBlock>();
        /// <summary>
        /// Expected number of labels; Borrow does not check it.
        /// </summary>
        private int count = 2;
        /// <summary>
        /// Index of the last block handed out; -1 means none since the last SetCount.
        /// </summary>
        private int maxIndex = -1;

        public ItemTextBlockPanel(Panel panel) : this(panel, 2) {
        }

        public ItemTextBlockPanel(Panel panel, int count) {
            this.panel = panel;
            this.count = count;
        }

        public int GetCount() {
            return this.count;
        }

        /// <summary>
        /// Example: count 3 with three blocks held, SetCount(1) removes blocks 2 and 1. With only
        /// two blocks held, SetCount(2) skips index 2 and removes nothing. The cursor resets even
        /// when the count is raised.
        /// </summary>
        public void SetCount(int value) {
            maxIndex = -1;
            if(value < this.count) {
                for(int index = this.count - 1; index >= value; index--) {
                    if(index > itemList.Count - 1)
                        continue;
                    TextBlock item = itemList[index];
                    itemList.Remove(item);
                    panel.Children.Remove(item);
                }
            }
            this.count = value;
        }

        public TextBlock Borrow() {
            maxIndex++;
            TextBlock textBlock = null;
            if(maxIndex == itemList.Count) {
                textBlock = new TextBlock();
                panel.Children.Add(textBlock);
                itemList.Add(textBlock);
                return textBlock;
            } else {
                textBlock = itemList[maxIndex];
                if(!panel.Children.Contains(textBlock)) {
                    panel.Children.Add(textBlock);
                }
                return textBlock;
            }
        }

        /// <summary>
        /// Moves a held block to the end of the list and off the panel, and steps the cursor back;
        /// a block not in the list is ignored.
        /// </summary>
        public void Return(TextBlock textBlock) {
            if(itemList.Remove(textBlock)) {
                panel.Children.Remove(textBlock);
                itemList.Add(textBlock);
                maxIndex--;
            }
        }

        public void TraverseItem(System.Action<TextBlock> func) {
            foreach(TextBlock textBlock in itemList) {
                func(textBlock);
            }
        }

        public TextBlock Get(int index) {
            return itemList[index];
        }
    }
}
