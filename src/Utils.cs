namespace ZalmeNia {

    using System;
    using System.Collections;
    using System.Windows.Data;
    using ZalmeNia.Core;
    using Utils_Base = ZalmeNia.Core.ImageManager;
    using System.Collections.Generic;
    using System.Windows.Media;
    using System.Windows;
    using System.Windows.Media.Effects;

    /// <summary>
    /// helper methods and properties.
    /// </summary>
    public sealed class Utils {
        /// <summary>Version of the ZalmeNia.</summary>
        public static string VERSION {
            get {
                return "2.0";
            }
        }
        /// <summary>
        /// Return a random severity.
        /// </summary>
        /// <returns></returns>
        public static AlarmSeverity RandomSeverity() {
            // Random.Next(Count) returns 0 to Count-1, so every registered severity has equal
            // weight. If Severities is empty, Next(0) returns 0 and the indexer throws.
            return AlarmSeverity.Severities[random.Next(AlarmSeverity.Severities.Count)];
        }

        /// <summary>
        /// Return a random alarm severity but the <see cref="AlarmSeverity.CLEARED"/>.
        /// </summary>
        /// <returns></returns>
        public static AlarmSeverity RandomNonClearedSeverity() {
            // The loop keeps drawing until it gets a severity that is not cleared. It only ends if
            // AlarmSeverity.Severities holds at least one such severity; if every entry counts as
            // cleared, it spins forever.
            AlarmSeverity severity;
            do {
                severity = RandomSeverity();
            } while (AlarmSeverity.IsClearedAlarmSeverity(severity));
            return severity;
        }

        /// <summary>
        /// Return a random color with alpha = 255.
        /// </summary>
        /// <returns></returns>
        public static Color RandomColor() {
            // Alpha 255 makes the color fully opaque; only the RGB channels are random.
            return RandomColor((byte)255);
        }

        /// <summary>
        /// Return a random color with specified alpha.
        /// </summary>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static Color RandomColor(byte alpha) {
            // Each channel comes from random.Next(256), so it falls in 0 to 255, and the three
            // channels are drawn independently.
            int r = random.Next(256);
            int g = random.Next(256);
            int b = random.Next(256);
            // Packs the channels as 0xAARRGGBB, which is the layout CreateColor(uint) unpacks. For
            // example, alpha 255, r 16, g 32, b 48 gives 0xFF102030.
            return CreateColor(((uint)alpha << 24) | ((uint)r << 16) | (uint)(g << 8) | (uint)b);
        }

        /// <summary>Returns a pseudorandom int value between 0 (inclusive) and the specified value (exclusive).</summary>
        public static int RandomInt(int size) {
            // Follows Random.Next(int): the result is in 0 to size-1. A size of 0 returns 0, and a
            // negative size throws.
            return random.Next(size);
        }

        /// <summary>Returns a pseudorandom boolean value.</summary>
        public static bool RandomBool() {
            // RandomInt(2) yields 0 or 1, so true and false are about equally likely.
            return RandomInt(2) != 0;
        }
        /// <summary>
        /// This single generator is shared by every random helper in this class.
        /// </summary>
        private static Random random = new System.Random();
        /// <summary>
        /// ThreadStatic gives each thread its own flag. The field initializer runs only once, on
        /// the thread that initializes the type. Other threads still start at false, because that
        /// is the default for bool.
        /// </summary>
        [ThreadStatic]
        public static bool IsDeserializing = false;

        /// <summary>
        /// Registers a PNG image file as an image asset for later use with the <see cref="GetImageAsset"/> method.
        /// </summary>
        /// <param name="name">The name to use to register the asset.</param>
        /// <param name="uri">The file to use as the image asset.</param>
        public static void RegisterPNGImage(string name, Uri uri) {
            ImageManager.RegisterPng(name, uri);
        }

        /// <summary>
        /// Registers an image asset for later use with the <see cref="GetImageAsset"/> method.
        /// </summary>
        public static void RegisterImage(string name, IImageAsset image) {
            Utils_Base.RegisterImage(name, image);
        }

        /// <summary>
        /// Unregisters a previously registered image for use with the <see cref="GetImageAsset"/> method.
        /// </summary>
        public static void UnregisterImage(string name) {
            Utils_Base.UnregisterImage(name);
        }

        /// <summary>
        /// Registers an image asset using an <see cref="ImageSource"/> instance.
        /// </summary>
        /// <param name="name">The name of the image asset.</param>
        /// <param name="imageSource">The <tt>ImageSource</tt> instance.</param>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        public static void RegisterImageByImageSource(string name, ImageSource imageSource, double width, double height) {
            // Wraps the ImageSource with the given size, so the asset carries its own width and
            // height.
            Utils_Base.RegisterImage(name, new ImageAsset(imageSource, width, height));
        }

        /// <summary>
        /// Registers an image asset as an XML string containing Vector Graphic content.
        /// </summary>
        /// <param name="name">The name of the image asset.</param>
        /// <param name="xamlString">The XML string containing Vector Graphic content.</param>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        public static void RegisterImageByXamlString(string name, string xamlString, double width, double height) {
            // The XAML string is stored in the asset together with the size it should be shown at.
            Utils_Base.RegisterImage(name, new ImageAsset(xamlString, width, height));
        }

        /// <summary>
        /// Registers an image asset as a user control class object.
        /// </summary>
        /// <param name="name">The name of the image asset.</param>
        /// <param name="componentClass">The user control class.</param>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        public static void RegisterImageByComponentClass(string name, Type componentClass, double width, double height) {
            // The component type is stored in the asset together with the size it should be shown
            // at.
            Utils_Base.RegisterImage(name, new ImageAsset(componentClass, width, height));
        }

        /// <summary>
        /// Returns an image's underlying <see cref="ImageSource"/> instance.
        /// </summary>
        /// <param name="image">The image to retrieve the source for.</param>
        /// <returns>The <see cref="ImageSource"/> of the requested image.</returns>
        public static ImageSource GetImageSource(string image) {
            // Passes false, so a missing asset gives null instead of an error. GetImageSource
            // therefore returns null for an unknown name.
            IImageAsset asset = Utils_Base.GetImageAsset(image, false);
            if (asset != null)
                return asset.ImageSource;
            return null;
        }

        /// <summary>
        /// Returns a previously registered <see cref="IImageAsset"/> image asset instance.
        /// </summary>
        /// <param name="image">The name of the image asset to retrieve.</param>
        /// <returns>The <see cref="IImageAsset"/> if found, otherwise <c>null</c>.</returns>
        public static IImageAsset GetImageAsset(string image) {
            // Same lookup as the two-argument overload with errorWhenNull set to false.
            return Utils_Base.GetImageAsset(image, false);
        }

        /// <summary>
        /// Returns a previously registered <see cref="IImageAsset"/> image asset instance.
        /// </summary>
        /// <param name="name">The name of the image asset to retrieve.</param>
        /// <param name="errorWhenNull">set<c>true</c> if the error message does display wnen the result is null, otherwise <c>false</c></param>
        /// <returns>The <see cref="IImageAsset"/> if found, otherwise <c>null</c> or if the errorwhenNull is true throw a exception.</returns>
        public static IImageAsset GetImageAsset(string name, bool errorWhenNull) {
            return Utils_Base.GetImageAsset(name, errorWhenNull);
        }


        /// <summary>
        /// A convenient way to get element's <see cref="ISubNetwork"/>.
        /// </summary>
        /// <param name="element">The element to get</param>
        /// <returns>The element's network.</returns>
        public static ISubNetwork GetSubNetwork(IElement element) {
            return ZalmeNia.Core.NodeHelper.GetSubNetwork(element);
        }

        /// <summary>
        /// Move a collection of elements at specified horizontal and vertical distances.It is equivalent to call MoveElements(elements, xoffset, yoffset, false, null);
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="xoffset">The horizontal distance.</param>
        /// <param name="yoffset">The vertical distance.</param>
        /// <seealso cref="MoveElements(System.Collections.Generic.IList{IElement}, double, double, bool, Action)"/>
        public static void MoveElements(IList<IElement> elements, double xoffset, double yoffset) {
            // Delegates with animation off and no finish callback, so the nodes move immediately.
            MoveElements(elements, xoffset, yoffset, false, null);
        }

        /// <summary>
        /// Move a collection of elements at specified horizontal and vertical distances.
        /// Note that this method can only move nodes, so if the elements collection contains a link, 
        /// its both end nodes will be moved instead.Here is an example:The following code move the node with animate effect.
        /// <code>Utils.MoveElements(nodes, 20, 30, true, delegate(){
        ///                                    Debug.Log("move the node finished.");
        ///                     });</code>
        /// </summary>
        /// <param name="elements">A collection of elements ready to be moved.</param>
        /// <param name="xoffset">Horizontal distance.</param>
        /// <param name="yoffset">Vertical distance.</param>
        /// <param name="animate">Indicates whether the move operation has animation or not.</param>
        /// <param name="finishFunction">This function will be called after the elements are moved finished.</param>
        public static void MoveElements(IList<IElement> elements, double xoffset, double yoffset, bool animate, System.Action finishFunction) {
            // A zero offset returns before any animation starts or any node is touched. The finish
            // function is not called on this path.
            if (xoffset == 0 && yoffset == 0) {
                return;
            }
            // A null or empty collection also returns without calling finishFunction, so callers
            // must not rely on the callback to run.
            if (elements == null || elements.Count == 0) {
                return;
            }
            // MoveStartSupport.Call runs before the new animator is created, and only when
            // animating. The non-animated path never touches MoveStartSupport.
            if (animate) {
                eval_c0.eval_a();
            }
            // Links and other elements are turned into the nodes to move before the offsets are
            // applied. Only Node instances in the result move; anything else is skipped below.
            List<IElement> nodes = new List<IElement>();
            foreach (IElement element in elements) {
                Link link = element as Link;
                foreach (IElement end in link == null ? new IElement[] { element } : new IElement[] { link.FromNode, link.ToNode }) {
                    if (end != null && !nodes.Contains(end)) {
                        nodes.Add(end);
                    }
                }
            }
            elements = NodeHelper.GetTopNodes<IElement>(nodes, null);
            Node node;
            IDictionary newLocations = null;
            // When animating, the nodes are not moved here. Their target positions are collected
            // and handed to the animator, so each node glides from its current location.
            if (animate) {
                newLocations = new Dictionary<object, object>();
            }
            foreach (IElement element in elements) {
                node = element as Node;
                if (node != null) {
                    if (animate) {
                        // The target is the node's current X/Y plus the offset. For example, a
                        // node at (100, 50) moved by (20, 30) ends at (120, 80).
                        newLocations[node] = new Point(node.X + xoffset, node.Y + yoffset);
                    } else {
                        // Without animation, each node jumps straight to its new location, in the
                        // order the node list returns.
                        node.SetLocation(node.X + xoffset, node.Y + yoffset);
                    }
                }
            }
            if (animate) {
                // The animator gets the whole set of targets at once, so all nodes move together
                // rather than one after another.
                eval_de animator = new eval_de(newLocations);
                animator.Start(finishFunction);
                // The animator is recorded with MoveStartSupport only after it has started.
                eval_c0.smethod_0(animator);
            } else {
                // On the immediate path, the callback runs synchronously after every node has been
                // placed, and only if one was supplied.
                if (finishFunction != null) {
                    finishFunction();
                }
            }
        }

        /// <summary>
        /// Filter a collection of elements , only move the element return true.
        /// For example
        /// <code>
        /// IList<IElement> elements = subNetwork.NonNestedElements;
        /// IList<IElement> selection = Utils.FilterMovingElements(elements,
        ///                                delegate(IElement element) {
        ///                                    return subNetwork.IsSelected(element);
        ///                               });
        /// </code>
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="elements">original elements.</param>
        /// <param name="filter">filter funtion.</param>
        /// <returns>a collection of elements.</returns>
        public static IList<TData> FilterMovingElements<TData>(IList<TData> elements, Predicate<TData> filter) where TData : IData {
            // The predicate decides which elements are kept for the move.
            return NodeHelper.GetTopNodes(elements, filter);
        }

        /// <summary>Validate the license file located at specified uri param.</summary>
        /// <param name="uri">The path of license file.</param>
        public static bool ValidateLicense(Uri uri) {
            // The licence is read from the given URI.
            return LicenseManager.LoadLicense(uri);
        }

        /// <summary>Validate the license file located at as a xml text.</summary>
        /// <param name="xmlString">The xml string.</param>
        public static bool ValidateLicense(string xmlString) {
            // This overload takes the licence content itself as XML text rather than a location.
            return LicenseManager.LoadLicense(xmlString);
        }

        /// <summary>
        /// Create <see cref="LinearGradientBrush"/> by gradient code.
        /// </summary>
        /// <param name="gradient">Gradient code, e.g "g,#ff0000,#0000ff,45" or "w,#ff0000,#0000ff,30,30,80,80".</param>
        /// <param name="fillColor">Start color</param>
        /// <param name="gradientColor">End color</param>
        /// <remarks>
        /// <para>
        /// Gradient code: The format is "type,[angle],[x,y,width,height]".
        /// </para>
        /// <para>
        /// Type supports the following values: Point 'h', Linear 'g', Whirl 'w', Glass 'd', Dome 'k', Sliding door 'l'.
        /// </para>
        /// <para>
        /// Angle is the angle of gradient, supports 90, 45, 135, any number is legal.
        /// </para>
        /// <para>
        /// X represents the upper-left corner of the column on the element (these parameters are optional),
        /// Y represents the upper-left corner of the row on the element,
        /// width represents the size of elements, height represents height of the element.
        /// </para>
        /// </remarks>
        /// <example>
        /// <para>
        /// Example 1:
        /// </para>
        /// <para>
        ///	Gradient type is 'g', angle is '45', and the start and gradient colors is #ff0000, #0000ff, e.g. g,#ff0000,#0000ff,45
        /// </para>
        /// <para>
        /// Example 2:
        /// </para>
        /// <para>
        /// Gradient type is 'w', the start and gradient colors is #ff0000, #0000ff,
        /// and the gradient effect arranged in X = 30, Y = 30, the size of elements width = 80px, Height = 80px range, e.g. w,#ff0000,#0000ff,30,30,80,80
        /// </para>
        /// </example>
        public static Brush CreateGradientBrush(string gradient, Color fillColor, Color gradientColor) {
            return eval_a4.eval_a(gradient, fillColor, gradientColor);
        }

        /// <summary>
        /// Create a color instance from an uint.
        /// </summary>
        /// <param name="argb"></param>
        /// <returns></returns>
        public static Color CreateColor(uint argb) {
            // Each channel is masked out and shifted down to a byte. For example, 0x80FF0000 gives
            // a = 128, r = 255, g = 0, b = 0.
            byte a = (byte)((argb & 0xFF000000) >> 24);
            byte r = (byte)((argb & 0x00FF0000) >> 16);
            byte g = (byte)((argb & 0x0000FF00) >> 8);
            byte b = (byte)((argb & 0x000000FF));
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Create <see cref="SolidColorBrush"/> instance from an uint.
        /// </summary>
        /// <param name="argb">The ARGB value.</param>
        /// <returns><see cref="SolidColorBrush"/></returns>
        public static SolidColorBrush CreateSolidColorBrush(uint argb) {
            // The uint is unpacked to a Color first, so it must use the 0xAARRGGBB layout; an
            // alpha byte of 0 gives a fully transparent brush.
            return eval_a4.eval_c(Utils.CreateColor(argb));
        }

        /// <summary>
        /// Create <see cref="SolidColorBrush"/> instance from a color.
        /// </summary>
        /// <param name="color">color</param>
        /// <returns><see cref="SolidColorBrush"/></returns>
        public static SolidColorBrush CreateSolidColorBrush(Color color) {
            return eval_a4.eval_c(color);
        }

        /// <summary>
        /// Create a color by hexColor.
        /// </summary>
        /// <param name="hexColor">The hexadecimal color value, such as "#ff0000" or "#FF0000", "red"</param>
        /// <returns><see cref="Color"/></returns>
        public static Color? CreateColor(string hexColor) {
            // The result is nullable, so callers need to handle a null Color.
            return eval_a4.eval_a(hexColor);
        }

        /// <summary>
        /// Create <see cref="Binding"/> instance.
        /// </summary>
        /// <param name="propertyType">data type</param>
        /// <param name="propertyName">property name</param>
        /// <returns><see cref="Binding"/></returns>
        public static Binding CreateTableColumnBiding(string propertyType, string propertyName) {
            return eval_a4.eval_a(propertyType, propertyName);
        }



        /// <summary>
        /// Dye color filter effect to element
        /// </summary>
        /// <param name="component">elements</param>
        /// <param name="color">color</param>
        public static void DyeColor(UIElement component, Color color) {
            // A new DyeingEffect is built on each call.
            DyeingEffect effect = new DyeingEffect();
            effect.SetColorValue(color);
            // Setting Effect replaces any effect already on the component.
            component.Effect = effect;
        }

        /// <summary>
        /// create effect of magnifier, 
        /// magnify effect of the elements in the specified center area
        /// </summary>
        /// <param name="scale">Magnify times. should >1</param>
        /// <param name="xRadiusPercent">the width of the curving surface, ranging between [0, 1]</param>
        /// <param name="yRadiusPercent">the height of the curving surface, ranging between [0, 1]</param>
        /// <param name="center">center point of fish eye effect</param>
        /// <returns>MagnifyEffectA</returns>
        public static Effect CreateMagnifyEffect(double scale, double xRadiusPercent, double yRadiusPercent, Point center) {
            return eval_a4.eval_b(scale, xRadiusPercent, yRadiusPercent, center);
        }

        /// <summary>
        /// the elements in the area within the specified radius will be 
        /// magnified to the specified multiplying power
        /// </summary>
        /// <param name="scale">Magnify times, should >1</param>
        /// <param name="innerRadiusPercent">inner radius,can not less than 0</param>
        /// <param name="outerRadiusPercent">exterior radius, ranging between (0, 0.5]</param>
        /// <param name="center">center point of fish eye effect</param>
        /// <returns>FishEyeEffectA</returns>
        public static Effect CreateFishEyeEffect(double scale, double innerRadiusPercent, double outerRadiusPercent, Point center) {
            return eval_a4.eval_a(scale, innerRadiusPercent, outerRadiusPercent, center);
        }

        /// <summary>
        /// Calculate the point of specified horizontal or vertical distance from source or target's start points.
        /// </summary>
        /// <param name="points">points of a link</param>
        /// <param name="segments">segments of a link</param>
        /// <param name="isFromSource">if isFromSource is true, then calculate from source, else from target;</param>
        /// <param name="xOffset">horizontal distance, greater than 0</param>
        /// <param name="yOffset">vertical distance , greater than 0 </param>
        /// <param name="point">a point output parameter</param>
        /// <param name="angle">an angle output parameter</param>
        public static void CalculatePointAngleAlongLine(IList<Point> points, IList<string> segments, bool isFromSource, double xOffset, double yOffset, out Point point, out double angle) {
            // The helper returns both values in one PointAngle; they are unpacked here into the
            // two out parameters.
            eval_i pa = GeometryUtil.GetPositionOnPath(points, segments, isFromSource, xOffset, yOffset);
            point = pa.eval_a();
            angle = pa.eval_b();
        }

        /// <summary>
        /// Calculate the length of a link
        /// </summary>
        /// <param name="points">points ofa link</param>
        /// <param name="segments">segments of a link</param>
        /// <returns>The length of a link</returns>
        public static double CalculateLineLength(IList<Point> points, IList<string> segments) {
            return GeometryUtil.GetPathLength(points, segments);
        }

        /// <summary>
        /// Check whether physical map is permited: Raster maps, vectors maps.
        /// </summary>
        /// <returns></returns>
        public static bool IsPermissionGIS() {
            return LicenseManager.IsPermitted;
        }

        /// <summary>
        /// Attempts to get a property value of an object.The property named <tt>property</tt> is to be retrieved from the object named
        /// <tt>instance</tt>. The property is found in the same method as the
        /// <see cref="SetPropertyValue"/> method.
        /// </summary>
        /// <param name="instance">The object containing the property to be retrieved.</param>
        /// <param name="property">The property to be retrieved.</param>
        /// <returns>The property value.</returns>
        public static object GetPropertyValue(object instance, string property) {
            return eval_a4.eval_a(instance, property);
        }

        /// <summary>
        /// Get the property name from a <see cref="PropertyChangeEvent{TData}"/> instance.
        /// </summary>
        /// <typeparam name="TData">the Tyep of IData</typeparam>
        /// <param name="propertyChangeEvent">the <see cref="PropertyChangeEvent{TData}"/> instance.</param>
        /// <returns>the property name</returns>
        public static string GetPropertyName<TData>(PropertyChangeEvent<TData> propertyChangeEvent) where TData : class, IData {
            return eval_a4.eval_a(propertyChangeEvent);
        }

        /// <summary>
        /// Attempts to set a property value on an object.
        /// 
        /// The property named <tt>property</tt> will be set on the
        /// object named <tt>instance</tt>.
        /// </summary>
        /// <param name="instance">The object to set the property on.</param>
        /// <param name="property">The property to be set.</param>
        /// <param name="value">The value to set.</param>
        public static void SetPropertyValue(object instance, string property, object value) {
            eval_a4.eval_a(instance, property, value);
        }

        /// <summary>
        /// Animate the nodes moving, with finish function.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="xOffset">The X offset of the moving.</param>
        /// <param name="yOffset">The Y offset of the moving.</param>
        /// <param name="finishFunction">The finish function of the moving.</param>
        public static void AnimateMove(IList<IElement> nodes, double xOffset, double yOffset, Action finishFunction) {
            // Delegates to Utils_UI; unlike MoveElements, there is no animate flag to choose here.
            eval_a4.eval_a(nodes, xOffset, yOffset, finishFunction);
        }

        /// <summary>
        /// Animate the nodes moving to specified locations.
        /// </summary>
        /// <param name="locations">The locations.</param>
        /// <param name="finishFunction">The finished function.</param>
        public static void AnimateLocation(Dictionary<Node, Point> locations, Action finishFunction) {
            // The dictionary maps each node to the location it should end at.
            eval_a4.eval_b(locations, finishFunction);
        }

        /// <summary>
        /// Animate the nodes moving to new specified locations.
        /// </summary>
        /// <param name="locations">the locations of nodes will be animated.</param>
        /// <param name="finishFunction">The finished function.</param>
        public static void AnimateCenterLocation(Dictionary<Node, Point> locations, Action finishFunction) {
            // Here the points are meant as node centers rather than locations.
            eval_a4.eval_a(locations, finishFunction);
        }

        /// <summary>
        ///Animate the node bound to new bound.
        /// </summary>
        /// <param name="node">the node to be animated.</param>
        /// <param name="bound">the new node bound.</param>
        /// <param name="finishFunction">the finished function.</param>
        public static void AnimateBound(Node node, Rect bound, Action finishFunction) {
            // The node's bound is animated toward the given Rect, and finishFunction is passed
            // along for when the animation ends.
            eval_a4.eval_a(node, bound, finishFunction);
        }

        /// <summary>
        /// Places a control on its canvas at the rect's location and gives it the rect's size.
        /// </summary>
        internal static void SetValueToControlRect(FrameworkElement control, Rect rect) {
            System.Windows.Controls.Canvas.SetLeft(control, rect.X);
            System.Windows.Controls.Canvas.SetTop(control, rect.Y);
            control.Width = rect.Width;
            control.Height = rect.Height;
        }

        /// <summary>
        /// A marker path of the shape named by the prefix + ".shape" style over rect, filled with
        /// fillColor (none when null) and outlined as prefix + ".outline.width" and
        /// ".outline.color" say; with inflate set, rect grows by half the outline. A null style
        /// reads the global Styles.
        /// </summary>
        internal static System.Windows.Shapes.Path CreateStyleMarker(IStyle style, Color? fillColor, ref Rect rect, string prefix, bool inflate) {
            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
            path.Data = ShapeUtils.CreateShape(eval_a4.eval_a<string>(style, prefix + ".shape"), rect.X, rect.Y, rect.Width, rect.Height);
            if (fillColor != null) {
                path.Fill = eval_a4.eval_c(fillColor.Value);
            }
            double outlineWidth = eval_a4.eval_a<double>(style, prefix + ".outline.width");
            if (outlineWidth > 0) {
                path.Stroke = eval_a4.eval_c(eval_a4.eval_a<Color>(style, prefix + ".outline.color"));
                path.StrokeThickness = outlineWidth;
                if (inflate) {
                    eval_a4.eval_a(ref rect, outlineWidth / 2, outlineWidth / 2);
                }
            }
            return path;
        }

        /// <summary>
        /// Lays a shading over the rect (x, y, width, height) of the panel: the color made deep
        /// percent brighter at the top and deep percent darker at the bottom, so the area looks
        /// raised.
        /// </summary>
        internal static void AddShadow(System.Windows.Controls.Panel panel, Color color, double deep, double x, double y, double width, double height) {
            System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();
            rectangle.HorizontalAlignment = HorizontalAlignment.Left;
            rectangle.VerticalAlignment = VerticalAlignment.Top;
            rectangle.Margin = new Thickness(x, y, 0, 0);
            rectangle.Width = Math.Max(width, 0);
            rectangle.Height = Math.Max(height, 0);
            rectangle.Fill = eval_a4.eval_a(new Point(0, 0), new Point(0, 1), eval_a4.eval_c(color, deep), eval_a4.eval_b(color, deep), 0.0, 1.0);
            panel.Children.Add(rectangle);
        }
    }
}
