using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class DrawingItemXRectangle : DrawingItemRectangle
    {
        #region Construction

        /// <summary>
        /// Initialize an rectangle drawing item.
        /// </summary>
        public DrawingItemXRectangle()
        {
            _itemType = DrawingItemType.XRectangle;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Draws a drawing item that encloses an X.  Coordinates start at the lower left corner of the rectangle and progress 
        /// counter-clockwise to close the rectangle.
        /// </summary>
        /// <param name="output">Output device to render the gap in the truss drawing.</param>
        /// <param name="drawingOffset">Offset in x and y necessary to align the drawing itemwith the outer frame of the drawing. </param>
        public override void Draw(OutputContext output, Vector2 drawingOffset)
        {
            output.SelectPen(PenList.Timber, _lineColour);
            if (_fillColour.CompareTo(_noFillColour) != 0)
            {
                Graphics.Brush brush = (Graphics.Brush)(new Graphics.SolidBrush(_fillColour));
                output.CurrentBrush = brush;
            }
            // The cross diagonals index points 0 to 3, so at least four points are needed. With
            // more than four, only the first four form the X.
            if (_points.Count > 3)
            {
                Vector2Collection point4s = _points.TransformTo(Matrix2.CreateTranslationTransform(drawingOffset.X, drawingOffset.Y));
                output.DrawWorldPolygon(point4s);
                // Draws the diagonals 0-2 and 3-1. With the points running counter-clockwise from
                // the lower left, these cross at the centre.
                output.MoveToWorldPosition(point4s[0]);
                output.DrawWorldLineTo(point4s[2]);
                output.MoveToWorldPosition(point4s[3]);
                output.DrawWorldLineTo(point4s[1]);
            }
            output.SelectStockObject(StockObject.NullBrush);
        }
        #endregion
    }
}
