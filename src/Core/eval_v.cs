/*
 * A WPF ShaderEffect running the Embossed.ps pixel shader. Input is sampler 0 with bilinear
 * sampling, and Amount (default 15) and Width (default 0.0001) feed constant registers 0 and 1.
 * The static constructor loads one PixelShader from the URI eval_a4.eval_b returns, and every
 * instance shares it.
 */
namespace ZalmeNia.Core
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Effects;

	public class eval_v : ShaderEffect
	{
		public static readonly DependencyProperty my;
		public static readonly DependencyProperty mz;
		public static readonly DependencyProperty na;
		private static PixelShader shader;

		public eval_v()
		{
			// Pushing each property once here sends its default to the shader; otherwise a
			// register is set only when its value changes.
			this.PixelShader = shader;
			base.UpdateShaderValue(my);
			base.UpdateShaderValue(mz);
			base.UpdateShaderValue(na);
		}

		static eval_v()
		{
			my = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(eval_v), 0, SamplingMode.Bilinear);
			mz = DependencyProperty.Register("Amount", typeof(double), typeof(eval_v), new UIPropertyMetadata(15.0, ShaderEffect.PixelShaderConstantCallback(0)));
			na = DependencyProperty.Register("Width", typeof(double), typeof(eval_v), new UIPropertyMetadata(0.0001, ShaderEffect.PixelShaderConstantCallback(1)));
			shader = new PixelShader();
			shader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Embossed.ps");
		}

		public Brush eval_a()
		{
			return (Brush) base.GetValue(my);
		}

		public void eval_a(Brush brush)
		{
			base.SetValue(my, brush);
		}

		public double eval_b()
		{
			return (double) base.GetValue(mz);
		}

		public void eval_a(double amount)
		{
			base.SetValue(mz, amount);
		}

		public double eval_c()
		{
			return (double) base.GetValue(na);
		}

		public void eval_b(double width)
		{
			base.SetValue(na, width);
		}
	}
}
