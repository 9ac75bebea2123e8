/*
 * Specializes LinkedList for eval_c4 values: elements are stored as objects in the base nodes and
 * the typed accessors cast them back, while ValuesIterator, a ListIterator that also implements
 * eval_q, returns its current element cast to eval_c4.
 */
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core {
	/// <summary>
	/// YValuesLinkedList class
	/// </summary>
	public class YValuesLinkedList: LinkedList {
		public YValuesLinkedList() {

		}
		
		/// <summary>
		/// 自存储区初始化.
		/// </summary>
		public YValuesLinkedList(eval_q source):base(source) {

		}

		/// <summary>
		/// 自数组初始化.
		/// </summary>
		public YValuesLinkedList(eval_c4[] values) {
			// Each value goes through AddLast, so list order matches array order.
			for (int i = 0; i < values.Length; i++)
				this.AddLast(values[i]);
		}

		public virtual eval_q GetValuesIterator() {
			return new ValuesIterator(this);
		}

		/// <summary>
		/// GetFirst reads the first node directly, so the list must not be empty.
		/// </summary>
		public virtual eval_c4 GetFirstValue() {
			return (eval_c4) this.GetFirst(); 
		}

		public virtual eval_c4 GetLastValue() {
			return (eval_c4) this.GetLast(); 
		}

		public virtual eval_c4 RemoveFirstValue() {
			return (eval_c4) this.RemoveFirst(); 
		}

		internal class ValuesIterator : LinkedList.ListIterator, eval_q {
			private YValuesLinkedList valuesList;

			public ValuesIterator(YValuesLinkedList list):base(list) {
				this.SetValuesList(list);
			}

			private void SetValuesList(YValuesLinkedList list) {
				this.valuesList = list;
			}

			public YValuesLinkedList GetValuesList() {
				return this.valuesList;
			}

			public virtual eval_c4 imethod_5() {
				return (eval_c4)this.eval_as();
			}
		}
	}
}
