using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using Rectangle = LormeNix.Reporting.Utilities.MathHelper.Rectangle;

namespace LormeNix.Reporting.FrameImageHelper.Interactive
{
    /// <summary>
    /// Draws the frame image's primitives into a WPF drawing context. Given an output area, it
    /// leaves out (culls) primitives that lie wholly outside it, and with <see cref="ClipPrimitives"/>
    /// it clips each primitive to that area.
    /// </summary>
    public class BaseWpfGraphicsContext : ISimpleGraphicsContext
    {
        /// <summary>Orders interactive parts by the order they are drawn in, lowest first.</summary>
        public static int CompareByZOrder(IBaseInteractive lhs, IBaseInteractive rhs) => lhs.ZOrder.CompareTo(rhs.ZOrder);

        private const double DeviceUnitsPerInch = 96.0;
        private readonly DrawingContext _context;
        private readonly Rect? _outputArea;

        public BaseWpfGraphicsContext(DrawingContext context)
        {
            _context = context;
        }

        public BaseWpfGraphicsContext(DrawingContext context, Rect outputArea)
            : this(context)
        {
            _outputArea = outputArea;
        }

        public bool ClipPrimitives { get; set; }

        public double HorizontalPixelsPerInch => DeviceUnitsPerInch;
        public double VerticalPixelsPerInch => DeviceUnitsPerInch;

        public void DrawLine(Graphics.Pen lineStyle, Vector2 start, Vector2 end)
        {
            Draw(new[] { start, end }, () => _context.DrawLine(ToPen(lineStyle), ToPoint(start), ToPoint(end)));
        }

        public void DrawPolyLine(Graphics.Pen lineStyle, IList<Vector2> points)
        {
            Draw(points, () => _context.DrawGeometry(null, ToPen(lineStyle), ToGeometry(points, false)));
        }

        public void DrawRectangle(Graphics.Pen lineStyle, Graphics.Brush fillStyle, Rectangle rect)
        {
            Draw(new[] { rect.Origin, rect.Extreme }, () => _context.DrawRectangle(ToBrush(fillStyle), ToPen(lineStyle), ToRect(rect)));
        }

        public void DrawPolygon(Graphics.Pen lineStyle, Graphics.Brush fillStyle, IList<Vector2> points)
        {
            Draw(points, () => _context.DrawGeometry(ToBrush(fillStyle), ToPen(lineStyle), ToGeometry(points, true)));
        }

        public void DrawEllipse(Graphics.Pen lineStyle, Graphics.Brush fillStyle, Rectangle rect)
        {
            Draw(new[] { rect.Origin, rect.Extreme },
                 () => _context.DrawEllipse(ToBrush(fillStyle), ToPen(lineStyle), ToPoint(rect.Centre), rect.Width / 2.0, rect.Height / 2.0));
        }

        public void DrawText(TextBlock textBlock, Colour foreground, Vector2 origin)
        {
            Graphics.Font font = textBlock.Font;
            var typeface = new Typeface(new FontFamily(font.Name), font.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                                        FontWeight.FromOpenTypeWeight((int)Math.Max(1, Math.Min(999, font.Weight))), FontStretches.Normal);
            var text = new FormattedText(textBlock.Text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                         typeface, font.Height * DeviceUnitsPerInch / 72.0, new SolidColorBrush(ToColor(foreground)));
            if (textBlock.MaxWidth > 0.0) text.MaxTextWidth = textBlock.MaxWidth * DeviceUnitsPerInch / 72.0;
            var decorations = new TextDecorationCollection();
            if (font.IsUnderlined) decorations.Add(TextDecorations.Underline);
            if (font.IsStrikeThrough) decorations.Add(TextDecorations.Strikethrough);
            if (decorations.Count > 0) text.SetTextDecorations(decorations);

            double x = origin.X, y = origin.Y;
            switch (textBlock.HorizontalAlignment)
            {
                case HorizontalTextAlignment.Center: x -= text.WidthIncludingTrailingWhitespace / 2.0; break;
                case HorizontalTextAlignment.Right:
                case HorizontalTextAlignment.MirroredRight: x -= text.WidthIncludingTrailingWhitespace; break;
            }
            switch (textBlock.VerticalAlignment)
            {
                case VerticalTextAlignment.Middle:
                case VerticalTextAlignment.Midline:
                case VerticalTextAlignment.MirroredMidline: y -= text.Height / 2.0; break;
                case VerticalTextAlignment.BaseLine:
                case VerticalTextAlignment.Baseline: y -= text.Baseline; break;
                case VerticalTextAlignment.Descent: y -= text.Height; break;
            }

            bool rotated = font.Angle != 0.0;
            if (rotated) _context.PushTransform(new RotateTransform(-font.Angle, origin.X, origin.Y));
            _context.DrawText(text, new Point(x, y));
            if (rotated) _context.Pop();
        }

        public void PushClip(Rectangle clippingRegion) => _context.PushClip(new RectangleGeometry(ToRect(clippingRegion)));

        public void PopClip() => _context.Pop();

        private void Draw(IEnumerable<Vector2> points, Action draw)
        {
            if (_outputArea.HasValue)
            {
                Rect area = _outputArea.Value;
                var list = points.ToList();
                if (list.Count > 0 && (list.Max(p => p.X) < area.Left || list.Min(p => p.X) > area.Right
                                       || list.Max(p => p.Y) < area.Top || list.Min(p => p.Y) > area.Bottom))
                {
                    return;
                }
                if (ClipPrimitives) _context.PushClip(new RectangleGeometry(area));
                draw();
                if (ClipPrimitives) _context.Pop();
                return;
            }
            draw();
        }

        private static Point ToPoint(Vector2 point) => new Point(point.X, point.Y);

        private static Rect ToRect(Rectangle rect) => new Rect(rect.X, rect.Y, rect.Width, rect.Height);

        private static Color ToColor(Colour colour) => Color.FromArgb(colour.Alpha, colour.Red, colour.Green, colour.Blue);

        private static System.Windows.Media.Brush ToBrush(Graphics.Brush brush)
        {
            return brush is Graphics.SolidBrush solid ? new SolidColorBrush(ToColor(solid.Colour)) : null;
        }

        private static System.Windows.Media.Pen ToPen(Graphics.Pen pen)
        {
            if (pen == null) return null;
            var result = new System.Windows.Media.Pen(new SolidColorBrush(ToColor(pen.Colour)), pen.Thickness)
            {
                StartLineCap = pen.EndStyle == Graphics.PenEndCap.Round ? PenLineCap.Round : PenLineCap.Flat,
                EndLineCap = pen.EndStyle == Graphics.PenEndCap.Round ? PenLineCap.Round : PenLineCap.Flat,
                LineJoin = pen.JoinStyle == Graphics.PenJoinCap.Round ? PenLineJoin.Round : PenLineJoin.Miter
            };
            if (pen.DashStyle != null) result.DashStyle = new DashStyle(pen.DashStyle, 0.0);
            return result;
        }

        private static Geometry ToGeometry(IList<Vector2> points, bool closed)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                if (points.Count > 0)
                {
                    context.BeginFigure(ToPoint(points[0]), closed, closed);
                    context.PolyLineTo(points.Skip(1).Select(ToPoint).ToList(), true, true);
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
