using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// A gap uses the rectangle's points but draws only a narrow band taken from its 0-3 edge,
    /// rather than the full rectangle.
    /// </summary>
    internal class DrawingItemGap : DrawingItemRectangle
    {
        #region Member Functions

        /// <summary>
        /// Initializes the type (derived class) of DrawingItem.  Currently Rectangle, XRectangle, Gap.  
        /// </summary>
        public DrawingItemGap()
        {
            _itemType = DrawingItemType.Gap;
        }

        /// <summary>
        /// Drawing function to draw the gap in a truss.  Coordinates of the rectangle that is used to
        /// construct the gap start at the lower left corner and progress counter-clockwise.
        /// </summary>
        /// <param name="output">Output device to render the gap in the truss drawing.</param>
        /// <param name="drawingOffset">Offset in x and y necessary to align the drawing itemwith the outer frame of the drawing. </param>
        public override void Draw(OutputContext output, Vector2 drawingOffset)
        {
            output.SelectPen(PenList.Main, _lineColour);
            // Colour (1,1,1) is the sentinel for no fill. When the fill matches it, no brush is
            // set and whatever brush was current is used.
            if (_fillColour.CompareTo(_noFillColour) != 0)
            {
                Graphics.Brush brush = (Graphics.Brush)(new Graphics.SolidBrush(_fillColour));
                output.CurrentBrush = brush;
            }
            // The gap needs at least four points. The margin is 0.4 of the 0-1 side. For example,
            // a 10-unit 0-1 side gives shifts of 4 and 6 along the 0-3 edge from each end.
            double shiftDistance = (Legacy.GetDistPointPoint(_points[0], _points[1]) * 0.4);
            Vector2 marginPoint1 = (new Vector2());
            Legacy.ShiftPointAlongLine(ref marginPoint1, _points[0], _points[3], shiftDistance);
            Vector2 marginPoint2 = (new Vector2());
            Legacy.ShiftPointAlongLine(ref marginPoint2, _points[0], _points[3], (shiftDistance * 1.5));
            Vector2 marginPoint3 = new Vector2();
            Legacy.ShiftPointAlongLine(ref marginPoint3, _points[3], _points[0], (shiftDistance * 1.5));
            Vector2 marginPoint4 = new Vector2();
            Legacy.ShiftPointAlongLine(ref marginPoint4, _points[3], _points[0], shiftDistance);
            Vector2Collection point4s = new Vector2Collection(4);
            point4s.Add(marginPoint1 + drawingOffset);
            point4s.Add(marginPoint2 + drawingOffset);
            point4s.Add(marginPoint3 + drawingOffset);
            point4s.Add(marginPoint4 + drawingOffset);
            // drawingOffset is applied here, as in the rectangle items, so the gap is
            // aligned with the outer frame of the drawing.
            output.DrawWorldPolygon(point4s);
            // Restores the null brush so the fill does not carry over to later drawing.
            output.SelectStockObject(StockObject.NullBrush);
        }
        #endregion
    }
}
