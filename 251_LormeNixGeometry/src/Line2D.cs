/*
 * An infinite 2D line stored as a point and a direction vector, which is kept as given and not
 * normalized. Conversions to and from Line3D add a zero Z or drop Z, and translation moves only
 * the point.
 */
using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Represents an infinite 2D line by ... point, vector.
	/// </summary>
	[Serializable]
	public sealed class Line2D : LinearEntity2D
	{
		#region Fields (2)

		private Point2D _Point;
		private Vector2D _DirectionVector;

		#endregion Fields

		#region Constructors (4)

		public Line2D()
		{
		}

		public Line2D(Point2D point, Vector2D vector)
		{
			_Point = point;
			_DirectionVector = vector;
		}

		public Line2D(Point2D pointOne, Point2D pointTwo)
		{
			_Point = pointOne;
			// For points (1, 2) and (4, 6) the direction is (3, 4), so the point at parameter 1
			// along the line is pointTwo.
			_DirectionVector = pointTwo - pointOne;
		}

		public Line2D(Line2D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			_Point = line._Point;
			_DirectionVector = line._DirectionVector;
		}

		public Line2D(Line3D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			// The casts keep X and Y and drop Z from both the point and the direction.
			_Point = (Point2D)line.Point;
			_DirectionVector = (Vector2D)line.DirectionVector;
		}

		#endregion Constructors

		#region Properties (2)

		public Point2D Point
		{
			get{ return _Point; }
			set{ _Point = value; }
		}

		public Vector2D DirectionVector
		{
			get{ return _DirectionVector; }
			set{ _DirectionVector = value; }
		}

		#endregion Properties

		#region Methods (8)

		public static explicit operator Line3D (Line2D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			return new Line3D((Point3D)line.Point, (Vector3D)line.DirectionVector);
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", _Point.ToString(), _DirectionVector.ToString());
		}

		public override Vector2D Direction()
		{
			return _DirectionVector;
		}

		public override Point2D PointOnLine()
		{
			return _Point;
		}

		public override void TranslateBy( Vector2D vector )
		{
			// The direction stays as it is, because shifting a line does not change its direction.
			_Point += vector;
		}

		public override bool IsSegment()
		{
			return false;
		}

		#endregion Methods
	}
}
