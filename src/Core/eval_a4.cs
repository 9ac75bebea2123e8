/*
 * Static helpers for a WPF diagram view: they build brushes, colours, stroked paths, path
 * geometries and drop-shadow effects from style keywords, read and write properties by reflection,
 * turn WPF hit tests into diagram elements, place text labels on a canvas, and start node-moving
 * animations. The brush, colour and path builders share one static brush cache through eval_c, so
 * equal colours get the same SolidColorBrush instance. Keyword-driven builders fall back to a
 * solid brush or to null when the keyword is absent. The text positioning helpers read the block's
 * actual size, so the block is styled through the text setup overload first.
 */
using System;

using System.Linq;

using System.Collections.Generic;


using System.Text.RegularExpressions;



using System.Reflection;



using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;

using System.Windows.Media;

using System.Windows.Shapes;



namespace ZalmeNia.Core {
  /// <summary>
  /// Holds only static members plus two private nested classes whose instances carry state into
  /// event and hit-test callbacks.
  /// </summary>
  internal sealed class eval_a4 {

		/// <summary>
		/// Builds a relative pack-style resource URI inside the ZalmeNia assembly; "Images/a.png"
		/// becomes "/ZalmeNia;component/Images/a.png". RelativeOrAbsolute lets the Uri constructor
		/// accept the leading-slash form without a base.
		/// </summary>
		internal static System.Uri eval_b(string relativePath) {

			string uriString = "/ZalmeNia;component/" + relativePath;

			return new System.Uri(uriString, System.UriKind.RelativeOrAbsolute);

		}



    #region *PropertyEvaluatorForWPF*

    /// <summary>
    /// Grows bounds in place so a drop shadow or glow drawn around it still fits. The margin is
    /// (ShadowDepth + BlurRadius / 2) * 0.7 with a floor of 3: depth 5 and blur 4 give (5 + 2) *
    /// 0.7 = 4.9, while a glow with depth 0 and blur 4 gives 1.4, raised to 3. Empty bounds and any
    /// other effect, null included, leave bounds unchanged.
    /// </summary>
    internal static

		void eval_a(ref System.Windows.Rect bounds, System.Windows.Media.Effects.Effect effect)

		{

			if (bounds != System.Windows.Rect.Empty && effect is System.Windows.Media.Effects.DropShadowEffect)

			{

				double margin = 0.0;

				System.Windows.Media.Effects.DropShadowEffect dropShadowEffect = effect as System.Windows.Media.Effects.DropShadowEffect;

				margin = (dropShadowEffect.ShadowDepth + dropShadowEffect.BlurRadius / 2.0) * 0.7;

				if (margin < 3.0)

				{

					margin = 3.0;

				}

				eval_a(ref bounds, margin, margin);

			}

		}



		/// <summary>

		/// 以指定颜色和渐变类型初始化一个画刷。

		/// </summary>

		/// <param name="gradientType">渐变类型，参考<see cref="Styles"/> 类中以 SHAPE_GRADIENT 开关的常量。</param>

		/// <param name="startColor">渐变的开始颜色。</param>

		/// <param name="endColor">渐变的结束颜色。</param>

		/// <returns>返回一个画刷。</returns>

		internal static

		System.Windows.Media.Brush eval_a(string gradientType, System.Windows.Media.Color startColor, System.Windows.Media.Color endColor)

		{

			// Null and "none" both yield the cached solid brush of startColor, ignoring endColor.
			// Any other keyword must match one of the exact lower-case names below, or an
			// exception is thrown at brush creation.
			if ("none" != (gradientType) && (gradientType) != null)

			{

				// Linear cases use relative coordinates (0 to 1 across the filled box) and the
				// Pad-spread overload; opposite directions share the same two points and differ
				// only by swapping the colours, e.g. north and south both run from (0, 0) to (0,
				// 1).
				if ("linear.southwest" == (gradientType))

				{

					return eval_a(new System.Windows.Point(1.0, 0.0), new System.Windows.Point(0.0, 1.0), startColor, endColor, 0.0, 1.0);

				}

				if ("linear.southeast" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(1.0, 1.0), startColor, endColor, 0.0, 1.0);

				}

				if ("linear.northwest" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(1.0, 1.0), endColor, startColor, 0.0, 1.0);

				}

				if ("linear.northeast" == (gradientType))

				{

					return eval_a(new System.Windows.Point(1.0, 0.0), new System.Windows.Point(0.0, 1.0), endColor, startColor, 0.0, 1.0);

				}

