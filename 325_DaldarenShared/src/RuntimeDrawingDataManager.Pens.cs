using System.Drawing;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;

// Pens and brushes made from the program's colors and line styles for a view's own strokes
// (cursor, text, highlights: part 020's callers); the caller owns and disposes of them.
namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// A new pen of the color mask's line color and dash pattern, one device pixel wide
        /// (its width in the drawing's units: PixelSize, 1 when not set).
        /// </summary>
        public static Pen GetPen(Mask colorMask, DrawingInfo drawInfo)
        {
            RuntimeDrawingData entry = GetEntry(colorMask);
            float width = drawInfo != null && drawInfo.PixelSize > 0 ? drawInfo.PixelSize : 1f;
            Pen pen = new Pen(entry.Color, width);
            if (entry.DashPattern != null && entry.DashPattern.Length > 0)
                pen.DashPattern = entry.DashPattern;
            return pen;
        }

        /// <summary>
        /// A new solid brush of the color mask's fill color.
        /// </summary>
        public static Brush GetBrush(Mask colorMask, DrawingInfo drawInfo)
        {
            return new SolidBrush(GetEntry(colorMask).FillColor);
        }

        /// <summary>
        /// The pen of an interactive line (the line's mask is its id's bit).
        /// </summary>
        public static Pen GetPen(InteractiveLineID lineID, DrawingInfo drawInfo)
        {
            return GetPen(Types.MaskDetail(lineID), drawInfo);
        }

        /// <summary>
        /// The brush of an interactive line's fill.
        /// </summary>
        public static Brush GetBrush(InteractiveLineID lineID, DrawingInfo drawInfo)
        {
            return GetBrush(Types.MaskDetail(lineID), drawInfo);
        }
    }
}
