using eval_c7 = ZalmeNia.Core.ICursor;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalmeNia.Core {
	/// 	<summary>
	/// 	LinkedList, most operations are time cost
	/// 	O(1). Getting an element by index is
	/// 	time cost O(n).
	/// 	</summary>
	public class LinkedList : ICollection<object> {
		// constructor
		public LinkedList() {
		}

		public LinkedList(eval_c7 iterator) {
			iterator.eval_d();
			while (iterator.imethod_0()) {
				this.AddLast(iterator.eval_as());
				iterator.imethod_1();
			}
		}

		public LinkedList(object[] elements) {
			for (int i = 0; i < elements.Length; i++) {
				this.AddLast(elements[i]);
			}
		}


		public virtual DLinkNode AddFirst(object element) {
			DLinkNode node = this.CreateNode(element);

			if (first == null) {
				first = last = node;
			} else {
				first.previous = node;
				node.next = first;
				first = node;
			}
			count++;
			return node;
		}

		public virtual DLinkNode AddLast(object element) {
			DLinkNode node = this.CreateNode(element);

			if (last == null) {
				first = last = node;
			} else {
				last.next = node;
				node.previous = last;
				last = node;
			}
			count++;
			return node;
		}

		// 	<summary>
		// 	add node at the end of the list
		// 	</summary>
		public virtual void
		AddLastNode(DLinkNode node) {
			node.previous = null;
			node.next = null;
			if (last == null) {
				first = last = node;
			} else {
				last.next = node;
				node.previous = last;
				last = node;
			}
			count++;
		}

		// 	<summary>
		// 	add node at the start of the list
		// 	</summary>
		public virtual void AddFirstNode(DLinkNode node) {
			node.previous = null;
			node.next = null;
			if (first == null) {
				first = last = node;
			} else {
				first.previous = node;
				node.next = first;
				first = node;
			}
			count++;
		}

		// add adding method to comply with collections framework
		public virtual bool AddElement(object element) {
			this.AddLast(element);
			return true;
		}

		public virtual bool AddAll(ICollection<object> elements) {
			bool changed = false;
			IEnumerator<object> enumerator = elements.GetEnumerator();
			while (enumerator.MoveNext()) {
				if (this.AddElement(enumerator.Current)) {
					changed = true;
				}

			}
			return changed;
		}

		public virtual void AddAll(eval_c7 iterator) {
			while (iterator.imethod_0()) {
				this.AddLast(iterator.eval_as());
				iterator.imethod_1();
			}
		}

		// 	<summary>
		// 	add new element before the specified node
		// 	</summary>
		// 	<param name="element">
		// 	to be add element
		// 	</param>
		// 	<param name="before">
		// 	insert before this node, if null add to the end
		// 	</param>
		// 	<returns>
		// 	the new node
		// 	</returns>
		public virtual DLinkNode InsertBefore(object element, DLinkNode before) {
			// On an empty list first is null, so a null before takes this branch and adds at the
			// start, not the end as documented.
			if (before == first) {
				return this.AddFirst(element);
			} else if (before == null) {
				return this.AddLast(element);
			}
			DLinkNode node = this.CreateNode(element);

			this.InsertNodeBefore(node, before);

			return node;
		}

		// 	<summary>
		// 	insert node before the specified node, if the specified node is null
		// 	the node is added at the start of the list
		// 	</summary>
		public virtual void
		InsertNodeBefore(DLinkNode node, DLinkNode before) {
			// Unlike InsertBefore, a null before here means the list start.
			if (before == null) {
				// add to list start
				AddFirstNode(node);
				return;
			} else if (before == first) {
				// add to list start
				AddFirstNode(node);
				return;
			}
			DLinkNode previous;

			// add at specified position
			if (last == null) {
				// add to a empty space
				node.previous = null;
				node.next = null;
				first = last = node;
			} else {
				// add to a valid space
				previous = before.previous;

				// update new prev link
				before.previous = node;
				node.next = before;

				// update next next
				previous.next = node;
				node.previous = previous;
			}

			count++;
		}

		// 	<summary>
		// 	insert node after the specified node
		// 	</summary>
		// 	<param name="node">
		// 	to be add node
		// 	</param>
		// 	<param name="after">
		// 	insert after this node, if null add to the end
		// 	</param>
		public virtual void
		InsertNodeAfter(DLinkNode node, DLinkNode after) {
			if (after == null) {
				// add to list end, null means the end
				this.AddLastNode(node);
				return;
			} else if (after == last) {
				// add to list end
				this.AddLastNode(node);
				return;
			}
			DLinkNode next;

			// add at specified position
			if (first == null) {
				// add to a empty space
				node.previous = null;
				node.next = null;
				first = last = node;

			} else {
				// add to a valid space
				next = after.next;

				// update new next link
				after.next = node;
				node.next = next;

				// update next prev
				next.previous = node;
				node.previous = after;
			}

			count++;
		}

		// 	<summary>
		// 	add new element after the specified node
		// 	</summary>
		// 	<param name="element">
		// 	to be add element
		// 	</param>
		// 	<param name="after">
		// 	insert after this node, if null add to the start
		// 	</param>
		public virtual DLinkNode InsertAfter(object element, DLinkNode after) {
			// Checked before the null case: on an empty list last is null, so a null after
			// appends, which is the same as adding first.
			if (after == last) {
				// the same as add to the list end
				return this.AddLast(element);
			} else if (after == null) {
				return this.AddFirst(element);
			}
			DLinkNode node = this.CreateNode(element);

			this.InsertNodeAfter(node, after);
			return node;
		}

		// 	<summary>
		// 	get the size of the list
		// 	</summary>
		// 	<returns>
		// 	number of elements
		// 	</returns>
		public virtual int
		Size() {
			return count;
		}

		// 	<summary>
		// 	true if this list contains no elements
		// 	</summary>
		// 	<returns>
		// 	boolean
		// 	</returns>
		public virtual bool
		IsEmpty() {
			return count == 0;
		}

		// 	<summary>
		// 	empty the list
		// 	</summary>
		public virtual void
		ClearAll() {
			first = last = null;
			count = 0;
		}

		// 	<summary>
		// 	get first element
		// 	</summary>
		// 	<returns>
		// 	first element
		// 	</returns>
		public virtual object
		GetFirst() {
			return first.element;
		}

		// 		<summary>
		// 		fetch and remove first element
		// 		</summary>
		// 		<returns>
		// 		first element
		// 		</returns>
		public virtual object
		RemoveFirst() {
			// Throws on an empty list because first is null.
			object element = GetFirst();
			this.RemoveNode(this.GetFirstNode());
			return element;
		}

		// 	<summary>
		// 	add element at the start of the list
		// 	</summary>
		// 	<returns>
		// 	the new node
		// 	</returns>
		public virtual DLinkNode
		Push(object element) {
			return this.AddFirst(element);
		}

		// 		<summary>
		// 		get last element
		// 		</summary>
		// 		<returns>
		// 		last element
		// 		</returns>
		public virtual object
		GetLast() {
			return last.element;
		}

		// 	<summary>
		// 	get last element and remove it
		// 	</summary>
		// 	<returns>
		// 	last element
		// 	</returns>
		public virtual object
		RemoveLast() {
			return this.RemoveNode(last);
		}

		// 	<summary>
		// 	get element at assigned index
		// 	</summary>
		// 	<param name="index">
		// 	index
		// 	</param>
		// 	<returns>
		// 	element
		// 	</returns>
		public virtual object
		Get(int index) {
			int i = 0;
			for (DLinkNode node = first; node != null; node = node.next) {
				if (index == i) {
					return node.element;
				}
				i++;
			}
			return null;
		}

		// 	<summary>
		// 	get the first node
		// 	</summary>
		// 	<returns>
		// 	first node
		// 	</returns>
		public virtual DLinkNode
		GetFirstNode() {
			return first;
		}

		// 	<summary>
		// 	get the last node
		// 	</summary>
		// 	<returns>
		// 	last node
		// 	</returns>
		public virtual DLinkNode
		GetLastNode() {
			return last;
		}

		// 	<summary>
		// 	get the node after the specified node
		// 	</summary>
		// 	<param name="node">
		// 	a node, if it is the last node the
		// 	first node is returned
		// 	</param>
		// 	<returns>
		// 	the node after the input node
		// 	</returns>
		public virtual DLinkNode
		GetNextNode(DLinkNode node) {
			// Wraps around: the last node's successor is first, so callers walking with this never
			// hit null on a non-empty list.
			if (node.next == null) {
				return first;
			} else {
				return node.next;
			}
		}

		// 	<summary>
		// 	get previous node
		// 	</summary>
		// 	<param name="node">
		// 	if it is the first node the last node is returned
		// 	</param>
		// 	<returns>
		// 	previous node
		// 	</returns>
		public virtual DLinkNode
		GetPreviousNode(DLinkNode node) {
			if (node.previous == null) {
				return last;
			} else {
				return node.previous;
			}
		}

		// 	<summary>
		// 	get the element of specified node
		// 	</summary>
		// 	<param name="node">
		// 	specified node
		// 	</param>
		// 	<returns>
		// 	element
		// 	</returns>
		public virtual object
		GetElement(DLinkNode node) {
			return node.element;
		}

		// 	<summary>
		// 	remove a object, add the first object that met
		// 	</summary>
		// 	<param name="element">
		// 	all object to be removed
		// 	</param>
		public virtual bool RemoveElement(object element) {
			DLinkNode node = this.FindNode(element);
			if (node != null) {
				this.RemoveNode(node);
				return true;
			}
			return false;
		}

		// 	<summary>
		// 	remove all elements in collection, add from the first object that met.
		// 	</summary>
		// 	<param name="elements">
		// 	all collection,
		// 	to be removed
		// 	</param>
		// 	<returns>
		// 	true if the list changed as a result of the call
		// 	</returns>
		public virtual bool RemoveAll(ICollection<object> elements) {
			int oldCount = this.Count;
			IList<object> list = new List<object>(elements);
			// Removing a node leaves its next link intact, so advancing from a removed node still
			// reaches the rest of the list.
			for (DLinkNode node = this.GetFirstNode(); node != null; node = node.GetNext()) {

				// List.Contains uses Equals, so every element equal to one in the collection is
				// removed, not just the first.
				if (list.Contains(node.GetElement())) {
					this.RemoveNode(node);
				}
			}
			return !(oldCount == this.Count);
		}

		// 	<summary>
		// 	remove other's elements in collection, add from the first object that met.
		// 	</summary>
		// 	<param name="elements">
		// 	all collection,
		// 	not to be removed
		// 	</param>
		// 	<returns>
		// 	true if the list changed as a result of the call
		// 	</returns>
		public virtual bool RetainAll(ICollection<object> elements) {
			int oldCount = this.Count;
			IList<object> list = new List<object>(elements);
			for (DLinkNode node = this.GetFirstNode(); node != null; node = node.GetNext()) {
				if (!list.Contains(node.GetElement())) {
					this.RemoveNode(node);
				}
			}
			return !(oldCount == this.Count);
		}

		// 	<summary>
		// 	remove node, can improve access speed
		// 	</summary>
		// 	<param name="node">
		// 	to be removed node
		// 	</param>
		// 	<returns>
		// 	element of the removed node
		// 	</returns>
		public virtual object
		RemoveNode(DLinkNode node) {
			{
				// connect begin
				if (node != first) {
					node.previous.next = node.next;
				} else {
					first = node.next;
				}
				// connect end
				if (node != last) {
					node.next.previous = node.previous;
				} else {
					last = node.previous;
				}

				count--;
				return node.element;
			}
		}

		// 	<summary>
		// 	remove the current node of the iterator
		// 	</summary>
		// 	<param name="iterator">
		// 	iterator on the node to be removed
		// 	</param>
		// 	<returns>
		// 	element of the removed node
		// 	</returns>
		public virtual object
		RemoveCurrent(eval_c7 iterator) {
			ListIterator listIterator = (ListIterator) iterator;
			return this.RemoveNode(listIterator.current);
		}

		public virtual eval_c7 GetIterator() {
			return new ListIterator(this);
		}

		IEnumerator<object> IEnumerable<object>.GetEnumerator() {
			return Enumeration.Create(this.GetIterator());
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return Enumeration.Create(this.GetIterator());
		}


		public virtual bool ContainsElement(object element) {
			return !(this.FindNode(element) == null);
		}

		public virtual bool ContainsAll(ICollection<object> elements) {
			IEnumerator<object> enumerator = elements.GetEnumerator();
			while (enumerator.MoveNext()) {
				object element = enumerator.Current;
				if (!this.ContainsElement(element)) {
					return false;
				}

			}
			return true;
		}

		public virtual DLinkNode FindNode(object element) {
			DLinkNode node = first;
			while (node != null) {
				if (node.element == null && element == null) {
					return node;
				} else if (node.element != null && node.element.Equals(element)) {
					return node;
				}
				node = node.next;
			}
			return null;
		}

		public virtual object[] ToArray() {
			object[] elements = new object[this.Count];
			int i = 0;
			DLinkNode node = first;
			while (node != null) {
				elements[i] = node.element;
				node = node.next;
				i++;
			}
			return elements;
		}

		public virtual object[] ToArray(object[] array) {
			// A too-short array is replaced by a new one of the same element type; a longer one
			// keeps its tail entries unchanged.
			if (array.Length < count) {
				array = (object[]) Array.CreateInstance(
				array.GetType().GetElementType(), count);
			}
			int i = 0;
			for (DLinkNode node = first; node != null; node = node.next) {
				array[i++] = node.element;
			}
			return array;
		}

		/// <summary>
		/// Swaps each node's links, then moves via the old next, now stored in previous.
		/// </summary>
		public virtual void Reverse() {
			DLinkNode node = first;
			while (node != null) {
				DLinkNode next = node.next;
				node.next = node.previous;
				node.previous = next;
				node = node.previous;
			}
			DLinkNode oldFirst = first;
			first = last;
			last = oldFirst;
		}

		/// <summary>
		/// Only the elements move between nodes; node objects stay in place, so held node
		/// references now point at different elements.
		/// </summary>
		public virtual void Sort(IComparer<object> comparer) {
			object[] elements = this.ToArray();
			Array.Sort(elements, comparer);
			int i = 0;
			for (DLinkNode node = first; node != null; node = node.next) {
				node.element = elements[i++];
			}
		}

		public virtual void Sort() {
			object[] elements = this.ToArray();
			Array.Sort(elements);
			int i = 0;
			for (DLinkNode node = first; node != null; node = node.next) {
				node.element = elements[i++];
			}
		}

		/// <summary>
		/// Takes over the other list's nodes and leaves it empty; both lists must not be used to
		/// share nodes afterwards.
		/// </summary>
		public virtual void Concat(LinkedList other) {
			if (first == null) {
				first = other.first;
				last = other.last;
			} else if (other.first != null) {
				last.next = other.first;
				other.first.previous = last;
				last = other.last;
			}
			count += other.count;
			other.first = other.last = null;
			other.count = 0;
		}


		private DLinkNode CreateNode(object element) {
			return new DLinkNode(element);
		}

		public virtual void CopyToArray(Array array, int index) {
			int i = 0;
			int length = array.Length;
			object[] buffer = new object[length];
			foreach (object element in this) {
				buffer[i++] = element;
			}
			// The list's elements go to array[index] onwards, so the array must be at least
			// index + Count long.
			i = index;
			for (; i < index + count; i++) {
				array.SetValue(buffer[i - index], i);
			}
		}

		public virtual object GetSyncRoot() {
			return null;
		}

		public virtual bool IsSynchronized() {
			return false;
		}

		// 	<summary>
		// 	internal iteration structure
		// 	</summary>
		public class ListIterator : eval_c7 {
			private void SetList(LinkedList list) {
				this.list = list;
			}

			public LinkedList GetList() {
				return list;
			}

			public virtual bool imethod_0() {
				return !(this.current == null);
			}

			public virtual void imethod_1() {
				this.current = this.current.next;
			}

			public virtual void imethod_2() {
				this.current = this.current.previous;
			}

			public virtual void eval_d() {
				this.current = this.GetList().GetFirstNode();
			}

			public virtual void eval_e() {
				this.current = this.GetList().GetLastNode();
			}

			public virtual int imethod_3() {
				return this.GetList().Count;
			}

			public virtual object eval_as() {
				return this.current.element;
			}

			protected internal ListIterator(LinkedList list) {
				SetList(list);
				eval_d();
			}

			private LinkedList list;

			internal DLinkNode current = null;
		}

		#region ICollection Members

		/// <summary>
		/// copies the elements into the array, the first at arrayIndex
		/// </summary>
		/// <param name="array">the array tocopy to</param>
		/// <param name="arrayIndex">index to start at</param>
		public void CopyTo(object[] array, int arrayIndex) {
			CopyToArray(array, arrayIndex);
		}

		/// <summary>
		/// To add an object to the end of the list
		/// </summary>
		/// <param name="item">object  to be added</param>
		public void Add(object item) {
			AddElement(item);
		}

		/// <summary>
		/// Empty the whole list
		/// </summary>
		public void Clear() {
			ClearAll();
		}

		/// <summary>
		/// To judge whether an object is in the collection or not
		/// </summary>
		/// <param name="item">object to be judged</param>
		/// <returns>
		/// return <c>true</c> if the object is in the collection 
		/// otherwise return <c>false</c>
		/// </returns>
		public bool Contains(object item) {
			return ContainsElement(item);
		}

		/// <summary>
		/// delete an object
		/// </summary>
		/// <param name="item">object to be deleted</param>
		/// <returns>
		/// return <c>true</c> if the opration succeed,otherwise return <c>false</c>
		/// </returns>
		public bool Remove(object item) {
			return RemoveElement(item);
		}

		public bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// return the size of list
		/// </summary>
		public virtual int Count {
			get { return count; }
		}

		#endregion

		// 	<summary>
		// 	number of elements in the list
		// 	</summary>
		private int count;

		// 	<summary>
		// 	The first node of the list
		// 	</summary>
		private DLinkNode first;

		// 	<summary>
		// 	The last node of the list
		// 	</summary>
		private DLinkNode last;
	}
}
