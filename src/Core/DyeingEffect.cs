/*
 * Dyes rendered content through a pixel shader. The static constructor registers the Input sampler
 * and the Color constant, then loads one shader that all instances share. Each instance attaches
 * that shader and pushes both current values to it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Dyes the input with a color: the color goes to shader constant register 0.
    /// </summary>
    public class DyeingEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty;
        public static readonly DependencyProperty ColorProperty;

        private static PixelShader pixelShader;

        static DyeingEffect()
        {
            InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(DyeingEffect), 0);
            ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(DyeingEffect), new UIPropertyMetadata(Colors.White, PixelShaderConstantCallback(0)));
            pixelShader = new PixelShader();
            pixelShader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Dyeing.ps");
        }

        public DyeingEffect()
        {
            PixelShader = pixelShader;
            // Without these pushes the shader would get no value until a property first changes,
            // so the white default would never reach it.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(ColorProperty);
        }

        public void SetColorValue(Color color)
        {
            SetValue(ColorProperty, color);
        }
    }
}
