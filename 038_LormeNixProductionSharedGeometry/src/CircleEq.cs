using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LormeNix.ProductionShared.Geometry
{
  /// <summary>
  /// Represents a circle in two dimensions
  /// </summary>
  [DebuggerDisplay("({_xCenter}, {_yCenter}), radius={_radius}")]
  public class CircleEq
  {
    private readonly float _xCenter;
    private readonly float _yCenter;
    private readonly float _radius;

    public float XCenter { get { return _xCenter; } }
    public float YCenter { get { return _yCenter; } }
    public float Radius { get { return _radius; } }

    public float Area { get { return (float)(_radius * _radius * Math.PI); } }


    public CircleEq(float xCenter, float yCenter, float radius)
    {
      _xCenter = xCenter;
      _yCenter = yCenter;
      _radius = radius;
    }

    // Used by nesting to find how far a circle dips into indent area
    public float DistanceSq(FPoint point)
    {
      double dx = (point.X - _xCenter);
      double dy = (point.Y - _yCenter);
      return (float)Math.Abs(dx * dx + dy * dy - _radius * _radius);
    }

    // finds point on the curved edge and not arc as a whole.
    public FPoint ClosestPoint(FPoint point, out float distSq)
    {
      double dx = (point.X - _xCenter);
      double dy = (point.Y - _yCenter);

      distSq = (float)Math.Abs(dx * dx + dy * dy - _radius * _radius);
      double angle = Math.Atan2(dy, dx);
      double xp = _xCenter + _radius * Math.Cos(angle);
      double yp = _yCenter + _radius * Math.Sin(angle);
      return new FPoint((float)xp, (float)yp);
    }

    public bool PointOn(FPoint point, float tol)
    {
      double dx = point.X - _xCenter;
      double dy = point.Y - _yCenter;
      if (Math.Abs(Math.Sqrt(dx * dx + dy * dy) - _radius) > tol) return false;
      return true;
    }

    /// <summary>
    /// The line is infinite. It returns two points, one tangent point, or none; a line within
    /// Tolerance.Distance of touching gives the tangent point.
    /// </summary>
    public FPoint[] Intersect(LineEq lineEq, out bool isTangent)
    {
      isTangent = false;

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
      RotatePlus(center, p0, cos, sin, out double _, out double y0);

      // Bail out if distance from circle center to rotated line exceeds radius, no point of intersection
      if (Math.Abs(y0) - Tolerance.Distance > _radius)
        return new FPoint[0];

      if (Math.Abs(Math.Abs(y0) - _radius) <= Tolerance.Distance)
      {
        isTangent = true;
        FPoint point = RotateMinus(0, 0, p0, cos, sin);
        return new FPoint[] { point };
      }

      double dx = Math.Sqrt(_radius * _radius - y0 * y0);

      List<FPoint> points = new List<FPoint>();
      FPoint pt0 = RotateMinus(-dx, 0, p0, cos, sin);
      points.Add(pt0);

      FPoint pt1 = RotateMinus(dx, 0, p0, cos, sin);
      points.Add(pt1);
      return points.ToArray();
    }

    /// <summary>
    /// The points must lie within the segment's extent along its direction, widened by
    /// Tolerance.Distance at each end.
    /// </summary>
    public FPoint[] Intersect(LineSeg lineSeg, out bool isTangent)
    {
      isTangent = false;

      FPoint p1 = lineSeg.StartPoint;
      FPoint p2 = lineSeg.EndPoint;
      double dx = p2.X - p1.X;
      double dy = p2.Y - p1.Y;
      double len = Math.Sqrt(dx * dx + dy * dy);
      if (len <= Tolerance.Distance)
        return new FPoint[0];

      double cos = dx / len;
      double sin = dy / len;

      // Rotate line and circle center point so the line
      // is in line with the x axis.
      FPoint center = new FPoint(_xCenter, _yCenter);
      FPoint p0 = lineSeg.PerpPoint(center);
      RotatePlus(center, p0, cos, sin, out double _, out double y0);

      // Bail out if distance from circle center to rotated line exceeds radius, no point of intersection
      if (Math.Abs(y0) - Tolerance.Distance > _radius)
        return new FPoint[0];
      
      if (Math.Abs(Math.Abs(y0) - _radius) <= Tolerance.Distance)
      {
        isTangent = true;
        FPoint point = RotateMinus(0, 0, p0, cos, sin);
        if (!lineSeg.PointOn(point, Tolerance.Distance))
          return new FPoint[0];

        return new FPoint[] { point };
      }
      
      double dxm = Math.Sqrt(_radius * _radius - y0 * y0);
      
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
      if (p1X < -dxm && -dxm < p2X)
      {
        FPoint pt0 = RotateMinus(-dxm, 0, p0, cos, sin);
        points.Add(pt0);
      }

      if (p1X < dxm && dxm < p2X)
      {
        FPoint pt1 = RotateMinus(dxm, 0, p0, cos, sin);
        points.Add(pt1);
      }

      return points.ToArray();
    }

    /// <summary>
    /// Concentric circles return nothing, and so does a circle lying inside the other.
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

      if (centerDist > _radius + circle.Radius + Tolerance.Distance ||
          centerDist < Math.Abs(_radius - circle.Radius) - Tolerance.Distance)
        return new FPoint[0];

      // This catches external tangency only.
      if (Math.Abs(centerDist - (_radius + circle.Radius)) < Tolerance.Distance)
      {
        isTangent = true;

        float scale = _radius / centerDist;
        FPoint point = new FPoint(scale * (float)centerDX + _xCenter, scale * (float)centerDY + _yCenter);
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
      return new FPoint[] { point0, point1 };
    }

    private void RotatePlus(FPoint p, FPoint p0, double cos, double sin, out double xp, out double yp)
    {
      double xs = p.X - p0.X;
      double ys = p.Y - p0.Y;

      xp = xs * cos + ys * sin;
      yp = ys * cos - xs * sin;
    }

    private FPoint RotateMinus(double xp, double yp, FPoint p0, double cos, double sin)
    {
      double x = p0.X + (xp * cos) - (yp * sin);
      double y = p0.Y + (yp * cos) + (xp * sin);
      return new FPoint((float)x, (float)y);
    }

    /// <summary>
    /// Returns null when any pair of perpendicular bisectors fails to intersect, as happens with
    /// collinear points. The center is the average of the three pairwise intersections, which damps
    /// rounding, and the radius is measured to p1.
    /// </summary>
    public static CircleEq FromThreePoints(FPoint p1, FPoint p2, FPoint p3)
    {
      LineSeg l0 = new LineSeg(p1, p2);
      LineSeg l1 = new LineSeg(p2, p3);
      LineSeg l2 = new LineSeg(p3, p1);

      LineEq e0 = l0.PerpendicularBisector();
      LineEq e1 = l1.PerpendicularBisector();
      LineEq e2 = l2.PerpendicularBisector();

      if (!e0.Intersect(e1, out FPoint c0))
        return null;

      if (!e1.Intersect(e2, out FPoint c1))
        return null;

      if (!e2.Intersect(e0, out FPoint c2))
        return null;

      FPoint center = new FPoint((c0.X + c1.X + c2.X) / 3, (c0.Y + c1.Y + c2.Y) / 3);
      float radius = center.Distance(p1);
      return new CircleEq(center.X, center.Y, radius);
    }
  }
}
