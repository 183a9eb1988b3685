using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Foundation.UI.ExtendedControls
{
    /// <summary>
    /// A one-pixel separator line across the width it is given, in its color.
    /// </summary>
    public class Line : Shape
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(Line), new PropertyMetadata(Colors.Gray, OnColorChanged));

        public Line()
        {
            Height = 1;
            Stretch = Stretch.Fill;
            Stroke = new SolidColorBrush(Colors.Gray);
            StrokeThickness = 1;
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        protected override Geometry DefiningGeometry => new LineGeometry(new Point(0, 0), new Point(1, 0));

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Line)d).Stroke = new SolidColorBrush((Color)e.NewValue);
        }
    }
}
