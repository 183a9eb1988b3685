/*
 * Fills a rectangle whose four corners are cut off at 45 degrees by a fixed distance, as a closed
 * eight-sided path painted with the base class's brush and no outline. The shorter constructor
 * chains to the longer one with an angle of zero, so that form is never rotated. A non-zero angle
 * wraps the fill in a rotate transform that is popped once the path is drawn.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
	/// <summary>
	/// Perform drawing of a chamfered rectangle using the given brush.
	/// </summary>
	public class ChamferedRectangleDrawCommand : RectangleDrawCommand
    {
        #region Construction

        public ChamferedRectangleDrawCommand(
            Brush brush, 
            Rect rect,
            double	offset, 
            Point	parentOrg, 
            double	scaleX, 
            double	scaleY) : this(brush, rect, offset, parentOrg, scaleX, scaleY, 0.0)
        {
        }
        public ChamferedRectangleDrawCommand(
            Brush brush, 
            Rect rect,
            double	offset, 
            Point	parentOrg, 
            double scaleX,
            double scaleY,
            double angle) : base(brush, rect, parentOrg, scaleX, scaleY)
        {
            _offset = offset;
            _angle = angle;
        }

        #endregion
        #region Overrides

        protected override void ProcessDrawing(DrawingContext context)
        {
            // A null brush draws nothing at all, since the shape is only filled and never
            // outlined.
            if (_brush != null)
            {
                // The rotation pivots on the rectangle's top-left corner; _angle comes from the
                // base class and is set from the angle argument here.
                if (_angle != 0.0)
                {
                    Transform rt = new RotateTransform(_angle, _rect.X, _rect.Y);
                    context.PushTransform(rt);
                }
                // The start point plus seven segments give the eight corners: for a 100 by 50
                // rectangle at the origin with offset 10, the path runs (0,10), (10,0), (90,0),
                // (100,10), (100,40), (90,50), (10,50), (0,40). The segments are not stroked,
                // which matches the null pen passed to DrawGeometry.
                List<PathSegment> ltError = new List<PathSegment>(7);
                ltError.Add(new LineSegment(new Point(_rect.Left + _offset, _rect.Top),false));
                ltError.Add(new LineSegment(new Point(_rect.Right - _offset, _rect.Top),false));
                ltError.Add(new LineSegment(new Point(_rect.Right, _rect.Top + _offset),false));
                ltError.Add(new LineSegment(new Point(_rect.Right, _rect.Bottom - _offset),false));
                ltError.Add(new LineSegment(new Point(_rect.Right - _offset, _rect.Bottom),false));
                ltError.Add(new LineSegment(new Point(_rect.Left + _offset, _rect.Bottom),false));
                ltError.Add(new LineSegment(new Point(_rect.Left, _rect.Bottom - _offset),false));

                List<PathFigure> plPathData = new List<PathFigure>(1);
                Point ptStart = new Point(_rect.Left, _rect.Top + _offset);
                // The figure is closed, so the last cut from (Left, Bottom - offset) back up to
                // the start point is implied rather than added as an eighth segment.
                plPathData.Add(new PathFigure(ptStart, ltError, true));
                Geometry gCGeometry = new PathGeometry(plPathData, FillRule.EvenOdd, null);
                context.DrawGeometry(_brush, null, gCGeometry);
                if (_angle != 0.0)
                {
                    context.Pop();   
                }
            }
        }
        #endregion
        #region Private Data Members
        private double	_offset;
        #endregion
           }
}
