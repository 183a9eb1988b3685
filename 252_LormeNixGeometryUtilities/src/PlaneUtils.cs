/*
 * Works with planes stored as coefficients A, B, C, D of Ax + By + Cz + D = 0, plus a
 * PointOnPlane. Set scales all four coefficients so that (A, B, C) has unit length. ClosestPointTo
 * and IsPointOnPlane depend on that scaling, since they treat the equation's value as a distance.
 * Intersections use determinants: three planes by Cramer's rule, two planes by the cross product
 * of their normals, and a plane with a line by solving for the line parameter.
 */
using System;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Geometry.Utilities
{
	public static class PlaneUtils
	{
		/// <summary>
		/// Planes through the origin with unit normals along Z, Y and X respectively.
		/// </summary>
		public static readonly Plane XYPlane = new Plane(0f, 0f, 1f, 0f);

		public static readonly Plane XZPlane = new Plane(0f, 1f, 0f, 0f);

		public static readonly Plane YZPlane = new Plane(1f, 0f, 0f, 0f);

		public static Point3D ClosestPointTo(Plane plane, Point3D point)
		{
			// num is the signed distance from point to the plane when the normal has unit length;
			// for example, XYPlane and (1, 2, 5) give 5 and the result (1, 2, 0).
			float num = plane.A * point.X + plane.B * point.Y + plane.C * point.Z + plane.D;
			float x = point.X - num * plane.A;
			float y = point.Y - num * plane.B;
			float z = point.Z - num * plane.C;
			return new Point3D(x, y, z);
		}

		public static bool AreNotSame(Plane lhs, Plane rhs)
		{
			return !AreSame(lhs, rhs);
		}

		/// <summary>
		/// Compares coefficients one by one within tolerance. Two null planes count as the same,
		/// and a plane with all four signs flipped does not, though it satisfies the same points.
		/// </summary>
		public static bool AreSame(Plane lhs, Plane rhs)
		{
			if (ReferenceEquals(rhs, null))
			{
				return ReferenceEquals(lhs, null);
			}
			if (ReferenceEquals(lhs, null))
			{
				return false;
			}
			return Tolerance.IsNormalNearZero(lhs.A - rhs.A) && Tolerance.IsNormalNearZero(lhs.B - rhs.B) && Tolerance.IsNormalNearZero(lhs.C - rhs.C) && Tolerance.IsNormalNearZero(lhs.D - rhs.D);
		}

		public static Plane ConstructPlane(Point3D pointOne, Point3D pointTwo, Point3D pointThree)
		{
			float x = pointOne.X;
			float y = pointOne.Y;
			float z = pointOne.Z;
			float x2 = pointTwo.X;
			float y2 = pointTwo.Y;
			float z2 = pointTwo.Z;
			float x3 = pointThree.X;
			float y3 = pointThree.Y;
			float z3 = pointThree.Z;
			// num, num2 and num3 are the components of the cross product (p2 - p1) x (p3 - p1)
			// written out in coordinates, and d makes pointOne satisfy the equation.
			float num = y * (z2 - z3) + y2 * (z3 - z) + y3 * (z - z2);
			float num2 = z * (x2 - x3) + z2 * (x3 - x) + z3 * (x - x2);
			float num3 = x * (y2 - y3) + x2 * (y3 - y) + x3 * (y - y2);
			float d = -x * (y2 * z3 - y3 * z2) - x2 * (y3 * z - y * z3) - x3 * (y * z2 - y2 * z);
			if (Tolerance.IsNormalNearZero(num) && Tolerance.IsNormalNearZero(num2) && Tolerance.IsNormalNearZero(num3))
			{
				throw new InvalidOperationException(Resource.ThreePointColinear);
			}
			Plane plane = new Plane(num, num2, num3, d);
			// Set rescales to a unit normal, overwriting the coefficients passed to the
			// constructor.
			Set(plane, num, num2, num3, d);
			plane.PointOnPlane = pointOne;
			return plane;
		}

		public static Plane ConstructPlane(Point3D point, Vector3D normal)
		{
			Plane plane = new Plane(0f, 0f, 0f, 0f);
			Set(plane, point, normal);
			return plane;
		}

		/// <summary>
		/// Solves the three plane equations by Cramer's rule. num4 is the determinant of the three
		/// normals; it is near zero when two planes are parallel or all normals lie in one plane.
		/// For example, x = 1, y = 2, z = 3, given as (1,0,0,-1), (0,1,0,-2), (0,0,1,-3), give num4
		/// = 1 and the point (1, 2, 3).
		/// </summary>
		public static bool Intersect(Plane plane0, Plane plane1, Plane plane2, out Point3D point)
		{
			point = default(Point3D);
			float num = plane1.B * plane2.C - plane2.B * plane1.C;
			float num2 = plane1.A * plane2.C - plane2.A * plane1.C;
			float num3 = plane1.A * plane2.B - plane2.A * plane1.B;
			float num4 = plane0.A * num - plane0.B * num2 + plane0.C * num3;
			if (Tolerance.IsNormalNearZero(Math.Abs(num4)))
			{
				return false;
			}
			float num5 = plane1.D * plane2.C - plane2.D * plane1.C;
			float num6 = plane1.D * plane2.B - plane2.D * plane1.B;
			float num7 = plane1.A * plane2.D - plane2.A * plane1.D;
			point.X = (plane0.B * num5 - plane0.D * num - plane0.C * num6) / num4;
			point.Y = (plane0.D * num2 - plane0.A * num5 - plane0.C * num7) / num4;
			point.Z = (plane0.B * num7 + plane0.A * num6 - plane0.D * num3) / num4;
			return true;
		}

		/// <summary>
		/// The line direction is the unnormalised cross product of the two normals; when it is zero
		/// the planes are parallel and line is null.
		/// </summary>
		public static bool Intersect(Plane plane0, Plane plane1, out Line3D line)
		{
			float num = plane0.B * plane1.C - plane0.C * plane1.B;
			float num2 = plane0.C * plane1.A - plane0.A * plane1.C;
			float num3 = plane0.A * plane1.B - plane0.B * plane1.A;
			if (Tolerance.IsNormalNearZero(num) && Tolerance.IsNormalNearZero(num2) && Tolerance.IsNormalNearZero(num3))
			{
				line = null;
				return false;
			}
			float num4 = 0f - plane0.D;
			float num5 = 0f - plane1.D;
			float x;
			float y;
			float z;
			// The coordinate matching the largest direction component is set to zero, and the
			// other two come from a 2x2 solve divided by that component, which keeps the divisor
			// as large as possible.
			if (Math.Abs(num3) > Math.Abs(num2) && Math.Abs(num3) > Math.Abs(num))
			{
				x = (num4 * plane1.B - num5 * plane0.B) / num3;
				y = (plane0.A * num5 - plane1.A * num4) / num3;
				z = 0f;
			}
			else if (Math.Abs(num2) > Math.Abs(num))
			{
				x = (num5 * plane0.C - num4 * plane1.C) / num2;
				z = (plane1.A * num4 - plane0.A * num5) / num2;
				y = 0f;
			}
			else
			{
				y = (num4 * plane1.C - num5 * plane0.C) / num;
				z = (plane0.B * num5 - plane1.B * num4) / num;
				x = 0f;
			}
			line = new Line3D(new Point3D(x, y, z), new Vector3D(num, num2, num3));
			return true;
		}

		/// <summary>
		/// Compares normal components directly, so planes with opposite normals, such as (0,0,1)
		/// and (0,0,-1), are not reported parallel.
		/// </summary>
		public static bool IsParallel(Plane plane1, Plane plane2)
		{
			return Tolerance.IsNormalNearZero(plane1.A - plane2.A) && Tolerance.IsNormalNearZero(plane1.B - plane2.B) && Tolerance.IsNormalNearZero(plane1.C - plane2.C);
		}

		public static bool IsPointOnPlane(Plane plane, Point3D point)
		{
			Point3D point2 = ClosestPointTo(plane, point);
			return Tolerance.IsNearZeroSquared(Point3DUtils.DistanceToSquared(point, point2));
		}

		/// <summary>
		/// Finds where line meets the plane, using the plane's PointOnPlane and normal. A direction
		/// perpendicular to the normal returns false. A hit that fails the final IsOn check also
		/// returns false, because that check uses line itself and not InfiniteLine(). point is
		/// Origin whenever the result is false.
		/// </summary>
		public static bool IntersectWith(Plane plane, LinearEntity3D line, out Point3D point)
		{
			Vector3D normal = plane.Normal;
			Point3D pointOnPlane = plane.PointOnPlane;
			if (ReferenceEquals(line, null))
			{
				throw new ArgumentNullException("line");
			}
			if (Vector3DUtils.IsZeroLength(line.Direction()))
			{
				throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
			}
			if (Vector3DUtils.IsZeroLength(normal))
			{
				throw new InvalidOperationException(Resource.UndefinedPlane);
			}
			point = Point3DUtils.Origin;
			if (Vector3DUtils.IsPerpendicularTo(line.Direction(), normal))
			{
				return false;
			}
			Point3D result;
			if (LinearEntity3DUtils.IsOn(line.InfiniteLine(), pointOnPlane))
			{
				result = pointOnPlane;
			}
			else
			{
				// Solves n·(P + t·d - Q) = 0 for t, where P is the line's point, d its direction
				// and Q the plane point. The denominator is nonzero because the perpendicular case
				// has already returned.
				float scale = (0f - Vector3DUtils.DotProduct(normal, line.PointOnLine() - pointOnPlane)) / Vector3DUtils.DotProduct(normal, line.Direction());
				result = line.PointOnLine() + scale * line.Direction();
			}
			if (LinearEntity3DUtils.IsOn(line, result))
			{
				point = result;
				return true;
			}
			return false;
		}

		/// <summary>
		/// PointOnPlane is kept and D is recomputed from it, so the plane turns about that point.
		/// </summary>
		public static void SetNormal(Plane plane, Vector3D normal)
		{
			float num = normal.X;
			float num2 = normal.Y;
			float num3 = normal.Z;
			float num4 = 0f - (plane.PointOnPlane.X * num + plane.PointOnPlane.Y * num2 + plane.PointOnPlane.Z * num3);
			Set(plane, num, num2, num3, num4);
		}

		public static void Set(Plane plane, Point3D point, Vector3D normal)
		{
			plane.PointOnPlane = point;
			Set(plane, normal.X, normal.Y, normal.Z, 0f - (plane.PointOnPlane.X * normal.X + plane.PointOnPlane.Y * normal.Y + plane.PointOnPlane.Z * normal.Z));
		}

		/// <summary>
		/// Divides all four coefficients by the normal length; for example, (0, 0, 2, -4) becomes
		/// (0, 0, 1, -2), still the plane z = 2. PointOnPlane is not updated here.
		/// </summary>
		public static void Set(Plane plane, float a, float b, float c, float d)
		{
			float num = (float)Math.Sqrt((double)(a * a + b * b + c * c));
			if (Tolerance.IsNormalNearZero(num))
			{
				throw new InvalidOperationException(Resource.UndefinedPlane);
			}
			plane.A = a / num;
			plane.B = b / num;
			plane.C = c / num;
			plane.D = d / num;
		}

		/// <summary>
		/// C near zero means the normal has no Z part, so the plane contains the Z direction.
		/// </summary>
		public static bool IsVertical(Plane plane)
		{
			return Tolerance.IsNormalNearZero(plane.C);
		}
	}
}
