/*
 * A 3D segment stored by its start and end points. Its direction and length are derived from End
 * minus Start on each call. Converting to LineSeg2D drops Z, and converting back sets Z to zero.
 */
using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Represents a 3D line segment.
	/// </summary>
	[Serializable]
	public sealed class LineSeg3D : LinearEntity3D
	{
		#region Fields (2)

		private Point3D _Start;
		private Point3D _End;

		#endregion Fields

		#region Constructors (4)

		/// <summary>
		/// Both points default to the origin, which gives a zero-length segment.
		/// </summary>
		public LineSeg3D()
		{
		}

		public LineSeg3D(Point3D start, Point3D end)
		{
			_Start = start;
			_End = end;
		}

		public LineSeg3D(LineSeg2D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			_Start = (Point3D)line.Start;
			_End = (Point3D)line.End;
		}

		public LineSeg3D(LineSeg3D segment)
		{
			if(segment == null)
			{
				throw new ArgumentNullException("segment");
			}
			_Start = segment.Start;
			_End = segment.End;
		}

		#endregion Constructors

		#region Properties (3)

		/// <summary>
		/// Start point.
		/// </summary>
		public Point3D Start
		{
			get{ return _Start; }
			set{ _Start = value; }
		}

		/// <summary>
		/// End point.
		/// </summary>
		public Point3D End
		{
			get{ return _End; }
			set{ _End = value; }
		}
		/// <summary>
		/// Calculate length
		/// </summary>
		public float Length
		{
			get
			{
				// For Start (0, 0, 0) and End (3, 4, 0) the direction is (3, 4, 0) and the length
				// is 5.
				return Direction().Length;
			}
		}

		#endregion Properties

		#region Methods (7)


		public static explicit operator LineSeg2D (LineSeg3D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			return new LineSeg2D((Point2D)line.Start, (Point2D)line.End);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return string.Format("{0} {1}", _Start.ToString(), _End.ToString());
		}

		public override Vector3D Direction()
		{
			return _End - _Start;
		}

		public override Point3D PointOnLine()
		{
			// Start is the anchor, so InfiniteLine passes through Start in the direction of End.
			return Start;
		}

		public override bool IsSegment()
		{
			return true;
		}

		public override void TranslateBy( Vector3D vector )
		{
			// Both ends move, so the length and direction are kept.
			_Start += vector;
			_End += vector;
		}

		public override void TransformBy(TransformationMatrix transform)
		{
			if(transform == null)
			{
				throw new ArgumentNullException("transform");
			}
			// Each endpoint goes through Point3D.TransformBy, which includes the translation
			// column; the calls change the struct fields in place.
			_Start.TransformBy(transform);
			_End.TransformBy(transform);
		}

		#endregion Methods
	}
}
