/*
 * Computes and draws the marker at one end of a CAD line: a dot, an open circle, a tick, or one of
 * four arrowhead styles. Both DrawMarker and CalculateBoundingPolygon take a tail point on the far
 * side of the line and derive the line's direction from it with CalculateLineAngleRadians.
 * Arrowheads then come from CalculateArrowSegments, whose two barbs start at the marker point and
 * lean back towards the tail. All sizes scale from one marker size, and the bounding polygon uses
 * the same geometry as the drawing so callers can fold it into their bounds.
 */
using System;
using System.Globalization;

using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;

namespace LormeNix.Reporting.FrameImageRenderer
{
    class CadLineEnd : ILoggable
    {
        #region Fields.

        /// <summary>
        /// Radius factors for the bounds; the drawing uses diameter factors 0.1 and 0.3, twice
        /// these, so the bounds match. E.g. marker size 10 gives a dot of radius 0.5 and a circle
        /// of radius 1.5.
        /// </summary>
        const double _dotRadiusSizeFactor = 0.05;
        const double _circleRadiusSizeFactor = 0.15;

        readonly int _refId;

        readonly Vector2 _markerPoint;
        readonly CadLineMarkerStyle _markerStyle;
        readonly double _markerSize;
        /// <summary>
        /// Set only by CalculateBoundingPolygon; BoundingPolygon is null before that call.
        /// </summary>
        Vector2Collection _polygonPoints;

        #endregion

        #region Properties.

        internal Vector2 MarkerPoint { get { return _markerPoint; } }
        internal CadLineMarkerStyle MarkerStyle { get { return _markerStyle; } }
        internal double MarkerSize { get { return _markerSize; } }
        internal Vector2Collection BoundingPolygon { get { return _polygonPoints; } }
        #endregion

        #region Constructors.

        internal CadLineEnd(Vector2 markerPoint, CadLineMarkerStyle markerStyle, double markerSize, int id)
        {
            _markerPoint = markerPoint;
            _markerStyle = markerStyle;
            _markerSize = markerSize;
            _refId = id;
        }

        #endregion

        #region Public methods.

        /// <summary>
        /// Dispatches on style. Dot and Circle ignore the tail point, while Tick and the arrows
        /// need the angle from tail to marker point. Every style other than None, Dot, Circle and
        /// Tick falls through to the arrow path.
        /// </summary>
        internal void DrawMarker(OutputContext output, Vector2 markerTailPoint, CadStyle style)
        {
            if (_markerStyle == CadLineMarkerStyle.None)
            {
                return;
            }

            if (_markerStyle == CadLineMarkerStyle.Dot || _markerStyle == CadLineMarkerStyle.Circle)
            {
                DrawCircleMarker(output, style);
                return;
            }

            double angle = CalculateLineAngleRadians(markerTailPoint);
            if (_markerStyle == CadLineMarkerStyle.Tick)
            {
                DrawTickMarker(output, angle);
                return;
            }

            // Arrow marker.
            double arrowHeadAngle1 = angle;
            LineSegment2 arrowHeadSegment1;
            LineSegment2 arrowHeadSegment2;
            CalculateArrowSegments(markerTailPoint, arrowHeadAngle1, out arrowHeadSegment1, out arrowHeadSegment2);

            DrawArrowMarker(output, arrowHeadSegment1, arrowHeadSegment2, style);
        }

