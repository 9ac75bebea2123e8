/*
 * Wraps a single WPF Rect in a mutable reference object, exposing its position, size and separate
 * coordinates as get and set pairs that all read or write the one rect_0 field. Static helpers
 * convert between the wrapper and a bare Rect, and another hands out one shared instance built
 * from Rect.Empty.
 */
using System.Windows;

namespace ZalmeNia.Core
{
	public class eval_a8
	{
		/// <summary>
		/// Every caller of the parameterless static eval_a receives this same object; it wraps
		/// Rect.Empty, on which the WPF Rect setters throw InvalidOperationException.
		/// </summary>
		internal static eval_a8 kg = new eval_a8(Rect.Empty);

		/// <summary>
		/// A zero-sized rect at the origin rather than Rect.Empty, so the setters work on an
		/// instance made by the parameterless constructor and eval_h reports false for it.
		/// </summary>
		internal Rect rect_0 = new Rect(0.0, 0.0, 0.0, 0.0);

		[System.Runtime.CompilerServices.SpecialName]
		public static Rect eval_a(eval_a8 eval_a8_0)
		{
			return eval_a8_0.eval_f();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static eval_a8 eval_a(Rect rect_1)
		{
			return new eval_a8(rect_1);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static eval_a8 eval_a()
		{
			return eval_a8.kg;
		}

		public eval_a8()
		{
		}

		public eval_a8(Point point_0, Size size_0)
		{
			this.rect_0 = new Rect(point_0, size_0);
		}

		public eval_a8(Rect rect_1)
		{
			this.rect_0 = rect_1;
		}

		public eval_a8(double double_0, double double_1, double double_2, double double_3)
		{
			// The four-number Rect constructor throws ArgumentException for a negative width or
			// height.
			this.rect_0 = new Rect(double_0, double_1, double_2, double_3);
		}

		public Rect eval_f()
		{
			return this.rect_0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool eval_h()
		{
			return this.rect_0.IsEmpty;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Point eval_i()
		{
			return new Point(this.rect_0.X, this.rect_0.Y);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void eval_a(Point point_0)
		{
			// rect_0 is a field, so assigning its members updates the stored Rect in place instead
			// of a returned copy.
			this.rect_0.X = point_0.X;
			this.rect_0.Y = point_0.Y;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Size eval_b()
		{
			return new Size(this.rect_0.Width, this.rect_0.Height);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void eval_a(Size size_0)
		{
			this.rect_0.Width = size_0.Width;
			this.rect_0.Height = size_0.Height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double method_0()
		{
			return this.rect_0.X;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void method_1(double double_0)
		{
			this.rect_0.X = double_0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double method_2()
		{
			return this.rect_0.Y;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void method_3(double double_0)
		{
			this.rect_0.Y = double_0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double eval_c()
		{
			return this.rect_0.Width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void eval_b(double double_0)
		{
			this.rect_0.Width = double_0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double eval_g()
		{
			return this.rect_0.Height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void eval_a(double double_0)
		{
			this.rect_0.Height = double_0;
		}
	}
}
