/*
 * A WPF ShaderEffect running the Ripple.ps pixel shader, whose URI eval_a4.eval_b builds. Center,
 * Amplitude, Frequency and Phase are dependency properties tied to shader constant registers 0 to
 * 3, and Input is sampler 0. The static constructor registers them and loads the one PixelShader
 * every instance shares, and the get/set pairs wrap GetValue and SetValue.
 */
namespace ZalmeNia.Core
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Effects;

	public class eval_bv : ShaderEffect
	{
		public static readonly DependencyProperty nd;
		public static readonly DependencyProperty ne;
		public static readonly DependencyProperty nf;
		public static readonly DependencyProperty ng;
		public static readonly DependencyProperty nh;
		private static PixelShader shader;

		public eval_bv()
		{
			this.PixelShader = shader;
			// Pushing each property here sends the defaults to the shader (center 0.5, 0.5,
			// amplitude 0.1, frequency 50, phase 0). Otherwise a register would only be set once
			// its value changed.
			base.UpdateShaderValue(nd);
			base.UpdateShaderValue(ne);
			base.UpdateShaderValue(ng);
			base.UpdateShaderValue(nf);
			base.UpdateShaderValue(nh);
		}

		static eval_bv()
		{
			nd = DependencyProperty.Register("Center", typeof(Point), typeof(eval_bv), new UIPropertyMetadata(new Point(0.5, 0.5), ShaderEffect.PixelShaderConstantCallback(0)));
			ne = DependencyProperty.Register("Amplitude", typeof(double), typeof(eval_bv), new UIPropertyMetadata(0.1, ShaderEffect.PixelShaderConstantCallback(1)));
			nf = DependencyProperty.Register("Frequency", typeof(double), typeof(eval_bv), new UIPropertyMetadata(50.0, ShaderEffect.PixelShaderConstantCallback(2)));
			ng = DependencyProperty.Register("Phase", typeof(double), typeof(eval_bv), new UIPropertyMetadata(0.0, ShaderEffect.PixelShaderConstantCallback(3)));
			nh = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(eval_bv), 0);
			shader = new PixelShader();
			shader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Ripple.ps");
		}

		public Point eval_d()
		{
			return (Point) base.GetValue(nd);
		}

		public void eval_a(Point center)
		{
			base.SetValue(nd, center);
		}

		public double eval_e()
		{
			return (double) base.GetValue(ne);
		}

		public void eval_a(double amplitude)
		{
			base.SetValue(ne, amplitude);
		}

		public double eval_c()
		{
			return (double) base.GetValue(nf);
		}

		public void eval_c(double frequency)
		{
			base.SetValue(nf, frequency);
		}

		public double eval_a()
		{
			return (double) base.GetValue(ng);
		}

		public void eval_b(double phase)
		{
			base.SetValue(ng, phase);
		}

		public Brush eval_b()
		{
			return (Brush) base.GetValue(nh);
		}

		public void eval_a(Brush brush)
		{
			base.SetValue(nh, brush);
		}
	}
}
