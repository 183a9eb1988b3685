/*
 * A 3D float vector struct used as a direction or a displacement. It is built from components,
 * from another vector, from a Vector2D with zero Z, or from the difference of two points. It has
 * arithmetic operators, two length measures and a matrix transform that ignores translation.
 */
using System;
using System.Threading;

namespace LormeNix.Geometry
{
	/// <summary>
	/// A vector in 3 dimensions.
	/// </summary>
	[Serializable]
	public struct Vector3D
	{
		#region Private Fields

		private float _X, _Y, _Z;

		#endregion

		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public Vector3D(float x, float y, float z)
		{
			_X = x;
			_Y = y;
			_Z = z;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Vector3D(Vector3D vector)
		{
			_X = vector._X;
			_Y = vector._Y;
			_Z = vector._Z;
		}

		public Vector3D(Vector2D vector)
		{
			_X = vector.X;
			_Y = vector.Y;
			_Z = 0;
		}

		public Vector3D(Point3D start, Point3D end)
		{
			// Points from start to end; for example, start (1, 1, 1) and end (4, 5, 1) give (3, 4,
			// 0).
			_X = end.X - start.X;
			_Y = end.Y - start.Y;
			_Z = end.Z - start.Z;
		}

		#region Public Properties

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

		public float Z
		{
			get{ return _Z; }
			set{ _Z = value; }
		}

		public float Length
		{
			get
			{
				// For (3, 4, 0) this is 5.
				return (float)Math.Sqrt(_X * _X + _Y * _Y +  _Z * _Z);
			}
		}

		public float LengthSquared
		{
			get
			{
				// Length squared, without the square root: 25 for (3, 4, 0). Squared lengths sort
				// in the same order as lengths.
				return _X * _X + _Y * _Y +  _Z * _Z;
			}
		}

		#endregion Properties
		#endregion Constructors

		#region conversion operators
		public static explicit operator Vector2D(Vector3D vector)
		{
			return new Vector2D(vector.X, vector.Y);
		}
		#endregion conversion operators

		public void TransformBy(TransformationMatrix transform)
		{
			if (transform == null) 
				throw new ArgumentNullException("transform");

			// Column 3 of the matrix is never read, so translation has no effect on a vector,
			// unlike in Point3D.TransformBy.
			float xTemp = transform[0,0]*_X+transform[0,1]*_Y + transform[0,2]*_Z;
			float yTemp = transform[1,0]*_X+transform[1,1]*_Y + transform[1,2]*_Z;
			float zTemp = transform[2,0]*_X+transform[2,1]*_Y + transform[2,2]*_Z;
			// The new components are assigned only after all three are computed, so each row uses
			// the original X, Y and Z.
			_X = xTemp;
			_Y = yTemp;
			_Z = zTemp;
		}

		#region Basic Vector operations.
		public static Vector3D operator+(Vector3D lhs, Vector3D rhs)
		{
			return new Vector3D(lhs.X + rhs.X, lhs.Y + rhs.Y, lhs.Z + rhs.Z);
		}
		public static Vector3D operator-(Vector3D lhs, Vector3D rhs)
		{
			return new Vector3D(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
		}
		#endregion Basic Vector operations.

		public static Vector3D operator-(Vector3D vector)
		{
			return new Vector3D(-vector.X, -vector.Y, -vector.Z);
		}

		public static Vector3D operator*(Vector3D vector, float multiplier)
		{
			return new Vector3D(multiplier*vector.X, multiplier*vector.Y, multiplier*vector.Z);
		}

		public static Vector3D operator*(float multiplier, Vector3D vector)
		{
			// Forwards to the vector-first form, so scaling works in either operand order.
			return vector * multiplier;
		}

		public override int GetHashCode()
		{
			// Hashes the sum of the three components.
			return (_X + _Y + _Z).GetHashCode();
		}
		public override string ToString()
		{
			return "(" + X.ToString(Thread.CurrentThread.CurrentCulture.NumberFormat)
				+ ", " + Y.ToString(Thread.CurrentThread.CurrentCulture.NumberFormat)
				+ ", " + Z.ToString(Thread.CurrentThread.CurrentCulture.NumberFormat)
				+ ")";
		}
	}
}
