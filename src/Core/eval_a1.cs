namespace ZalmeNia.Core
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Effects;

	/// <summary>
	/// Smooth magnifier (fish eye): magnified inside InnerRadius and blended back to the plain
	/// image at OuterRadius. Center and both radii are fractions (0 to 1) of the element size.
	/// </summary>
	public class eval_a1 : ShaderEffect
	{
		public static readonly DependencyProperty nm;
		public static readonly DependencyProperty nn;
		public static readonly DependencyProperty no;
		public static readonly DependencyProperty np;
		public static readonly DependencyProperty nq;
		private static PixelShader shader;

		public eval_a1()
		{
			this.PixelShader = shader;
			base.UpdateShaderValue(nm);
			base.UpdateShaderValue(nn);
			base.UpdateShaderValue(no);
			base.UpdateShaderValue(np);
			base.UpdateShaderValue(nq);
		}

		static eval_a1()
		{
			// Shader registers in order: Center 0, InnerRadius 1, Magnification 2, OuterRadius 3;
			// Input is sampler 0.
			nm = DependencyProperty.Register("Center", typeof(Point), typeof(eval_a1), new UIPropertyMetadata(new Point(0.5, 0.5), ShaderEffect.PixelShaderConstantCallback(0)));
			nn = DependencyProperty.Register("InnerRadius", typeof(double), typeof(eval_a1), new UIPropertyMetadata(0.2, ShaderEffect.PixelShaderConstantCallback(1)));
			no = DependencyProperty.Register("Magnification", typeof(double), typeof(eval_a1), new UIPropertyMetadata(2.0, ShaderEffect.PixelShaderConstantCallback(2)));
			np = DependencyProperty.Register("OuterRadius", typeof(double), typeof(eval_a1), new UIPropertyMetadata(0.4, ShaderEffect.PixelShaderConstantCallback(3)));
			nq = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(eval_a1), 0);
			shader = new PixelShader();
			shader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/SmoothMagnify.ps");
		}

		public void eval_a(Point center)
		{
			base.SetValue(nm, center);
		}

		public void eval_a(double magnification)
		{
			base.SetValue(no, magnification);
		}

		public void eval_b(double innerRadius)
		{
			base.SetValue(nn, innerRadius);
		}

		public void eval_c(double outerRadius)
		{
			base.SetValue(np, outerRadius);
		}
	}
}