				if ("linear.north" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.0, 1.0), endColor, startColor, 0.0, 1.0);

				}

				if ("linear.south" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.0, 1.0), startColor, endColor, 0.0, 1.0);

				}

				if ("linear.west" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(1.0, 0.0), endColor, startColor, 0.0, 1.0);

				}

				if ("linear.east" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(1.0, 0.0), startColor, endColor, 0.0, 1.0);

				}

				// Radial cases keep the circle centred and move only the focal point, where the
				// end colour sits; northwest puts it at (0.25, 0.25).
				if ("radial.center" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.5, 0.5));

				}

				if ("radial.southwest" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.25, 0.75));

				}

				if ("radial.southeast" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.75, 0.75));

				}

				if ("radial.northwest" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.25, 0.25));

				}

				if ("radial.northeast" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.75, 0.25));

				}

				if ("radial.north" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.5, 0.25));

				}

				if ("radial.south" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.5, 0.75));

				}

				if ("radial.west" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.25, 0.5));

				}

				if ("radial.east" == (gradientType))

				{

					return eval_a(startColor, endColor, new System.Windows.Point(0.75, 0.5));

				}

				// Spread cases use the Reflect overload with a span ending halfway, so the
				// gradient mirrors back: spread.horizontal runs from startColor at the left edge
				// to endColor at the centre and back to startColor at the right edge.
				if ("spread.horizontal" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.5, 0.0), startColor, endColor);

				}

				if ("spread.vertical" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.0, 0.5), startColor, endColor);

				}

				if ("spread.diagonal" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 1.0), new System.Windows.Point(0.5, 0.5), startColor, endColor);

				}

				if ("spread.antidiagonal" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.5, 0.5), startColor, endColor);

				}

				// spread.north swaps the colours and starts at 0.25 instead of ending at 0.75,
				// which makes it spread.south flipped top to bottom; spread.west relates to
				// spread.east the same way.
				if ("spread.north" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.25), new System.Windows.Point(0.0, 1.0), endColor, startColor);

				}

				if ("spread.south" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.0, 0.75), startColor, endColor);

				}

				if ("spread.west" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.25, 0.0), new System.Windows.Point(1.0, 0.0), endColor, startColor);

				}

				if ("spread.east" == (gradientType))

				{

					return eval_a(new System.Windows.Point(0.0, 0.0), new System.Windows.Point(0.75, 0.0), startColor, endColor);

				}

				// Reached only by a non-null keyword not listed above; the message carries the
				// offending keyword.
				throw new System.Exception("Can not resolve '" + gradientType + "' gradient");

			}

			return eval_c(startColor);

		}



		/// <summary>

		/// 由一个线性渐变画刷的起点、终点和开始颜色、结束颜色创建一个画刷。

		/// </summary>

		/// <param name="startPoint">线性渐变的起点。</param>

		/// <param name="endPoint">线性渐变的终点。</param>

		/// <param name="startColor">渐变的开始颜色。</param>

		/// <param name="endColor">渐变的结束颜色。</param>

		/// <returns>返回一个线性渐变的画刷。 </returns>

		internal static

		System.Windows.Media.LinearGradientBrush eval_a(System.Windows.Point startPoint, System.Windows.Point endPoint, System.Windows.Media.Color startColor, System.Windows.Media.Color endColor)

		{

			System.Windows.Media.LinearGradientBrush linearGradientBrush = new System.Windows.Media.LinearGradientBrush();

			// Reflect mirrors the gradient back and forth outside the StartPoint to EndPoint span
			// instead of padding with the edge colours; the spread keywords depend on this to get
			// a symmetric band from a half-length span.
			linearGradientBrush.SpreadMethod = System.Windows.Media.GradientSpreadMethod.Reflect;

			linearGradientBrush.StartPoint = startPoint;

			linearGradientBrush.EndPoint = endPoint;

			System.Windows.Media.GradientStop gradientStop = new System.Windows.Media.GradientStop();

			gradientStop.Color = startColor;

			gradientStop.Offset = 0.0;

			linearGradientBrush.GradientStops.Add(gradientStop);

			gradientStop = new System.Windows.Media.GradientStop();

			gradientStop.Color = endColor;

			gradientStop.Offset = 1.0;

			linearGradientBrush.GradientStops.Add(gradientStop);

			return linearGradientBrush;

		}



		/// <summary>

		/// 由一个径向渐变画刷的起点、 燃点和开始颜色、结束颜色创建一个画刷。

		/// </summary>

		/// <param name="startColor">渐变的开始颜色。</param>

		/// <param name="endColor">渐变的结束颜色。</param>

		/// <param name="origin">径向渐变的起点。</param>

		/// <returns>返回一个径向渐变画刷。</returns>

		internal static

		System.Windows.Media.RadialGradientBrush eval_a(System.Windows.Media.Color startColor, System.Windows.Media.Color endColor, System.Windows.Point origin)

		{

			System.Windows.Media.RadialGradientBrush radialGradientBrush = new System.Windows.Media.RadialGradientBrush();

			// The circle stays centred in the box and only GradientOrigin moves.
			radialGradientBrush.Center = new System.Windows.Point(0.5, 0.5);

			radialGradientBrush.GradientOrigin = origin;

			System.Windows.Media.GradientStop gradientStop = new System.Windows.Media.GradientStop();

			// Stops are reversed relative to the parameter names: endColor sits at offset 0, the
			// focal point, and startColor at offset 1, the rim.
			gradientStop.Color = endColor;

			gradientStop.Offset = 0.0;

			radialGradientBrush.GradientStops.Add(gradientStop);

			gradientStop = new System.Windows.Media.GradientStop();

			gradientStop.Color = startColor;

			gradientStop.Offset = 1.0;

			radialGradientBrush.GradientStops.Add(gradientStop);

			return radialGradientBrush;

		}



		/// <summary>

		/// 由一个线性渐变画刷的起点、终点、开始颜色和结束颜色，开始偏移比例和结束偏移比例，创建一个画刷。

		/// </summary>

		/// <param name="startPoint">线性渐变的起点。</param>

		/// <param name="endPoint">线性渐变的终点。</param>

		/// <param name="startColor">渐变的开始颜色。</param>

		/// <param name="endColor">渐变的结束颜色。</param>

		/// <param name="startOffset">开始颜色的偏移比例。</param>

		/// <param name="endOffset">结束颜色的偏移比例。</param>

		/// <returns>返回一个线性渐变的画刷。</returns>

		internal static

		System.Windows.Media.LinearGradientBrush eval_a(System.Windows.Point startPoint, System.Windows.Point endPoint, System.Windows.Media.Color startColor, System.Windows.Media.Color endColor, double startOffset, double endOffset)

		{

			// Unlike the four-argument overload this leaves SpreadMethod at its default, Pad, so
			// areas outside the span take the nearest stop colour. Offsets are used as given; the
			// linear keywords above pass 0 and 1.
			System.Windows.Media.LinearGradientBrush linearGradientBrush = new System.Windows.Media.LinearGradientBrush();

			linearGradientBrush.StartPoint = startPoint;

			linearGradientBrush.EndPoint = endPoint;

			System.Windows.Media.GradientStop gradientStop = new System.Windows.Media.GradientStop();

			gradientStop.Color = startColor;

			gradientStop.Offset = startOffset;

			linearGradientBrush.GradientStops.Add(gradientStop);

			gradientStop = new System.Windows.Media.GradientStop();

			gradientStop.Color = endColor;

			gradientStop.Offset = endOffset;

			linearGradientBrush.GradientStops.Add(gradientStop);

			return linearGradientBrush;

		}



		/// <summary>

		/// <para>将一个RGB字符串翻译成WPF的Color色</para>

		/// <para>X = [Ff]; [0-9A-Fa-f] = R[R0-9]; [0-9A-Fa-f][0-9A-Fa-f] =  G[G0-9]; [0-9A-Fa-f][0-9A-Fa-f] = B[B0-9];[0-9A-Fa-f][0-9A-Fa-f]= A[A0-9]; X[RGB][RGBA][0-9A-Fa-f];</para>

		/// <para>(例：FF0000FF)  将返回一个蓝色</para>

		/// </summary>

		/// <param name="colorText">RGB helper string.</param>

		/// <returns></returns>

		public static System.Nullable<System.Windows.Media.Color> eval_a(string colorText)

		{

			// Keeps only characters the pattern accepts one at a time (hex letters and digits) and
			// drops the rest, so "#80FF0000" reduces to "80FF0000". Letters beyond F are dropped
			// too: "0xFF00FF00" keeps the leading 0 and becomes nine characters, which is rejected
			// below.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[abcdefABCDEF\\d]+");

			string text = "";

			string source = colorText;

			for (int i = 0; i < source.Length; i++)

			{

				char character = source[i];

				if (regex.IsMatch(character.ToString()))

				{

					text += character.ToString();

				}

			}

			// Only the eight-digit form is accepted; a six-digit RGB string returns null rather
			// than an opaque colour.
			if (text.Length != 8)

			{

				return null;

			}

			// Digits are read as AARRGGBB: "80FF0000" gives A = 128, R = 255, G = 0, B = 0, a
			// half-transparent red.
			string alphaText = text.Substring(0, 2);

			string redText = text.Substring(2, 2);

			string greenText = text.Substring(4, 2);

			string blueText = text.Substring(6, 2);

			Color result = Colors.Transparent;

			// \d also matches non-ASCII decimal digits, which pass the filter but fail the hex
			// parse; the catch turns that into a null result.
			try

			{

				byte a = byte.Parse(alphaText, System.Globalization.NumberStyles.HexNumber);

				byte r = byte.Parse(redText, System.Globalization.NumberStyles.HexNumber);

				byte g = byte.Parse(greenText, System.Globalization.NumberStyles.HexNumber);

				byte b = byte.Parse(blueText, System.Globalization.NumberStyles.HexNumber);

				result = Color.FromArgb(a, r, g, b);

			}

			catch

			{

				return null;

			}

			return result;

		}



		internal static

		object eval_a(object target, string propertyName)

		{

			// Null target or name gives null, as does a property that cannot be found or read
			// anywhere in the hierarchy, so callers cannot tell a missing property from one whose
			// value is null.
			if (null != (target) && propertyName != null)

			{

				return GetPropertyValue(target, target.GetType(), propertyName);

			}

			return null;

		}



		/// <summary>

		/// 递归查找父类属性。

		/// </summary>

		/// <param name="target">要查找的对象</param>

		/// <param name="type">对象的实际类型。</param>

		/// <param name="propertyName">属性名称。</param>

		/// <returns>返回属性的值。</returns>

		private static

		object GetPropertyValue(object target, System.Type type, string propertyName)

		{

			// The walk ends here once it has passed System.Object, whose BaseType is null.
			if (type == null)

			{

				return null;

			}

			// GetProperty searches public instance and static members, inherited ones included; a
			// name declared twice through hiding can make it throw AmbiguousMatchException, which
			// then propagates to the caller.
			System.Reflection.PropertyInfo pi = type.GetProperty(propertyName);

			if (pi == null)

			{

				return null;

			}

			object result = null;

			try

			{

				// A write-only property, or a getter call that rejects the target with
				// ArgumentException, continues the search from the base of the declaring type, so
				// a readable declaration further up can still supply the value. Each step starts
				// above the previous declaring type, so the walk only moves up.
				if (pi.CanRead)

				{

					result = pi.GetValue(target, null);

					return result;

				}

				result = GetPropertyValue(target, pi.DeclaringType.BaseType, propertyName);

				return result;

			}

			catch (System.ArgumentException)

			{

				result = GetPropertyValue(target, pi.DeclaringType.BaseType, propertyName);

				return result;

			}

		}



		internal static

		void eval_a(object target, string propertyName, object value)

		{

			// Null target or name is ignored, and so is a property that is missing or has no
			// writable declaration anywhere up the hierarchy.
			if (null != (target) && propertyName != null)

			{

				SetPropertyValue(target, target.GetType(), propertyName, value);

				return;

			}

		}



		private static

		void SetPropertyValue(object target, System.Type type, string propertyName, object value)

		{

			if (type == null)

			{

				return;

			}

			System.Reflection.PropertyInfo pi = type.GetProperty(propertyName);

			if (pi == null)

			{

				return;

			}

			try

			{

				// A value of the wrong type makes SetValue throw ArgumentException, which moves
				// the search upward exactly as a read-only property does.
				if (pi.CanWrite)

				{

					pi.SetValue(target, value, null);

				}

				else

				{

					SetPropertyValue(target, pi.DeclaringType.BaseType, propertyName, value);

				}

			}

			catch (System.ArgumentException)

			{

				SetPropertyValue(target, pi.DeclaringType.BaseType, propertyName, value);

			}

		}



		internal static

		void eval_a(ZalmeNia.Network.Network network)

		{

			// Each call makes a fresh state object, kept alive by the two SizeChanged
			// subscriptions below for as long as the canvas and view hold them; calling this twice
			// on one view creates a second state object and a second pair of handlers.
			OverlayState state = new OverlayState();

			state.NetworkView = network;

			// Static and set only while empty, so it keeps the time of the first call in the
			// process; later calls and other views leave it as it is.
			if (!firstUseTime.HasValue)

			{

				firstUseTime = new System.Nullable<System.DateTime>(System.DateTime.Now);

			}

			// CornerOverlay and Label stay null here, so the size handler places only the centred
			// overlay.
			state.Overlay = new WatermarkCanvas(state.NetworkView, LicenseManager.CreateEvaluationText());

			state.CornerOverlay = null;

			state.Label = null;

			state.SizeHandler = null;

			// Both the inner canvas and the view trigger re-centring, since centring depends on
			// the scroll viewer's viewport size.
			state.SizeHandler = new System.Windows.SizeChangedEventHandler(state.OnSizeChanged);

			state.NetworkView.NetworkCanvas.SizeChanged += state.SizeHandler;

			state.NetworkView.SizeChanged += state.SizeHandler;

		}



		internal static

		System.Windows.Rect eval_a(System.Windows.UIElement element)

		{

			// Canvas.GetLeft and GetTop return NaN when the attached value was never set, which
			// counts as 0 here. Size comes from DesiredSize, so an element not yet measured yields
			// a zero-sized rect.
			double x = 0.0;

			double y = 0.0;

			double left = System.Windows.Controls.Canvas.GetLeft(element);

			double top = System.Windows.Controls.Canvas.GetTop(element);

			if (!double.IsNaN(left))

			{

				x = left;

			}

			if (!double.IsNaN(top))

			{

				y = top;

			}

			return new System.Windows.Rect(x, y, element.DesiredSize.Width, element.DesiredSize.Height);

		}



		/// <summary>

		/// 将弧度转为角度。

		/// </summary>

		/// <param name="radians">弧度：double类型，范围从0到2π。</param>

		/// <returns>返回角度：double类型，范围从0到360。</returns>

		internal static

		double eval_b(double radians)

		{

			// No wrapping or range check: π/2 gives 90 and 4π gives 720.
			return radians * 180.0 / System.Math.PI;

		}



		/// <summary>

		/// 将角度转为弧度。

		/// </summary>

		/// <param name="degrees">角度：double类型，范围从0到360。</param>

		/// <returns>返回弧度：double类型，范围从0到2*PI(6.28)之间的数值。</returns>

		internal static

		double eval_a(double degrees)

		{

			// 180 gives π; negative or large angles pass through unscaled to any range, e.g. 720
			// gives 4π.
			return degrees / 180.0 * System.Math.PI;

		}



		/// <summary>

		/// 根据横向和纵向的空间值扩大rect及其四周的范围。

		/// </summary>

		/// <param name="rect">目标rect</param>

		/// <param name="horizontal">横向的空间值</param>

		/// <param name="vertical">纵向的空间值。</param>

		internal static

		void eval_a(ref System.Windows.Rect rect, double horizontal, double vertical)

		{

			// Each side grows by the margin, so width gains twice horizontal; negative margins
			// shrink the rect. Example: (10, 10, 20, 20) grown by 3 and 3 becomes (7, 7, 26, 26).
			double width = rect.Width + horizontal + horizontal;

			if (width < 0.0)

			{

				return;

			}

			double height = rect.Height + vertical + vertical;

			if (height < 0.0)

			{

				return;

			}

			// Both new sizes are checked before any field changes, because WPF's Rect setters
			// throw on a negative size; a too-large negative margin therefore leaves rect exactly
			// as it was.
			rect.X -= horizontal;

			rect.Y -= vertical;

			rect.Width = width;

			rect.Height = height;

		}



		/// <summary>
		/// This class only ever adds entries, one per distinct ARGB colour, and never removes any.
		/// </summary>
		private static System.Collections.Generic.Dictionary<System.Windows.Media.Color, System.Windows.Media.SolidColorBrush> brushCache = new Dictionary<Color, SolidColorBrush>();

    [ThreadStatic]

		internal static bool bv = false;



		internal static

		System.Windows.Media.SolidColorBrush eval_c(System.Windows.Media.Color color)

		{

			System.Windows.Media.SolidColorBrush solidColorBrush = null;

			// Equal colours return the same instance, so callers share it: changing its Color or
			// Opacity would affect every element that got it here. The brushes are not frozen, so
			// as DispatcherObjects they belong to the thread that created them.
			brushCache.TryGetValue(color, out solidColorBrush);

			if (null == (solidColorBrush))

			{

				solidColorBrush = new System.Windows.Media.SolidColorBrush(color);

				brushCache[color] = solidColorBrush;

			}

			return solidColorBrush;

		}



		internal static

		System.Windows.Media.Color eval_b(System.Windows.Media.Color color)

		{

			// Lightens by 50%: each channel moves halfway toward 255, e.g. R = 100 becomes 177.
			return eval_c(color, 50.0);

		}



		internal static

		System.Windows.Media.Color eval_a(System.Windows.Media.Color color)

		{

			// Darkens by 50%: passes -50, which halves each channel, e.g. R = 100 becomes 50.
			return eval_b(color, 50.0);

		}



		internal static

		System.Windows.Media.Color eval_c(System.Windows.Media.Color color, double percent)

		{

			// Percent passes through unchanged, so a negative value here darkens instead of
			// lightening.
			return eval_a(color, percent);

		}



		internal static

		System.Windows.Media.Color eval_b(System.Windows.Media.Color color, double percent)

		{

			// The sign is flipped, so a negative percent here lightens.
			return eval_a(color, -percent);

		}



		private static System.Nullable<DateTime> firstUseTime = null;



		internal static

		System.Windows.Media.Color eval_a(System.Windows.Media.Color color, double percent)

		{

			// Zero returns the input unchanged, the only path that keeps the original alpha.
			if (percent == 0.0)

			{

				return color;

			}

			double red;

			double green;

			double blue;

			if (percent < 0.0)

			{

				// Negative percent darkens by scaling: -30 becomes factor 0.7, so R = 200 becomes
				// 140.
				percent = (100.0 + percent) / 100.0;

				red = color.R * percent;

				green = color.G * percent;

				blue = color.B * percent;

			}

			else

			{

				// Positive percent moves each channel toward 255 by that fraction of the remaining
				// distance: 40% on R = 100 gives 100 + 155 * 0.4 = 162. Percent above 100
				// overshoots, which the Min calls clamp to 255.
				percent /= 100.0;

				red = color.R;

				green = color.G;

				blue = color.B;

				red += (255.0 - red) * percent;

				green += (255.0 - green) * percent;

				blue += (255.0 - blue) * percent;

				red = System.Math.Min(red, 255.0);

				green = System.Math.Min(green, 255.0);

				blue = System.Math.Min(blue, 255.0);

			}

			// The byte casts truncate (177.5 becomes 177) and the channels are packed under a
			// constant high byte, so color.A is not carried into the result.
			return Utils.CreateColor(4278190080u | (uint)((byte)red << 16) | (uint)((byte)green << 8) | (byte)blue);

		}



		internal static

		System.Collections.Generic.IList<T> eval_a<T>(T item)

		{

			// A new mutable list with capacity 1; a null item gives a one-element list holding
			// null.
			System.Collections.Generic.IList<T> list = new System.Collections.Generic.List<T>(1);

			list.Add(item);

			return list;

		}



		internal static

		System.Collections.Generic.IList<T> eval_a<T>(System.Collections.Generic.IList<IData> items) where T : class, IData

		{

			// Casts each item to T without checking: an item of another type throws
			// InvalidCastException, while null items pass through as null. The result is a new
			// list, so later changes to items do not reach it.
			System.Collections.Generic.IList<T> list = new System.Collections.Generic.List<T>(items.Count);

			foreach (IData current in items)

			{

				list.Add((T)(object)current);

			}

			return list;

		}



		internal static

		System.Collections.Generic.IList<T> eval_a<T>(System.Collections.Generic.IList<T> items)

		{

			// Removes duplicates under T's default equality, keeping first occurrences in order:
			// [a, b, a, c] gives [a, b, c]. Contains scans the growing list, so cost grows with
			// the square of the count.
			System.Collections.Generic.IList<T> list = new System.Collections.Generic.List<T>();

			foreach (T current in items)

			{

				if (!list.Contains(current))

				{

					list.Add(current);

				}

			}

			return list;

		}



		internal static

		System.Windows.Media.Matrix eval_a(double angle, double centerX, double centerY)

		{

			// Rotation by angle in radians about (centerX, centerY). The offsets make the centre
			// map to itself: x' = cx*cos - cy*sin + cx*(1 - cos) + cy*sin = cx, and likewise for
			// y. With y pointing down a positive angle turns clockwise.
			double sin = System.Math.Sin(angle);

			double cos = System.Math.Cos(angle);

			double offsetX = centerX * (1.0 - cos) + centerY * sin;

			double offsetY = centerY * (1.0 - cos) - centerX * sin;

			return new System.Windows.Media.Matrix(cos, sin, -sin, cos, offsetX, offsetY);

		}



		internal static

		System.Windows.Shapes.Path eval_a(double thickness, System.Windows.Media.Color color, System.Windows.Media.PenLineCap lineCap, System.Windows.Media.PenLineJoin lineJoin, System.Windows.Media.Geometry geometry, System.Collections.Generic.IList<double> dashPattern)

		{

			System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();

			path.StrokeThickness = thickness;

			// The stroke is the cached brush for color, shared with every other user of that
			// colour.
			path.Stroke = eval_c(color);

			path.StrokeLineJoin = lineJoin;

			path.StrokeStartLineCap = lineCap;

			path.StrokeEndLineCap = lineCap;

			eval_a(path, thickness, lineCap, dashPattern);

			path.Data = geometry;

			return path;

		}



		internal static

		void eval_a(System.Windows.Shapes.Path path, double thickness, System.Windows.Media.PenLineCap lineCap, System.Collections.Generic.IList<double> dashPattern)

		{

			// WPF measures dash and gap lengths in multiples of the stroke thickness, so each
			// absolute length is divided by it: 6, 3 at thickness 2 becomes 3, 1.5. A null or
			// empty pattern or a thickness of zero or less leaves the stroke solid and avoids
			// dividing by zero.
			if (dashPattern != null && dashPattern.Count > 0 && thickness > 0.0)

			{

				System.Windows.Media.DoubleCollection doubleCollection = new System.Windows.Media.DoubleCollection();

				foreach (double dash in dashPattern)

				{

					doubleCollection.Add(dash / thickness);

				}

				path.StrokeDashArray = doubleCollection;

				path.StrokeDashCap = lineCap;

			}

		}



		internal static

		System.Collections.Generic.IList<System.Windows.Point> eval_b(System.Collections.Generic.IList<object> items)

		{

			// Flattens points and point lists into one list in input order; other item types are
			// skipped, and a null argument gives an empty list.
			System.Collections.Generic.IList<System.Windows.Point> list = new System.Collections.Generic.List<System.Windows.Point>();

			if (items != null)

			{

				foreach (object current in items)

				{

					if (current is System.Windows.Point)

					{

						System.Windows.Point item = (System.Windows.Point)current;

						list.Add(item);

					}

					else if (current is System.Collections.Generic.IList<System.Windows.Point>)

					{

						System.Collections.Generic.IList<System.Windows.Point> innerList = (System.Collections.Generic.IList<System.Windows.Point>)current;

						foreach (System.Windows.Point innerPoint in innerList)

						{

							list.Add(innerPoint);

						}

					}

				}

			}

			return list;

		}



		internal static

		System.Windows.Media.Geometry eval_a(System.Collections.Generic.IList<object> items)

		{

			// Builds one open figure from mixed items: a Point or one-point list adds a straight
			// line, a two-point list a quadratic curve (control, end), a three-point list a cubic
			// curve (two controls, end). Lists of other lengths and other object types are
			// skipped; null or empty input gives one empty figure.
			System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();

			System.Windows.Media.PathFigure pathFigure = new System.Windows.Media.PathFigure();

			pathGeometry.Figures.Add(pathFigure);

			bool isFirst = true;

			if (items != null)

			{

				using (System.Collections.Generic.IEnumerator<object> enumerator = items.GetEnumerator())

				{

					while (enumerator.MoveNext())

					{

						object current = enumerator.Current;

						if (current is System.Windows.Point)

						{

							System.Windows.Point point = (System.Windows.Point)current;

							if (isFirst)

							{

								isFirst = false;

								pathFigure.StartPoint = point;

							}

							else

							{

								System.Windows.Media.LineSegment lineSegment = new System.Windows.Media.LineSegment();

								lineSegment.Point = point;

								pathFigure.Segments.Add(lineSegment);

							}

						}

						else if (current is System.Collections.Generic.IList<System.Windows.Point>)

						{

							System.Collections.Generic.IList<System.Windows.Point> list = (System.Collections.Generic.IList<System.Windows.Point>)current;

							if (list.Count == 1)

							{

								if (isFirst)

								{

									isFirst = false;

									pathFigure.StartPoint = list[0];

								}

								else

								{

									System.Windows.Media.LineSegment singleLineSegment = new System.Windows.Media.LineSegment();

									singleLineSegment.Point = list[0];

									pathFigure.Segments.Add(singleLineSegment);

								}

							}

							else if (list.Count == 2)

							{

								// When a curve list comes first, its first point becomes the
								// figure start and also serves as the curve's first control point.
								if (isFirst)

								{

									isFirst = false;

									pathFigure.StartPoint = list[0];

								}

								System.Windows.Media.QuadraticBezierSegment quadraticSegment = new System.Windows.Media.QuadraticBezierSegment();

								quadraticSegment.Point1 = list[0];

								quadraticSegment.Point2 = list[1];

								pathFigure.Segments.Add(quadraticSegment);

							}

							else if (list.Count == 3)

							{

								if (isFirst)

								{

									isFirst = false;

									pathFigure.StartPoint = list[0];

								}

								System.Windows.Media.BezierSegment bezierSegment = new System.Windows.Media.BezierSegment();

								bezierSegment.Point1 = list[0];

								bezierSegment.Point2 = list[1];

								bezierSegment.Point3 = list[2];

								pathFigure.Segments.Add(bezierSegment);

							}

						}

					}

				}

			}

			return pathGeometry;

		}



		internal static

		System.Windows.Media.Geometry eval_a(System.Collections.Generic.IList<System.Windows.Point> points)

		{

			// A null segment list means every point is joined by straight lines.
			return eval_a(points, (System.Collections.Generic.IList<string>)null);

		}



		internal static

		System.Windows.Media.Geometry eval_a(System.Collections.Generic.IList<System.Windows.Point> points, System.Collections.Generic.IList<string> segmentTypes)

		{

			System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();

			bool isFirst = true;

			if (points != null)

			{

				// Each entry consumes points in order: moveTo one (starting a new figure), lineTo
				// one, quadTo two, cubicto three; names are case-sensitive exactly as written. For
				// [moveTo, lineTo, quadTo] and p0 to p3: p0 starts the figure, p1 ends a line, p2
				// is the quadratic control and p3 its end. Points left over are ignored.
				if (segmentTypes != null && segmentTypes.Count != 0)

				{

					System.Windows.Media.PathFigure pathFigure = null;

					int pointIndex = 0;

					int i;

					for (i = 0; i < segmentTypes.Count; i++)

					{

						if ("moveTo" == segmentTypes[i])

						{

							pathFigure = new System.Windows.Media.PathFigure();

							pathGeometry.Figures.Add(pathFigure);

							pathFigure.StartPoint = points[pointIndex++];

						}

						else if ("lineTo" == segmentTypes[i] && pathFigure != null && pointIndex < points.Count)

						{

							System.Windows.Media.LineSegment lineSegment = new System.Windows.Media.LineSegment();

							lineSegment.Point = points[pointIndex++];

							pathFigure.Segments.Add(lineSegment);

						}

						else if ("cubicto" == segmentTypes[i] && pathFigure != null && pointIndex < points.Count - 2)

						{

							System.Windows.Media.BezierSegment bezierSegment = new System.Windows.Media.BezierSegment();

							bezierSegment.Point1 = points[pointIndex++];

							bezierSegment.Point2 = points[pointIndex++];

							bezierSegment.Point3 = points[pointIndex++];

							pathFigure.Segments.Add(bezierSegment);

						}

						else

						{

							// Every entry not handled above ends here, so an unknown name, a
							// segment before any moveTo, or one without enough remaining points
							// all throw with the entry's name.
							if (!("quadTo" == segmentTypes[i]) || pathFigure == null || pointIndex >= points.Count - 1)

							{

								throw new System.Exception("Can not resolve segment '" + segmentTypes[i] + "'");

							}

							System.Windows.Media.QuadraticBezierSegment quadraticSegment = new System.Windows.Media.QuadraticBezierSegment();

							quadraticSegment.Point1 = points[pointIndex++];

							quadraticSegment.Point2 = points[pointIndex++];

							pathFigure.Segments.Add(quadraticSegment);

						}

					}

					return pathGeometry;

				}

				// Without segment types all points form one polyline: the first is the start and
				// each later point adds a line. Figures from either path are left open.
				System.Windows.Media.PathFigure lineFigure = new System.Windows.Media.PathFigure();

				pathGeometry.Figures.Add(lineFigure);

				using (System.Collections.Generic.IEnumerator<System.Windows.Point> enumerator = points.GetEnumerator())

				{

					while (enumerator.MoveNext())

					{

						System.Windows.Point current = enumerator.Current;

						if (isFirst)

						{

							isFirst = false;

							lineFigure.StartPoint = current;

						}

						else

						{

							System.Windows.Media.LineSegment lineSegment = new System.Windows.Media.LineSegment();

							lineSegment.Point = current;

							lineFigure.Segments.Add(lineSegment);

						}

					}

				}

			}

			return pathGeometry;

		}



		internal static

		System.Collections.Generic.IList<IElement> eval_a(object area, System.Windows.UIElement element, System.Func<System.Windows.DependencyObject, IElement> toElement)

		{

      //主要用在点击处理上；

			System.Windows.Media.HitTestFilterCallback filterCallback=null;

      // A Point area uses point hit testing, a Rect area a rectangle geometry; any other area,
      // null included, returns an empty list without testing.
      System.Windows.Media.HitTestResultCallback resultCallback = null;

      eval_a4.HitTestState state=new HitTestState();

			state.ToElement = toElement;

			state.Results = new System.Collections.Generic.List<IElement>();

			state.Parameters = null;

			if (area is System.Windows.Point)

			{

				state.Parameters = new System.Windows.Media.PointHitTestParameters((System.Windows.Point)area);

			}

			else if (area is System.Windows.Rect)

			{

				state.Parameters = new System.Windows.Media.GeometryHitTestParameters(new System.Windows.Media.RectangleGeometry((System.Windows.Rect)area));

			}

			if (null != (state.Parameters))

			{

				System.Windows.Media.HitTestParameters parameters = state.Parameters;

				// The callbacks are bound to the state object, and the returned list is the one
				// Collect fills during the synchronous HitTest call.
				filterCallback = filterCallback ?? new System.Windows.Media.HitTestFilterCallback(state.Filter);

				resultCallback = resultCallback ?? new System.Windows.Media.HitTestResultCallback(state.Collect);

				System.Windows.Media.VisualTreeHelper.HitTest(element, filterCallback, resultCallback, parameters);

			}

			return state.Results;

		}



		internal static

		bool eval_c()

		{

			// Bitwise test, so it is true while Control is held alone or together with other
			// modifiers.
			return (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control;

		}



		internal static

		bool eval_b()

		{

			// Same test for Shift, against the keyboard state at the moment of the call.
			return (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift;

		}



		internal static

		bool eval_a()

		{

			// Same test for Alt.
			return (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Alt) == System.Windows.Input.ModifierKeys.Alt;

		}



		internal static

		bool eval_a<T>(System.Collections.Generic.IList<T> first, System.Collections.Generic.IList<T> second)

		{

			// Two nulls are equal and exactly one null is not. Otherwise the lists' own Equals is
			// tried first, then counts and elements pairwise with object.Equals in order: [1, 2]
			// and [1, 2] are equal, [1, 2] and [2, 1] are not.
			if (first == null && second == null)

			{

				return true;

			}

			if ((first == null && second != null) || (first != null && second == null))

			{

				return false;

			}

			if (first.Equals(second))

			{

				return true;

			}

			bool equal;

			if ((equal = (first.Count == second.Count)))

			{

				int i = 0;

				while (i < first.Count)

				{

					if (!object.Equals(first[i], second[i]))

					{

						equal = false;

						break;

					}

          ++i;

					

				}

			}

			return equal;

		}



		internal static

		T eval_a<T>(IStyle style, string styleName)

		{

			// Without a style object the lookup goes to the static Styles table and the result is
			// cast to T, so a stored value of another type throws InvalidCastException.
			if (style == null)

			{

				return (T)Styles.GetStyle(styleName);

			}

			return style.GetStyle<T>(styleName);

		}



		/// <summary>

		/// 创建经典的glow 和 shadow 效果。(目前只有这两种)。

		/// </summary>

		/// <param name="effectType"><seealso cref="Styles"/> LINE_EFFECT 开关</param>

		/// <param name="color">效果的颜色</param>

		/// <param name="blurRadius">阴影效果的模糊半径</param>

		/// <returns>返回 Effect 对象。</returns>

		internal static

		System.Windows.Media.Effects.Effect eval_a(string effectType, System.Nullable<System.Windows.Media.Color> color, double blurRadius)

		{

			// Returns null, meaning no effect, when color is missing or the keyword is neither
			// "glow" nor "shadow". Both kinds are a DropShadowEffect whose opacity comes from the
			// colour's alpha, e.g. A = 128 gives about 0.5.
			if (!color.HasValue)

			{

				return null;

			}

			if (!("glow" == (effectType)) && !("shadow" == (effectType)))

			{

				return null;

			}

			System.Windows.Media.Effects.DropShadowEffect dropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();

			dropShadowEffect.Color = color.Value;

			dropShadowEffect.Opacity = dropShadowEffect.Color.A / 255.0;

			dropShadowEffect.BlurRadius = blurRadius;

			// A shadow is offset 5 units toward the lower right (320 degrees); a glow has depth 0,
			// so the blur spreads evenly around the shape. The bounds helper at the top of this
			// class grows rectangles to fit either.
			if ("shadow" == (effectType))

			{

				dropShadowEffect.Direction = 320.0;

				dropShadowEffect.ShadowDepth = 5.0;

			}

			else

			{

				dropShadowEffect.Direction = 0.0;

				dropShadowEffect.ShadowDepth = 0.0;

			}

			return dropShadowEffect;

		}



		internal static System.Windows.Data.Binding eval_a(string bindingType, string propertyName)

		{

			// The keyword picks an indexer path on the binding source: "accessor" gives [name],
			// "client" gives [C:name] and "style" gives [S:name]. Any other keyword leaves Path
			// unset, so the binding targets the source object itself. The C: and S: prefixes are
			// the ones the property-change helper below strips.
			System.Windows.Data.Binding binding = new System.Windows.Data.Binding();

			if ("accessor" == (bindingType))

			{

				binding.Path = new System.Windows.PropertyPath("[" + propertyName + "]", new object[0]);

			}

			else if ("client" == (bindingType))

			{

				binding.Path = new System.Windows.PropertyPath("[C:" + propertyName + "]", new object[0]);

			}

			else if ("style" == (bindingType))

			{

				binding.Path = new System.Windows.PropertyPath("[S:" + propertyName + "]", new object[0]);

			}

			return binding;

		}



		internal static

		System.Windows.Media.Effects.Effect eval_b(double scale, double width, double height, System.Windows.Point point)

		{

			eval_av effect = new eval_av();

			// Passes the reciprocal of scale, so scale 2 gives 0.5; a scale of 0 gives positive
			// infinity rather than an exception.
			effect.eval_a(1.0 / scale);

			effect.eval_a(new System.Windows.Size(width, height));

			effect.eval_a(point);

			return effect;

		}



		internal static

		System.Windows.Media.Effects.Effect eval_a(double value0, double value1, double value2, System.Windows.Point point)

		{

			eval_a1 effect = new eval_a1();

			effect.eval_a(value0);

			effect.eval_b(value1);

			effect.eval_c(value2);

			effect.eval_a(point);

			return effect;

		}



		internal static

		void eval_a(System.Windows.Controls.TextBlock textBlock, string text, System.Windows.Media.FontFamily fontFamily, System.Windows.Media.Color color)

		{

			// Uses Defaults.FONT_SIZE with upright, regular-weight, non-underlined text.
			eval_a(textBlock, text, fontFamily, color, Defaults.FONT_SIZE, false, false, false);

		}



		internal static

		void eval_a(System.Windows.Controls.TextBlock textBlock, string text, System.Windows.Media.FontFamily fontFamily, System.Windows.Media.Color color, double fontSize, bool italic, bool bold, bool underline)

		{

			textBlock.FontFamily = fontFamily;

			textBlock.FontSize = fontSize;

			textBlock.FontStyle = (italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal);

			textBlock.FontWeight = (bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal);

			textBlock.TextDecorations = (underline ? System.Windows.TextDecorations.Underline : null);

			textBlock.Foreground = eval_c(color);

			// Null or empty text becomes a single space, so the block always holds one character
			// to lay out.
			textBlock.Text = ((text == null || text == string.Empty) ? " " : text);

			// The positioning helpers below read ActualWidth and ActualHeight, so the text and
			// font are set through this method before a block is positioned.
			textBlock.Arrange(default(System.Windows.Rect));

		}



		internal static

		void eval_b(System.Windows.Controls.TextBlock textBlock, double x, double y)

		{

			// Centres the block on (x, y).
			eval_a(textBlock, x, y, "center");

		}



		internal static

		void eval_a(System.Windows.Controls.TextBlock textBlock, double x, double y)

		{

			// Turns the block a quarter turn counter-clockwise about its own centre and places
			// that centre on (x, y); since the pivot is the centre, the rotation does not shift
			// it. Width 40 and height 10 at (100, 50) give Left 80 and Top 45.
			System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();

			rotateTransform.CenterX = textBlock.ActualWidth / 2.0;

			rotateTransform.CenterY = textBlock.ActualHeight / 2.0;

			rotateTransform.Angle = -90.0;

			textBlock.RenderTransform = rotateTransform;

			textBlock.SetValue(System.Windows.Controls.Canvas.LeftProperty, x - textBlock.ActualWidth / 2.0);

			textBlock.SetValue(System.Windows.Controls.Canvas.TopProperty, y - textBlock.ActualHeight / 2.0);

		}



		internal static

		void eval_a(System.Windows.Controls.TextBlock textBlock, double x, double y, string position)

		{

			double left = 0.0;

			double top = 0.0;

			// position names the side of the point the text sits on: "bottom" puts the box below
			// (x, y), centred horizontally; "topleft" above and to the left. Width 40, height 10
			// at (100, 50) with "topleft" give left 60, top 40. Unknown names, null included,
			// centre the box.
			switch (position)
			{
				case "bottom":

					left = x - textBlock.ActualWidth / 2.0;

					top = y;

					break;

				case "bottomleft":

					left = x - textBlock.ActualWidth;

					top = y;

					break;

				case "bottomright":

					left = x;

					top = y;

					break;

				case "center":

					left = x - textBlock.ActualWidth / 2.0;

					top = y - textBlock.ActualHeight / 2.0;

					break;

				case "top":

					left = x - textBlock.ActualWidth / 2.0;

					top = y - textBlock.ActualHeight;

					break;

				case "left":

					left = x - textBlock.ActualWidth;

					top = y - textBlock.ActualHeight / 2.0;

					break;

				case "right":

					left = x;

					top = y - textBlock.ActualHeight / 2.0;

					break;

				case "topleft":

					left = x - textBlock.ActualWidth;

					top = y - textBlock.ActualHeight;

					break;

				case "topright":

					left = x;

					top = y - textBlock.ActualHeight;

					break;

				default:

					left = x - textBlock.ActualWidth / 2.0;

					top = y - textBlock.ActualHeight / 2.0;

					break;

			}
			textBlock.SetValue(System.Windows.Controls.Canvas.LeftProperty, left);

			textBlock.SetValue(System.Windows.Controls.Canvas.TopProperty, top);

		}



		internal static

		string eval_a<T>(PropertyChangeEvent<T> propertyChangeEvent) where T : class, IData

		{

			// Strips one leading "S:" or "C:", so "S:color" becomes "color"; other names come back
			// unchanged, and only the first prefix goes, so "S:C:x" gives "C:x".
			string text = propertyChangeEvent.PropertyName;

			if (text.IndexOf("S:") == 0)

			{

				text = text.Substring("S:".Length, text.Length - "S:".Length);

			}

			else if (text.IndexOf("C:") == 0)

			{

				text = text.Substring("C:".Length, text.Length - "C:".Length);

			}

			return text;

		}



		internal static

		void eval_a(System.Collections.Generic.IList<IElement> elements, double offsetX, double offsetY, System.Action onCompleted)

		{

			// Null or empty lists and a zero offset do nothing, and onCompleted is then not
			// invoked. Each element is cast to Node, so any other IElement throws
			// InvalidCastException. A node at (10, 20) moved by (5, -5) targets (15, 15); a node
			// listed twice keeps one entry.
			if (elements != null && elements.Count != 0)

			{

				if (offsetX != 0.0 || offsetY != 0.0)

				{

					System.Collections.Generic.Dictionary<Node, System.Windows.Point> dictionary = new System.Collections.Generic.Dictionary<Node, System.Windows.Point>();

					using (System.Collections.Generic.IEnumerator<IElement> enumerator = elements.GetEnumerator())

					{

						while (enumerator.MoveNext())

						{

							Node node = (Node)enumerator.Current;

							dictionary[node] = new System.Windows.Point(node.X + offsetX, node.Y + offsetY);

						}

					}

					eval_b(dictionary, onCompleted);

				}

			}

		}



		/// <summary>

		/// 此方法会强制取消节点可能具有的约束，并将节点摆放在定位点上。在摆放过程中，不会触发对应SpatialVectors中事件（目前认为无人关心）。

		/// 可以这样理解，这个方法与commitLocation()基本一致，只不过是摆放的时候强制约束和非强制约束而已。

		/// </summary>

		/// <param name="locations">一系列节点和坐标点对。</param>

		/// <param name="onCompleted">动画结束后需要执行的操作。</param>

		internal static

		void eval_b(System.Collections.Generic.Dictionary<Node, System.Windows.Point> locations, System.Action onCompleted)

		{

			// A null map returns without starting anything, so onCompleted is not invoked.
			if (locations == null)

			{

				return;

			}

			eval_de animation = new eval_de(locations);

			animation.Start(onCompleted);

			eval_c0.smethod_0(animation);

		}



		/// <summary>

		/// 此方法会摆放节点的的位置， 上下游联系网有所体现。

		/// </summary>

		/// <param name="locations">一系列节点和坐标点对。</param>

		/// <param name="onCompleted">动画结束后需要执行的操作。</param>

		internal static

		void eval_a(System.Collections.Generic.Dictionary<Node, System.Windows.Point> locations, System.Action onCompleted)

		{

			// Same null handling as the forced placement above; only the animation type differs.
			if (locations == null)

			{

				return;

			}

			eval_br animation = new eval_br(locations);

			animation.Start(onCompleted);

			eval_c0.smethod_0(animation);

		}



		internal static

		void eval_a(Node node, System.Windows.Rect bounds, System.Action onCompleted)

		{

			// A null node returns early without running onCompleted; bounds is passed on as given.
			if (node == null)

			{

				return;

			}

			eval_db animation = new eval_db(node, bounds);

			animation.Start(onCompleted);

			eval_c0.smethod_0(animation);

		}

#endregion



		/// <summary>
		/// Carries the overlay and its view into the SizeChanged handler; SizeHandler keeps the one
		/// delegate subscribed to both events.
		/// </summary>
		private sealed class OverlayState

		{

			public WatermarkCanvas Overlay;

			public WatermarkCanvas CornerOverlay;

			public System.Windows.Controls.TextBlock Label;

			public System.Windows.SizeChangedEventHandler SizeHandler;

			public ZalmeNia.Network.Network NetworkView;



			/// <summary>
			/// Every size change of the canvas or the view centres the overlay again and keeps it on
			/// top.
			/// </summary>
			public void OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)

			{

				this.CenterOverlay();

			}



			/// <summary>
			/// Requires CornerOverlay and Label to be set. The overlay is placed so a box the size
			/// of Label ends 8 units from the viewport's right and bottom edges: an 800 by 600
			/// viewport with a 100 by 20 label puts it at (692, 572).
			/// </summary>
			public void PlaceCornerOverlay()

			{

				this.CornerOverlay.Show();

				System.Windows.Controls.Canvas.SetLeft(this.CornerOverlay, this.NetworkView.ScrollViewer.ViewportWidth - this.Label.ActualWidth - 8.0);

				System.Windows.Controls.Canvas.SetTop(this.CornerOverlay, this.NetworkView.ScrollViewer.ViewportHeight - this.Label.ActualHeight - 8.0);

			}



			/// <summary>
			/// Centres a box taken as 180 by 30 in the viewport: 800 by 600 puts it at (310, 285);
			/// viewports smaller than that box give negative coordinates.
			/// </summary>
			public void CenterOverlay()

			{

				this.Overlay.Show();

				System.Windows.Controls.Canvas.SetLeft(this.Overlay, (this.NetworkView.ScrollViewer.ViewportWidth - 180.0) / 2.0);

				System.Windows.Controls.Canvas.SetTop(this.Overlay, (this.NetworkView.ScrollViewer.ViewportHeight - 30.0) / 2.0);

			}

		}



		/// <summary>
		/// Carries the converter, the result list and the parameters into the hit-test callbacks.
		/// </summary>
		private sealed class HitTestState

		{

			public System.Collections.Generic.IList<IElement> Results;

			public System.Windows.Media.HitTestParameters Parameters;

			public System.Func<System.Windows.DependencyObject, IElement> ToElement;



			public System.Windows.Media.HitTestFilterBehavior Filter(System.Windows.DependencyObject candidate)

			{

				// For rectangle hit tests a Viewport3DVisual itself is skipped while its children
				// are still visited; point tests visit it normally.
				if (this.Parameters is System.Windows.Media.GeometryHitTestParameters && candidate is System.Windows.Media.Media3D.Viewport3DVisual)

				{

					return System.Windows.Media.HitTestFilterBehavior.ContinueSkipSelf;

				}

				return System.Windows.Media.HitTestFilterBehavior.Continue;

			}



			public System.Windows.Media.HitTestResultBehavior Collect(System.Windows.Media.HitTestResult result)

			{

				// Each hit visual is mapped to a diagram element; visuals that map to null are
				// ignored, and an element hit through several visuals is added once, in order of
				// first hit. Continue keeps the test going so every hit is collected.
				IElement element = this.ToElement(result.VisualHit);

				if (element != null && !this.Results.Contains(element))

				{

					this.Results.Add(element);

				}

				return System.Windows.Media.HitTestResultBehavior.Continue;

			}

		}

	}

}
