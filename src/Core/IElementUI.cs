using System.Windows;

namespace ZalmeNia.Core
{
	public interface IElementUI
	{
		/// <summary>
		/// Refreshes the view using the context, the items and the reader supplied.
		/// </summary>
		void Update(eval_b0 context, eval_l[] items, IValueReader reader);

		/// <summary>
		/// Properties here are write-only, so callers push state and never read it back.
		/// </summary>
		eval_a5 Renderer { set; }

		double Width { set; }

		void SetZoom(double zoom);

		double Height { set; }

		double Opacity { set; }
	}
}
