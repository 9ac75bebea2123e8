/*
 * Applies a swirl pixel shader as a WPF effect and mirrors the same distortion in managed code for
 * point and bounds mapping. Center, SwirlStrength and AngleFrequency are dependency properties fed
 * to shader constant registers 0 to 2, and Input is sampler 0. The shader is loaded once in the
 * static constructor and shared by every instance, and each instance builds its own SwirlTransform
 * that reads the current property values.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ZalmeNia.Core
{		
	public class eval_di  : ShaderEffect
	{
		
		/// <summary>
		/// Sampler register 0, bound to the effect's input brush.
		/// </summary>
		public static readonly DependencyProperty lc = RegisterPixelShaderSamplerProperty("Input", typeof(eval_di), 0);
		
		public static readonly DependencyProperty ld = DependencyProperty.Register("Center", typeof(Point), typeof(eval_di), new UIPropertyMetadata(new Point(0.5, 0.5), PixelShaderConstantCallback(0)));
		
		public static readonly DependencyProperty le = DependencyProperty.Register("SwirlStrength", typeof(double), typeof(eval_di), new UIPropertyMetadata(0.5, PixelShaderConstantCallback(1)));
		
		public static readonly DependencyProperty lf = DependencyProperty.Register("AngleFrequency", typeof(Vector), typeof(eval_di), new UIPropertyMetadata(new Vector(1, 1), PixelShaderConstantCallback(2)));
		
		private static PixelShader shader = null;
		
		/// <summary>
		/// UpdateShaderValue pushes each default value to the shader, which otherwise receives
		/// values only when a property changes.
		/// </summary>
		public eval_di() 
		{
			base.PixelShader = eval_di.shader;
			base.UpdateShaderValue(eval_di.ld);
			base.UpdateShaderValue(eval_di.le);
			base.UpdateShaderValue(eval_di.lf);
			base.UpdateShaderValue(eval_di.lc);
			this.mapping = new eval_di.SwirlTransform(this);
		}
		
		public Point eval_c() 
		{
			return (Point) base.GetValue(ld);
		}
		
		public void eval_a(Point center) 
		{
			base.SetValue(eval_di.ld, center);
		}
		
		public double eval_d() 
		{
			return (double) base.GetValue(le);
		}
		
		public void eval_a(double strength) 
		{
			base.SetValue(eval_di.le, strength);
		}
		
		public Vector eval_a() 
		{
			return (Vector) base.GetValue(lf);
		}
		
		public void eval_a(Vector frequency) 
		{
			base.SetValue(eval_di.lf, frequency);
		}
		
		public Brush eval_b() 
		{
			return (Brush) base.GetValue(lc);
		}
		
		public void eval_a(Brush input) 
		{
			base.SetValue(eval_di.lc, input);
		}
		
		private eval_di.SwirlTransform mapping = null;
		
		/// <summary>
		/// WPF uses this transform to map points and bounds through the effect.
		/// </summary>
		protected override GeneralTransform EffectMapping
		{
			get
			{
				return this.mapping;
			}
		}
		
		static eval_di() 
		{
			eval_di.shader = new PixelShader();
			eval_di.shader.UriSource = eval_a4.eval_b("ZalmeNia/Core/Effects/Source/Swirl.ps");
		}
		
		/// <summary>
		/// Maps a point by rotating it about Center. The inverse is the same transform with the
		/// rotation sign flipped.
		/// </summary>
		private class SwirlTransform : GeneralTransform
		{
			
			private readonly eval_di effect;
			
			private bool inverted = false;
			
			private eval_di.SwirlTransform inverse = null;
			
			public SwirlTransform(eval_di owner) 
			{
				this.effect = owner;
			}
			
			public override GeneralTransform Inverse
			{
				get
				{
					// Built once and cached; the clone keeps the same effect, and only the
					// direction flag is flipped.
					if (this.inverse == null) 
					{
						this.inverse = (eval_di.SwirlTransform) this.Clone();
						this.inverse.inverted = !this.inverted;
					}
					return this.inverse;
				}
			}
			
			/// <summary>
			/// Maps only the four corners and returns their bounding box.
			/// </summary>
			public override Rect TransformBounds(Rect rect ) 
			{
				Point topLeft;
                Point topRight;
                Point bottomLeft;
                Point bottomRight;
				if (this.TryTransform(new Point(rect.Left, rect.Top), out topLeft) && this.TryTransform(new Point(rect.Right, rect.Top), out topRight) && this.TryTransform(new Point(rect.Left, rect.Bottom), out bottomLeft) && this.TryTransform(new Point(rect.Right, rect.Bottom), out bottomRight)) 
				{
					double maxX = System.Math.Max(topLeft.X, System.Math.Max(topRight.X, System.Math.Max(bottomLeft.X, bottomRight.X)));
					double minX = System.Math.Min(topLeft.X, System.Math.Min(topRight.X, System.Math.Min(bottomLeft.X, bottomRight.X)));
					double maxY = System.Math.Max(topLeft.Y, System.Math.Max(topRight.Y, System.Math.Max(bottomLeft.Y, bottomRight.Y)));
					double minY = System.Math.Min(topLeft.Y, System.Math.Min(topRight.Y, System.Math.Min(bottomLeft.Y, bottomRight.Y)));
					return new Rect(minX, minY, maxX - minX, maxY - minY);
				}
				return Rect.Empty;
			}
			
			/// <summary>
			/// The angle about Center grows by strength times distance, negated unless inverted.
			/// With Center (0.5,0.5), strength 0.5 and frequency (1,1), point (1,0.5) has distance
			/// 0.5 and angle -0.25, giving about (0.984,0.376).
			/// </summary>
			public override bool TryTransform(Point targetPoint, out Point result ) 
			{
				double dx = targetPoint.X - this.effect.eval_c().X;
				double dy = targetPoint.Y - this.effect.eval_c().Y;
				Point direction = new Point(dx, dy);
				double distance = System.Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
				direction.X = direction.X / distance;
				direction.Y = direction.Y / distance;
				double angle = System.Math.Atan2(direction.Y, direction.X);
				int sign = this.inverted ? 1 : -1;
				double twisted = angle + sign * this.effect.eval_d() * distance;
				Point frequency = new Point(this.effect.eval_a().X, this.effect.eval_a().Y);
				double offsetX = System.Math.Cos(frequency.X * twisted) * distance;
				double offsetY = System.Math.Sin(frequency.Y * twisted) * distance;
				result = new Point(this.effect.eval_c().X + offsetX, this.effect.eval_c().Y + offsetY);
				return true;
			}
			
			/// <summary>
			/// Freezable cloning copies dependency properties only, so the plain inverted field is
			/// carried over here.
			/// </summary>
			protected override Freezable CreateInstanceCore() 
			{
				return new eval_di.SwirlTransform(this.effect)
				{
					inverted = this.inverted
				};
			}
		}
	}
}