        /// <summary>
        /// Replaces the stored polygon on each call and returns that same collection, which CadLine
        /// appends to its own polygon. Dot and Circle give a square around the marker point, Tick
        /// gives its two ends, and arrows give the tip and both barb ends. None or any unlisted
        /// style gives just the marker point.
        /// </summary>
        internal Vector2Collection CalculateBoundingPolygon(Vector2 markerTailPoint)
        {
            _polygonPoints = new Vector2Collection();

            switch (_markerStyle)
            {
                case CadLineMarkerStyle.Dot:
                case CadLineMarkerStyle.Circle:
                    double sizeFactor = _markerStyle == CadLineMarkerStyle.Dot ? _dotRadiusSizeFactor : _circleRadiusSizeFactor;
                    double radius = _markerSize * sizeFactor;
                    _polygonPoints.Add(new Vector2(_markerPoint.X - radius, _markerPoint.Y + radius));
                    _polygonPoints.Add(new Vector2(_markerPoint.X + radius, _markerPoint.Y + radius));
                    _polygonPoints.Add(new Vector2(_markerPoint.X + radius, _markerPoint.Y - radius));
                    _polygonPoints.Add(new Vector2(_markerPoint.X - radius, _markerPoint.Y - radius));
                    break;

                case CadLineMarkerStyle.FilledArrow:
                case CadLineMarkerStyle.ClosedFilledArrow:
                case CadLineMarkerStyle.OpenArrow:
                case CadLineMarkerStyle.ClosedArrow:
                case CadLineMarkerStyle.Tick:
                    double angle = CalculateLineAngleRadians(markerTailPoint);

                    if (_markerStyle == CadLineMarkerStyle.Tick)
                    {
                        // Same end points as DrawTickMarker, so the tick's bounds are exactly its
                        // drawn segment.
                        double radius1 = _markerSize / 2;
                        double dx = radius1 * Math.Sin(angle - (Math.PI / 4));
                        double dy = radius1 * Math.Cos(angle - (Math.PI / 4));

                        _polygonPoints.Add(new Vector2(_markerPoint.X + dx, _markerPoint.Y + dy));
                        _polygonPoints.Add(new Vector2(_markerPoint.X - dx, _markerPoint.Y - dy));
                    }
                    else
                    {
                        double arrowHeadAngle = angle;
                        LineSegment2 arrowHeadSegment1;
                        LineSegment2 arrowHeadSegment2;
                        CalculateArrowSegments(markerTailPoint, arrowHeadAngle, out arrowHeadSegment1, out arrowHeadSegment2);
                        // The order is tip, first barb end, second barb end, then tip again, so
                        // the first and last points coincide.
                        _polygonPoints.Add(arrowHeadSegment1.Start.X, arrowHeadSegment1.Start.Y);
                        _polygonPoints.Add(arrowHeadSegment1.End.X, arrowHeadSegment1.End.Y);
                        _polygonPoints.Add(arrowHeadSegment2.End.X, arrowHeadSegment2.End.Y);
                        _polygonPoints.Add(arrowHeadSegment2.Start.X, arrowHeadSegment2.Start.Y);

                        // Remove overlapping "triangle-back" points.
                        _polygonPoints.DeleteCoincidentPoints(0.1);
                    }

                    break;

                case CadLineMarkerStyle.None:
                default:
                    _polygonPoints.Add(_markerPoint);
                    break;
            }

            return _polygonPoints;
        }

        #endregion

        #region Private methods.

        /// <summary>
        /// Returns the direction from tail to marker point in [-π, π), measured with Y negated to
        /// match CalculatePoint, which subtracts its sine term from Y. E.g. tail (0, 0), tip (-10,
        /// -10): the flipped tip is (-10, 10), Atan(10 / -10) = -π/4, the Y difference is positive,
        /// so π is added, giving 3π/4.
        /// </summary>
        private double CalculateLineAngleRadians(Vector2 tailPoint)
        {
            double angle;
            double xStart = tailPoint.X;
            double yStart = -tailPoint.Y;
            double xEnd = _markerPoint.X;
            double yEnd = -_markerPoint.Y;

            // X within 0.1 counts as vertical; a zero-length line gives -π/2 because its Y
            // difference is not positive.
            if (Tolerance.IsNearEqual(xEnd, xStart, 0.1))
            {
                // The Atan function isn't valid for vertical lines.
                angle = ((yEnd - yStart) > 0 ? Math.PI / 2 : Math.PI / -2);
            }
            else
            {
                // N.B. Due to the way Atan is defined, we need to correct for the sign of (yEnd - yStart) & (xEnd - xStart)
                angle = Math.Atan((yEnd - yStart) / (xEnd - xStart));
                // Atan alone returns only (-π/2, π/2); these corrections move the result into the
                // quadrant of the actual differences. A leftward horizontal line ends at -π
                // because 0 divided by a negative is -0, which is not below 0.
                if (angle < 0)
                {
                    if ((yEnd - yStart) > 0)
                    {
                        angle += Math.PI;
                    }
                }
                else
                {
                    if ((xEnd - xStart) < 0)
                    {
                        angle -= Math.PI;
                    }
                }
            }

            return angle;
        }

