using System.Drawing;
using PdfSharpCore.Drawing;

namespace LanvaNor.DrawUtils
{
    /// <summary>
    /// The drawers were written for PDFsharp 1.x's GDI+ build, whose XGraphics also takes
    /// System.Drawing rectangles, sizes and points. PdfSharpCore, the served port, takes only its
    /// own X types: these overloads convert and hand on to it.
    /// </summary>
    internal static class GdiDrawingOverloads
    {
        public static void DrawRectangle(this XGraphics gfx, XBrush brush, Rectangle rect)
        {
            gfx.DrawRectangle(brush, new XRect(rect.X, rect.Y, rect.Width, rect.Height));
        }

        public static void DrawRectangle(this XGraphics gfx, XPen pen, XBrush brush, Rectangle rect)
        {
            gfx.DrawRectangle(pen, brush, new XRect(rect.X, rect.Y, rect.Width, rect.Height));
        }

        public static void DrawRoundedRectangle(this XGraphics gfx, XBrush brush, RectangleF rect, Size ellipseSize)
        {
            gfx.DrawRoundedRectangle(brush, new XRect(rect.X, rect.Y, rect.Width, rect.Height), new XSize(ellipseSize.Width, ellipseSize.Height));
        }

        public static void DrawString(this XGraphics gfx, string s, XFont font, XBrush brush, Rectangle layoutRectangle, XStringFormat format)
        {
            gfx.DrawString(s, font, brush, new XRect(layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height), format);
        }

        public static void DrawString(this XGraphics gfx, string s, XFont font, XBrush brush, PointF point, XStringFormat format)
        {
            gfx.DrawString(s, font, brush, new XPoint(point.X, point.Y), format);
        }
    }
}
