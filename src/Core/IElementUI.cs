using System.Windows;

namespace ZalmeNia.Core
{
	public interface IElementUI
	{
		/// <summary>
		/// Refreshes the view using the context, the items and the reader supplied.
		/// </summary>
		void eval_bz(eval_b0 context, YValuesLinkedList[] items, IValueReader reader);

		/// <summary>
		/// The setters are write-only, so callers push state and never read it back.
		/// </summary>
		void eval_bx(INodeMap value);

		void eval_bw(double value);

		void eval_by(double value);

		void eval_bu(double value);

		void eval_bv(double value);
	}
}
