/*
 * Stores an immutable 3D point and offers tolerance-based equality through Same, squared and plain
 * distances, a midpoint and a parallelogram's fourth corner. Origin is one shared instance made by
 * the private parameterless constructor, whose fields keep their default of 0.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Volume
{
	[DebuggerDisplay("({_x}, {_y}, {_z})")]
	public class Point
	{
		readonly double _x;
		readonly double _y;
		readonly double _z;
		public double X => _x;
		public double Y => _y;
		public double Z => _z;

		Point()
		{
		}

		public Point(double x, double y, double z)
		{
			this._x = x;
			this._y = y;
			this._z = z;
		}

		public bool Same(Point point)
		{
			return Tolerance.IsZeroDistanceSq(DistanceSq(point));
		}

		public double DistanceSq(Point p)
		{
			var dX = p._x - _x;
			var dY = p._y - _y;
			var dZ = p._z - _z;
			return dX*dX + dY*dY + dZ*dZ;
		}

		public double Distance(Point p)
		{
			return Math.Sqrt(this.DistanceSq(p));
		}

		static readonly Point _origin;
		public static Point Origin => _origin;

		static Point()
		{
			_origin = new Point();
		}

		public static Point MidPoint(Point p1, Point p2)
		{
			return new Point((p1._x + p2._x)/2, (p1._y + p2._y)/2, (p1._z + p2._z)/2);
		}

		/// <summary>
		/// Returns p1 moved by the step from p2 to p3, the fourth corner of a parallelogram.
		/// Example: p1 (0,0,0), p2 (1,0,0) and p3 (1,1,0) give (0,1,0).
		/// </summary>
		public static Point OppositeCornerPoint(Point p1, Point p2, Point p3)
		{
			// p2   p3
			var xShift = p3._x - p2._x;
			var yShift = p3._y - p2._y;
			var zShift = p3._z - p2._z;
			return new Point(p1._x + xShift, p1._y + yShift, p1._z + zShift);
		}
	}
}
