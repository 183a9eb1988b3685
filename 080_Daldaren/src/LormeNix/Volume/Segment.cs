/*
 * Models an immutable 3D segment whose direction vector runs from start to end, with length taken
 * from that vector. Instances come only from the Create factories, which return null when the two
 * ends coincide within Tolerance.Distance. Fractions are along the vector, with 0 at the start and
 * 1 at the end. The Shift methods return offset copies that reuse the same vector, and the static
 * methods compare two segments through their infinite lines.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Volume
{
	[DebuggerDisplay("({_startPoint.X}, {_startPoint.Y}, {_startPoint.Z}), ({_endPoint.X}, {_endPoint.Y}, {_endPoint.Z}))")]
	public class Segment
	{
		private readonly Point _startPoint;

		private readonly Point _endPoint;

		private readonly Vector _vector;

		public Point Start => _startPoint;

		public Point End => _endPoint;

		public Vector Vector => _vector;

		public double Length => _vector.Length;

		public Point MidPoint => new Point((_startPoint.X + _endPoint.X) / 2.0, (_startPoint.Y + _endPoint.Y) / 2.0, (_startPoint.Z + _endPoint.Z) / 2.0);

		private Segment(Point startPoint, Point endPoint, Vector vector)
		{
			_startPoint = startPoint;
			_endPoint = endPoint;
			_vector = vector;
		}

		/// <summary>
		/// t is not clamped: 0.5 gives the midpoint and 2 gives a point one segment length past the
		/// end.
		/// </summary>
		public Point PointOnLineByFraction(double t)
		{
			double x = _startPoint.X + t * _vector.DX;
			double y = _startPoint.Y + t * _vector.DY;
			double z = _startPoint.Z + t * _vector.DZ;
			return new Point(x, y, z);
		}

		/// <summary>
		/// l is an absolute distance along the direction and is not clamped; a negative l lands
		/// behind the start.
		/// </summary>
		public Point PointOnLineByDistance(double l)
		{
			double x = _startPoint.X + l * _vector.DX / _vector.Length;
			double y = _startPoint.Y + l * _vector.DY / _vector.Length;
			double z = _startPoint.Z + l * _vector.DZ / _vector.Length;
			return new Point(x, y, z);
		}

		/// <summary>
		/// Projects the point onto the infinite line; for (0,0,0)-(10,0,0) and point (5,3,0) this
		/// gives 50 / 100 = 0.5.
		/// </summary>
		public double FractionalDistance(Point point)
		{
			Vector v = Vector.Create(_startPoint, point);
			return Vector.DotProduct(_vector, v) / (_vector.Length * _vector.Length);
		}

		public bool IsPointOnSegment(Point point)
		{
			// Ends are accepted first, so a point within tolerance of an end passes even if its
			// fraction is slightly outside 0..1.
			if (Tolerance.IsZeroDistanceSq(point.DistanceSq(_startPoint)) || Tolerance.IsZeroDistanceSq(point.DistanceSq(_endPoint)))
			{
				return true;
			}
			Vector v = Vector.Create(_startPoint, point);
			double fraction = Vector.DotProduct(_vector, v) / (_vector.Length * _vector.Length);
			if (fraction < 0.0 || 1.0 < fraction)
			{
				return false;
			}
			Point projection = PointOnLineByFraction(fraction);
			return Tolerance.IsZeroDistanceSq(point.DistanceSq(projection));
		}

		public double Distance(Point point)
		{
			return Math.Sqrt(DistanceSq(point));
		}

		/// <summary>
		/// Clamps the projection to the nearer end; for (0,0,0)-(10,0,0) and point (-3,4,0) the
		/// fraction is -0.3, so the start is used and the result is 25.
		/// </summary>
		public double DistanceSq(Point point)
		{
			Vector v = Vector.Create(_startPoint, point);
			double fraction = Vector.DotProduct(_vector, v) / (_vector.Length * _vector.Length);
			Point value;
			if (fraction < 0.0)
			{
				value = _startPoint;
			}
			else if (fraction > 1.0)
			{
				value = _endPoint;
			}
			else
			{
				value = PointOnLineByFraction(fraction);
			}
			return point.DistanceSq(value);
		}

		public Segment Reverse()
		{
			return new Segment(_endPoint, _startPoint, _vector.Reverse());
		}

		public Segment ShiftLeft(double width)
		{
			return ShiftRight(0.0 - width);
		}

		/// <summary>
		/// In plan, moves both ends by the perpendicular (-DY, DX) scaled to length width and
		/// leaves Z unchanged; for vector (10,0,0) and width 2 both ends move +2 in Y.
		/// </summary>
		public Segment ShiftRight(double width)
		{
			if (_vector.IsVertical)
			{
				// A vertical segment has no plan direction, so it is moved by width along +Y
				// instead.
				return new Segment(new Point(_startPoint.X, _startPoint.Y + width, _startPoint.Z), new Point(_endPoint.X, _endPoint.Y + width, _endPoint.Z), _vector);
			}
			double scale = width / _vector.ProjectedLength;
			double dy = scale * _vector.DY;
			double dx = scale * _vector.DX;
			Point startPoint = new Point(_startPoint.X - dy, _startPoint.Y + dx, _startPoint.Z);
			Point endPoint = new Point(_endPoint.X - dy, _endPoint.Y + dx, _endPoint.Z);
			return new Segment(startPoint, endPoint, _vector);
		}

		public Segment ShiftDown(double height)
		{
			return ShiftUp(0.0 - height);
		}

		/// <summary>
		/// Moves both ends by (-DX·DZ/P, -DY·DZ/P, P)·height/Length, where P is the plan length;
		/// that offset has length height and is perpendicular to the segment within its vertical
		/// plane, so for vector (10,0,0) it is simply +height in Z.
		/// </summary>
		public Segment ShiftUp(double height)
		{
			if (_vector.IsVertical)
			{
				// A vertical segment is moved by height along +X.
				return new Segment(new Point(_startPoint.X + height, _startPoint.Y, _startPoint.Z), new Point(_endPoint.X + height, _endPoint.Y, _endPoint.Z), _vector);
			}
			double scale = height / _vector.Length;
			double offsetX = _vector.DX * _vector.DZ * scale / _vector.ProjectedLength;
			double offsetY = _vector.DY * _vector.DZ * scale / _vector.ProjectedLength;
			double offsetZ = _vector.ProjectedLength * scale;
			Point startPoint = new Point(_startPoint.X - offsetX, _startPoint.Y - offsetY, _startPoint.Z + offsetZ);
			Point endPoint = new Point(_endPoint.X - offsetX, _endPoint.Y - offsetY, _endPoint.Z + offsetZ);
			return new Segment(startPoint, endPoint, _vector);
		}

		/// <summary>
		/// Gives the same result as ShiftRight(width) followed by ShiftUp(height), with both
		/// offsets summed in one step.
		/// </summary>
		public Segment Shift(double width, double height)
		{
			if (_vector.IsVertical)
			{
				return new Segment(new Point(_startPoint.X + height, _startPoint.Y + width, _startPoint.Z), new Point(_endPoint.X + height, _endPoint.Y + width, _endPoint.Z), _vector);
			}
			double scale = height / _vector.Length;
			double offsetX = (0.0 - _vector.DX * _vector.DZ * scale - width * _vector.DY) / _vector.ProjectedLength;
			double offsetY = (0.0 - _vector.DY * _vector.DZ * scale + width * _vector.DX) / _vector.ProjectedLength;
			double offsetZ = _vector.ProjectedLength * scale;
			Point startPoint = new Point(_startPoint.X + offsetX, _startPoint.Y + offsetY, _startPoint.Z + offsetZ);
			Point endPoint = new Point(_endPoint.X + offsetX, _endPoint.Y + offsetY, _endPoint.Z + offsetZ);
			return new Segment(startPoint, endPoint, _vector);
		}

		/// <summary>
		/// Callers must check for null, which Vector.Create returns when the points are closer than
		/// Tolerance.Distance.
		/// </summary>
		public static Segment Create(Point startPoint, Point endPoint)
		{
			Vector vector = Vector.Create(startPoint, endPoint);
			if (vector == null)
			{
				return null;
			}
			return new Segment(startPoint, endPoint, vector);
		}

		public static Segment Create(Segment src)
		{
			Vector vector = Vector.Create(src._startPoint, src._endPoint);
			if (vector == null)
			{
				return null;
			}
			return new Segment(src._startPoint, src._endPoint, vector);
		}

		/// <summary>
		/// Solves for the closest points on the two infinite lines and returns their midpoint. It
		/// returns null when either fraction falls outside 0..1 by more than Tolerance.Normal or
		/// the points are more than twice Tolerance.Distance apart. For (0,0,0)-(2,0,0) and
		/// (1,-1,0)-(1,1,0): denominator 16, fractions 0.5 and 0.5, result (1,0,0).
		/// </summary>
		public static Point NearestPoint(Segment line21, Segment line43)
		{
			if (IsParallel(line21, line43))
			{
				return null;
			}
			Vector v = Vector.Create(line43._startPoint, line21._startPoint);
			double dot43 = Vector.DotProduct(line43._vector, v);
			double dot2143 = Vector.DotProduct(line21._vector, line43._vector);
			double dot21 = Vector.DotProduct(line21._vector, v);
			double length43Sq = line43.Length * line43.Length;
			double denominator = line21.Length * line21.Length * length43Sq - dot2143 * dot2143;
			if (Tolerance.IsZeroNormalSq(denominator))
			{
				return null;
			}
			double fraction21 = (dot43 * dot2143 - dot21 * length43Sq) / denominator;
			double fraction43 = (dot43 + dot2143 * fraction21) / length43Sq;
			if (!Tolerance.IsValidNormal(fraction21) || !Tolerance.IsValidNormal(fraction43))
			{
				return null;
			}
			Point point21 = line21.PointOnLineByFraction(fraction21);
			Point point43 = line43.PointOnLineByFraction(fraction43);
			Point midPoint = Point.MidPoint(point21, point43);
			if (!Tolerance.IsZeroDistanceSq(midPoint.DistanceSq(point21)))
			{
				return null;
			}
			return midPoint;
		}

		/// <summary>
		/// Compares the perpendicular offset of each end of line43 from line21's infinite line;
		/// equal offsets are taken to mean parallel.
		/// </summary>
		public static bool IsParallel(Segment line21, Segment line43)
		{
			Vector vector = line21.Vector;
			Vector toStart = Vector.Create(line21._startPoint, line43._startPoint);
			Vector toEnd = Vector.Create(line21._startPoint, line43._endPoint);
			double fractionalDistance = Vector.DotProduct(vector, toStart) / (line21.Length * line21.Length);
			double fractionalDistance2 = Vector.DotProduct(vector, toEnd) / (line21.Length * line21.Length);
			Point projectedStart = line21.PointOnLineByFraction(fractionalDistance);
			Point projectedEnd = line21.PointOnLineByFraction(fractionalDistance2);
			// The difference of the two offsets is the part of line43's vector across line21, so
			// the test is absolute: a long line43 at a small angle fails while a short one at a
			// larger angle can pass.
			double offsetX = (line43._startPoint.X - projectedStart.X) - (line43._endPoint.X - projectedEnd.X);
			double offsetY = (line43._startPoint.Y - projectedStart.Y) - (line43._endPoint.Y - projectedEnd.Y);
			double offsetZ = (line43._startPoint.Z - projectedStart.Z) - (line43._endPoint.Z - projectedEnd.Z);
			return Tolerance.IsZeroDistanceSq(offsetX * offsetX + offsetY * offsetY + offsetZ * offsetZ);
		}
	}
}
