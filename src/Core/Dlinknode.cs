using System;

namespace ZalmeNia.Core {
	/// 	<summary>
	///
	/// Double linked list node,
	/// has attributes:
	/// 
	/// element:	stored element
	/// next:	pointer to next node
	/// previous:	pointer to previous node
	/// 
	/// </summary>
	///
	public class DLinkNode {
		public virtual object GetElement() {
			return element;
		}

		public virtual void SetElement(object element) {
			this.element = element;
		}

		// constructor
		internal DLinkNode(object element) {
			this.element = element;
		}

		// next node
		public virtual DLinkNode GetNext() {
			return next;
		}

		// previous node
		public virtual DLinkNode GetPrevious() {
			return previous;
		}

		// linked nodes
		internal DLinkNode next;
		internal DLinkNode previous;

		// element
		internal object element;
	}
	
		
}
