using System.Collections.Generic;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Interactive
{
    /// <summary>
    /// A device that draws the frame image's primitives, in device units (points at the device's
    /// resolution).
    /// </summary>
    public interface ISimpleGraphicsContext
    {
        double HorizontalPixelsPerInch { get; }
        double VerticalPixelsPerInch { get; }
        void DrawLine(Pen lineStyle, Vector2 start, Vector2 end);
        void DrawPolyLine(Pen lineStyle, IList<Vector2> points);
        void DrawRectangle(Pen lineStyle, Brush fillStyle, Rectangle rect);
        void DrawPolygon(Pen lineStyle, Brush fillStyle, IList<Vector2> points);
        void DrawEllipse(Pen lineStyle, Brush fillStyle, Rectangle rect);
        void DrawText(TextBlock textBlock, Colour foreground, Vector2 origin);
        void PushClip(Rectangle clippingRegion);
        void PopClip();
    }

    /// <summary>A run of text in a font, with its alignment about the point it is drawn at.</summary>
    public class TextBlock
    {
        public TextBlock(Font font, string text)
        {
            Font = font;
            Text = text;
        }

        public Font Font { get; }
        public string Text { get; }
        public FrameData.HorizontalTextAlignment HorizontalAlignment { get; set; }
        public FrameData.VerticalTextAlignment VerticalAlignment { get; set; }
        /// <summary>The width (points) at which the text wraps; 0 for no wrapping.</summary>
        public double MaxWidth { get; set; }
    }
}