        /// <summary>
        /// Dot is filled with the style's fill colour, and that brush stays current after return;
        /// Circle uses the null brush, so only the outline from the current pen shows.
        /// </summary>
        private void DrawCircleMarker(OutputContext output, CadStyle style)
        {
            if (_markerStyle == CadLineMarkerStyle.Dot)
            {
                output.CurrentBrush = new SolidBrush(style.FillColour);
            }
            else
            {
                output.SelectStockObject(StockObject.NullBrush);
            }
            double sizeFactor = _markerStyle == CadLineMarkerStyle.Dot ? 0.1 : 0.3;
            double diameter = _markerSize * sizeFactor;
            output.DrawWorldCircle(_markerPoint, output.ConvertWorldUnitsToPoints(diameter));
        }

        private void DrawTickMarker(OutputContext output, double angle)
        {
            // Draws a segment of total length equal to the marker size, centred on the marker
            // point and crossing the line at 45 degrees. E.g. size 10 at angle 0 gives ends at the
            // tip ± (-3.54, 3.54).
            double radius = _markerSize / 2;
            double dx = radius * Math.Sin(angle - (Math.PI / 4));
            double dy = radius * Math.Cos(angle - (Math.PI / 4));

            output.MoveToWorldPosition(_markerPoint.X + dx, _markerPoint.Y + dy);
            output.DrawWorldLineTo(_markerPoint.X - dx, _markerPoint.Y - dy);
        }

        /// <summary>
        /// OpenArrow draws only the two barbs, and ClosedArrow draws the barbs plus the back edge
        /// with no fill. FilledArrow and ClosedFilledArrow also fill the triangle first, with the
        /// line colour or the fill colour respectively.
        /// </summary>
        private void DrawArrowMarker(OutputContext output, LineSegment2 arrowLineSegment1, LineSegment2 arrowLineSegment2, CadStyle style)
        {
            // If 'Open' style then draw only the two arrow head lines.
            if (_markerStyle == CadLineMarkerStyle.OpenArrow)
            {
                output.MoveToWorldPosition(arrowLineSegment1.Start.X, arrowLineSegment1.Start.Y);
                output.DrawWorldLineTo(arrowLineSegment1.End.X, arrowLineSegment1.End.Y);
                output.MoveToWorldPosition(arrowLineSegment2.Start.X, arrowLineSegment2.Start.Y);
                output.DrawWorldLineTo(arrowLineSegment2.End.X, arrowLineSegment2.End.Y);

                return;
            }

            // Draw arrow head as a closed solid shape for filled / closed filled arrow head.
            if (_markerStyle != CadLineMarkerStyle.ClosedArrow)
            {
                Vector2Collection arrowShape = new Vector2Collection(4);
                arrowShape.Add(arrowLineSegment1.Start.X, arrowLineSegment1.Start.Y);
                arrowShape.Add(arrowLineSegment1.End.X, arrowLineSegment1.End.Y);
                arrowShape.Add(arrowLineSegment2.End.X, arrowLineSegment2.End.Y);
                arrowShape.Add(arrowLineSegment2.Start.X, arrowLineSegment2.Start.Y);

                // The fill uses the null pen so only the brush paints the polygon; the earlier pen
                // and brush are then put back, so the outline below uses the style's pen.
                Pen previousPen = output.CurrentPen;
                output.SelectStockObject(StockObject.NullPen);
                Brush previousBrush = output.CurrentBrush;
                Colour useBrushForColour = (_markerStyle == CadLineMarkerStyle.ClosedFilledArrow ? style.FillColour : style.LineColour);
                output.CurrentBrush = new SolidBrush(useBrushForColour);
                output.DrawWorldPolygon(arrowShape);
                output.CurrentPen = previousPen;
                output.CurrentBrush = previousBrush;
            }

            // Draw the arrow head lines.
            output.MoveToWorldPosition(arrowLineSegment1.Start.X, arrowLineSegment1.Start.Y);
            output.DrawWorldLineTo(arrowLineSegment1.End.X, arrowLineSegment1.End.Y);
            output.MoveToWorldPosition(arrowLineSegment2.Start.X, arrowLineSegment2.Start.Y);
            output.DrawWorldLineTo(arrowLineSegment2.End.X, arrowLineSegment2.End.Y);
            // The back edge joining the two barb ends closes the triangle.
            output.MoveToWorldPosition(arrowLineSegment2.End.X, arrowLineSegment2.End.Y);
            output.DrawWorldLineTo(arrowLineSegment1.End.X, arrowLineSegment1.End.Y);
        }


