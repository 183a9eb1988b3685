/*
 * A 2D float vector struct with component, angle, copy and Vector3D constructors, arithmetic
 * operators and a Euclidean Length. Converting it to Vector3D adds a zero Z.
 */
using System;
using System.Threading;

namespace LormeNix.Geometry
{
	/// <summary>
	/// A vector in 2 dimensions.
	/// </summary>
	[Serializable]
	public struct Vector2D
	{
		#region Public Fields

		private float _X, _Y;

		#endregion

		#region Constructors

		public Vector2D(float x, float y)
		{
			_X = x;
			_Y = y;
		}

		public Vector2D(float angle)
		{
			// The angle is in radians and the result has length 1; for example, angle 0 gives (1,
			// 0).
			_X = (float) Math.Cos(angle);
			_Y = (float) Math.Sin(angle);
		}

		public Vector2D(Vector2D vector)
		{
			_X = vector._X;
			_Y = vector._Y;
		}

		/// <summary>
		/// The source's Z is dropped.
		/// </summary>
		public Vector2D(Vector3D vector)
		{
			_X = vector.X;
			_Y = vector.Y;
		}

		public float X
		{
			get{ return _X; }
			set{ _X = value; }
		}

		public float Y
		{
			get{ return _Y; }
			set{ _Y = value; }
		}

		public float Length
		{
			get
			{
				// For (3, 4) this is 5.
				return (float)Math.Sqrt(_X * _X + _Y * _Y);
			}
		}
		#endregion

		public static explicit operator Vector3D(Vector2D vector)
		{
			return new Vector3D(vector.X, vector.Y, 0.0F);
		}

		public static Vector2D operator+(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.X + rhs.X, lhs.Y + rhs.Y);
		}

		public static Vector2D operator-(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.X - rhs.X, lhs.Y - rhs.Y);
		}
		
		public static Vector2D operator-(Vector2D vector)
		{
			return new Vector2D(-vector.X, -vector.Y);
		}

		public static Vector2D operator*(Vector2D vector, float multiplier)
		{
			return new Vector2D(multiplier*vector.X, multiplier*vector.Y);
		}

		public static Vector2D operator*(float multiplier, Vector2D vector)
		{
			// Forwards to the other operand order, so both forms of scaling give the same result.
			return vector * multiplier;
		}

		public override int GetHashCode()
		{
			// Hashes the sum of the two components.
			return (_X + _Y).GetHashCode();
		}
		public override string ToString()
		{
			// Uses the current thread's culture, so the decimal separator follows that culture.
			return "(" + X.ToString(Thread.CurrentThread.CurrentCulture.NumberFormat)
				+ ", " + Y.ToString(Thread.CurrentThread.CurrentCulture.NumberFormat)
				+ ")";
		}
	}
}
