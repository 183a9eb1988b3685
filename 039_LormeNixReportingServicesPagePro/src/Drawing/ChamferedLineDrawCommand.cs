using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
	/// <summary>
	/// Perform drawing of a chamfered line using the given pen.
	/// </summary>
	public class ChamferedLineDrawCommand : DrawCommand
    {
        #region Constructors

        public ChamferedLineDrawCommand(
            Pen pen, 
            double x, 
            double y, 
            double x2, 
            double y2, 
            double offset, 
            bool isTopEdge, 
            Point parentOrigin, 
            double scaleX, 
            double scaleY) : this(pen, x, y, x2, y2, offset, isTopEdge, parentOrigin, scaleX, scaleY, 0.0, new Point(0.0, 0.0))
        {
        }
        public ChamferedLineDrawCommand(
            Pen pen, 
            double x, 
            double y, 
            double x2, 
            double y2, 
            double offset, 
            bool isTopEdge, 
            Point parentOrigin, 
            double scaleX, 
            double scaleY,
            double angle,
            Point rotationOrigin)
			: base(parentOrigin, scaleX, scaleY)
        {
            _pen = pen;
            _point1 = new Point(x, y);
            _point2 = new Point(x2, y2);
            _angle = angle;
            _rotationOrigin = rotationOrigin;
            _isTopEdge = isTopEdge;
            _offset = offset;
		}

        #endregion

        #region Overrides

        protected override void ProcessDrawing(DrawingContext context)
        {
            if (_angle != 0.0)
            {
               Transform rt = new RotateTransform(_angle, _rotationOrigin.X, _rotationOrigin.Y);
               context.PushTransform(rt);
            }
            //
            // So, what's the thickness of the pen mapped to the clip plane in the X direction?
            // To save us struggling with square roots and trig, we note that sin45 = cos45 =
            // 1/sqrt(2), and therefore sin45 == 1/sqrt(2) so we get the X-space of the pen 
            // depth with respect to the Y-space.
            //
            // Note that here we're simply looking across the line normal and comparing the Y difference
            // to the X offset - since the pen when rotated has the X extent of the sine plus the
            // Y extent of the cosine.
            //
            double clipPen = (_pen.Thickness / 2.0) * _sin45;
            Point start;
            Point end1;
            Point end2;
            // If the offset is too great for the line, reduce it to half the available line make the line a point :-)
            double dhack = _offset;
            // When the two offsets would overlap along X, the offset is cut to half the span so
            // both corners meet in the middle; for x=0, x2=6, offset=4 it becomes 3.
            if (_point1.X + _offset > _point2.X - _offset)
            {
                dhack = (_point2.X - _point1.X) / 2;
            }
            if (_isTopEdge)
            {
                start = new Point(_point1.X, _point1.Y + dhack);
                end1 = new Point(_point1.X + dhack, _point1.Y);
                end2 = new Point(_point2.X - dhack, _point2.Y);
            }
            else
            {
                start = new Point(_point1.X, _point1.Y - dhack);
                end1 = new Point(_point1.X + dhack, _point1.Y);
                end2 = new Point(_point2.X - dhack, _point2.Y);
            }

            List<PathSegment> ltError = new List<PathSegment>(5);
            ltError.Add(new LineSegment(start,true));
            ltError.Add(new LineSegment(end1, true));
            ltError.Add(new LineSegment(end2, true));
            // The path runs down the start leg, across the top, then down the end leg, with each
            // leg extended by clipPen so the pen's square end is carried past the corner.
            ltError.Add(new LineSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? dhack : -dhack)), true));
           ltError.Add(new LineSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? dhack + clipPen : -dhack - clipPen)), true));
           List<PathFigure> plPathData = new List<PathFigure>(1);
           // The figure starts clipPen beyond the first leg end to match the extension at the far
           // end; the figure is left open so only the stroke is drawn.
           Point ptStart = new Point(_point1.X, _point1.Y + (_isTopEdge ? dhack + clipPen : -dhack - clipPen));
           plPathData.Add(new PathFigure(ptStart, ltError, false));
           Geometry gCGeometry = new PathGeometry(plPathData, FillRule.EvenOdd, null);
           context.DrawGeometry(null, _pen, gCGeometry);
           // Pop only when a transform was pushed, so the context stack stays balanced.
           if (_angle != 0.0)
           {
               context.Pop();   
           }
        }

        #endregion
        #region Private Data Members

        private static readonly double _sin45 = Math.Sin(Math.PI / 4.0);
        private Pen _pen;
        private Point _point1;
        private Point _point2;
        private double _angle;
        private Point _rotationOrigin;
        private bool _isTopEdge;
        private double _offset;

        #endregion

    }
}