        /// <summary>
        /// The base barb angle is 30°, used as is by ClosedArrow and any other style reaching here.
        /// FilledArrow, ClosedFilledArrow and OpenArrow use 15° and 0.8 × marker size instead. E.g.
        /// a filled arrow of size 10 has barbs about 8 long at the line angle ± 15°.
        /// </summary>
        private void CalculateArrowSegments(
            Vector2 tailPoint, double angle,
            out LineSegment2 arrowHeadSegment1, out LineSegment2 arrowHeadSegment2)
        {
            // Setup.
            const double standardArrowheadAngle = Math.PI * 30 / 180;
            double arrowLength = _markerSize;
            double arrowHeadAngle = standardArrowheadAngle;

            if (_markerStyle == CadLineMarkerStyle.FilledArrow ||
                _markerStyle == CadLineMarkerStyle.ClosedFilledArrow ||
                _markerStyle == CadLineMarkerStyle.OpenArrow)
            {
                arrowHeadAngle *= 0.5;
                arrowLength *= 0.8f;
            }

            // Calculate the arrow-head lines.
            double arrowAngle = angle - arrowHeadAngle;
            // The angle alone does not fix which way a barb runs, so both directions are tried and
            // the end nearer the tail is kept, making the barbs trail back along the line.
            Vector2 point1 = CalculatePoint(_markerPoint, arrowLength, arrowAngle);
            Vector2 point2 = CalculatePoint(_markerPoint, -arrowLength, arrowAngle);
            if (tailPoint.DistanceSquare(point1) < tailPoint.DistanceSquare(point2))
            {
                // Point 1 lies nearer the tail.
                arrowHeadSegment1 = new LineSegment2(_markerPoint, point1);
            }
            else
            {
                // Point 2 lies nearer the tail.
                arrowHeadSegment1 = new LineSegment2(_markerPoint, point2);
            }

            arrowAngle = angle + arrowHeadAngle;
            point1 = CalculatePoint(_markerPoint, arrowLength, arrowAngle);
            point2 = CalculatePoint(_markerPoint, -arrowLength, arrowAngle);
            if (tailPoint.DistanceSquare(point1) < tailPoint.DistanceSquare(point2))
            {
                // Point 1 lies nearer the tail.
                arrowHeadSegment2 = new LineSegment2(_markerPoint, point1);
            }
            else
            {
                // Point 2 lies nearer the tail.
                arrowHeadSegment2 = new LineSegment2(_markerPoint, point2);
            }
        }

        /// <summary>
        /// Y is subtracted to undo the Y negation used when the angle was measured. E.g. length 8
        /// at angle π/2 gives (x, y - 8).
        /// </summary>
        private Vector2 CalculatePoint(Vector2 point, double length, double angle)
        {
            double deltaX = length * Math.Cos(angle);
            double deltaY = length * Math.Sin(angle);
            return new Vector2(point.X + deltaX, point.Y - deltaY);
        }
        #endregion

        #region ILoggable methods

        public string LogId
        {
            // CadLine passes id 0 for every marker it builds, so those log as "#00".
            get { return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        public string ObjectType
        {
            get { return "CadLineEnd"; }
        }

        public void DumpState(Log output)
        {
            // Points.
            output.WriteVectorField("MarkerPoint", _markerPoint);

            // Markers.
            output.WriteEnumField("MarkerStyle", _markerStyle);

            // Distances.
            output.WriteDistanceField("MarkerSize", _markerSize);
        }

        #endregion
    }
}
