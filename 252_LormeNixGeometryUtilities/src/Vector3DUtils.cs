/*
 * Static arithmetic and tests for Vector3D. Zero-length checks apply Tolerance.IsNearZero to each
 * component, and AngleTo, IsPerpendicularTo and IsParallelTo normalize both vectors and throw for
 * a zero-length argument. OrthoProject is handed to whatever ExternalGeometry.Algorithms holds.
 */
using System;

namespace LormeNix.Geometry.Utilities
{
	public static class Vector3DUtils
	{
		public static readonly Vector3D XAxis = new Vector3D(1.0f, 0f, 0f);
		public static readonly Vector3D YAxis = new Vector3D(0f, 1.0f, 0f);
		public static readonly Vector3D ZAxis = new Vector3D(0f, 0f, 1.0f);

		public static Vector3D Add(Vector3D vector1, Vector3D vector2)
		{
			return new Vector3D(vector1.X + vector2.X, vector1.Y + vector2.Y, vector1.Z + vector2.Z);
		}

		public static Vector3D Subtract(Vector3D vector1, Vector3D vector2)
		{
			return new Vector3D(vector1.X - vector2.X, vector1.Y - vector2.Y, vector1.Z - vector2.Z);
		}

		public static Vector3D Negate(Vector3D vector)
		{
			return -vector;
		}

		public static Vector3D Multiply(Vector3D vector, float multiplier)
		{
			return vector * multiplier;
		}

		/// <summary>
		/// Returns a vector whose dot product with the input is zero; it is not normalized. When X
		/// and Y are both under 1/64 the input is close to the Z axis, so (-Y, X, 0) would be
		/// nearly zero and (Z, 0, -X) is used instead; (0, 0, 1) gives (1, 0, 0).
		/// </summary>
		public static Vector3D PerpendicularVector(Vector3D vector)
		{
			if (Math.Abs(vector.X) < 0.015625 && Math.Abs(vector.Y) < 0.015625)
			{
				return new Vector3D(vector.Z, 0f, -vector.X);
			}
			return new Vector3D(-vector.Y, vector.X, 0f);
		}

		public static float DotProduct(Vector3D vector1, Vector3D vector2)
		{
			return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
		}

		/// <summary>
		/// Right-handed: XAxis cross YAxis gives ZAxis.
		/// </summary>
		public static Vector3D CrossProduct(Vector3D vector1, Vector3D vector2)
		{
			return new Vector3D(vector1.Y * vector2.Z - vector1.Z * vector2.Y, vector1.Z * vector2.X - vector1.X * vector2.Z, vector1.X * vector2.Y - vector1.Y * vector2.X);
		}

		public static void Set(ref Vector3D vector, float x, float y, float z)
		{
			vector.X = x;
			vector.Y = y;
			vector.Z = z;
		}

		/// <summary>
		/// Sets vector to end minus start, the displacement from start to end.
		/// </summary>
		public static void Set(ref Vector3D vector, Point3D start, Point3D end)
		{
			vector.X = end.X - start.X;
			vector.Y = end.Y - start.Y;
			vector.Z = end.Z - start.Z;
		}

		public static Vector3D OrthoProject(Vector3D thisVector, Vector3D planeNormal)
		{
			// Throws when no external algorithms are set; no projection is computed locally.
			if (ReferenceEquals(ExternalGeometry.Algorithms, null))
			{
				throw new InvalidOperationException("No external geometry algorthims provided");
			}
			return ExternalGeometry.Algorithms.OrthoProject(thisVector, planeNormal);
		}

		/// <summary>
		/// Evaluates point + t·vector; point (1, 0, 0), vector (0, 2, 0) and t = 0.5 give (1, 1,
		/// 0).
		/// </summary>
		public static Point3D GetPointOnLine(Vector3D vector, Point3D point, float t)
		{
			float x = point.X + t * vector.X;
			float y = point.Y + t * vector.Y;
			float z = point.Z + t * vector.Z;
			return new Point3D(x, y, z);
		}

		public static bool AreNotEqual(Vector3D lhs, Vector3D rhs)
		{
			return !AreEqual(lhs, rhs);
		}

		public static bool AreEqual(Vector3D lhs, Vector3D rhs)
		{
			return IsZeroLength(lhs - rhs);
		}

		public static void Normalize(ref Vector3D vector)
		{
			if (IsZeroLength(vector))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			float length = vector.Length;
			vector.X = vector.X / length;
			vector.Y = vector.Y / length;
			vector.Z = vector.Z / length;
		}

		public static Vector3D Normal(Vector3D vector)
		{
			if (IsZeroLength(vector))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			Vector3D result = new Vector3D(vector);
			Normalize(ref result);
			return result;
		}

		/// <summary>
		/// Returns radians as a double, unlike the float of the 2D version; the clamp keeps
		/// Math.Acos in its domain.
		/// </summary>
		public static double AngleTo(Vector3D vector1, Vector3D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector3D v = Normal(vector1);
			Vector3D v2 = Normal(vector2);
			return Math.Acos(Math.Max(-1.0, Math.Min(1.0, DotProduct(v, v2))));
		}

		public static bool IsPerpendicularTo(Vector3D vector1, Vector3D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector3D v = Normal(vector1);
			Vector3D v2 = Normal(vector2);
			// Uses the same 0.002 threshold on the cosine as the 2D test.
			return Math.Abs((double)DotProduct(v, v2)) < 0.002;
		}

		public static bool IsParallelTo(Vector3D vector1, Vector3D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector3D v = Normal(vector1);
			Vector3D v2 = Normal(vector2);
			Vector3D vector3 = v + v2;
			Vector3D vector4 = v - v2;
			// Same-direction and opposite vectors both count as parallel, within a length
			// tolerance of 0.001.
			if (Math.Abs(vector3.Length) < 0.001 || Math.Abs(vector4.Length) < 0.001)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Each component only has to pass Tolerance.IsNearZero, so very short nonzero vectors
		/// count as zero and Normalize rejects them.
		/// </summary>
		public static bool IsZeroLength(Vector3D vector)
		{
			return Tolerance.IsNearZero(vector.X) && Tolerance.IsNearZero(vector.Y) && Tolerance.IsNearZero(vector.Z);
		}
	}
}
