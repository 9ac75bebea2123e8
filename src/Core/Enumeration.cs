/*
 * Wraps a cursor as an IEnumerator<object> whose MoveNext only tests imethod_0, while reading
 * Current fetches eval_as and then advances with imethod_1, so each Current read consumes one
 * element.
 */
using eval_c7 = ZalmeNia.Core.ICursor;
using System.Collections;
using System.Collections.Generic;

namespace ZalmeNia.Core {
	public sealed class Enumeration {
		public static IEnumerator<object> Create(eval_c7 iterator) {
			return new IteratorEnumerator(iterator);
		}

		private sealed class IteratorEnumerator : IEnumerator<object> {
			public void Dispose() {}

			public object Current {
				get {
					if (!iterator.imethod_0()) {
						throw new System.ArgumentOutOfRangeException();
					}
					object element = iterator.eval_as();
					iterator.imethod_1();
					return element;
				}
			}
			public bool MoveNext() {
				return iterator.imethod_0();
			}

			public void Remove() {
				throw new System.NotSupportedException();
			}

			public IteratorEnumerator(eval_c7 iterator) {
				this.iterator = iterator;
			}

			/// <summary>
			/// Does not rewind; the wrapped cursor keeps its position.
			/// </summary>
			public void Reset() {}

			private eval_c7 iterator;
		}
	}
}
