using System;
using System.Linq;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Represents a 2D line segment.
	/// </summary>
	[Serializable]
	public sealed class LineSeg2D : LinearEntity2D, ICloneable
	{
		#region Fields

		// 2D points
		private Point2D _Start;
		private Point2D _End;

		#endregion Fields

		#region Constructors

		public LineSeg2D()
		{
		}

		public LineSeg2D(Point2D start, Point2D end)
		{
			_Start = start;
			_End = end;
		}

		public LineSeg2D(LineSeg2D lineSeg)
		{
			if(lineSeg == null)
			{
				throw new ArgumentNullException("line");
			}
			_Start = lineSeg.Start;
			_End = lineSeg.End;
		}

		/// <summary>
		/// Z of both endpoints is dropped.
		/// </summary>
		public LineSeg2D(LineSeg3D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			_Start = (Point2D)line.Start;
			_End = (Point2D)line.End;
		}

		#endregion Constructors

		#region Methods

		public void Initialize(Point2D point1, Point2D point2)
		{
			_Start=point1;
			_End=point2;
		}

		public void Initialize()
		{
			_Start=new Point2D();
			_End = new Point2D();
		}

	
		/// <summary>
		/// Lower-case point1 and point2 are aliases of Start and End.
		/// </summary>
		public Point2D point1
		{
			get{return _Start;}
			set{_Start=value;}
		}

		public Point2D point2
		{
			get{return _End;}
			set{_End=value;}
		}

		/// <summary>
		/// Start point.
		/// </summary>
		public Point2D Start
		{
			get{ return _Start; }
			set{ _Start = value; }
		}

		/// <summary>
		/// End point.
		/// </summary>
		public Point2D End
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
				return Direction().Length;
			}
		}

		public static explicit operator LineSeg3D (LineSeg2D line)
		{
			if(line == null)
			{
				throw new ArgumentNullException("line");
			}
			return new LineSeg3D((Point3D)line.Start, (Point3D)line.End);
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

		/// <summary>
		/// Access points.
		/// </summary>
		public Point2D this[int index]
		{
			// Any index below 1 (including negative) selects Start and anything else selects End;
			// no index throws.
			get
			{
				if(index < 1) 
				{
					return _Start;
				}
				else
				{
					return _End;
				}
			}

			set
			{
				if(index < 1)
				{
					_Start = value;
				}
				else
				{
					_End = value;
				}
			}
		}

		/// <summary>
		/// Copies one LineSeg2D to another.
		/// </summary>
		public void Copy(LineSeg2D from)
		{
			if (from == null || this == from) return;
			_Start = from.point1;
			_End = from.point2;
		}

		/// <summary>
		/// Clone (deep copy) this object.
		/// </summary>
		/// <returns>
		/// A copy.
		/// </returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public override Vector2D Direction()
		{
			return _End - _Start;
		}

		public override Point2D PointOnLine()
		{
			return _Start;
		}

		public override bool IsSegment()
		{
			return true;
		}

		public override void TranslateBy( Vector2D vector )
		{
			_Start += vector;
			_End += vector;
		}

		/// <summary>
		/// Distance from the point to the line through the segment.
		/// </summary>
		/// <param name="point">The point to measure from.</param>
		/// <param name="closestPoint">The projection of the point onto the line.</param>
		/// <returns>The distance.</returns>
		public float GetDistance(Point2D point, out Point2D closestPoint)
		{
			// The projection is measured onto the infinite line, not clamped to the segment, so
			// the closest point may lie beyond either end.
			float px = (float) point.X;
			float py = (float) point.Y;
			float x1 = (float) Start.X;
			float y1 = (float) Start.Y;
			float x2 = (float) End.X;
			float y2 = (float) End.Y;

			// u3 is the projection parameter along Start to End. For Start (0,0), End (4,0), point
			// (1,3): u3 = 4/16 = 0.25, closest (1,0), distance 3.
			float u = ((px - x1) * (x2 - x1) + (py - y1) * (y2 - y1));
			float u2 = ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));

			float u3 = 0;

			// For a zero-length segment u3 stays 0, so the closest point is Start.
			if (u2 != 0)
				u3 = u / u2;

			float ix = x1 + u3 * (x2 - x1);
			float iy = y1 + u3 * (y2 - y1);

			closestPoint = new Point2D(ix, iy);

			float dist = (float)Math.Sqrt((ix - px) * (ix - px) + (iy - py) * (iy - py));

			return dist;
		}

		/// <summary>
		/// Returns an angle in -π/2..π/2 radians, so a segment and its reverse give the same value.
		/// </summary>
		public float Angle()
		{
			float x1 = this.Start.X;
			float y1 = this.Start.Y;

			float x2 = this.End.X;
			float y2 = this.End.Y;

			// Nearly vertical segments (|dx| < 0.0001) return π/2, which also avoids dividing by
			// zero.
			if (Math.Abs(x1 - x2) < 0.0001)
				return (float) Math.PI / 2;

			return (float)Math.Atan((y2 - y1) / (x2 - x1));
		}
		#endregion Methods
	}
}
