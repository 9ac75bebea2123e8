/*
 * Keeps a process-wide table of named image assets, filled by the static constructor from embedded
 * XAML and PNG resources, and handed out by name through GetImageAsset. Callers can add, replace
 * or remove entries at run time, and RegisterPng reads an image's size from its PNG header. Each
 * ImageAsset holds one of three sources, a bitmap, XAML text or a component type, plus a size, and
 * CreateComponent turns it into a new FrameworkElement on each call. Circle is a plain holder for
 * a center and a radius.
 */
namespace ZalmeNia.Core;

using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

///
/// <summary>
/// A collection of static methods used to manage the image assets named on <seealso cref="Defaults"/>.
/// </summary>
internal sealed class ImageManager
{
	/// <summary>
	/// Shared by every caller and keyed by asset name; a later registration under the same name
	/// replaces the earlier one.
	/// </summary>
	private static IDictionary<string, IImageAsset> assets;

    /// <summary>
    /// Runs once before the first use of the class and registers three XAML images and twelve 16 by
    /// 16 icons, each with a fixed size rather than one measured from the resource.
    /// </summary>
    static ImageManager()
    {
      assets = new Dictionary<string, IImageAsset>();
      RegisterElementXaml(Defaults.IMAGE_NODE, 32, 32);
      RegisterElementXaml(Defaults.IMAGE_GROUP, 32, 32);
      RegisterElementXaml(Defaults.IMAGE_SUBNETWORK, 64, 46);
      RegisterElementIcon(Defaults.ICON_DATABOX, 16, 16);
      RegisterElementIcon(Defaults.ICON_DATA, 16, 16);
      RegisterElementIcon(Defaults.ICON_NODE, 16, 16);
      RegisterElementIcon(Defaults.ICON_LINK, 16, 16);
      RegisterElementIcon(Defaults.ICON_GROUP, 16, 16);
      RegisterElementIcon(Defaults.ICON_SUBNETWORK, 16, 16);
      RegisterElementIcon(Defaults.ICON_GRID, 16, 16);
      RegisterElementIcon(Defaults.ICON_BUS, 16, 16);
      RegisterElementIcon(Defaults.ICON_SHAPENODE, 16, 16);
      RegisterElementIcon(Defaults.ICON_SHAPELINK, 16, 16);
      RegisterElementIcon(Defaults.ICON_LINKSUBNETWORK, 16, 16);
      RegisterElementIcon(Defaults.ICON_SHAPESUBNETWORK, 16, 16);
    }

    /// <summary>
    /// A null asset removes the name instead of storing null, so GetImageAsset never sees a null
    /// entry; a null name throws.
    /// </summary>
    internal static void RegisterImage(string name, IImageAsset asset)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      if (asset == null)
      {
        assets.Remove(name);
        return;
      }
      assets[name] = asset;
    }

    internal static void UnregisterImage(string name)
    {
      RegisterImage(name, (IImageAsset) null);
    }

    /// <summary>
    /// A null name is treated as missing, so it returns null, or throws when throwIfMissing is set.
    /// </summary>
    internal static IImageAsset GetImageAsset(string name, bool throwIfMissing)
    {
      IImageAsset local = null;
      if (name != null)
      {
        assets.TryGetValue(name, out local);
      }
      if ((local == null) && throwIfMissing)
      {
        throw new Exception("Can not find image with name '" + name + "'");
      }
      return local;
    }

    /// <summary>
    /// The asset is stored under the bare name, so an icon and an XAML image with the same name
    /// would overwrite each other.
    /// </summary>
    private static void RegisterPngResource(string folder, string name, double width, double height)
    {
      BitmapImage image = new BitmapImage(eval_a4.eval_b("ZalmeNia/Core/Image/" + folder + "/" + name + ".png"));
      RegisterImage(name, new ImageAsset((ImageSource)image, width, height));
    }

    private static void RegisterElementIcon(string name, double width, double height)
    {
      RegisterPngResource("Element", name, width, height);
    }

    private static void RegisterElementXaml(string name, double width, double height)
    {
      RegisterXaml(name, eval_a4.eval_b("ZalmeNia/Core/Image/Element/" + name + ".xaml"), width, height);
    }

    /// <summary>
    /// Only the XAML text is stored here; it is parsed later, each time CreateComponent runs.
    /// </summary>
    private static void RegisterXaml(string name, Uri uri, double width, double height)
    {
      try
      {
        StreamResourceInfo resourceInfo = Application.GetResourceStream(uri);
        string text;
        using (StreamReader reader = new StreamReader(resourceInfo.Stream))
        {
          text = reader.ReadToEnd();
        }
        RegisterImage(name, new ImageAsset(text, width, height));
      }
      catch (Exception exception)
      {
        new Exception("Can not load Xaml URI: " + uri + "\n" + exception.StackTrace);
      }
    }

    /// <summary>
    /// Unlike the built-in icons, the stored width and height come from the PNG header, not from
    /// the caller; any missing stream or non-PNG data ends in the exception at the bottom.
    /// </summary>
    internal static void RegisterPng(string name, Uri uri)
    {
      StreamResourceInfo resourceInfo = Application.GetResourceStream(uri);
      if ((resourceInfo != null) && (resourceInfo.Stream != null))
      {
        BitmapImage image = new BitmapImage();
        image.BeginInit();
        // OnLoad makes EndInit read the whole stream into the bitmap, so the stream can then be
        // rewound, read again and closed without affecting the image.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = resourceInfo.Stream;
        image.EndInit();
        // EndInit has consumed the stream, so it is rewound to read the header from the start.
        resourceInfo.Stream.Position = 0L;
        byte[] buffer = new byte[8];
        resourceInfo.Stream.Read(buffer, 0, buffer.Length);
        // Compares the first eight bytes with the PNG file signature.
        if (((((buffer[0] == 0x89) && (buffer[1] == 80)) && ((buffer[2] == 0x4e) && (buffer[3] == 0x47))) && (((buffer[4] == 13) && (buffer[5] == 10)) && (buffer[6] == 0x1a))) && (buffer[7] == 10))
        {
          // The next 16 bytes are the first chunk's length, its type, then its width and height as
          // 4-byte big-endian integers.
          byte[] buffer2 = new byte[0x10];
          resourceInfo.Stream.Read(buffer2, 0, buffer2.Length);
          // Reversing turns big-endian bytes into the order BitConverter reads on a little-endian
          // machine; for example 00 00 00 20 becomes 20 00 00 00, read as a width of 32.
          Array.Reverse(buffer2, 8, 4);
          Array.Reverse(buffer2, 12, 4);
          double num = BitConverter.ToInt32(buffer2, 8);
          double num2 = BitConverter.ToInt32(buffer2, 12);
          resourceInfo.Stream.Close();
          RegisterImage(name, new ImageAsset(image, num, num2));
          return;
        }
        else
        {
          // The stream is closed before falling through to the throw below.
          resourceInfo.Stream.Close();
        }
      }
      throw new Exception("Can not load PNG Image '" + name + "' URI: " + uri);
    }
}

