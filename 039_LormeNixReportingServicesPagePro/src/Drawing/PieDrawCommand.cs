/*
 * Draws a pie slice of a circle as a closed figure: centre, line to the start point, arc to the
 * end point, line back to the centre. Points come from converting degree angles to coordinates on
 * the circle. A sweep near 360 is drawn as a full circle instead.
 */
using LormeNix.Reporting.Utilities.MathHelper;
using Size = System.Windows.Size;
using System;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws a pie. Angles are to be specified in degrees.
    /// </summary>
    public class PieDrawCommand : DrawCommand
    {
        private Brush _brush;
        private Pen _pen;
        private Rect _rect;
        /// <summary>
        /// Angles are in degrees, and the sign of the sweep picks the arc direction.
        /// </summary>
        private double _startAngle, _sweepAngle;

        /// <summary>
        /// A slice drawn where it stands, unscaled (the designer's drawings).
        /// </summary>
        public PieDrawCommand(Brush brush, Pen pen, Rect rect, double startAngle, double sweepAngle)
            : this(brush, pen, rect, startAngle, sweepAngle, new Point(0, 0), 1, 1)
        {
        }

        public PieDrawCommand(Brush brush, Pen pen, Rect rect, double startAngle, double sweepAngle, Point parentOrg, double scaleX, double scaleY)
            : base(parentOrg, scaleX, scaleY)
        {
            _rect = rect;
            _brush = brush;
            _pen = pen;
            _startAngle = startAngle;
            _sweepAngle = sweepAngle;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            StreamGeometry streamGeometry = new StreamGeometry();
            streamGeometry.FillRule = FillRule.EvenOdd;

            // Only the width sets the radius, so the slice is always circular and the rectangle's
            // height is ignored.
            double radius = _rect.Width / 2;
            Point center = new Point(_rect.X + radius, _rect.Y + radius);

            // A near-full sweep is drawn as a circle, because its start and end points would
            // coincide and the arc would be degenerate.
            if (Tolerance.IsNearEqual(_sweepAngle, 360d, 0.1))
            {
                context.DrawEllipse(_brush, _pen, center, radius, radius);
                return;
            }

            using (StreamGeometryContext geometryContext = streamGeometry.Open())
            {
                Point point0 = ComputeCartesianCoordinate(_startAngle, radius);
                point0.Offset(center.X, center.Y);
                Point point1 = ComputeCartesianCoordinate(_startAngle + _sweepAngle, radius);
                point1.Offset(center.X, center.Y);
                // For example, a sweep of 270 or -270 needs the large arc between the two points.
                bool isLargeArc = Math.Abs(_sweepAngle) > 180.0;
                geometryContext.BeginFigure(center, true, true);
                geometryContext.LineTo(point0, true, true);
                // A positive sweep goes clockwise, the same way increasing angles move on a y-down
                // surface.
                geometryContext.ArcTo(point1, new Size(radius, radius), 0, isLargeArc, _sweepAngle < 0 ? SweepDirection.Counterclockwise : SweepDirection.Clockwise, true, true);
                geometryContext.LineTo(center, true, true);
            }

            // Freeze the geometry for performance benefits.
            streamGeometry.Freeze();

            context.DrawGeometry(_brush, _pen, streamGeometry);
        }

        /// <summary>
        /// The angle is measured from the positive x axis about the origin, and the caller offsets
        /// the result by the centre. For example, angle 90 with radius 10 gives about (0, 10),
        /// directly below the centre on screen.
        /// </summary>
        private static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleRad = (Math.PI / 180.0) * angle;
            double x = (radius * Math.Cos(angleRad));
            double y = (radius * Math.Sin(angleRad));

            return new Point(x, y);
        }
    }
}
