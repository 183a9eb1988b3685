using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// A 2D point.
	/// </summary>
	[Serializable]
	public struct Point2D
	{
		#region Public Fields

		private float _x, _y;

		#endregion


		#region Constructors

		/// <summary>
		/// Create a copy of a point.
		/// </summary>
		/// <param name="point">Point that is to be copied.</param>
		public Point2D(Point2D point)
		{
			_x = point.x;
			_y = point.y;
		}

		/// <summary>
		/// Create a point from its coordinates.
		/// </summary>
		public Point2D(float x, float y)
		{
			_x = x;
			_y = y;
		}

		public Point2D(Point3D point)
		{
			_x = point.X;
			_y = point.Y;
		}

		#endregion Constructors

		#region Accessor Properties
		/// <summary>
		/// X cordinate.
		/// </summary>
		public float x
		{
			get{ return _x; }
			set{ _x = value; }
		}

		/// <summary>
		/// Y cordinate.
		/// </summary>
		public float y
		{
			get{ return _y; }
			set{ _y = value; }
		}

		/// <summary>
		/// X cordinate.
		/// </summary>
		public float X
		{
			get{ return _x; }
			set{ _x = value; }
		}

		/// <summary>
		/// Y cordinate.
		/// </summary>
		public float Y
		{
			get{ return _y; }
			set{ _y = value; }
		}

		#endregion

		/// <summary>
		/// Explicitly convert Point2D to Point3D
		/// </summary>
		/// <param name="point">
		/// The 2D point to convert.
		/// </param>
		/// <returns>
		/// The 3D point with a zero Z coordinate.
		/// </returns>
		public static explicit operator  Point3D(Point2D point)
		{
			// The 2D point is placed at Z = 0.
			return new Point3D(point.X, point.Y, 0.0F);
		}
		
		/// <summary>
		/// Point minus point is a vector; point plus or minus vector is a point.
		/// </summary>
		public static Vector2D operator-(Point2D lhs, Point2D rhs)
		{
			return new Vector2D(lhs.X - rhs.X, lhs.Y - rhs.Y);
		}

		public static Point2D operator+(Point2D lhs, Vector2D rhs)
		{
			Point2D retVal = lhs;
			retVal.X += rhs.X;
			retVal.Y += rhs.Y;
			return retVal;
		}
	
		public static Point2D operator-(Point2D lhs, Vector2D rhs)
		{
			Point2D retVal = lhs;
			retVal.X -= rhs.X;
			retVal.Y -= rhs.Y;
			return retVal;
		}

		/// <summary>
		/// Points are equal when both coordinates are equal. A point compared with null is never
		/// equal to it, since a struct is never null.
		/// </summary>
		public static bool operator==(Point2D lhs, Point2D rhs)
		{
			return lhs._x == rhs._x && lhs._y == rhs._y;
		}

		public static bool operator!=(Point2D lhs, Point2D rhs)
		{
			return !(lhs == rhs);
		}

		public override int GetHashCode()
		{
			// x and y are summed, so (1, 2) and (2, 1) give the same hash code.
			return (_x + _y).GetHashCode();
		}
		public override string ToString()
		{
			// Shows three decimals using the current culture.
			return String.Format("({0:0.000}, {1:0.000})",
				X,
				Y);
		}

		/// <summary>
		/// Copies one Point to another
		/// </summary>
		public void Copy(Point2D from)
		{
			// A struct is boxed here and is never equal to null, so the copy always happens.
			if (!object.Equals(from, null))
			{
				_x = from.x;
				_y = from.y;
			}
		}

		/// <summary>
		/// The point halfway between this point and the other.
		/// </summary>
		public Point2D CalcMidpoint(Point2D other)
		{
			return new Point2D((X + other.X) / 2.0f, (Y + other.Y) / 2.0f);
		}

		/// <summary>
		/// Clones (deep copy) this Point2D.
		/// </summary>
		/// <returns>
		/// A copy of this <see cref="Point2D"/>.
		/// </returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		#region Conversions

		/// <summary>
		/// Lets a tuple such as (1, 2.5f) be used where a Point2D is expected.
		/// </summary>
		public static implicit operator Point2D((float, float) source)
		{
			return new Point2D(source.Item1, source.Item2);
		}

		public static implicit operator Point2D((int, int) source)
		{
			return new Point2D(source.Item1, source.Item2);
		}

		public static implicit operator Point2D((float, int) source)
		{
			return new Point2D(source.Item1, source.Item2);
		}

		public static implicit operator Point2D((int, float) source)
		{
			return new Point2D(source.Item1, source.Item2);
		}

		#endregion
	}
}