///
/// <summary>
/// Defines an image asset by ImageSource, XAML string or component type.
/// </summary>
public class ImageAsset : IImageAsset
{
	private double width;
	private double height;
	private ImageSource imageSource;
	private string xamlString;
	private Type componentClass;

    private ImageAsset() 
    {
    }

    public ImageAsset(ImageSource imageSource, double width, double height)
    {
      this.SetImageSource(imageSource);
      SetWidth(width);
      this.SetHeight(height);
    }

    public ImageAsset(string xamlString, double width, double height)
    {
      this.SetXamlString(xamlString);
      SetWidth(width);
      this.SetHeight(height);
    }

    public ImageAsset(Type componentClass, double width, double height)
    {
      this.SetComponentClass(componentClass);
      SetWidth(width);
      this.SetHeight(height);
    }

    public double Width
    {
      get
      {
        return this.width;
      }
    }

    private void SetWidth(double value)
    {
      this.width = value;
    }

    public double Height
    {
      get
      {
        return this.height;
      }
    }

    private void SetHeight(double value)
    {
      this.height = value;
    }

    public ImageSource ImageSource
    {
      get
      {
        return this.imageSource;
      }
    }

    private void SetImageSource(ImageSource value)
    {
      this.imageSource = value;
    }

    public string XamlString
    {
      get
      {
        return this.xamlString;
      }
    }

    private void SetXamlString(string value)
    {
      this.xamlString = value;
    }

    public Type ComponentClass
    {
      get
      {
        return this.componentClass;
      }
    }

    private void SetComponentClass(Type value)
    {
      this.componentClass = value;
    }

    /// <summary>
    /// The first non-null source wins, in the order bitmap, component type, XAML; a component type
    /// needs a public parameterless constructor and must derive from FrameworkElement or the cast
    /// throws. A width or height of zero or less leaves the element's own size in place.
    /// </summary>
    public FrameworkElement CreateComponent()
    {
      FrameworkElement element = null;
      if (ImageSource != null)
      {
        element = new System.Windows.Controls.Image { Source = ImageSource };
      }
      else if (ComponentClass != null)
      {
        element = (FrameworkElement)Activator.CreateInstance(ComponentClass);
      }
      else if (XamlString != null)
      {
        element = (FrameworkElement)XamlReader.Parse(XamlString);
      }
      if (Width > 0.0)
      {
        element.Width = Width;
      }
      if (Height > 0.0)
      {
        element.Height = Height;
      }
      return element;
    }
}

/// <summary>
/// Plain mutable holder; the constructor sets both values through the public setters.
/// </summary>
internal sealed class Circle
{
	private Point center;
	private double radius;

	public Point Center
	{
		get
		{
			return this.center;
		}
		set
		{
			this.center = value;
		}
	}

	public double Radius
	{
		get
		{
			return this.radius;
		}
		set
		{
			this.radius = value;
		}
	}

    public Circle(Point center, double radius)
    {
      this.Center = center;
      this.Radius = radius;
    }
}
