/*
 * Holds a plane as A·x + B·y + C·z + D = 0 and answers queries against it: side tests, signed
 * distance, projection, height at an (x, y), the line shared with another plane, the point shared
 * with two others, and polygon area. Instances are immutable and come only from the factory
 * methods, which normalise (A, B, C) to unit length or pass values that already are. So the
 * equation's value at a point is its signed distance, and NearestPoint can step back along the
 * normal by that amount.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Volume
{
	[DebuggerDisplay("(A={_a}, B={_b}, C={_c}, D={_d})")]
	public class Plane
	{
		readonly double _a;
		readonly double _b;
		readonly double _c;
		readonly double _d;

		public double A => _a;
		public double B => _b;
		public double C => _c;
		public double D => _d;

		/// <summary>
		/// C near zero means the normal has no vertical part, so the plane contains vertical lines
		/// and has no single height at an (x, y); GetZ refuses such planes.
		/// </summary>
		public bool IsVertical => Tolerance.IsZeroNormal(_c);
		public bool IsHorizontal => Tolerance.IsZeroNormal(_a) && Tolerance.IsZeroNormal(_b);

		/// <summary>
		/// Angle in radians between the unit normal and +Z: 0 when the normal points up, π/2 for a
		/// vertical plane, π when it points down.
		/// </summary>
		public double Pitch => Math.Acos(_c);

		public Vector Normal => Vector.Create(A, B, C);

		Plane(double a, double b, double c, double d)
		{
			this._a = a;
			this._b = b;
			this._c = c;
			this._d = d;
		}

		public bool IsParallel(Plane planeEq)
		{
			if (planeEq == null)
				return false;

			return Tolerance.SameNormal(_a, planeEq._a) && Tolerance.SameNormal(_b, planeEq._b) &&
					Tolerance.SameNormal(_c, planeEq._c);
		}

        /// <summary>
        /// Solves the plane equation for z. Example: CreatHorizontal(5) stores (0, 0, 1, -5), so
        /// any (x, y) gives z = -(0 + 0 - 5) / 1 = 5. Vertical planes return false with z = 0
        /// rather than divide by a near-zero C.
        /// </summary>
        public bool GetZ(double x, double y, out double z)
        {
			if (IsVertical)
            {
				z = 0;
				return false;
            }
			
			z = -((_a * x + _b * y + _d) / _c);
			return true;
        }

        public double Distance(Point point)
		{
			if (point == null)
				return double.MaxValue;

			return _a*point.X + _b*point.Y + _c*point.Z + _d;
		}

		public Plane CreateParallel(Point point)
		{
			if (point == null)
				return null;

			var d = -(_a*point.X + _b*point.Y + _c*point.Z);
			return new Plane(_a, _b, _c, d);
		}

		public Plane ReverseNormal()
		{
			return new Plane(-_a, -_b, -_c, -_d);
		}

		public bool IsPointOnPositiveSide(Point point)
		{
			return (_a*point.X + _b*point.Y + _c*point.Z + _d) > Tolerance.Distance;
		}

		public bool IsPointOnNegativeSide(Point point)
		{
			return (_a*point.X + _b*point.Y + _c*point.Z + _d) < -Tolerance.Distance;
		}

		public bool IsPointNearPlane(Point point)
		{
			return Tolerance.IsZeroDistance(_a*point.X + _b*point.Y + _c*point.Z + _d);
		}

		public Point Intersection(Line line)
		{
			return line == null ? null : line.Intersection(this);
		}

		/// <summary>
		/// The cross product of the two normals is the direction of the shared line; when it is
		/// near zero the planes are parallel or the same, there is no single line, and null is
		/// returned.
		/// </summary>
		public Line Intersection(Plane plane)
		{
			if (plane == null)
				return null;

			var crossA = _b * plane._c - _c * plane._b;
			var crossB = _c * plane._a - _a * plane._c;
			var crossC = _a * plane._b - _b * plane._a;
			if (Tolerance.IsZeroNormalSq(crossA) && Tolerance.IsZeroNormalSq(crossB) &&
				Tolerance.IsZeroNormalSq(crossC))
				return null;

			// -cx = ax + by + d, -cx=aax+bay+ad, so x = (bd - aa)/(ca - cc)
			//                    -cy = bx + cz + d,  -cy=bbx+bcz+bd y = (ac - bb)/(ca - cc)
			// d1 = -Ax - By - Cz, d2 = -Ax-By-Cz, 
			// a1x + b1y + c1z + d1 = 0, a2x + b2y + c2z + d2 = 0, 
			// a3x + b3y + c3y = 0 (the cross vector)
			var d1 = -_d;
			var d2 = -plane._d;

			double x, y, z;

			// A point on the line is found by setting one coordinate to 0 and solving the
			// remaining 2×2 system by Cramer's rule. That system's determinant is exactly the
			// matching cross component, so the largest one is chosen to keep the divisor well away
			// from zero; ties fall through to the later branches.
			if (Math.Abs(crossC) > Math.Abs(crossB) && Math.Abs(crossC) > Math.Abs(crossA))
			{
				x = (d1 * plane._b - d2 * _b) / crossC;
				y = (_a * d2 - plane._a * d1) / crossC;
				z = 0;
			}
			else if (Math.Abs(crossB) > Math.Abs(crossA))
			{
				x = (d2 * _c - d1 * plane._c) / crossB;
				z = (plane._a * d1 - _a * d2) / crossB;
				y = 0;
			}
			else
			{
				y = (d1 * plane._c - d2 * _c) / crossA;
				z = (_b * d2 - plane._b * d1) / crossA;
				x = 0;
			}

			return Line.Create(crossA, crossB, crossC, new Point(x, y, z));
		}

        public Point Intersect(Plane p1, Plane p2)
        {// only works if the parent is HORIZONTAL

            if (p1 == null || p2 == null) return null;

            Plane p3 = this;

            double dif1 = p1._b * p2._c - p2._b * p1._c;
            double dif2 = p1._a * p2._c - p2._a * p1._c;
            double dif3 = p1._a * p2._b - p2._a * p1._b;

            // denom is the determinant of the 3×3 matrix whose rows are the normals of this plane,
            // p1 and p2; near zero means there is no single common point, so null is returned.
            double denom = p3._a * dif1 - p3._b * dif2 + p3._c * dif3;

            if (Tolerance.IsZeroNormal(denom)) return null; // parallel planes

            double numX = p1._d * p2._c - p2._d * p1._c;
            double numY = p1._d * p2._b - p2._d * p1._b;
            double numZ = p1._a * p2._d - p2._a * p1._d;

            double x = ((p3._b * numX) - (p3._d * dif1) - (p3._c * numY)) / denom;
            double y = ((p3._d * dif2) - (p3._a * numX) - (p3._c * numZ)) / denom;
            double z = ((p3._b * numZ) + (p3._a * numY) - (p3._d * dif3)) / denom;

            return new Point(x, y, z);
        }

        /// <summary>
        /// Moves the point back along the unit normal by its signed distance. Example: plane z = 5
        /// stored as (0, 0, 1, -5) and point (1, 2, 8) give d = 3 and the result (1, 2, 5).
        /// </summary>
        public Point NearestPoint(Point point)
		{
			if (point == null)
				return null;

			var d = _a*point.X + _b*point.Y + _c*point.Z + _d;
			var ptX = point.X - d*_a;
			var ptY = point.Y - d* _b;
			var ptZ = point.Z - d* _c;
			return new Point(ptX, ptY, ptZ);
		}

		/// <summary>
		/// Projects the polygon onto the coordinate plane picked by the normal's largest component
		/// and sums a shoelace-style term per vertex, with first and last vertices treated as
		/// neighbours. It then divides by that component's absolute value to undo the projection's
		/// shrinkage. On ties A beats B, but C beats a tied A or B.
		/// </summary>
		public double Area(Point[] polygon)
		{
			// Coordinates are Magic: https://www.researchgate.net/publication/220050051_Fast_polygon_area_and_Newell_normal_computation
			var sum = 0.0;
			var coordCount = polygon.Length;
			var absA = Math.Abs(A);
			var absB = Math.Abs(B);
			var absC = Math.Abs(C);
			if (absA >= absB && absA > absC)
			{
				var localSum = polygon[0].Y * (polygon[coordCount - 1].Z - polygon[1].Z);
				for (var i = 1; i < coordCount - 1; ++i)
					localSum += polygon[i].Y * (polygon[i - 1].Z - polygon[i + 1].Z);
				localSum += polygon[coordCount - 1].Y * (polygon[coordCount - 2].Z - polygon[0].Z);
				sum = localSum / absA;
			}
			else if (absB > absA && absB > absC)
			{
				var localSum = polygon[0].X * (polygon[coordCount - 1].Z - polygon[1].Z);
				for (var i = 1; i < coordCount - 1; ++i)
					localSum += polygon[i].X * (polygon[i - 1].Z - polygon[i + 1].Z);
				localSum += polygon[coordCount - 1].X * (polygon[coordCount - 2].Z - polygon[0].Z);
				sum = localSum / absB;
			}
			else
			{
				var localSum = polygon[0].X * (polygon[coordCount - 1].Y - polygon[1].Y);
				for (var i = 1; i < coordCount - 1; ++i)
					localSum += polygon[i].X * (polygon[i - 1].Y - polygon[i + 1].Y);
				localSum += polygon[coordCount - 1].X * (polygon[coordCount - 2].Y - polygon[0].Y);
				sum = localSum / absC;
			}

			// Example: the unit square (0,0,0), (1,0,0), (1,1,0), (0,1,0) with normal (0,0,1) sums
			// 0 - 1 - 1 + 0 = -2, which is divided by |C| = 1 and halved to give -1; listing the
			// vertices the other way round gives +1.
			return sum/2.0;
		}

		public static Plane Create(Point p1, Point p2, Point p3)
		{
			var p1X = p1.X;
			var p1Y = p1.Y;
			var p1Z = p1.Z;
			var p2X = p2.X;
			var p2Y = p2.Y;
			var p2Z = p2.Z;
			var p3X = p3.X;
			var p3Y = p3.Y;
			var p3Z = p3.Z;

			// A, B, C, D from "Python Algorithms in Depth"
			var a = p1Y*(p2Z - p3Z) + p2Y*(p3Z - p1Z) + p3Y*(p1Z - p2Z);
			var b = p1Z*(p2X - p3X) + p2Z*(p3X - p1X) + p3Z*(p1X - p2X);
			var c = p1X*(p2Y - p3Y) + p2X*(p3Y - p1Y) + p3X*(p1Y - p2Y);
			var d = -p1X*(p2Y*p3Z - p3Y*p2Z) - p2X*(p3Y*p1Z - p1Y*p3Z) - p3X*(p1Y*p2Z - p2Y*p1Z);

			return Create(a, b, c, d);
		}

		public static Plane Create(double a, double b, double c, double d)
		{
			// Scales all four values by the normal's length so the normal becomes unit. Example:
			// (0, 0, 2, -10) has length 2 and becomes (0, 0, 1, -5), the same plane z = 5. A
			// near-zero normal returns null, and an exact length of 1 skips the square root.
			double distSq = a*a + b*b + c*c;
			if (Tolerance.IsZeroNormalSq(distSq))
				return null;
			if (distSq == 1.0)
				return new Plane(a, b, c, d);

			var dist = Math.Sqrt(distSq);
			return new Plane(a/dist, b/dist, c/dist, d/dist);
		}

		public static Plane Create(Point point, Vector vector)
		{
			var d = -(point.X*vector.DX + point.Y*vector.DY + point.Z*vector.DZ);
			return Create(vector.DX, vector.DY, vector.DZ, d);
		}

		public static Plane CreateVerticalParallelToX(double y)
		{
			// By = D
			return new Plane(0, 1, 0, -y);
		}

		public static Plane CreateVerticalParallelToY(double x)
		{
			// Ax = D
			return new Plane(1, 0, 0, -x);
		}

		public static Plane CreatHorizontal(double z)
		{
			// Cz = D
			return new Plane(0, 0, 1, -z);
		}

		/// <summary>
		/// Intersects each of plane0A and plane0B with plane1 and plane2 through Intersect and
		/// returns the point lower in Z; on equal Z the plane0B point is returned.
		/// </summary>
		public static Point LowestIntersectPoint(Plane plane0A, Plane plane0B, Plane plane1, Plane plane2)
		{
			if (plane0A == null || plane0B == null || plane1 == null || plane2 == null)
				return null;

			var pt0A = plane0A.Intersect(plane1, plane2);
			var pt0B = plane0B.Intersect(plane1, plane2);
			return pt0A.Z < pt0B.Z ? pt0A : pt0B;
		}
	}
}
