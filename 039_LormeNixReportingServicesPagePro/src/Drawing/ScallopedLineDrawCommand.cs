using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws a line that is not straight, since each trail has a curve that defines the line.
    /// </summary>
    public class ScallopedLineDrawCommand : DrawCommand
    {
        private Pen _pen;

        private Point _point1;

        private Point _point2;

        // rotation information.
        private double _angle;
        private Point _rotationOrigin;

        private bool _isTopEdge;

        private bool _isOuterEdge;
        private double _offset;

        public ScallopedLineDrawCommand(Pen pen, double x, double y, double x2, double y2, double offset, bool isTopEdge, Point parentOrigin, double scaleX, double scaleY)
            : this(pen, x, y, x2, y2, offset, isTopEdge, false, parentOrigin, scaleX, scaleY, 0, new Point(0, 0))
        {
        }

        public ScallopedLineDrawCommand(Pen pen, double x, double y, double x2, double y2, double offset, bool isTopEdge, bool isOuterEdge, Point parentOrigin, double scaleX, double scaleY)
            : this(pen, x, y, x2, y2, offset, isTopEdge, isOuterEdge, parentOrigin, scaleX, scaleY, 0, new Point(0, 0))
        {
        }

        public ScallopedLineDrawCommand(Pen pen, double x, double y, double x2, double y2, double offset, bool isTopEdge, bool isOuterEdge, Point parentOrigin, double scaleX, double scaleY, double angle, Point rotationOrigin)
            : base(parentOrigin, scaleX, scaleY)
        {
            _pen = pen;
            _point1 = new Point(x, y);
            _point2 = new Point(x2, y2);

            _angle = angle;
            _rotationOrigin = rotationOrigin;

            _isTopEdge = isTopEdge;
            _isOuterEdge = isOuterEdge;
            _offset = offset;
        }

        /// <summary>
        /// Rotation is pushed before the segments are built, so both edge shapes are drawn in the
        /// rotated frame, and it is popped last, after the geometry is drawn.
        /// </summary>
        protected override void ProcessDrawing(DrawingContext context)
        {           
            // The path starts and ends half the pen thickness beyond the offset, so the stroke's
            // end caps reach the full offset. For example, an offset of 10 with a pen of 2 gives
            // 11.
            double extendedOffset = _offset + (_pen.Thickness / 2);

            // A top edge bulges downward and a bottom edge bulges upward, so the arcs must sweep
            // in opposite directions for the curve to point away from the line.
            SweepDirection direction = (_isTopEdge ? SweepDirection.Counterclockwise : SweepDirection.Clockwise);

            List<PathSegment> segments;
            if (_angle != 0)
            {
                RotateTransform rotate = new RotateTransform(_angle, _rotationOrigin.X, _rotationOrigin.Y);
                context.PushTransform(rotate);
            }

            if (_isOuterEdge)
            {
                segments = GetOuterEdge(context, extendedOffset, direction);
            }
            else
            {
                segments = GetInnerOrSingularEdge(context, extendedOffset, direction);
            }

            // create the PathFigure that can be drawn to the output geometry.
            Geometry pfg = new PathGeometry(new List<PathFigure> { new PathFigure(new Point(_point1.X, _point1.Y + (_isTopEdge ? extendedOffset : -extendedOffset)), segments, false) });

            // draw the geometry with the pen that was provided and no brush.
            context.DrawGeometry(null, _pen, pfg);

            if (_angle != 0)
            {
                context.Pop();
            }
        }

        /// <summary>
        /// Builds a single rounded edge: a drop at the start, an arc back to the line, a straight
        /// run, and a mirrored arc and drop at the end. It assumes the line is horizontal and at
        /// least twice the offset long, or the two arcs overlap.
        /// </summary>
        private List<PathSegment> GetInnerOrSingularEdge(DrawingContext context, double extendedOffset, SweepDirection direction)
        {
            Size sizeOfOffset = new Size(_offset, _offset);
            return new List<PathSegment>(5)
                            {
                                  new LineSegment(new Point(_point1.X, _point1.Y + (_isTopEdge ? _offset : -_offset)), true) //  moved down or up "_offset" depending on whether it is a top or bottom edge.
                                , new ArcSegment(new Point(_point1.X + _offset, _point1.Y), sizeOfOffset, 0, false, direction, true) // draw the arc back to the line.
                                , new LineSegment(new Point(_point2.X - _offset, _point2.Y), true) // draw the line up to "_offset" before the end point.
                                , new ArcSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? _offset : -_offset)), sizeOfOffset, 0, false, direction, true) // draw the arc away from the line.
                                , new LineSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? extendedOffset : -extendedOffset)), true)// draw the line to the extended offset.
                            };
        }

        /// <summary>
        /// Returns the list of path segments that define the outer edge of the scalloped edge.
        /// </summary>
        /// <param name="context">The DrawingContext</param>
        /// <param name="extendedOffset">An extension of the offset.</param>
        /// <param name="direction">A SweepDirection representing direction the arc segments should have.</param>
        /// <returns>A list of all the PathSegments that define this outer edge.</returns>
        private List<PathSegment> GetOuterEdge(DrawingContext context, double extendedOffset, SweepDirection direction)
        {
            // The outer edge is inset by twice the pen thickness so it sits inside the inner
            // edge's stroke. For example, a pen of 1.5 gives an inset of 3.
            double arcExtension = _pen.Thickness * 2;
            // The value is clamped at zero, because an offset smaller than the inset would give a
            // negative arc radius.
            double innerEdgeOffset = Math.Max(_offset - arcExtension, 0);

            Size sizeOfOffset = new Size(innerEdgeOffset, innerEdgeOffset);

            List<PathSegment> segments = new List<PathSegment>(9);
            // highest left point.
            segments.Add(new LineSegment(new Point(_point1.X, _point1.Y + (_isTopEdge ? _offset : -_offset)), true));
            segments.Add(new LineSegment(new Point(_point1.X + arcExtension, _point1.Y + (_isTopEdge ? _offset : -_offset)), true));

            // With a zero radius there is no arc to draw, so the path falls back to straight
            // corners.
            if (innerEdgeOffset != 0)
            {
                // inner arc
                segments.Add(new ArcSegment(new Point(_point1.X + _offset, _point1.Y + (_isTopEdge ? arcExtension : -arcExtension)), sizeOfOffset, 0, false, direction, true));
            }

            // the down edge.
            segments.Add(new LineSegment(new Point(_point1.X + _offset, _point1.Y), true));
            segments.Add(new LineSegment(new Point(_point2.X - _offset, _point2.Y), true));

            segments.Add(new LineSegment(new Point(_point2.X - _offset, _point2.Y + (_isTopEdge ? arcExtension : -arcExtension)), true));

            if (innerEdgeOffset != 0)
            {
                // sweep back right again.
                segments.Add(new ArcSegment(new Point(_point2.X - arcExtension, _point2.Y + (_isTopEdge ? _offset : -_offset)), sizeOfOffset, 0, false, direction, true));
            }

            // extend the whole way down.
            segments.Add(new LineSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? _offset : -_offset)), true));
            segments.Add(new LineSegment(new Point(_point2.X, _point2.Y + (_isTopEdge ? extendedOffset : -extendedOffset)), true));

            return segments;
        }
    }
}
