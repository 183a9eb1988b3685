/*
 * Draws a disclosure block near the lower-right corner of a PDF page: a header string, a rule
 * under it, then the disclosure text wrapped by XTextFormatter. Subclasses set gfx and isFrench
 * before calling DrawDisclosure, and Draw is an empty virtual hook for them to override.
 */
using MigraDocCore.DocumentObjectModel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Drawing.Layout;

namespace LanvaNor.DrawUtils
{
    public class DisclosureDrawer: IDrawer
    {
        public  XGraphics gfx { get; set; }
        public bool isMetric { get; set; }

        public virtual void Draw()
        {

        }
        public bool isFrench { get; set; }

        public void DrawDisclosure()
        {
            XTextFormatter tf = new XTextFormatter(gfx);
            // French text gets an 8.2 cm tall box instead of 6.2 cm. The box is 5.1 cm wide in
            // both cases.
            double height = Unit.FromCentimeter(isFrench ? 8.2 : 6.2).Point;
            double width = Unit.FromCentimeter(5.1).Point;
            // The box sits 1.5 cm above the bottom edge and 0.75 cm in from the right edge.
            double y = DrawingUtils.pageHeight - height - Unit.FromCentimeter(1.5).Point;
            double x = DrawingUtils.pageWidth  - width  - Unit.FromCentimeter(0.75).Point;
            // The inset is twice the black pen width. It is used as the left padding and as the
            // gap above and below the rule.
            double margin = DrawingUtils.blackPen.Width * 2;
            y += DrawingUtils.headerFont.Height;
            gfx.DrawString(Resources.Language.DISCLOSURE, DrawingUtils.headerFont, XBrushes.Black, new XRect(x + margin, y, width, 0));

            y += margin;
            gfx.DrawLine(DrawingUtils.blackPen, x, y, x + width, y);

            y += margin;
            string text = Resources.Web.DISCLOSURE_PART1;
            // Unlike the header, the body goes through the formatter, so it wraps inside the box
            // width.
            tf.DrawString(text, DrawingUtils.smallFont, XBrushes.Black, new XRect(x + margin, y, width, height));
        }
    }
}
