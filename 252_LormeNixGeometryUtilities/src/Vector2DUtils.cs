/*
 * Static arithmetic and tests for Vector2D. Zero-length checks apply Tolerance.IsNearZero to each
 * component. The angle, parallel and perpendicular tests normalize both vectors first, throwing
 * InvalidOperationException for a zero first vector and ArgumentException for a zero second one.
 */
using System;

namespace LormeNix.Geometry.Utilities
{
	public static class Vector2DUtils
	{
		public static readonly Vector2D XAxis = new Vector2D(1f, 0f);
		public static readonly Vector2D YAxis = new Vector2D(0f, 1f);

		public static Vector2D Subtract(Vector2D vector1, Vector2D vector2)
		{
			return new Vector2D(vector1.X - vector2.X, vector1.Y - vector2.Y);
		}

		public static Vector2D Negate(Vector2D vector)
		{
			return -vector;
		}

		public static Vector2D Multiply(Vector2D vector, float multiplier)
		{
			return vector * multiplier;
		}

		public static Vector2D Add(Vector2D vector1, Vector2D vector2)
		{
			return new Vector2D(vector1.X + vector2.X, vector1.Y + vector2.Y);
		}

		/// <summary>
		/// Rotates a quarter turn counterclockwise: (1, 0) becomes (0, 1).
		/// </summary>
		public static Vector2D PerpendicularVector(Vector2D vector)
		{
			return new Vector2D(-vector.Y, vector.X);
		}

		public static float DotProduct(Vector2D vector1, Vector2D vector2)
		{
			return vector1.X * vector2.X + vector1.Y * vector2.Y;
		}

		/// <summary>
		/// Returns the Z part of the 3D cross product, x1*y2 - y1*x2, which is positive when
		/// vector2 turns counterclockwise from vector1; XAxis and YAxis give 1.
		/// </summary>
		public static float CrossProduct(Vector2D vector1, Vector2D vector2)
		{
			return -vector1.Y * vector2.X + vector1.X * vector2.Y;
		}

		public static void Set(ref Vector2D vector, float x, float y)
		{
			vector.X = x;
			vector.Y = y;
		}

		/// <summary>
		/// angle is in radians, and the result always has unit length.
		/// </summary>
		public static void Set(ref Vector2D vector, double angle)
		{
			vector.X = (float)Math.Cos(angle);
			vector.Y = (float)Math.Sin(angle);
		}

		public static bool AreNotEqual(Vector2D lhs, Vector2D rhs)
		{
			return !AreEqual(lhs, rhs);
		}

		public static bool AreEqual(Vector2D lhs, Vector2D rhs)
		{
			return IsZeroLength(lhs - rhs);
		}

		public static void Normalize(ref Vector2D vector)
		{
			if (IsZeroLength(vector))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			float length = vector.Length;
			vector.X = vector.X / length;
			vector.Y = vector.Y / length;
		}

		public static Vector2D Normal(Vector2D vector)
		{
			if (IsZeroLength(vector))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			Vector2D result = new Vector2D(vector);
			Normalize(ref result);
			return result;
		}

		public static float AngleTo(Vector2D vector1, Vector2D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector2D v = Normal(vector1);
			Vector2D v2 = Normal(vector2);
			// The dot product is clamped to [-1, 1] so rounding cannot push Math.Acos out of its
			// domain; the result is an unsigned angle from 0 to pi radians.
			return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, DotProduct(v, v2))));
		}

		public static bool IsPerpendicularTo(Vector2D vector1, Vector2D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector2D v = Normal(vector1);
			Vector2D v2 = Normal(vector2);
			// Counts as perpendicular when the cosine of the angle is below 0.002 in magnitude.
			return Math.Abs((double)DotProduct(v, v2)) < 0.002;
		}

		public static bool IsParallelTo(Vector2D vector1, Vector2D vector2)
		{
			if (IsZeroLength(vector1))
			{
				throw new InvalidOperationException(Resource.ThisVectorZeroLength);
			}
			if (IsZeroLength(vector2))
			{
				throw new ArgumentException(Resource.VectorZeroLength, "vector");
			}
			Vector2D v = Normal(vector1);
			Vector2D v2 = Normal(vector2);
			Vector2D vector3 = v + v2;
			Vector2D vector4 = v - v2;
			// Unit vectors whose sum or difference is nearly zero point opposite or the same way,
			// so both cases count as parallel.
			if (Math.Abs(vector3.Length) < 0.001 || Math.Abs(vector4.Length) < 0.001)
			{
				return true;
			}
			return false;
		}

		public static bool IsZeroLength(Vector2D vector)
		{
			return Tolerance.IsNearZero(vector.X) && Tolerance.IsNearZero(vector.Y);
		}
	}
}
