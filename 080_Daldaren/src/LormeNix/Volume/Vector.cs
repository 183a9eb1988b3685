/*
 * Represents an immutable 3D displacement with its full length and its plan (XY) length cached at
 * construction. The factories return null for near-zero results, so callers such as Segment must
 * check for null.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Volume
{
	[DebuggerDisplay("({_dx}, {_dy}, {_dz})")]
	public class Vector
	{
		private readonly double _dx;

		private readonly double _dy;

		private readonly double _dz;

		private readonly double _length;

		private readonly double _projectedLength;

		public double DX => _dx;

		public double DY => _dy;

		public double DZ => _dz;

		public double Length => _length;

		public double ProjectedLength => _projectedLength;

		public bool IsVertical => Tolerance.IsZeroDistance(_projectedLength);

		/// <summary>
		/// Holds when DZ adds almost nothing to the length; for (3,4,0) both lengths are 5.
		/// </summary>
		public bool IsHorizontal => Tolerance.SameDistance(_length, _projectedLength);

		private Vector(double dx, double dy, double dz, double length)
		{
			_dx = dx;
			_dy = dy;
			_dz = dz;
			_length = length;
			_projectedLength = Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Gives the angle above the XY plane in radians, from -π/2 to π/2; for (0,0,1) it is π/2.
		/// </summary>
		public double Inclination()
		{
			return Math.Asin(_dz / _length);
		}

		/// <summary>
		/// Gives the plan angle from +X towards +Y in (-π, π]; a vector with no plan component
		/// returns 0.
		/// </summary>
		public double Azimuth()
		{
			if (Tolerance.IsZeroDistance(_dx) && Tolerance.IsZeroDistance(_dy))
			{
				return 0.0;
			}
			return Math.Atan2(_dy, _dx);
		}

		public Vector Reverse()
		{
			return new Vector(0.0 - _dx, 0.0 - _dy, 0.0 - _dz, _length);
		}

		public static Vector Create(Point startPoint, Point endPoint)
		{
			double dx = endPoint.X - startPoint.X;
			double dy = endPoint.Y - startPoint.Y;
			double dz = endPoint.Z - startPoint.Z;
			double length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
			if (Tolerance.IsZeroDistance(length))
			{
				return null;
			}
			return new Vector(dx, dy, dz, length);
		}

		public static Vector Create(double dx, double dy, double dz)
		{
			double length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
			// This overload compares the length with DistanceSq, not Distance as Create(Point,
			// Point) does.
			if (Tolerance.IsZeroDistanceSq(length))
			{
				return null;
			}
			return new Vector(dx, dy, dz, length);
		}

		public static double DotProduct(Vector v1, Vector v2)
		{
			return v1._dx * v2._dx + v1._dy * v2._dy + v1._dz * v2._dz;
		}

		/// <summary>
		/// Returns null when the result is shorter than Distance; since that length equals the
		/// product of the two lengths times the sine of their angle, the test depends on their
		/// scale.
		/// </summary>
		public static Vector CrossProduct(Vector v1, Vector v2)
		{
			double dx = v1._dy * v2._dz - v1._dz * v2._dy;
			double dy = v1._dz * v2._dx - v1._dx * v2._dz;
			double dz = v1._dx * v2._dy - v1._dy * v2._dx;
			double length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
			if (Tolerance.IsZeroDistance(length))
			{
				return null;
			}
			return new Vector(dx, dy, dz, length);
		}
	}
}
