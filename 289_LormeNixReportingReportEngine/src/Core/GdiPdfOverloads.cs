using System.Drawing;
using PdfSharpCore.Drawing;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PDF renderer was written for PDFsharp 1.x's GDI+ build, whose XGraphics also takes
    /// System.Drawing rectangles and points. PdfSharpCore, the served port, takes only its own X
    /// types: these overloads convert and hand on to it.
    /// </summary>
    internal static class GdiPdfOverloads
    {
        public static XRect ToXRect(this RectangleF rect)
        {
            return new XRect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        private static XPoint[] ToXPoints(PointF[] points)
        {
            XPoint[] result = new XPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = new XPoint(points[i].X, points[i].Y);
            return result;
        }

        public static void DrawRectangle(this XGraphics gfx, XBrush brush, RectangleF rect)
        {
            gfx.DrawRectangle(brush, rect.ToXRect());
        }

        public static void IntersectClip(this XGraphics gfx, RectangleF rect)
        {
            gfx.IntersectClip(rect.ToXRect());
        }

        public static void DrawImage(this XGraphics gfx, XImage image, RectangleF rect)
        {
            gfx.DrawImage(image, rect.ToXRect());
        }

        public static void DrawCurve(this XGraphics gfx, XPen pen, PointF[] points, double tension)
        {
            gfx.DrawCurve(pen, ToXPoints(points), tension);
        }

        public static void DrawPolygon(this XGraphics gfx, XBrush brush, PointF[] points, XFillMode fillMode)
        {
            gfx.DrawPolygon(brush, ToXPoints(points), fillMode);
        }
    }
}
