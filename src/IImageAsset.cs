/*
 * Image resource with a fixed width and height. It is exposed as an ImageSource, as XAML text or
 * as a component type, and CreateComponent returns a FrameworkElement.
 */
namespace ZalmeNia
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    public interface IImageAsset {

        double Width { get; }
        double Height { get; }
        System.Windows.Media.ImageSource ImageSource { get; }
        string XamlString { get; }
        System.Type ComponentClass { get; }
        FrameworkElement CreateComponent();
        
    }
}
