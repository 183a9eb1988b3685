/*
 * Models an immutable circle by its center and radius and answers queries about it: how far a
 * point lies from the curve, the nearest point on it, and where it meets a line, a segment or
 * another circle. Both line intersections use RotatePlus to move the center into a frame whose
 * origin is the foot of the perpendicular from the center and whose x axis runs along the line.
 * They solve the chord in that frame and map the hits back with RotateMinus. All distance tests
 * allow a margin of Units.ToleranceDistance.
 */
using Daldaren.Serialization;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Daldaren.Geometry
{
	#region CircleEq class

	/// <summary>
	/// The CircleEq class.  Can be used for calculating the
	/// parameters of a circle through 3 points.
	/// </summary>
	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("({_xCenter}, {_yCenter}), radius={_radius}")]
	public class CircleEq
	{
		private readonly float _xCenter;
		private readonly float _yCenter;
		private readonly float _radius;

		public float XCenter => _xCenter;
		public float YCenter => _yCenter;
		public float Radius => _radius;

		public float Area => (float)(_radius * _radius * Math.PI);

		public CircleEq(float xCenter, float yCenter, float radius)
		{
			_xCenter = xCenter;
			_yCenter = yCenter;
			_radius = radius;
		}

		/// <summary>
		/// Yields |dx² + dy² − r²|, the gap between the squared distance to the center and the
		/// squared radius; for center (0,0) and radius 5, point (3,4) gives 0 and point (6,8) gives
		/// |100 − 25| = 75.
		/// </summary>
		public float DistanceSq(FPoint point)
		{
			double deltaX = point.X - _xCenter;
			double deltaY = point.Y - _yCenter;
			return (float)Math.Abs(deltaX * deltaX + deltaY * deltaY - _radius * _radius);
		}

		/// <summary>
		/// Projects the point radially onto the curve and reports the same value as DistanceSq in
		/// distSq; a point exactly at the center gives Atan2(0,0) = 0, so the result is (XCenter +
		/// Radius, YCenter).
		/// </summary>
		public FPoint ClosestPoint(FPoint point, out float distSq)
		{
			double deltaX = point.X - _xCenter;
			double deltaY = point.Y - _yCenter;
			distSq = (float)Math.Abs(deltaX * deltaX + deltaY * deltaY - _radius * _radius);
			double angle = Math.Atan2(deltaY, deltaX);
			double xp = _xCenter + _radius * Math.Cos(angle);
			double yp = _yCenter + _radius * Math.Sin(angle);
			return new FPoint((float)xp, (float)yp);
		}

		public bool PointOn(FPoint point, float tol)
		{
			double deltaX = point.X - _xCenter;
			double deltaY = point.Y - _yCenter;
			if (Math.Abs(Math.Sqrt(deltaX * deltaX + deltaY * deltaY) - _radius) > tol) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Moves p0 to the origin and rotates so the (cos, sin) direction lies on +x; the y result
		/// is then the signed offset across that axis.
		/// </summary>
		private void RotatePlus(FPoint p, FPoint p0, double cos, double sin, out double xp, out double yp)
		{
			double xf = p.X - p0.X;
			double yf = p.Y - p0.Y;
			xp = xf * cos + yf * sin;
			yp = yf * cos - xf * sin;
		}

		/// <summary>
		/// Inverse of RotatePlus, so (0, 0) maps back to p0 itself.
		/// </summary>
		private FPoint RotateMinus(double xp, double yp, FPoint p0, double cos, double sin)
		{
			double xf = p0.X + xp * cos - yp * sin;
			double yf = p0.Y + yp * cos + xp * sin;
			return new FPoint((float)xf, (float)yf);
		}

		public FPoint[] Intersect(LineEq lineEq, out bool isTangent)
		{
			isTangent = false;
			double aa = -lineEq.B;
			double bb = lineEq.A;
			double mag = Math.Sqrt(aa * aa + bb * bb);
			if (mag <= Units.ToleranceDistance)
			{
				return new FPoint[] { };
			}
			double cos = aa / mag;
			double sin = bb / mag;
			FPoint p = new FPoint(_xCenter, _yCenter);
			LineEq le = lineEq.Perpendicular(p);
			FPoint pless = lineEq.Intersect(le);
			// pless is the foot of the perpendicular from the center, so in the rotated frame the
			// center's x is 0 and |yp| is its distance from the line.
			RotatePlus(p, pless, cos, sin, out _, out double yp);
			if (Math.Abs(yp) - Units.ToleranceDistance > _radius)
			{
				return new FPoint[] { };
			}
			if (Math.Abs(Math.Abs(yp) - _radius) <= Units.ToleranceDistance) // tangent
			{
				isTangent = true;
				FPoint p1 = RotateMinus(0.0, 0.0, pless, cos, sin);
				return new[] { p1 };
			}

			// Past the tangent check |yp| is below radius minus tolerance, so the root is real; it
			// is half the chord, e.g. radius 5 and |yp| 3 give 4, placing the points 4 units
			// either side of pless along the line.
			double xpp = Math.Sqrt(_radius * _radius - yp * yp);
			List<FPoint> list = new List<FPoint>();
			FPoint p1a = RotateMinus(-xpp, 0.0, pless, cos, sin);
			list.Add(p1a);
			FPoint p2 = RotateMinus(xpp, 0.0, pless, cos, sin);
			list.Add(p2);
			return list.ToArray();
		}

		public FPoint[] Intersect(LineSeg lineSeg, out bool isTangent)
		{
			isTangent = false;
			FPoint start = lineSeg.StartPoint;
			FPoint end = lineSeg.EndPoint;
			double aa = end.X - start.X;
			double bb = end.Y - start.Y;
			double mag = Math.Sqrt(aa * aa + bb * bb);
			if (mag <= Units.ToleranceDistance)
			{
				return new FPoint[] { };
			}
			double cos = aa / mag;
			double sin = bb / mag;
			FPoint p = new FPoint(_xCenter, _yCenter);
			FPoint pless = lineSeg.PerpPoint(p);
			RotatePlus(p, pless, cos, sin, out _, out double yp);
			if (Math.Abs(yp) - Units.ToleranceDistance > _radius)
			{
				return new FPoint[] { };
			}
			if (Math.Abs(Math.Abs(yp) - _radius) <= Units.ToleranceDistance) // tangent
			{
				isTangent = true;
				FPoint p1 = RotateMinus(0.0, 0.0, pless, cos, sin);
				if (!lineSeg.PointOn(p1, Units.ToleranceDistance))
				{
					return new FPoint[] { };
				}
				return new[] { p1 };
			}

			double xpp = Math.Sqrt(_radius * _radius - yp * yp);
			// The ends are projected onto the same x axis as ±xpp, then ordered and widened by the
			// tolerance so a hit at an end still counts; each point is kept separately, giving
			// zero, one or two results.
			RotatePlus(start, pless, cos, sin, out double sxp, out _);
			RotatePlus(end, pless, cos, sin, out double exp, out _);
			if (sxp > exp)
			{
				double temp = sxp;
				sxp = exp;
				exp = temp;
			}
			sxp -= Units.ToleranceDistance;
			exp += Units.ToleranceDistance;
			List<FPoint> list = new List<FPoint>();
			if (sxp < -xpp && -xpp < exp)
			{
				FPoint p1 = RotateMinus(-xpp, 0.0, pless, cos, sin);
				list.Add(p1);
			}
			if (sxp < xpp && xpp < exp)
			{
				FPoint p2 = RotateMinus(xpp, 0.0, pless, cos, sin);
				list.Add(p2);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Coincident centers return no points even for equal radii; only outer tangency, where the
		/// center distance is within tolerance of the radius sum, sets isTangent and returns the
		/// point Radius along the center line.
		/// </summary>
		public FPoint[] Intersect(CircleEq circle, out bool isTangent)
		{
			isTangent = false;
			double dx = circle.XCenter - _xCenter;
			double dy = circle.YCenter - _yCenter;
			double distSq = dx * dx + dy * dy;
			float distance = (float)Math.Sqrt(distSq);
			if (distance <= Units.ToleranceDistance)
			{
				return new FPoint[] { };
			}
			if (distance > _radius + circle.Radius + Units.ToleranceDistance ||
				distance < Math.Abs(_radius - circle.Radius) - Units.ToleranceDistance)
			{
				return new FPoint[] { };
			}
			if (Math.Abs(distance - (_radius + circle.Radius)) < Units.ToleranceDistance)
			{
				// closest point on circle to tangent point in other circle
				isTangent = true;
				float factor = _radius / distance;
				FPoint p = new FPoint(factor * (float)dx + _xCenter, factor * (float)dy + _yCenter);
				return new[] { p };
			}
			double rri = _radius * _radius;
			double ri = circle.Radius * circle.Radius;
			double dif = ri - rri;
			double sum = ri + rri;
			// aso is half the chord divided by d and xio is the chord midpoint's distance divided
			// by d; for radii 5 and 5 with centers (0,0) and (8,0), aso = 48/128 = 0.375 and xio =
			// 0.5, giving (4, 3) and (4, −3).
			double aso = Math.Sqrt(2.0 * sum * distSq - distSq * distSq - dif * dif) / (distSq + distSq);
			double xio = (1.0 - dif / distSq) / 2.0;
			double x0 = dx * xio + _xCenter;
			double y0 = dy * xio + _yCenter;
			double dxi = dx * aso;
			double dyi = dy * aso;
			double xi1 = x0 - dyi;
			double yi1 = y0 + dxi;
			double xi2 = x0 + dyi;
			double yi2 = y0 - dxi;
			FPoint p1 = new FPoint((float)xi1, (float)yi1);
			FPoint p2 = new FPoint((float)xi2, (float)yi2);
			return new[] { p1, p2 };
		}

		// from 3 planar points
		public static CircleEq FromThreePoints(FPoint p1, FPoint p2, FPoint p3)
		{
			// The center is where the sides' perpendicular bisectors meet; null is returned if any
			// pair of bisectors reports no intersection.
			LineSeg seg12 = new LineSeg(p1, p2);
			LineSeg seg23 = new LineSeg(p2, p3);
			LineSeg seg31 = new LineSeg(p3, p1);
			LineEq perp12 = seg12.PerpendicularBisector();
			LineEq perp23 = seg23.PerpendicularBisector();
			LineEq perp31 = seg31.PerpendicularBisector();
			FPoint p12;
			if (!perp12.Intersect(perp23, out p12))
			{
				return null;
			}
			FPoint p23;
			if (!perp23.Intersect(perp31, out p23))
			{
				return null;
			}
			FPoint p31;
			if (!perp31.Intersect(perp12, out p31))
			{
				return null;
			}
			FPoint center = new FPoint((p12.X + p23.X + p31.X) / 3, (p12.Y + p23.Y + p31.Y) / 3);
			float radius = center.Distance(p1);
			return new CircleEq(center.X, center.Y, radius);
		}
	}

	#endregion
}
