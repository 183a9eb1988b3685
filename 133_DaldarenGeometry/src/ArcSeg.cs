using System;
using System.Collections.Generic;
using System.Diagnostics;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
    /// <summary>
    /// Immutable arc segment 
    /// </summary>
    [Serializable]
    [GuaranteedImmutable]
    [DebuggerDisplay("({_xCenter}, {_yCenter}), radius={_radius}, start={_startAngle}, sweep={_sweepAngle}")]
    public class ArcSeg
    {
        /// <summary>
        /// Upper bound on the number of segments ToPoints produces, however small maxSegLength is.
        /// </summary>
        private const int CurveMaxSegments = 250;

        private readonly float _xCenter;
        private readonly float _yCenter;
        private readonly float _radius;

        private readonly double _startAngle;
        private readonly double _sweepAngle;

        private readonly FPoint _startPoint;
        private readonly FPoint _endPoint;
        private readonly double _length;

        /// <summary>
        /// X-coordinate of center of arc
        /// </summary>
        public float XCenter
        {
            get { return _xCenter; }
        }

        /// <summary>
        /// Y-coordinate of center of arc
        /// </summary>
        public float YCenter
        {
            get { return _yCenter; }
        }

        /// <summary>
        /// Radius of arc
        /// </summary>
        public float Radius
        {
            get { return _radius; }
        }

        /// <summary>
        /// Starting angle of arc in radians
        /// </summary>
        public double StartAngle
        {
            get { return _startAngle; }
        }

        /// <summary>
        /// Swept angle of arc in radians
        /// </summary>
        public double SweepAngle
        {
            get { return _sweepAngle; }
        }

        /// <summary>
        /// Start point of arc
        /// </summary>
        public FPoint StartPoint
        {
            get { return _startPoint; }
        }

        /// <summary>
        /// End point of arc
        /// </summary>
        public FPoint EndPoint
        {
            get { return _endPoint; }
        }

        /// <summary>
        /// Total length of arc
        /// </summary>
        public double Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Mid point of arc
        /// </summary>
        public FPoint MidPoint
        {
            get
            {
                var dxMid = (float)(Radius * System.Math.Cos(StartAngle + SweepAngle / 2));
                var dyMid = (float)(Radius * System.Math.Sin(StartAngle + SweepAngle / 2));
                return new FPoint(_xCenter + dxMid, _yCenter + dyMid);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xCenter">X-coordinate of ArcCenter</param>
        /// <param name="yCenter">Y-coordinate of ArcCenter</param>
        /// <param name="radius">Radius of the Arc</param>
        /// <param name="startAngle">Starting angle of the Arc in Radians</param>
        /// <param name="sweepAngle">Swept angle  of the Arc in Radians</param>
        public ArcSeg(float xCenter, float yCenter, float radius, double startAngle, double sweepAngle)
        {
            _xCenter = xCenter;
            _yCenter = yCenter;
            _radius = radius;

            _startAngle = startAngle;
            _sweepAngle = sweepAngle;

            // Brings a start angle within one turn of the range into (-PI, PI]; a value beyond
            // 3*PI or below -3*PI stays outside it. The sweep is not changed, so the arc can still
            // go past PI.
            if (_startAngle > System.Math.PI)
                _startAngle -= (2 * System.Math.PI);
            else if (_startAngle <= -System.Math.PI)
                _startAngle += (2 * System.Math.PI);

            var x1 = _xCenter + _radius * (float)System.Math.Cos(_startAngle);
            var y1 = _yCenter + _radius * (float)System.Math.Sin(_startAngle);
            _startPoint = new FPoint(x1, y1);
            
            var x2 = _xCenter + _radius * (float)System.Math.Cos(_startAngle + _sweepAngle);
            var y2 = _yCenter + _radius * (float)System.Math.Sin(_startAngle + _sweepAngle);
            _endPoint = new FPoint(x2, y2);

            // Length is radius times the absolute sweep, e.g. radius 2 and sweep -PI/2 give about
            // 3.1416.
            _length = _radius * System.Math.Abs(_sweepAngle);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startPoint">Arc start point</param>
        /// <param name="midPoint">Any point on arc</param>
        /// <param name="endPoint">Arc end point</param>
        public ArcSeg(FPoint startPoint, FPoint midPoint, FPoint endPoint)
        {
            // Collinear or coincident points give no circle; the object is then left with every
            // field at zero.
            var circleEq = CircleEq.FromThreePoints(startPoint, midPoint, endPoint);
            if (circleEq == null) 
                return;

            var circleCenter = new FPoint(circleEq.XCenter, circleEq.YCenter);

            _radius = circleEq.Radius;
            _xCenter = circleEq.XCenter;
            _yCenter = circleEq.YCenter;
            _startPoint = startPoint;
            _endPoint = endPoint;
            // Atan2 gives the angle in (-PI, PI]. The cast to float trims its precision.
            _startAngle = (float)System.Math.Atan2((startPoint.Y - circleCenter.Y), (startPoint.X - circleCenter.X));
            var midAngle = (float)System.Math.Atan2((midPoint.Y - circleCenter.Y), (midPoint.X - circleCenter.X));
            var endAngle = (float)System.Math.Atan2((endPoint.Y - circleCenter.Y), (endPoint.X - circleCenter.X));

            // Both sweeps are first folded into [-PI, PI]. The sign of the sweep to the mid point
            // decides the direction, and the sweep to the end is then moved by a full turn so that
            // it runs the same way and passes the mid point.
            var sweepToMid = ComputeSweepAngle(_startAngle, midAngle);
            var sweepToEnd = ComputeSweepAngle(_startAngle, endAngle);

            // Example: start at 0, mid at -PI/2 and end at PI/2 give sweeps of -PI/2 and +PI/2.
            // The end sweep then becomes PI/2 - 2*PI = -3*PI/2, a clockwise arc through the mid
            // point.
            if (sweepToMid < 0)
            {
                if (sweepToEnd > 0)
                    sweepToEnd -= (float)(2 * System.Math.PI);

                else if (sweepToEnd > sweepToMid)
                    sweepToEnd += (float)(2 * System.Math.PI);
            }
            else
            {
                if (sweepToEnd < 0)
                    sweepToEnd += (float)(2 * System.Math.PI);
                else if (sweepToEnd < sweepToMid)
                    sweepToEnd -= (float)(2 * System.Math.PI);
            }

            _sweepAngle = sweepToEnd;
            _length = System.Math.Abs(_sweepAngle * _radius);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startPoint">Arc start point</param>
        /// <param name="endPoint">Arc end point</param>
        /// <param name="circle">Circle that arc is on</param>
        public ArcSeg(FPoint startPoint, FPoint endPoint, CircleEq circle)
        {
            // If the circle is null or either point is off it by more than Tol3D, nothing is set
            // and every field stays zero.
            if (circle != null && circle.PointOn(startPoint, Tolerances.Tol3D) && circle.PointOn(endPoint, Tolerances.Tol3D))
            {
                var circleCenter = new FPoint(circle.XCenter, circle.YCenter);
                _radius = circle.Radius;
                _xCenter = circle.XCenter;
                _yCenter = circle.YCenter;
                _startPoint = startPoint;
                _endPoint = endPoint;
                _startAngle = (float)System.Math.Atan2((startPoint.Y - circleCenter.Y), (startPoint.X - circleCenter.X));
                var endAngle = (float)System.Math.Atan2((endPoint.Y - circleCenter.Y), (endPoint.X - circleCenter.X));

                // find mid angle
                var midAngle = (float)_startAngle + 0.5f * (endAngle - (float)_startAngle);
                // The mid angle is the plain average of the two raw angles, so it ignores the wrap
                // at PI. The direction therefore follows the sign of endAngle - startAngle.
                var sweepToMid = ComputeSweepAngle(_startAngle, midAngle);
                var sweepToEnd = ComputeSweepAngle(_startAngle, endAngle);

                if (sweepToMid < 0)
                {
                    if (sweepToEnd > 0)
                        sweepToEnd -= (float)(2 * System.Math.PI);

                    else if (sweepToEnd > sweepToMid)
                        sweepToEnd += (float)(2 * System.Math.PI);
                }
                else
                {
                    if (sweepToEnd < 0)
                        sweepToEnd += (float)(2 * System.Math.PI);
                    else if (sweepToEnd < sweepToMid)
                        sweepToEnd -= (float)(2 * System.Math.PI);
                }
                _sweepAngle = sweepToEnd;
                _length = System.Math.Abs(_sweepAngle * _radius);
            }
        }


        /// <summary>
        /// Compute an appropriate sweep angle
        /// </summary>
        public static float ComputeSweepAngle(double startAngle, double endAngle)
        {
            //if the angle is bigger than a 180 degrees
            var sweepAngle = endAngle - startAngle;
            // Folds the difference into [-PI, PI], giving the shorter way round. Example: start
            // 3.0 and end -3.0 give 0.283, not -6.0.
            if (sweepAngle > System.Math.PI)
            {
                //transform the angle for it to represent the same point in angular sense but smaller in magnitude
                sweepAngle -= 2 * System.Math.PI;
            }
            else if (sweepAngle < -System.Math.PI)
            {
                sweepAngle += 2 * System.Math.PI;
            }
            return (float)(sweepAngle);
        }

        /// <summary>
        /// Compute an appropriate sweep angle
        /// </summary>
        public static float ComputeSweepAngle(double startAngle, double endAngle, bool clockwise)
        {
            // Both angles are normalized before the sweep is computed.
            startAngle = GlobalGeometry.NormalizeAngle((float)startAngle);
            endAngle = GlobalGeometry.NormalizeAngle((float)endAngle);

            // Going clockwise, the start is raised by a turn so that end - start comes out
            // negative; going counterclockwise, the end is raised so that it comes out positive.
            if (clockwise && startAngle.IsLessThan(endAngle, Units.ToleranceAngleInRadians))
            {
                startAngle += 2 * System.Math.PI;
            }
            if (!clockwise && endAngle.IsLessThan(startAngle, Units.ToleranceAngleInRadians))
            {
                endAngle += 2 * System.Math.PI;
            }
            return (float)(endAngle - startAngle);
        }

        /// <summary>
        /// Break the the arc in half at the given scale
        /// </summary>
        public void Break(double scale, out ArcSeg arcBefore, out ArcSeg arcAfter)
        {
            // scale is the fraction of the sweep kept in the first piece. Example: a sweep of PI
            // with scale 0.25 gives pieces of PI/4 and 3*PI/4.
            var sweepBefore = _sweepAngle * scale;
            arcBefore = new ArcSeg(_xCenter, _yCenter, _radius, _startAngle, sweepBefore);
            var startAngleAfter = _startAngle + sweepBefore;
            var sweepAfter = _sweepAngle - sweepBefore;
            arcAfter = new ArcSeg(_xCenter, _yCenter, _radius, startAngleAfter, sweepAfter);
        }

        /// <summary>
        /// Break the the arc at two points
        /// </summary>
        public void Break(double scaleBefore, double scaleAfter, out ArcSeg arcBefore, out ArcSeg arcBetween, out ArcSeg arcAfter)
        {
            // Both scales are measured from the arc start, not from each other. scaleBefore should
            // not be larger than scaleAfter, or the middle sweep changes sign.
            var sweepBefore = _sweepAngle * scaleBefore;
            var startAngleAfter = _startAngle + sweepBefore;

            var sweepBetween = _sweepAngle * scaleAfter;
            var endAngle = _startAngle + sweepBetween;

            var sweepBetweenFinal = endAngle - startAngleAfter;
            var sweepAfter = _sweepAngle - sweepBetween;

            arcBefore = new ArcSeg(_xCenter, _yCenter, _radius, _startAngle, sweepBefore);
            arcBetween = new ArcSeg(_xCenter, _yCenter, _radius, startAngleAfter, sweepBetweenFinal);
            arcAfter = new ArcSeg(_xCenter, _yCenter, _radius, endAngle, sweepAfter);
        }

        /// <summary>
        /// Compute the scale factor of intersection point for an arc
        /// </summary>
        public double Scale(FPoint point)
        {
            var dx = point.X - _xCenter;
            // Returns the angular position of the point as a fraction of the sweep. A point on the
            // arc gives a value in [0, 1]; points outside the sweep give values above 1.
            var angle = System.Math.Atan2(point.Y - _yCenter, dx) - _startAngle;
            if (_sweepAngle > 0.0)
            {
                // The angle is shifted by whole turns so that it has the same sign as the sweep.
                // Atan2 minus a start angle in (-PI, PI] falls in (-2PI, 2PI), so the second shift
                // only matters for start angles outside that range.
                if (angle < 0.0)
                {
                    angle += 2 * System.Math.PI;

                    if (angle < 0.0)
                        angle += 2 * System.Math.PI;
                }
            }
            else
            {
                if (angle > 0.0)
                {
                    angle -= 2 * System.Math.PI;

                    if (angle > 0.0)
                        angle -= 2 * System.Math.PI;
                }
            }
            var scale = angle / _sweepAngle;
            return (scale);
        }

        /// <summary>
        /// Get square distance to point
        /// </summary>
        public float DistanceSq(FPoint point)
        {
            var dx = point.X - _xCenter;
            var dy = point.Y - _yCenter;

            // if the point lies outside the swept angle, the closest point is one of the end points
            if (!ValidAngle(dx, dy))
                return Math.Min(_startPoint.DistanceSq(point), _endPoint.DistanceSq(point));

            else
            {
                var dr = Math.Sqrt(dx * dx + dy * dy) - _radius;
                return (float)(dr * dr);
            }
        }

        /// <summary>
        /// Compute closest point on arc to given point and return the squared distance as well
        /// </summary>
        /// <param name="point"></param>
        /// <param name="distSq">the return object for the squared distance</param>
        /// <returns>FPoint</returns>
        public FPoint ClosestPoint(FPoint point, out float distSq)
        {
            var dx = point.X - _xCenter;
            var dy = point.Y - _yCenter;

            // if the point lies outside the swept angle, the closest point is one of the end points
            if (!ValidAngle(dx, dy))
            {
                var distSqStart = _startPoint.DistanceSq(point);
                var distSqEnd = _endPoint.DistanceSq(point);

                if (distSqStart < distSqEnd)
                {
                    distSq = distSqStart;
                    return _startPoint;
                }

                distSq = distSqEnd;
                return _endPoint;
            }
            // otherwise the closest point lies on the arc in the direction of the point
            else
            {
                var dr = Math.Sqrt(dx * dx + dy * dy) - _radius;
                distSq = (float)(dr * dr);
                var angle = System.Math.Atan2(dy, dx);
                var closestPointX = _xCenter + _radius * System.Math.Cos(angle);
                var closestPointY = _yCenter + _radius * System.Math.Sin(angle);

                return new FPoint((float)closestPointX, (float)closestPointY);
            }
        }

        /// <summary>
        /// Is the point vertically on the arc.
        /// </summary>
        /// <param name="point">The point to test</param>
        /// <returns>True if the vertical line through the point crosses the horizontal diameter of the arc's circle</returns>
        public bool PointVerticalOn(FPoint point)
        {
            // Only x is tested here. The angular range of the arc and its y position are ignored.
            var lineEq = point.VerticalLine();
            var lineSeg = new LineSeg(new FPoint(_xCenter - _radius, _yCenter), new FPoint(_xCenter + _radius, _yCenter));
            return lineSeg.Intersect(lineEq);
        }

        /// <summary>
        /// Is the point on the arc
        /// </summary>
        /// <param name="point">The point to test</param>
        /// <param name="tol">The tolerance to use</param>
        /// <returns>True if point is on arc</returns>
        public bool PointOn(FPoint point, float tol)
        {
            var dx = point.X - _xCenter;
            var dy = point.Y - _yCenter;

            // A point near the circle but outside the swept angle still returns false.
            var dist = Math.Abs(Math.Sqrt(dx * dx + dy * dy) - _radius);
            if (dist > tol)
                return false;

            return ValidAngle(dx, dy);
        }
        
        /// <summary>
        /// Compute intersections of an arc and a line
        /// </summary>
        public FPoint[] Intersect(LineEq lineEq, out bool isTangent)
        {
            isTangent = false;

            // make sure the slope isn't 0
            var dx = -lineEq.B;
            var dy = lineEq.A;

            var slopeNorm = Math.Sqrt(dx * dx + dy * dy);
            if (slopeNorm <= Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[] { };
            
            // create a new line that is perpendicular to the other line, but passes through the center of the circle
            var cosRotation = dx / slopeNorm;
            var sinRotation = dy / slopeNorm;
            var circleCenter = new FPoint(_xCenter, _yCenter);
            var perpLineEq = lineEq.Perpendicular(circleCenter);
            var pnt0 = lineEq.Intersect(perpLineEq);

            // translate such that the intersection point is the origin, and rotate to the x axis (parallel to the alignment of the line)
            // after rotating, we only need the y component of the center's position to know how far it is from the intersections
            double xc, yc;
            RotatePlus(circleCenter, pnt0, cosRotation, sinRotation, out xc, out yc);
            // yc is the signed distance from the centre to the line. Lines within the tolerance of
            // the radius go on to the tangent branch below.
            if (System.Math.Abs(yc) - Daldaren.Shared.Units.ToleranceDistance > _radius)
                return new FPoint[] { }; // the circle is too far to even cross our other line, no intersections

            // If the distance from the center of the circle is equal to the distance from the circle to the intersections,
            // then you are tangent 
            if (Math.Abs(Math.Abs(yc) - _radius) <= Daldaren.Shared.Units.ToleranceDistance)
            {
                isTangent = true;
                var testPoint = RotateMinus(0, 0, pnt0, cosRotation, sinRotation);
                if (!ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter))
                    return new FPoint[] { };

                return new[] { testPoint };
            }

            // now use coordinate geometry to find the x of the intersection points in the rotated coordinate system
            // set y = yc so the resulting x is relative to the point of intersection

            // now to find by how much to rotate back and offset to get to the actual intersection points on the XY coord system
            // since x = xc +- sqrt(R^2 - ((y-yc)^2)) and yc = 0, this becomes the below
            var xOffsetFromPnt0 = Math.Sqrt(_radius * _radius - yc * yc);

            var validPoints = new List<FPoint>();

            // The rotated axes axis, shifted by xOffsetFromPnt0 equations for both intersections, from the lHS
            // these are also tested to make sure they are valid
            var testPnt1 = RotateMinus(-xOffsetFromPnt0, 0, pnt0, cosRotation, sinRotation);
            if (ValidAngle(testPnt1.X - _xCenter, testPnt1.Y - _yCenter))
                validPoints.Add(testPnt1);

            var testPnt2 = RotateMinus(xOffsetFromPnt0, 0, pnt0, cosRotation, sinRotation);
            if (ValidAngle(testPnt2.X - _xCenter, testPnt2.Y - _yCenter))
                validPoints.Add(testPnt2);


            return validPoints.ToArray();
        }

        /// <summary>
        /// Compute intersections of an arc and a line
        /// </summary>
        public FPoint[] Intersect(LineSeg lineSeg, out bool isTangent)
        {
            isTangent = false;

            // make sure the slope isn't 0
            var pnt1 = lineSeg.StartPoint;
            var pnt2 = lineSeg.EndPoint;
            var xDiff = pnt2.X - pnt1.X;
            var yDiff = pnt2.Y - pnt1.Y;
            var slopeNorm = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);

            if (slopeNorm <= Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[] { };
            
            // create a new line that is perpendicular to the other line, but passes through the center of the circle
            var cosRotation = xDiff / slopeNorm;
            var sinRotation = yDiff / slopeNorm;
            var circleCenter = new FPoint(_xCenter, _yCenter);
            var pnt0 = lineSeg.PerpPoint(circleCenter);

            // translate such that the intersection point is the origin, and rotate to the x axis (parallel to the alignment of the line)
            // after rotating, we only need the y component of the center's position to know how far it is from the intersections
            double xc, yc;
            RotatePlus(circleCenter, pnt0, cosRotation, sinRotation, out xc, out yc);
            if (Math.Abs(yc) - Daldaren.Shared.Units.ToleranceDistance > _radius)
                return new FPoint[] { }; // the circle is too far to even cross our other line, no intersections

            // If the distance from the center of the circle is equal to the distance from the circle to the intersections,
            // then you are tangent 
            if (Math.Abs(Math.Abs(yc) - _radius) <= Daldaren.Shared.Units.ToleranceDistance)
            {
                isTangent = true;
                var testPoint = RotateMinus(0, 0, pnt0, cosRotation, sinRotation);
                if (!ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter) || !lineSeg.PointOn(testPoint, Daldaren.Shared.Units.ToleranceDistance))
                    return new FPoint[] { };

                return new[] { testPoint };
            }

            // now use coordinate geometry to find the x of the intersection points in the rotated coordinate system
            // set y = yc so the resulting x is relative to the point of intersection

            // since x = xc +- sqrt(R^2 - ((y-yc)^2)) and yc = 0, this becomes the below
            var xOffsetFromPnt0 = Math.Sqrt(_radius * _radius - yc * yc); 
            double lx1;
            double ly1;
            double lx2;
            double ly2;

            // Find the rotated coordinates of the end points of the line,
            // then find which of the intersection points are relevant and rotate reverse to the original position
            RotatePlus(pnt1, pnt0, cosRotation, sinRotation, out lx1, out ly1);
            RotatePlus(pnt2, pnt0, cosRotation, sinRotation, out lx2, out ly2);
            // The segment's extent along the rotated axis, widened by the tolerance, limits which
            // of the two infinite-line hits are kept.
            if (lx1 > lx2)
            {
                var tmp = lx1;
                lx1 = lx2;
                lx2 = tmp;
            }
            lx1 -= Daldaren.Shared.Units.ToleranceDistance;
            lx2 += Daldaren.Shared.Units.ToleranceDistance;

            var validPoints = new List<FPoint>();
            // The rotated axes axis, shifted by xOffsetFromPnt0 equations for both intersections, from the lHS
            // these are also tested to make sure they are valid
            if ((lx1 < -xOffsetFromPnt0) && (-xOffsetFromPnt0 < lx2))
            {
                var testPoint = RotateMinus(-xOffsetFromPnt0, 0, pnt0, cosRotation, sinRotation);
                if (ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter))
                    validPoints.Add(testPoint);
            }

            if ((lx1 < xOffsetFromPnt0) && (xOffsetFromPnt0 < lx2))
            {
                var testPoint = RotateMinus(xOffsetFromPnt0, 0, pnt0, cosRotation, sinRotation);
                if (ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter))
                    validPoints.Add(testPoint);
            }

            return validPoints.ToArray();
        }

        /// <summary>
        /// Compute intersections of two arcs
        /// </summary>
        public FPoint[] Intersect(ArcSeg arcSeg, out bool isTangent)
        {
            isTangent = false;
            var xDiff = arcSeg._xCenter - _xCenter;
            var yDiff = arcSeg._yCenter - _yCenter;
            var xyDiffSq = xDiff * xDiff + yDiff * yDiff;
            var norm = (float)System.Math.Sqrt(xyDiffSq);

            // Concentric arcs, including coincident ones, return no points.
            if (norm <= Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[0];

            if (norm > _radius + arcSeg._radius + Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[0];

            // If the distance between the centers is exactly distance R1 and R2+tol, then there's only one intersection (tangent)
            if (Math.Abs((norm - (_radius + arcSeg._radius))) < Daldaren.Shared.Units.ToleranceDistance)
            {
                isTangent = true;
                var radiusFrac = _radius/norm;
                var testPoint = new FPoint(radiusFrac * (float)xDiff + _xCenter, radiusFrac * (float)yDiff + _yCenter);
                if (!ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter))
                    return new FPoint[]
                    {
                    };

                return new[] { testPoint };
            }

            var radius1Squared = _radius * _radius;
            var radius2Squared = arcSeg._radius * arcSeg._radius;
            var radiusSquaredDiff = radius2Squared - radius1Squared;
            var radiusSquaredSum = radius2Squared + radius1Squared;
            // This is the half-chord divided by the centre distance. When one circle lies inside
            // the other without touching, the root's argument is negative and gives NaN points;
            // those points then fail ValidAngle, since comparisons with NaN are false.
            var subtrahend = System.Math.Sqrt(2 * radiusSquaredSum * xyDiffSq - xyDiffSq * xyDiffSq - radiusSquaredDiff * radiusSquaredDiff) / (xyDiffSq + xyDiffSq);
            // This is the fraction of the centre-to-centre vector at which the common chord
            // crosses it. Example: equal radii give 0.5.
            var midterm = (1 - radiusSquaredDiff / xyDiffSq) / 2;
            var mX = xDiff * midterm + _xCenter;
            var mY = yDiff * midterm + _yCenter;
            var sX = yDiff * subtrahend;
            var sY = xDiff * subtrahend;
            var x1 = mX - sX;
            var y1 = mY + sY;
            var x2 = mX + sX;
            var y2 = mY - sY;

            var intersection1 = new FPoint((float)x1, (float)y1);
            var intersection2 = new FPoint((float)x2, (float)y2);

            var intersectionPoints = new List<FPoint>();

            // Test to make sure that the possible points are still within the boundaries of the arcs
            if (ValidAngle(intersection1.X - _xCenter, intersection1.Y - _yCenter) && arcSeg.ValidAngle(intersection1.X - arcSeg._xCenter, intersection1.Y - arcSeg._yCenter))
                intersectionPoints.Add(intersection1);

            if (ValidAngle(intersection2.X - _xCenter, intersection2.Y - _yCenter) && arcSeg.ValidAngle(intersection2.X - arcSeg._xCenter, intersection2.Y - arcSeg._yCenter))
                intersectionPoints.Add(intersection2);

            return intersectionPoints.ToArray();
        }

        /// <summary>
        /// Intersect with a circle
        /// </summary>
        public FPoint[] Intersect(CircleEq circle, out bool isTangent)
        {
            isTangent = false;
            var xDiff = circle.XCenter - _xCenter;
            var yDiff = circle.YCenter - _yCenter;
            var xyDiffSq = xDiff * xDiff + yDiff * yDiff;
            var norm = (float)System.Math.Sqrt(xyDiffSq);

            if (norm <= Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[0];

            if (norm > _radius + circle.Radius + Daldaren.Shared.Units.ToleranceDistance)
                return new FPoint[0];

            // If the distance between the centers is exactly distance R1 and R2, then there's only one intersection (tangent)
            if (Math.Abs(norm - (_radius + circle.Radius)) < Daldaren.Shared.Units.ToleranceDistance)
            {
                isTangent = true;
                var radiusFrac = _radius/norm;
                var testPoint = new FPoint(radiusFrac * (float)xDiff + _xCenter, radiusFrac * (float)yDiff + _yCenter);
                if (!ValidAngle(testPoint.X - _xCenter, testPoint.Y - _yCenter))
                    return new FPoint[]
                    {
                    };

                return new[] { testPoint };
            }

            var radius1Squared = _radius * _radius;
            var radius2Squared = circle.Radius * circle.Radius;
            var radiusSquaredDiff = radius2Squared - radius1Squared;
            var radiusSquaredSum = radius2Squared + radius1Squared;
            var subtrahend = System.Math.Sqrt(2 * radiusSquaredSum * xyDiffSq - xyDiffSq * xyDiffSq - radiusSquaredDiff * radiusSquaredDiff) / (xyDiffSq + xyDiffSq);
            var midterm = (1 - radiusSquaredDiff / xyDiffSq) / 2;
            var mX = xDiff * midterm + _xCenter;
            var mY = yDiff * midterm + _yCenter;
            var sX = yDiff * subtrahend;
            var sY = xDiff * subtrahend;
            var x1 = mX - sX;
            var y1 = mY + sY;
            var x2 = mX + sX;
            var y2 = mY - sY;

            var intersection1 = new FPoint((float)x1, (float)y1);
            var intersection2 = new FPoint((float)x2, (float)y2);

            var intersectionPoints = new List<FPoint>();

            // Test to make sure that the possible points are still within the boundaries of the arcs
            if (ValidAngle(intersection1.X - _xCenter, intersection1.Y - _yCenter))
                intersectionPoints.Add(intersection1);

            if (ValidAngle(intersection2.X - _xCenter, intersection2.Y - _yCenter))
                intersectionPoints.Add(intersection2);

            return intersectionPoints.ToArray();
        }

        /// <summary>
        /// Get a list of point that represent the arc
        /// </summary>
        public IEnumerable<FPoint> ToPoints(float maxSegLength, float minSegLength = 0.0f)
        {
            var angleInc = IncrementAngle(maxSegLength);
            // The count of segments is rounded up unless the sweep is within the tolerance of a
            // whole multiple of angleInc; the increment is then spread evenly over the sweep.
            var loops = (int)Math.Abs(_sweepAngle / angleInc);
            if (Math.Abs(_sweepAngle / angleInc - loops) > Daldaren.Shared.Units.ToleranceDistance)
                loops++;

            loops = Math.Min(loops, CurveMaxSegments);

            angleInc = (float) _sweepAngle/loops;

            // If the segments would be shorter than minSegLength, fewer and longer ones are used.
            if ((float) Math.Abs(angleInc*_radius) < minSegLength)
                angleInc = MinimumIncrementAngle(minSegLength);

            return ToSegmentsUsingAngleIncrement(angleInc);
        }

        /// <summary>
        /// Get a list of point that represent the arc
        /// </summary>
        public IEnumerable<FPoint> ToPoints(int numSegs, float minSegLength = 0.0f)
        {
            // A count below one is treated as one segment.
            if (numSegs < 1)
                numSegs = 1;

            var angleInc = (float) _sweepAngle/numSegs;
            if ((float) Math.Abs(angleInc*_radius) < minSegLength)
                angleInc = MinimumIncrementAngle(minSegLength);
            return ToSegmentsUsingAngleIncrement(angleInc);
        }

        private float IncrementAngle(float segLength)
        {
            float a = segLength / 2;
            // This is the angle subtended by a chord of segLength, with the sign of the sweep. A
            // segLength beyond twice the radius gives a half turn.
            var angleInc = (float)(2 * System.Math.Asin(Math.Min(a / _radius, 1.0)));
            if (_sweepAngle < 0)
                angleInc = -angleInc;
            return angleInc;
        }

        private float MinimumIncrementAngle(float minSegLength)
        {
            var incAngle = IncrementAngle(minSegLength);
            var loops = (int) Math.Abs(_sweepAngle/incAngle);

            // Dropping one segment keeps each segment at least minSegLength long.
            if (loops > 1 && Math.Abs(_sweepAngle/incAngle - loops) > Daldaren.Shared.Units.ToleranceDistance)
                loops--;

            // If the whole sweep is shorter than minSegLength, loops is 0 and one segment spans
            // the whole sweep.
            incAngle = (float) _sweepAngle/Math.Max(loops, 1);
            return incAngle;
        }

        private IEnumerable<FPoint> ToSegmentsUsingAngleIncrement(float angleInc)
        {
            var rad = _radius;
            var xc = _xCenter;
            var yc = _yCenter;

            // The output is numLoops + 1 points, both end points included.
            var numLoops = (int) Math.Round(Math.Abs(_sweepAngle/angleInc));
            for (var i = 0; i < numLoops + 1; i++)
            {
                var angle = (float) _startAngle + i*angleInc;
                var x = xc + (float) (rad*Math.Cos(angle));
                var y = yc + (float) (rad*Math.Sin(angle));
                yield return (new FPoint(x, y));
            }
        }

        /// <summary>
        /// Turns p into the frame that has p0 as origin and the x axis along (cos, sin).
        /// </summary>
        private void RotatePlus(FPoint p, FPoint p0, double cos, double sin, out double xp, out double yp)
        {
            var dx = p.X - p0.X;
            var dy = p.Y - p0.Y;
            xp = dx * cos + dy * sin;
            yp = dy * cos - dx * sin;
        }

        private FPoint RotateMinus(double xp, double yp, FPoint p0, double cos, double sin)
        {
            var x = p0.X + xp * cos - yp * sin;
            var y = p0.Y + yp * cos + xp * sin;
            return (new FPoint((float)x, (float)y));
        }

        private bool ValidAngle(double dx, double dy)
        {
            bool valid;
            // The angle from the start is shifted by whole turns so that it has the same sign as
            // the sweep (an angle within ToleranceAngle before the start is kept), then checked to
            // lie between 0 and the sweep, widened by ToleranceAngle.
            var angleToPoint = Math.Atan2(dy, dx) - _startAngle;

            if (_sweepAngle > 0)
            {
                if (angleToPoint < -Units.ToleranceAngle)
                {
                    angleToPoint += 2 * System.Math.PI;
                    if (angleToPoint < -Units.ToleranceAngle)
                        angleToPoint += 2 * System.Math.PI;
                }
                valid = (-Units.ToleranceAngle <= angleToPoint && angleToPoint <= _sweepAngle + Units.ToleranceAngle);
            }
            else
            {
                if (angleToPoint > Units.ToleranceAngle)
                {
                    angleToPoint -= 2 * System.Math.PI;
                    if (angleToPoint > Units.ToleranceAngle)
                        angleToPoint -= 2 * System.Math.PI;
                }
                valid = (_sweepAngle - Units.ToleranceAngle <= angleToPoint && angleToPoint <= 0.0 + Units.ToleranceAngle);
            }
            return valid;
        }
    }
}
