using System.Collections.Generic;
using System.Windows.Media;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Shared WPF drawing values: frozen brushes by colour, the device-independent pixel scale the
    /// pages are drawn at (96 dpi) and the screen's.
    /// </summary>
    public static class WpfHelper
    {
        private static readonly Dictionary<Color, SolidColorBrush> _brushes = new Dictionary<Color, SolidColorBrush>();

        public static double PagePixelsPerDip => 1.0;

        /// <summary>The screen's device pixels per device-independent pixel (its dpi over 96).</summary>
        public static double ScreenPixelsPerDip
        {
            get
            {
                using (var graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    return graphics.DpiX / 96.0;
                }
            }
        }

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
