using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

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

        /// <summary>
        /// Draws the drawing on a 96 dpi bitmap of the size in WPF units and returns it as PNG
        /// data; the drawing's own origin is kept.
        /// </summary>
        public static byte[] DrawingToBitmapData(Drawing drawing, int width, int height)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawDrawing(drawing);
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(Math.Max(width, 1), Math.Max(height, 1), 96.0, 96.0, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Shows the cursor over the window until the returned object is disposed, which puts the
        /// window's own cursor back.
        /// </summary>
        public static IDisposable ApplyTemporaryCursor(FrameworkElement window, Cursor cursor)
        {
            return new TemporaryCursor(window, cursor);
        }

        private sealed class TemporaryCursor : IDisposable
        {
            private readonly FrameworkElement _window;
            private readonly Cursor _previous;

            public TemporaryCursor(FrameworkElement window, Cursor cursor)
            {
                _window = window;
                if (_window != null)
                {
                    _previous = _window.Cursor;
                    _window.Cursor = cursor;
                }
            }

            public void Dispose()
            {
                if (_window != null)
                    _window.Cursor = _previous;
            }
        }
    }
}
