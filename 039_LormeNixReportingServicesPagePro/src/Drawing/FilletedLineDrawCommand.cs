/*
 * Strokes an open line with rounded ends. It starts at a point shifted vertically from the first
 * end, follows a quarter-circle arc onto the straight run, and finishes with a matching arc at the
 * second end. Both ends turn toward larger y when isTopEdge is set and toward smaller y otherwise.
 * A non-zero angle rotates the whole drawing about the given origin.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
	/// <summary>
	/// Perform drawing of a filleted line using the given pen.
	/// </summary>
	public class FilletedLineDrawCommand : DrawCommand
	{
		#region Constructors

		public FilletedLineDrawCommand(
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
		public FilletedLineDrawCommand(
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
			// If the offset is too great for the line, reduce it to half the available line make the line a point :-)
			double dhack = _offset;
			// The offset is clamped so the two corners cannot overlap: x from 0 to 10 with offset
			// 8 fails because 8 is greater than 2, giving 5, and the straight run shrinks to a
			// single point at x = 5.
			if (_point1.X + _offset > _point2.X - _offset)
			{
				dhack = (_point2.X - _point1.X) / 2;
			}
			//
			// Setup arc segments.
			//
			SweepDirection direction = _isTopEdge ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;

			// Each arc is a quarter circle because its radius equals both its horizontal and
			// vertical travel; the sweep direction is flipped with isTopEdge to match the flipped
			// end points.
			Size radius = new Size(dhack, dhack);
			List<PathSegment> ltError = new List<PathSegment>(3);
			ltError.Add(new ArcSegment(new Point(_point1.X + dhack, _point1.Y),radius, 0.0, false, direction, true));
			ltError.Add(new LineSegment(new Point(_point2.X - dhack, _point2.Y),true));
			ltError.Add(new ArcSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? dhack : -dhack)),radius,0.0, false, direction, true));
			List<PathFigure> plPathData = new List<PathFigure>(1);
			Point ptStart = new Point(_point1.X, _point1.Y + (_isTopEdge ? dhack : -dhack));
			plPathData.Add(new PathFigure(ptStart, ltError, false));
			Geometry gCGeometry = new PathGeometry(plPathData, FillRule.EvenOdd, null);
			// No brush is passed, so the open figure is only stroked with the pen.
			context.DrawGeometry(null, _pen, gCGeometry);
			// This Pop pairs with the PushTransform above and runs under the same angle test, so
			// the context's transform stack stays balanced.
			if (_angle != 0.0)
			{
				context.Pop();
			}
		}

		#endregion
		#region Private Data Members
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
