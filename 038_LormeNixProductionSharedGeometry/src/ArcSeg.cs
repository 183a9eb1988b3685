using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LormeNix.ProductionShared.Geometry
{
  /// <summary>
  /// Represents an arc segment in two dimensions
  /// </summary>
  [DebuggerDisplay("({_xCenter}, {_yCenter}), radius={_radius}, start={_startAngle}, sweep={_sweepAngle}")]
  public class ArcSeg
  {
    private readonly float _xCenter;
    private readonly float _yCenter;
    private readonly float _radius;
    private readonly double _startAngle;
    private readonly double _sweepAngle;
    private readonly FPoint _startPoint;
    private readonly FPoint _endPoint;
    private readonly double _length;

    public float XCenter { get { return _xCenter; } }
    public float YCenter { get { return _yCenter; } }
    public float Radius { get { return _radius; } }
    public double StartAngle { get { return _startAngle; } }
    public double SweepAngle { get { return _sweepAngle; } }
    public FPoint StartPoint { get { return _startPoint; } }
    public FPoint EndPoint { get { return _endPoint; } }
    public double Length { get { return _length; } }

    /// <summary>
    /// Computed on each call from the start angle plus half the sweep, so it always lies on the arc
    /// itself and not on the far side of the circle.
    /// </summary>
    public FPoint MidPoint
    {
      get
      {
        float x = (float)(Radius * Math.Cos(StartAngle + SweepAngle / 2.0));
        float y = (float)(Radius * Math.Sin(StartAngle + SweepAngle / 2.0));
        return new FPoint(_xCenter + x, _yCenter + y);
      }
    }

    /// <summary>
    /// Upper bound on the segment count in ToPoints(maxSegLength), so a tiny max length on a large
    /// arc cannot produce an unbounded point list.
    /// </summary>
    private const int CurveMaxSegments = 250;

    /// <summary>
    /// The sweep keeps its sign, positive for counterclockwise and negative for clockwise, and is
    /// not normalized; only the start angle is wrapped.
    /// </summary>
    public ArcSeg(float xCenter, float yCenter, float radius, double startAngle, double sweepAngle)
    {
      _xCenter = xCenter;
      _yCenter = yCenter;
      _radius = radius;
      _startAngle = startAngle;
      _sweepAngle = sweepAngle;

      // Normalize start angle to -PI .. PI
      if (_startAngle > Math.PI)
      {
        // A single wrap only, so a start angle beyond 3*PI is left outside -PI .. PI. For example
        // 4 becomes about -2.283.
        _startAngle = _startAngle - 2 * Math.PI;
      }
      else if (_startAngle <= -Math.PI)
      {
        _startAngle = _startAngle + 2 * Math.PI;
      }

      float x = _xCenter + _radius * (float)Math.Cos(_startAngle);
      float y = _yCenter + _radius * (float)Math.Sin(_startAngle);
      _startPoint = new FPoint(x, y);

      float endX = _xCenter + _radius * (float)Math.Cos(_startAngle + _sweepAngle);
      float endY = _yCenter + _radius * (float)Math.Sin(_startAngle + _sweepAngle);
      _endPoint = new FPoint(endX, endY);

      // For example radius 10 with sweep -PI/2 gives a length of about 15.708.
      _length = _radius * Math.Abs(_sweepAngle);
    }

    /// <summary>
    /// The sign and size of the sweep are chosen so that the arc runs from the start point through
    /// the mid point to the end point.
    /// </summary>
    public ArcSeg(FPoint startPoint, FPoint midPoint, FPoint endPoint)
    {
      CircleEq circle = CircleEq.FromThreePoints(startPoint, midPoint, endPoint);
      // CircleEq.FromThreePoints returns null when the perpendicular bisectors do not meet, which
      // is the collinear case.
      if (circle == null) throw new Exception("Points do not form Arc. Use helper method PointsFormValidArc() to determine.");
      FPoint center = new FPoint(circle.XCenter, circle.YCenter);
      _radius = circle.Radius;
      _xCenter = circle.XCenter;
      _yCenter = circle.YCenter;
      // The given end points are stored as passed and not recomputed from the angles, so they can
      // differ slightly from the point at start angle plus sweep.
      _startPoint = startPoint;
      _endPoint = endPoint;

      // Determine the angle from the center of the circle to the start point
      _startAngle = (float)Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);

      // Determine the angle from the center of the circle to the passing through and ending points
      float midAngle = (float)Math.Atan2(midPoint.Y - center.Y, midPoint.X - center.X);
      float endAngle = (float)Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);

      // Determine the sweep angle from start to end point
      float midSweepAngle = ComputeSweepAngle(_startAngle, midAngle);
      // Both sweeps come back in -PI .. PI. The branches below widen the end sweep to as much as
      // +/-2*PI so that the mid point falls inside it.
      float endSweepAngle = ComputeSweepAngle(_startAngle, endAngle);

      // Example: the mid sweep is -0.5 and the end sweep is 2.5. The arc turns clockwise through
      // the mid point, so the end becomes 2.5 - 2*PI, about -3.78.
      if (midSweepAngle < 0.0f)
      {
        // Between -PI and 0

        if (endSweepAngle > 0.0f)
        {
          // In this case the total sweep should also be negative,
          // assigned value just wrapped around the end
          endSweepAngle -= (float)(2.0f * Math.PI);
        }
        else if (endSweepAngle > midSweepAngle)
        {
          // The mid points goes all the way around the circle instead of going 
          // in the correct direction. Adjust the sweep angle by wrapping the 
          // angle by the number of degrees in a circle
          endSweepAngle += (float)(2.0f * Math.PI);
        }
      }
      else // midSweepAngle is positive
      {
        // Between 0 and PI

        if (endSweepAngle < 0.0f)
        {
          // In this case the total sweep should also be positive,
          // assigned value just wrapped around the end
          endSweepAngle += (float)(2.0f * Math.PI);
        }
        else if (endSweepAngle < midSweepAngle)
        {
          // The mid points goes all the way around the circle instead of going 
          // in the correct direction. Adjust the sweep angle by wrapping the 
          // angle by the number of degrees in a circle
          endSweepAngle -= (float)(2.0f * Math.PI);
        }
      }

      _sweepAngle = endSweepAngle;

      _length = Math.Abs(_sweepAngle * _radius);
    }

    /// <summary>
    /// Returns the shorter signed turn from start to end, in -PI .. PI. For example start 3.0 and
    /// end -3.0 gives about 0.283, not -6.0.
    /// </summary>
    public static float ComputeSweepAngle(double startAngle, double endAngle)
    {
      double sweepAngle = endAngle - startAngle;

      if (sweepAngle > Math.PI)
      {
        sweepAngle -= 2 * Math.PI;
      }
      else if (sweepAngle < -Math.PI)
      {
        sweepAngle += 2 * Math.PI;
      }

      return (float)sweepAngle;
    }

    /// <summary>
    /// With clockwise set the result is zero or negative. Otherwise it is zero or positive. Angle
    /// differences within Tolerance.Angle count as equal and give about 0 instead of a full turn.
    /// </summary>
    public static float ComputeSweepAngle(double startAngle, double endAngle, bool clockwise)
    {
      // Both angles are normalized before the sweep is computed.
      startAngle = GlobalGeometry.NormalizeAngle((float)startAngle);
      endAngle = GlobalGeometry.NormalizeAngle((float)endAngle);

      if (clockwise && NumericComparisonHelper.IsLessThan(startAngle, endAngle, Tolerance.Angle))
      {
        startAngle += 2.0 * Math.PI;
      }

      if (!clockwise && NumericComparisonHelper.IsLessThan(endAngle, startAngle, Tolerance.Angle))
      {
        endAngle += 2.0 * Math.PI;
      }

      return (float)(endAngle - startAngle);
    }

    /// <summary>
    /// A scale is a fraction of the sweep. 0.25 on a sweep of PI gives PI/4 before the break and
    /// 3*PI/4 after it. This arc itself is left unchanged.
    /// </summary>
    public void Break(double scale, out ArcSeg arcBefore, out ArcSeg arcAfter)
    {
      // Put the stuff before into this
      double sbAngle = _sweepAngle * scale;
      arcBefore = new ArcSeg(_xCenter, _yCenter, _radius, _startAngle, sbAngle);

      // Put the stuff after into a new arc
      double saStartAngle = _startAngle + sbAngle;
      double saSweepAngle = _sweepAngle - sbAngle;
      arcAfter = new ArcSeg(_xCenter, _yCenter, _radius, saStartAngle, saSweepAngle);
    }

    /// <summary>
    /// Both scales are fractions of the whole sweep measured from the start, so scaleBefore should
    /// not exceed scaleAfter. Otherwise the middle arc gets a sweep of the opposite sign.
    /// </summary>
    public void Break(double scaleBefore, double scaleAfter, out ArcSeg arcBefore, out ArcSeg arcBetween, out ArcSeg arcAfter)
    {
      double saAngle = _sweepAngle * scaleBefore;
      double aaAngle = _sweepAngle * scaleAfter;

      double arcAfterStart = _startAngle + aaAngle;
      double betweenAngle = arcAfterStart - (_startAngle + saAngle);
      double beforeAfterAngle = _sweepAngle - aaAngle;

      arcBefore = new ArcSeg(_xCenter, _yCenter, _radius, _startAngle, saAngle);
      arcBetween = new ArcSeg(_xCenter, _yCenter, _radius, (_startAngle + saAngle), betweenAngle);
      arcAfter = new ArcSeg(_xCenter, _yCenter, _radius, arcAfterStart, beforeAfterAngle);
    }

    /// <summary>
    /// Gives the fraction of the sweep at the point's angle. It is 0 at the start and 1 at the end,
    /// and it falls outside 0 .. 1 for angles off the arc. The point's distance from the center is
    /// ignored.
    /// </summary>
    public double Scale(FPoint point)
    {
      double dx = point.X - _xCenter;
      double angle = Math.Atan2(point.Y - _yCenter, dx) - _startAngle;
      // The angle is shifted in the sweep's direction so that it can be compared with a signed
      // sweep. Without this shift, points just past -PI would give negative fractions on a
      // counterclockwise arc.
      if (_sweepAngle > 0)
      {
        if (angle < 0.0)
        {
          angle += 2.0 * Math.PI;
          if (angle < 0.0)
            angle += 2.0 * Math.PI;
        }
      }
      else
      {
        if (angle > 0.0)
        {
          angle -= 2.0 * Math.PI;
          if (angle > 0.0)
            angle -= 2.0 * Math.PI;
        }
      }

      return angle / _sweepAngle;
    }

    // Used by nesting to find how far an arc dips into indent area
    public float DistanceSq(FPoint point)
    {
      double dx = (point.X - _xCenter);
      double dy = (point.Y - _yCenter);
      // Outside the angular range, the nearest spot on the arc is an end point, so the squared
      // distance to the closer end is returned.
      if (!ValidAngle(dx, dy))
      {
        return (float)Math.Min(_startPoint.DistanceSq(point), _endPoint.DistanceSq(point));
      }

      double dr = Math.Sqrt(dx * dx + dy * dy) - _radius;
      return (float)(dr * dr);
    }

    // finds point on the curved edge and not arc as a whole.
    public FPoint ClosestPoint(FPoint point, out float distSq)
    {
      double dx = (point.X - _xCenter);
      double dy = (point.Y - _yCenter);

      if (!ValidAngle(dx, dy))
      {
        float distStartSq = _startPoint.DistanceSq(point);
        float distEndSq = _endPoint.DistanceSq(point);
        // On a tie the end point wins.
        if (distStartSq < distEndSq)
        {
          distSq = distStartSq;
          return _startPoint;
        }

        distSq = distEndSq;
        return _endPoint;
      }

      double dr = Math.Sqrt(dx * dx + dy * dy) - _radius;
      distSq = (float)(dr * dr);
      double angle = Math.Atan2(dy, dx);
      double xp = _xCenter + _radius * Math.Cos(angle);
      double yp = _yCenter + _radius * Math.Sin(angle);
      return new FPoint((float)xp, (float)yp);
    }

    // Test if a point is in line with the center point of the arc. It doesn't assert that the
    // point will always appear on the arc.
    public bool PointVerticalOn(FPoint point)
    {
      LineEq vert = point.VerticalLine();
      LineSeg diam = new LineSeg(new FPoint(_xCenter - _radius, _yCenter), new FPoint(_xCenter + _radius, _yCenter));
      return diam.Intersect(vert);
    }

    public bool PointOn(FPoint point, float tol)
    {
      double dx = point.X - _xCenter;
      double dy = point.Y - _yCenter;
      // Tol is a radial band. The angular check still uses Tolerance.Angle.
      if (Math.Abs(Math.Sqrt(dx*dx + dy*dy) - _radius) > tol) return false;
      return ValidAngle(dx, dy);
    }

    /// <summary>
    /// The line is treated as infinite. Results are limited to the part of the circle this arc
    /// covers. isTangent is set even when the touching point is then rejected as lying off the arc.
    /// </summary>
    public FPoint[] Intersect(LineEq lineEq, out bool isTangent)
    {
      isTangent = false;

      // The vector (-B, A) runs along a line Ax + By + C = 0, so a zero length means a degenerate
      // line with no direction.
      double eA = -lineEq.B;
      double eB = lineEq.A;
      double len = Math.Sqrt(eA * eA + eB * eB);
      if (len <= Tolerance.Distance)
        return new FPoint[0];

      double cos = eA / len;
      double sin = eB / len;

      // Rotate line and circle center point so the line
      // is in line with the x axis.
      FPoint center = new FPoint(_xCenter, _yCenter);
      LineEq perpLine = lineEq.Perpendicular(center);
      FPoint p0 = lineEq.Intersect(perpLine);
      // p0 is the foot of the perpendicular from the center. After rotation the line lies on the x
      // axis through p0, and y0 is the center's signed offset from it.
      RotatePlus(center, p0, cos, sin, out _, out double y0);

      // Bail out if distance from circle center to rotated line exceeds radius, no point of intersection
      if (Math.Abs(y0) - Tolerance.Distance > _radius)
        return new FPoint[0];

      // This branch is reached when |y0| is within tolerance of the radius. The single
      // point is the center's projection onto the line.
      if (Math.Abs(Math.Abs(y0) - _radius) <= Tolerance.Distance)
      {
        isTangent = true;

        // The touching point is the frame origin on the line.
        FPoint point = RotateMinus(0, 0.0, p0, cos, sin);
        if (!ValidAngle(point.X - _xCenter, point.Y - _yCenter))
          return new FPoint[0];

        return new FPoint[] {point};
      }
      else
      {
        // This is half the chord length along the rotated line. For example radius 5 and offset 3
        // give 4.
        double dx = Math.Sqrt(_radius * _radius - y0 * y0);

        List<FPoint> points = new List<FPoint>();
        FPoint point_0 = RotateMinus(-dx, 0.0, p0, cos, sin);
        if (ValidAngle(point_0.X - _xCenter, point_0.Y - _yCenter))
        {
          points.Add(point_0);
        }

        FPoint point_1 = RotateMinus(dx, 0.0, p0, cos, sin);
        if (ValidAngle(point_1.X - _xCenter, point_1.Y - _yCenter))
        {
          points.Add(point_1);
        }

        return points.ToArray();
      }
    }

    /// <summary>
    /// Like the line version, but the crossings must also lie within the segment's extent along its
    /// own direction, widened by Tolerance.Distance at each end.
    /// </summary>
    public FPoint[] Intersect(LineSeg lineSeg, out bool isTangent)
    {
      isTangent = false;

      FPoint p1 = lineSeg.StartPoint;
      FPoint p2 = lineSeg.EndPoint;
      double dx = p2.X - p1.X;
      double dy = p2.Y - p1.Y;
      double len = Math.Sqrt(dx*dx + dy*dy);
      if (len <= Tolerance.Distance)
        return new FPoint[0];

      double cos = dx / len;
      double sin = dy / len;

      // Rotate line and circle center point so the line
      // is in line with the x axis.
      FPoint center = new FPoint(_xCenter, _yCenter);
      // The line is rotated by the segment's own direction, so rotating p1 and p2 the same way
      // gives their positions along the x axis.
      FPoint p0 = lineSeg.PerpPoint(center);
      RotatePlus(center, p0, cos, sin, out _, out double y0);

      // Bail out if distance from circle center to rotated line exceeds radius, no point of intersection
      if (Math.Abs(y0) - Tolerance.Distance > _radius)
        return new FPoint[0];

      if (Math.Abs(Math.Abs(y0)-_radius) <= Tolerance.Distance)
      {
        isTangent = true;

        FPoint point = RotateMinus(0, 0.0, p0, cos, sin);
        if (!ValidAngle(point.X - _xCenter, point.Y - _yCenter) || !lineSeg.PointOn(point, Tolerance.Distance))
          return new FPoint[0];

        return new FPoint[] { point };
      }

      double xm = Math.Sqrt(_radius * _radius - y0 * y0);
      
      // The order is sorted because the segment may point against the rotation direction.
      RotatePlus(p1, p0, cos, sin, out double p1X, out _);
      RotatePlus(p2, p0, cos, sin, out double p2X, out _);
      if (p1X > p2X)
      {
        double temp = p1X;
        p1X = p2X;
        p2X = temp;
      }

      // Widen range for tolerance. Line could be defined INSIDE a small region of an overlapping circle and
      // then never deemed an intersection.
      p1X -= Tolerance.Distance;
      p2X += Tolerance.Distance;

      List<FPoint> points = new List<FPoint>();
      if (p1X < -xm && -xm < p2X)
      {
        FPoint point_0 = RotateMinus(-xm, 0.0, p0, cos, sin);
        if (ValidAngle(point_0.X - _xCenter, point_0.Y - _yCenter))
        {
          points.Add(point_0);
        }
      }

      if (p1X < xm && xm < p2X)
      {
        FPoint point_1 = RotateMinus(xm, 0.0, p0, cos, sin);
        if (ValidAngle(point_1.X - _xCenter, point_1.Y - _yCenter))
        {
          points.Add(point_1);
        }
      }

      return points.ToArray();
    }

    /// <summary>
    /// Concentric arcs (same center) return nothing, even when their radii match. Each point must
    /// lie inside both arcs' angular ranges.
    /// </summary>
    public FPoint[] Intersect(ArcSeg arcSeg, out bool isTangent)
    {
      isTangent = false;

      double centerDX = (arcSeg._xCenter - _xCenter);
      double centerDY = (arcSeg._yCenter - _yCenter);
      double centerDIsSq = centerDX * centerDX + centerDY * centerDY;
      float centerDist = (float)Math.Sqrt(centerDIsSq);
      if (centerDist <= Tolerance.Distance)
        return new FPoint[0];

      // Only the far side is rejected. If one circle contains the other, the square root below
      // gets a negative argument, gives NaN, and the NaN points are then dropped because every
      // angle comparison with NaN is false.
      if (centerDist > _radius + arcSeg._radius + Tolerance.Distance)
        return new FPoint[0];

      // This covers only external tangency. Internal tangency falls through to the general formula
      // with u near 0.
      if (Math.Abs(centerDist - (_radius + arcSeg._radius)) < Tolerance.Distance)
      {
        isTangent = true;

        float scale = _radius / centerDist;
        FPoint point = new FPoint(scale * (float)centerDX + _xCenter, scale * (float)centerDY + _yCenter);
        if (!ValidAngle(point.X - _xCenter, point.Y - _yCenter))
          return new FPoint[0];

        return new FPoint[] { point };
      }

      double r0PwrTwo = _radius * _radius;
      double r1PwrTwo = arcSeg._radius * arcSeg._radius;
      double rDiffSq = r1PwrTwo - r0PwrTwo;
      double rSumSq = r1PwrTwo + r0PwrTwo;
      // Per unit of center distance, u is the half chord and b is the distance from this center to
      // the chord's midpoint. For example radii 5 and 5 with centers 6 apart give b = 0.5 and u =
      // 4/6.
      double u = Math.Sqrt(2 * rSumSq * centerDIsSq - centerDIsSq * centerDIsSq - rDiffSq * rDiffSq) / (centerDIsSq + centerDIsSq);
      double b = (1.0 - (rDiffSq / centerDIsSq)) / 2.0;

      double center2Intersect = centerDX * b + _xCenter;
      double yHorzAxis = centerDY * b + _yCenter;
      // These are scaled by the rotated center vector (-dy, dx). Despite the names, dyu scales
      // centerDX and dxu scales centerDY.
      double dyu = centerDX * u;
      double dxu = centerDY * u;

      double xAxisCenter1 = center2Intersect - dxu;
      double yAxisCenter1 = yHorzAxis + dyu;
      double xAxisCenter2 = center2Intersect + dxu;
      double yAxisCenter2 = yHorzAxis - dyu;

      FPoint point0 = new FPoint((float)xAxisCenter1, (float)yAxisCenter1);
      FPoint point1 = new FPoint((float)xAxisCenter2, (float)yAxisCenter2);

      // Found points are only part of the intersection set if they are within the limits of the arc
      // Note that the arc endpoints are included in this testing - that is valid.
      List<FPoint> points = new List<FPoint>();
      if (ValidAngle(point0.X - _xCenter, point0.Y - _yCenter) &&
        arcSeg.ValidAngle(point0.X - arcSeg._xCenter, point0.Y - arcSeg._yCenter))
      {
        points.Add(point0);
      }

      if (ValidAngle(point1.X - _xCenter, point1.Y - _yCenter) &&
        arcSeg.ValidAngle(point1.X - arcSeg._xCenter, point1.Y - arcSeg._yCenter))
      {
        points.Add(point1);
      }

      return points.ToArray();
    }

    /// <summary>
    /// This has the same rules as the arc overload. Only this arc's angular range filters the
    /// points, because the circle is complete.
    /// </summary>
    public FPoint[] Intersect(CircleEq circle, out bool isTangent)
    {
      isTangent = false;

      double centerDX = (circle.XCenter - _xCenter);
      double centerDY = (circle.YCenter - _yCenter);
      double centerDIsSq = centerDX * centerDX + centerDY * centerDY;
      float centerDist = (float)Math.Sqrt(centerDIsSq);
      if (centerDist <= Tolerance.Distance)
        return new FPoint[0];

      if (centerDist > _radius + circle.Radius + Tolerance.Distance)
        return new FPoint[0];

      if (Math.Abs(centerDist - (_radius + circle.Radius)) < Tolerance.Distance)
      {
        isTangent = true;

        float scale = _radius / centerDist;
        FPoint point = new FPoint(scale * (float)centerDX + _xCenter, scale * (float)centerDY + _yCenter);
        if (!ValidAngle(point.X - _xCenter, point.Y - _yCenter))
          return new FPoint[0];

        return new FPoint[] { point };
      }

      double r0PwrTwo = _radius * _radius;
      double r1PwrTwo = circle.Radius * circle.Radius;
      double rDiffSq = r1PwrTwo - r0PwrTwo;
      double rSumSq = r1PwrTwo + r0PwrTwo;
      double u = Math.Sqrt(2 * rSumSq * centerDIsSq - centerDIsSq * centerDIsSq - rDiffSq * rDiffSq) / (centerDIsSq + centerDIsSq);
      double b = (1.0 - (rDiffSq / centerDIsSq)) / 2.0;

      double center2Intersect = centerDX * b + _xCenter;
      double yHorzAxis = centerDY * b + _yCenter;
      double dyu = centerDX * u;
      double dxu = centerDY * u;

      double xAxisCenter1 = center2Intersect - dxu;
      double yAxisCenter1 = yHorzAxis + dyu;
      double xAxisCenter2 = center2Intersect + dxu;
      double yAxisCenter2 = yHorzAxis - dyu;

      FPoint point0 = new FPoint((float)xAxisCenter1, (float)yAxisCenter1);
      FPoint point1 = new FPoint((float)xAxisCenter2, (float)yAxisCenter2);

      // Found points are only part of the intersection set if they are within the limits of the arc
      // Note that the arc endpoints are included in this testing - that is valid.
      List<FPoint> points = new List<FPoint>();
      if (ValidAngle(point0.X - _xCenter, point0.Y - _yCenter))
      {
        points.Add(point0);
      }

      if (ValidAngle(point1.X - _xCenter, point1.Y - _yCenter))
      {
        points.Add(point1);
      }

      return points.ToArray();
    }

    /// <summary>
    /// Each chord is at most maxSegLength. Fewer than 250 segments are produced, and a fraction
    /// within tolerance of a whole number is not rounded up to another segment. The count is 0 when
    /// the arc is shorter than one chord, and then angleInc becomes infinite and only the start
    /// point is returned.
    /// </summary>
    public IEnumerable<FPoint> ToPoints(float maxSegLength, float minSegLength = 0f)
    {
      // A maxSegLength beyond the diameter gives a half turn per segment.
      float angleInc = IncrementAngle(maxSegLength);

      int nSeg = (int)Math.Abs(_sweepAngle / angleInc);
      if (Math.Abs(_sweepAngle / angleInc - nSeg) > Tolerance.Distance)
      {
        ++nSeg;
      }

      // When this cap applies, the chords end up longer than maxSegLength.
      nSeg = Math.Min(nSeg, CurveMaxSegments);

      angleInc = (float)_sweepAngle / nSeg;

      if ((float)Math.Abs(angleInc * _radius) < minSegLength)
      {
        // If adjusting to min length, and max length makes it less than min, use the min
        angleInc = MinimumIncrementAngle(minSegLength);
      }

      return ToSegmentsUsingAngleIncrement(angleInc);
    }

    /// <summary>
    /// The sweep is split evenly into numSegs chords, so numSegs + 1 points are returned unless
    /// minSegLength forces fewer.
    /// </summary>
    public IEnumerable<FPoint> ToPoints(int numSegs, float minSegLength = 0f)
    {
      if (numSegs < 1)
      {
        numSegs = 1;
      }

      float angleInc = (float)_sweepAngle / numSegs;
      if (Math.Abs(angleInc * _radius) < minSegLength)
      {
        // If adjusting to min length, and max length makes it less than min, use the min
        angleInc = MinimumIncrementAngle(minSegLength);
      }

      return ToSegmentsUsingAngleIncrement(angleInc);
    }

    /// <summary>
    /// This is the central angle of a chord with the given length: 2*asin(L/2r). For example L = r
    /// gives PI/3. The sign follows the sweep.
    /// </summary>
    private float IncrementAngle(float segLength)
    {
      float halfSegLength = segLength / 2.0f;
      float angleInc = (float)(2.0 * Math.Asin(Math.Min((double)(halfSegLength / _radius), 1.0)));

      if (_sweepAngle < 0)
      {
        angleInc = -angleInc;
      }

      return angleInc;
    }

    private float MinimumIncrementAngle(float minSegLength)
    {
      float angleInc = IncrementAngle(minSegLength);
      // The count is truncated down, and then reduced once more when not exact. So the chords come
      // out at least minSegLength long, and the last point stays at the arc's end.
      int nSeg = (int)Math.Abs(_sweepAngle / angleInc);
      if (nSeg > 1 && Math.Abs(_sweepAngle / angleInc - nSeg) > Tolerance.Distance)
      {
        // make one less segment to force the length up
        --nSeg;
      }

      // Recompute to ensure arc endpoints are valid
      angleInc = (float)_sweepAngle / Math.Max(nSeg, 1);
      return angleInc;
    }

    /// <summary>
    /// Returns count + 1 points from the start to the end of the arc. The rounding absorbs a float
    /// error in sweep/angleInc. The sequence is lazy and recomputed on each enumeration.
    /// </summary>
    private IEnumerable<FPoint> ToSegmentsUsingAngleIncrement(float angleInc)
    {
      float radius = _radius;
      float xCenter = _xCenter;
      float yCenter = _yCenter;

      int count = (int)Math.Round(Math.Abs(_sweepAngle / angleInc));
      for (int i = 0; i < count + 1; ++i)
      {
        float angle = (float)_startAngle + (float)i * angleInc;
        float x = xCenter + (float)(radius * Math.Cos(angle));
        float y = yCenter + (float)(radius * Math.Sin(angle));
        yield return new FPoint(x, y);
      }
    }

    /// <summary>
    /// Moves p into the frame at p0 with the x axis along (cos, sin).
    /// </summary>
    private void RotatePlus(FPoint p, FPoint p0, double cos, double sin, out double xp, out double yp)
    {
      double xs = p.X - p0.X;
      double ys = p.Y - p0.Y;

      xp = xs * cos + ys * sin;
      yp = ys * cos - xs * sin;
    }

    /// <summary>
    /// Maps (xp, yp) from the p0 frame back to world coordinates.
    /// </summary>
    private FPoint RotateMinus(double xp, double yp, FPoint p0, double cos, double sin)
    {
      double x = p0.X + (xp * cos) - (yp * sin);
      double y = p0.Y + (yp * cos) + (xp * sin);
      return new FPoint((float)x, (float)y);
    }

    /// <summary>
    /// True when the direction (dx, dy) from the center lies within the sweep, with both ends
    /// included and widened by Tolerance.Angle. The distance from the center is not checked.
    /// </summary>
    private bool ValidAngle(double dx, double dy)
    {
      bool isValidAngle;

      // Atan2 is in -PI .. PI and the start angle is usually in the same range, so the difference
      // lies in -2*PI .. 2*PI. At most two wraps move it into the sweep's direction.
      double angle = Math.Atan2(dy, dx) - _startAngle;
      if (_sweepAngle > 0)
      {
        if (angle < -Tolerance.Angle)
        {
          angle += 2.0 * Math.PI;
          if (angle < -Tolerance.Angle)
            angle += 2.0 * Math.PI;
        }

        isValidAngle = (-Tolerance.Angle <= angle) && (angle <= _sweepAngle + Tolerance.Angle);
      }
      else
      {
        if (angle > Tolerance.Angle)
        {
          angle -= 2.0 * Math.PI;
          if (angle > Tolerance.Angle)
            angle -= 2.0 * Math.PI;
        }

        isValidAngle = (_sweepAngle - Tolerance.Angle <= angle) && (angle <= +Tolerance.Angle);
      }

      return isValidAngle;
    }
  }
}
