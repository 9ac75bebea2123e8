namespace ZalmeNia.Core
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Effects;

	/// <summary>
	/// Magnifier lens; Center and Radii are given as fractions (0 to 1) of the element size, and
	/// ShrinkFactor is the inverse of the magnification.
	/// </summary>
	public class eval_av : ShaderEffect
	{
		public static readonly DependencyProperty ni;
		public static readonly DependencyProperty nj;
		public static readonly DependencyProperty nk;
		public static readonly DependencyProperty nl;
		private static PixelShader shader;

		public eval_av()
		{
			this.PixelShader = shader;
			base.UpdateShaderValue(ni);
			base.UpdateShaderValue(nj);
			base.UpdateShaderValue(nk);
			base.UpdateShaderValue(nl);
		}

		static eval_av()
		{
			// Shader registers in order: Center 0, Radii 1, ShrinkFactor 2; Input is sampler 0.
			ni = DependencyProperty.Register("Center", typeof(Point), typeof(eval_av), new UIPropertyMetadata(new Point(0.5, 0.5), ShaderEffect.PixelShaderConstantCallback(0)));
			nj = DependencyProperty.Register("Radii", typeof(Size), typeof(eval_av), new UIPropertyMetadata(new Size(0.2, 0.2), ShaderEffect.PixelShaderConstantCallback(1)));
			nk = DependencyProperty.Register("ShrinkFactor", typeof(double), typeof(eval_av), new UIPropertyMetadata(0.5, ShaderEffect.PixelShaderConstantCallback(2)));
			nl = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(eval_av), 0);
			shader = new PixelShader();
			shader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Magnify.ps");
		}

		public void eval_a(Point center)
		{
			base.SetValue(ni, center);
		}

		public void eval_a(Size radii)
		{
			base.SetValue(nj, radii);
		}

		public void eval_a(double shrinkFactor)
		{
			base.SetValue(nk, shrinkFactor);
		}
	}
}
