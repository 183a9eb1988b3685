using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class DrawingItemRectangle : DrawingItem
    {
        #region Class Data

        /// <summary>
        /// A list of points defining a rectangle.
        /// </summary>
        protected Vector2Collection _points;
        #endregion

        #region Member Functions
        /// <summary>
        /// Initialize an rectangle drawing item.
        /// </summary>
        public DrawingItemRectangle()
        {
            _itemType = DrawingItemType.Rectangle;
        }

        /// <summary>
        /// Gets or sets a copy of the points defining the rectangle.
        /// </summary>
        public override Vector2Collection Points
        {
            // Returns a copy, so changes made by the caller do not alter the item.
            get
            {
                return (new Vector2Collection(_points));
            }
            set
            {
                // Stores a copy, so the caller's collection can change afterwards without moving
                // the item.
                _points = new Vector2Collection(value);
            }
        }

        /// <summary>
        /// Draw rectangular drawing items.  Coordinates start at the lower left corner of the rectangle and progress 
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
            // Fewer than four points draws nothing. The pen and brush are still selected and then
            // reset.
            if (_points.Count > 3)
            {
                // Shifts the item by drawingOffset so it lines up with the outer frame. _points
                // itself stays unchanged.
                Vector2Collection point4s = _points.TransformTo(Matrix2.CreateTranslationTransform(drawingOffset.X, drawingOffset.Y));
                output.DrawWorldPolygon(point4s);
            }
            output.SelectStockObject(StockObject.NullBrush);
        }

        /// <summary>
        /// Search drawing itemitem to find the extreme edge.  Usually and Rectangle or X-Rectangle, but could also find extreme of
        /// an incomplete gap (one with just 3 points e.g. 3 sides)
        /// </summary>
        /// <param name="extremityType">Which extreme boundary will be used.</param>
        /// <returns>The point value for the specified edge.</returns>
        public override Vector2 FindExtremity(ExtremityType extremityType)
        {
            int extremeIndex = -1;
            switch (extremityType)
            {
                case ExtremityType.Leftmost:
                    extremeIndex = _points.IndexOfExtreme(ExtremePoint.Left);
                    break;
                case ExtremityType.Rightmost:
                    extremeIndex = _points.IndexOfExtreme(ExtremePoint.Right);
                    break;
                case ExtremityType.Topmost:
                    extremeIndex = _points.IndexOfExtreme(ExtremePoint.Top);
                    break;
                case ExtremityType.Bottommost:
                default:
                    extremeIndex = _points.IndexOfExtreme(ExtremePoint.Bottom);
                    break;
            }
            // When no extreme index is found, for example with no points, this returns a default
            // vector rather than throwing.
            return (extremeIndex >= 0 ? _points[extremeIndex] : (new Vector2()));
        }
        #endregion

        #region ILoggable Interface

        /// <summary>
        /// Generic dump of the drawing itemstate.
        /// </summary>
        /// <param name="output">Output log to display the debug information.</param>
        public override void DumpState(Log output)
        {
            base.DumpState(output);
            output.WriteVerticies("Polygon", _points);
        }

        #endregion
    }
}
