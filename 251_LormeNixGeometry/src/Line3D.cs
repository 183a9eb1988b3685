/*
 * An infinite 3D line held as a point and a direction vector, built from a point and a vector,
 * from two points, from a segment, from another line, or from a Line2D with zero Z. Both members
 * are value types, so a copied line shares no state with its source. TransformBy moves the point
 * using the matrix's translation column and turns the direction without it.
 */
using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Represents an infinite 3D line by (point, vector).
	/// </summary>
	[Serializable]
	public sealed class Line3D : LinearEntity3D
	{
		#region Fields

		private Point3D _Point;
		private Vector3D _DirectionVector;

		#endregion Fields

		#region Constructor

		public Line3D()
		{
		}

		public Line3D(Point3D point, Vector3D vector)
		{
			_Point = point;
			_DirectionVector = vector;
		}


		public Line3D(Point3D pointOne, Point3D pointTwo)
		{
			_Point = pointOne;
			_DirectionVector = pointTwo - pointOne;
		}

		public Line3D(LineSeg3D segment3D)
		{
			if(segment3D == null)
			{
				throw new ArgumentNullException("segment3D");
			}
			_Point = segment3D.Start;
			// The direction spans the segment, so Start plus the direction reaches End.
			_DirectionVector = segment3D.End - segment3D.Start;
		}
		public Line3D(Line3D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			_Point = line._Point;
			_DirectionVector = line._DirectionVector;
		}

		public Line3D(Line2D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			_Point = (Point3D)line.Point;
			_DirectionVector = (Vector3D)line.DirectionVector;
		}

		#endregion Constructor

		#region Properties (2)

		public Point3D Point
		{
			get{ return _Point; }
			set{ _Point = value; }
		}

		public Vector3D DirectionVector
		{
			get{ return _DirectionVector; }
			set{ _DirectionVector = value; }
		}

		#endregion Properties

		#region Methods (11)

		public static explicit operator Line2D (Line3D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			return new Line2D((Point2D)line.Point, (Vector2D)line.DirectionVector);
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", _Point.ToString(), _DirectionVector.ToString());
		}

		public override Vector3D Direction()
		{
			return _DirectionVector;
		}

		public override Point3D PointOnLine()
		{
			return _Point;
		}

		public override void TranslateBy( Vector3D vector )
		{
			_Point += vector;
		}

		public override void TransformBy(TransformationMatrix transform)
		{
			if(transform == null)
			{
				throw new ArgumentNullException("transform");
			}
			// These calls act on the fields themselves. Point3D and Vector3D are structs, so
			// calling them through the properties would change only a returned copy.
			_Point.TransformBy(transform);
			// Vector3D.TransformBy uses only the 3x3 part, so a pure translation leaves the
			// direction unchanged.
			_DirectionVector.TransformBy(transform);
		}

		public override bool IsSegment()
		{
			return false;
		}

		#endregion Methods
	}
}
