using System;
using System.Threading;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Represents a point in 3D space.
	/// </summary>
	[Serializable]
	public struct Point3D
	{
		#region Public Fields

		private float _x, _y, _z;

		#endregion

		#region Constructors

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public Point3D(Point3D point)
		{
			_x = point._x;
			_y = point._y;
			_z = point._z;
		}

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public Point3D(float x, float y, float z)
		{
			_x = x;
			_y = y;
			_z = z;
		}

		/// <summary>
		/// Converts a 2D point.
		/// </summary>
		/// <param name="point"></param>
		public Point3D(Point2D point)
		{
			_x = point.X;
			_y = point.Y;
			_z = 0;
		}

		/// <summary>
		/// X coordinate.
		/// </summary>
		public float X
		{
			get{ return _x; }
			set{ _x = value; }
		}

		/// <summary>
		/// Y coordinate.
		/// </summary>
		public float Y
		{
			get{ return _y; }
			set{ _y = value; }
		}

		/// <summary>
		/// Z coordinate.
		/// </summary>
		public float Z
		{
			get{ return _z; }
			set{ _z = value; }
		}

		#endregion

		

		#region conversion operators
		/// <summary>
		/// Dropping Z loses information, so this conversion is explicit.
		/// </summary>
		public static explicit operator Point2D(Point3D point)
		{
			return new Point2D(point.X, point.Y);
		}
		#endregion conversion operators

		/// <summary>
		/// Transforms Point by a transformation matrix.
		/// </summary>
		/// <param name="transform">
		/// <see cref="TransformationMatrix"/> to apply.
		/// </param>
		public void TransformBy(TransformationMatrix transform)
		{
			if (transform == null)
				throw new ArgumentNullException("transform");

			// Results go into temporaries first, since every row needs the original x, y and z.
			float xTemp = transform[0,0]*_x+transform[0,1]*_y + transform[0,2]*_z + transform[0,3];
			float yTemp = transform[1,0]*_x+transform[1,1]*_y + transform[1,2]*_z + transform[1,3];
			float zTemp = transform[2,0]*_x+transform[2,1]*_y + transform[2,2]*_z + transform[2,3];

			_x = xTemp;
			_y = yTemp;
			_z = zTemp;
		}

		public static Vector3D operator-(Point3D lhs, Point3D rhs)
		{
			return new Vector3D(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
		}

		public static Point3D operator+(Point3D lhs, Vector3D rhs)
		{
			Point3D retVal = lhs;
			retVal.X += rhs.X;
			retVal.Y += rhs.Y;
			retVal.Z += rhs.Z;
			return retVal;
		}
	
		public static Point3D operator-(Point3D lhs, Vector3D rhs)
		{
			Point3D retVal = lhs;
			retVal.X -= rhs.X;
			retVal.Y -= rhs.Y;
			retVal.Z -= rhs.Z;
			return retVal;
		}
		
		public override int GetHashCode()
		{
			// Coordinates are summed, so points that are permutations of each other give the same
			// hash code.
			return (_x + _y + _z).GetHashCode();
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
