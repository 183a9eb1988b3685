/*
 * A WPF Button subclass that adds Text, Image and ImageSize dependency properties, so styles,
 * templates and bindings can set them. The static constructor registers all three with their
 * defaults, and the CLR properties only forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
    public class ImageButton : Button
    {
        /// <summary>
        /// Assigned in the static constructor, which runs before any instance exists, so the
        /// accessors never see a null key.
        /// </summary>
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty ImageProperty;
        public static readonly DependencyProperty ImageSizeProperty;

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public object Image
        {
            get
            {
                return GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public int ImageSize
        {
            get
            {
                return (int)GetValue(ImageSizeProperty);
            }
            set
            {
                SetValue(ImageSizeProperty, value);
            }
        }

        static ImageButton()
        {
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ImageButton), new UIPropertyMetadata(string.Empty));
            ImageProperty = DependencyProperty.Register("Image", typeof(object), typeof(ImageButton), new UIPropertyMetadata(null));
            // The default of 16 means the unboxing cast in the ImageSize getter always finds an
            // int.
            ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(int), typeof(ImageButton), new UIPropertyMetadata(16));
            // Without this override the control would use Button's default style; with it, WPF
            // looks for a style keyed on the ImageButton type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }
    }
}
