/*
 * Draws a string either from an anchor point, optionally rotated, or into a rectangle, optionally
 * shrinking the font so the text fits. Each Draw builds a world-unit font, measures the text and
 * may shrink the font through AdjustTextToFix. It then sets a flipped text frame with PositionText
 * and draws at the local origin. The static PositionText overloads are also used by other
 * primitives to place their labels. At the end the Graphics state is restored and the working font
 * disposed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LormeNix.DisplayProperties
{
    public class ImageText : ImagePrimitive
    {
        private string text;
        private System.Drawing.Font font;
        private System.Drawing.Point point;
        /// <summary>
        /// True only for the point constructors; it selects point or rectangle mode in Draw and
        /// IsSamePrimitive.
        /// </summary>
        private bool drawPoint;
        private System.Drawing.RectangleF rect;
        private bool adjustToFitInRectangle;
        private float angle;

        public ImageText(System.Drawing.Brush textBrush, string text, System.Drawing.Point point, System.Drawing.Font font) : base(textBrush, null)
        {
            this.text = text;
            this.font = font;
            this.point = new Point(point.X, point.Y);
            this.drawPoint = true;
        }
        public ImageText(System.Drawing.Brush textBrush, string text, System.Drawing.RectangleF rect, System.Drawing.Font font) : base(textBrush, null)
        {
            this.text = text;
            this.font = font;
            this.rect = rect;
        }
        public ImageText(System.Drawing.Brush textBrush, string text, System.Drawing.RectangleF rect, System.Drawing.Font font, bool adjustToFit) : this(textBrush, text, rect, font)
        {
            this.adjustToFitInRectangle = adjustToFit;
        }
        /// <summary>
        /// The angle applies only in point mode; the rectangle path does not rotate.
        /// </summary>
        public ImageText(System.Drawing.Brush textBrush, string text, System.Drawing.Point point, System.Drawing.Font font, float angleArg) : this(textBrush, text, point, font)
        {
            this.angle = angleArg;
        }
        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive)
        {
            ImageText imageText = imagePrimitive as ImageText;
            if (imageText != null && text == imageText.text)
            {
                // The mode of this instance decides whether the point or the rectangle is
                // compared; font, brush and angle are not compared.
                if (drawPoint)
                {
                    if (point == imageText.point)
                        return true;
                }
                else if (rect == imageText.rect)
                    return true;
            }
            return false;
        }

        public override void Draw(System.Drawing.Graphics grfx)
        {
            GraphicsState state = grfx.Save();
            System.Drawing.Font newFont = new System.Drawing.Font(font.FontFamily, font.Height, GraphicsUnit.World);
            SizeF renderedSize = grfx.MeasureString(text, newFont);

            // Height is fitted first, then width against the size measured after that change.
            if (adjustToFitInRectangle)
            {
                if (renderedSize.Height > rect.Height)
                {
                    AdjustTextToFix(grfx, true, ref newFont, ref renderedSize);
                }
                if (renderedSize.Width > rect.Width)
                {
                    AdjustTextToFix(grfx, false, ref newFont, ref renderedSize);
                }
            }

            if (drawPoint)
            {
                // Adding the height puts the text between point.Y and point.Y + height once the
                // frame is flipped.
                PositionText(grfx, angle, point.X,
                   point.Y + renderedSize.Height);
                grfx.DrawString(text, newFont, brush, new PointF(0, 0));
            }
            else
            {
                // Origin at the bottom-left; the flip maps the local (0, 0, w, h) rectangle back
                // onto rect.
                PositionText(grfx, rect.Left,
                    rect.Bottom);
                RectangleF drawRectangle = new RectangleF(new Point(0, 0), rect.Size);
                grfx.DrawString(text, newFont, brush, drawRectangle);
            }
            grfx.Restore(state);
            newFont.Dispose();
        }

        private void AdjustTextToFix(System.Drawing.Graphics grfx, bool adjustHeight, ref System.Drawing.Font currentTextFont, ref SizeF renderedSize)
        {
            // Estimates linearly: the shrink per unit of font size is measured at one unit
            // smaller, and the excess is divided by it. For example, text 30 high in a 20-high
            // rectangle that measures 28 at one size less has an excess of 10 and a step of 2, so
            // the size drops by 5.
            float extraSizeToRemove = adjustHeight ? (renderedSize.Height - rect.Height) : (renderedSize.Width - rect.Width);

            System.Drawing.Font tempTestFont = new System.Drawing.Font(font.FontFamily, currentTextFont.Size - 1.0f, GraphicsUnit.World);
            SizeF renderedTestSize = grfx.MeasureString(text, tempTestFont);
            tempTestFont.Dispose();
            float renderedTestSizeAdjustable = adjustHeight ? (renderedSize.Height - renderedTestSize.Height) : (renderedSize.Width - renderedTestSize.Width);

            float fontSizeAdjustment = extraSizeToRemove / renderedTestSizeAdjustable;

            System.Drawing.Font replacedFont = currentTextFont;
            // The ref parameter receives the new font and the old one is disposed here; Draw
            // disposes whichever font is final.
            currentTextFont = new Font(font.FontFamily, currentTextFont.Size - fontSizeAdjustment, GraphicsUnit.World);
            replacedFont.Dispose();
            renderedSize = grfx.MeasureString(text, currentTextFont);
        }

        /// <summary>
        /// Transforms are prepended, so they act in local space before any existing transform; a
        /// local point (x, y) lands at (originX + x, originY − y).
        /// </summary>
        public static void PositionText(Graphics grfx, float x, float y)
        {
            // Reposition so that the text is not upside down and we can draw text at the correct 
            //  (x, y) coordinates.
            grfx.TranslateTransform(x, y, MatrixOrder.Prepend);
            grfx.RotateTransform(180, MatrixOrder.Prepend);
            grfx.ScaleTransform(-1, 1, MatrixOrder.Prepend);
        }
        public static void PositionText(Graphics grfx, float angle, float x, float y)
        {
            // Reposition so that the text is not upside down and we can draw text at the correct 
            //  (x, y) coordinates.
            grfx.TranslateTransform(x, y, MatrixOrder.Prepend);
            // The extra angle rotates the text about the anchor.
            grfx.RotateTransform(180 + angle, MatrixOrder.Prepend);
            grfx.ScaleTransform(-1, 1, MatrixOrder.Prepend);
        }

        public override RectangleF Bounds
        {
            // Point-mode text never sets rect, so its bounds are the empty rectangle at (0, 0).
            get { return rect; }
        }
    }
}
