/*
 * Wraps a pixel shader as a WPF effect with a sampled Input brush and four numeric inputs. The
 * static constructor maps Input to sampler register 0 and CenterX, CenterY, Radius and Amount to
 * constant registers 0 to 3. It also loads one PixelShader that every instance shares. The
 * instance constructor attaches that shader and pushes each current value to it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ZalmeNia.Core  {
/// <summary>
/// 挤压变形像素着色器效果
/// </summary>
    public class PinchEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty;
        public static readonly DependencyProperty CenterXProperty;
        public static readonly DependencyProperty CenterYProperty;
        public static readonly DependencyProperty RadiusProperty;
        public static readonly DependencyProperty AmountProperty;

        private static PixelShader pixelShader;

        static PinchEffect()
        {
            InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(PinchEffect), 0);
            // PixelShaderConstantCallback copies each new value into the given register, so the
            // numbers 0 to 3 must match the constant registers that the shader declares.
            CenterXProperty = DependencyProperty.Register("CenterX", typeof(double), typeof(PinchEffect), new UIPropertyMetadata(0.5, PixelShaderConstantCallback(0)));
            CenterYProperty = DependencyProperty.Register("CenterY", typeof(double), typeof(PinchEffect), new UIPropertyMetadata(0.5, PixelShaderConstantCallback(1)));
            RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(PinchEffect), new UIPropertyMetadata(0.25, PixelShaderConstantCallback(2)));
            AmountProperty = DependencyProperty.Register("Amount", typeof(double), typeof(PinchEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(3)));
            pixelShader = new PixelShader();
            // The location of the shader's bytecode is whatever eval_a4.eval_b returns for this
            // path.
            pixelShader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Pinch.ps");
        }

        public PinchEffect()
        {
            PixelShader = pixelShader;
            // Change callbacks do not fire for default values, so without these calls the shader
            // would never receive the defaults 0.5, 0.5, 0.25 and 0.0.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(CenterXProperty);
            UpdateShaderValue(CenterYProperty);
            UpdateShaderValue(RadiusProperty);
            UpdateShaderValue(AmountProperty);
        }

        /// <summary>
        /// Setting Input or any of the four doubles goes through its dependency property, and the
        /// registered callback forwards the value to the shader.
        /// </summary>
        public Brush Input
        {
            get
            {
                return (Brush)GetValue(InputProperty);
            }
            set
            {
                SetValue(InputProperty, value);
            }
        }

        public double CenterX
        {
            get
            {
                return (double)GetValue(CenterXProperty);
            }
            set
            {
                SetValue(CenterXProperty, value);
            }
        }

        public double CenterY
        {
            get
            {
                return (double)GetValue(CenterYProperty);
            }
            set
            {
                SetValue(CenterYProperty, value);
            }
        }

        public double Radius
        {
            get
            {
                return (double)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }

        public double Amount
        {
            get
            {
                return (double)GetValue(AmountProperty);
            }
            set
            {
                SetValue(AmountProperty, value);
            }
        }
    }
}
