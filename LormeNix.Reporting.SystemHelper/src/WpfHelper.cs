using System.Collections.Generic;
using System.Windows.Media;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Shared WPF drawing values: frozen brushes by colour, and the device-independent pixel
    /// scale the pages are drawn at (96 dpi).
    /// </summary>
    public static class WpfHelper
    {
        private static readonly Dictionary<Color, SolidColorBrush> _brushes = new Dictionary<Color, SolidColorBrush>();

        public static double PagePixelsPerDip => 1.0;

        /// <summary>
        /// The screen's pixels per device-independent pixel (the system dpi over 96).
        /// </summary>
        public static double ScreenPixelsPerDip => VisualTreeHelper.GetDpi(new DrawingVisual()).PixelsPerDip;

        public static SolidColorBrush GetCachedBrush(byte r, byte g, byte b, byte a)
        {
            Color color = Color.FromArgb(a, r, g, b);
            lock (_brushes)
            {
                if (!_brushes.TryGetValue(color, out SolidColorBrush brush))
                {
                    brush = new SolidColorBrush(color);
                    brush.Freeze();
                    _brushes.Add(color, brush);
                }
                return brush;
            }
        }
    }
}
