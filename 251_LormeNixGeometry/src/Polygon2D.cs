using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
 
namespace LormeNix.Geometry
{
	///<summary>Represents a set of vertices in an ordered list.</summary>
	///<remarks>
	///<para>
	/// This class is useful for defining profiles, outlines, and graphic paths.
	///</para>
	/// <para>
	///  A polygon is a collection of points that does not of itself include information how to connect the points into a polygon.
	///  This information is implied by the ordering of the points.  Hence, the last point is logically connected to the first point.
	///  Traversal from one point to the next defines a segment of the polygon and the number of segments is defined by
	///  the number of points in the polygon.
	///</para>
	///<para>
	///  The string output from this method generates a string in the format "NumPts=n p1, p2, ... pn"
	///  where n is the number of points in the collection.  The points are only listed when there are at most ten of them.
	///  The points are separated by ", " and each point is enclosed in parentheses "()".  For example "NumPts=2 (0, 0), (0, 24)".
	///</para>
	///</remarks>
	[Serializable()]
	[DebuggerDisplay("{DebugDisplayString,nq}")]
	public sealed partial class Polygon2D : List<Point2D>
	{
		/// <summary>
		/// The base List constructor copies the sequence as given, so duplicates and closing points
		/// are kept.
		/// </summary>
		public Polygon2D(IEnumerable<Point2D> enumerable) : base(enumerable)
		{
		}
 
		public Polygon2D(params Point2D[] points) : base(points)
		{
		}
 
		/// <summary>
		/// Instantiate a polygon.
		/// </summary>
		public Polygon2D()
		{
		}
 
		///<summary>Parameterized constructor setting size of underlying container.</summary>
		///<param name="size">The number of default points to add.</param>
		public Polygon2D(int size)
		{
			// A zero or negative size leaves the polygon empty, because the loop body never runs.
			this.Initialize(size);
		}
 
		///<summary>Parameterized constructor.</summary>
		///<param name="point">The Point2D.</param>
		public Polygon2D(Point2D point)
		{
			this.Add(point);
		}
 
		/// <summary>Method resets containers to specific initial value.</summary>
		public void Initialize()
		{
			// Clears the underlying list.
			this.Clear();
		}
 
		/// <summary>Method resets containers to specific initial value.</summary>
		public void Initialize(int size)
		{
			// Clears the underlying list.
			this.Clear();
 
			// Add default until size achieved.
			for (int i = 0; i < size; i++)
			{
				this.Add(new Point2D());
			}
		}
 
		/// <summary>Gets the first point of the polygon as a Point2D.</summary>
		/// <value>The first point in this polygon.</value>
		/// <remarks>
		///<para>
		///  This property maintains compatibility with the old Profile type.
		///</para>
		/// <para>
		///  A third-party structural engineering program creates Truss files that had an empty profile.
		///  Thus, this property returns a Point2D(0,0) when the polygon has no points.  An empty profile 
		///  causes System Control Management (SCM) to fail without this property returning a valid Point2D.
		///</para>
		/// </remarks>
		public Point2D FirstPoint
		{
			// This goes through the clamping indexer, so an empty polygon returns a default
			// Point2D instead of throwing.
			get { return this[0]; }
		}
 
		///<summary>Gets the last point of the polygon as a Point2D.</summary>
		///<value>The last point in this polygon.</value>
		///<remarks>
		///<para>
		///  This property maintains compatibility with the old Profile type.
		///</para>
		///<para>
		///  A third-party structural engineering program creates Truss files that had an empty profile.
		///  Thus, this property returns a Point2D(0,0) when the polygon has no points.  An empty profile 
		///  causes System Control Management (SCM) to fail without this property returning a valid Point2D.
		///</para>
		///</remarks>
		public Point2D LastPoint
		{
			// On an empty polygon Count - 1 is -1, which the indexer clamps to 0 and then answers
			// with a default Point2D.
			get { return this[Count - 1]; }
		}
 
		/// <summary>Gets list of segments by joining the points in this polygon.</summary>
		/// <value>List of segments.</value>
		public List<LineSeg2D> Segments
		{
			get
			{
				List<LineSeg2D> segs = new List<LineSeg2D>();
				// This gives open segments: n points yield n - 1 segments, and zero or one point
				// yields an empty list.
				for (int segNum = 0; segNum < (Count - 1); segNum++)
				{
					// Join point 'n+1' to point 'n'
					segs.Add(new LineSeg2D(this[segNum], this[segNum + 1]));
				}
				return segs;
			}
		}
 
		/// <summary>Gets list of segments by joining the points in this polygon with a close in mind.</summary>
		/// <value>List of segments.</value>
		public List<LineSeg2D> ClosedSegments
		{
			get
			{
				List<LineSeg2D> segs = new List<LineSeg2D>();
				// An empty or single-point polygon counts as closed here, because both ends are
				// equal, so the result is an empty list.
				if (FirstPoint.Equals(LastPoint) == true)
				{
					// Polygon is already closed.  Call Segments property to generate list.
					segs = this.Segments;
				}
				else
				{
					// The modulo joins the last point back to the first. For example, 3 points
					// give segments 0-1, 1-2 and 2-0.
					for (int index = 0; index < Count; index++)
					{
						// Join point 'n+1' to point 'n'
						segs.Add(new LineSeg2D(this[index], this[(index + 1) % Count]));
					}
				}
				return segs;
			}
		}
 
		/// <summary>Gets a hash code for the polygon.</summary>
		/// <returns>An Integer containing the hash code for this polygon.</returns>
		public override int GetHashCode()
		{
			// Summing makes the hash independent of point order, so the same points in any order
			// hash equal. The int sum wraps silently on overflow in the default unchecked context.
			int hash = 0;
			foreach (Point2D point in this)
			{
				hash += point.GetHashCode();
			}
			return hash + Count;
		}
 
		/// <summary>
		/// Add points to this polygon.
		/// </summary>
		/// <param name="values">Array of Point2D values to be added to this polygon.</param>
		/// <remarks>
		/// This will add the 2D points to the end of the underlying List&lt;Point2D&gt;. No angular ordering is implied.
		/// </remarks>
		public void AddPoints(params Point2D[] values)
		{
			foreach (Point2D value in values)
			{
				this.Add(value);
			}
		}
 
		/// <summary>
		/// Transforms the polygon by the specified 2D transformation matrix.
		/// </summary>
		/// <param name="transform">A transformation matrix that defines the transformation to apply.</param>
		/// <remarks>
		/// Every polygon is inherently 3-dimensional. This method will transform the 2D polygon into the third
		/// dimension (i.e. the normal vector of the polygon), then transform and project the 3D vector back
		/// to 2D. Note that any translation by the transform matrix will also be applied to the Z component. If a
		/// vector transform is intended, simply set the transform origin to zero to avoid any translation operation.
		/// </remarks>
		public void TransformBy(TransformationMatrix transform)
		{
			if (transform == null) throw new ArgumentNullException("transform");
 
			for (int index = 0; index < this.Count; index++)
			{
				// Each point is lifted to 3D, transformed there, and then projected back, so any Z
				// the transform produces is dropped.
				var point3D = new Point3D(this[index]);
				point3D.TransformBy(transform);
				this[index] = new Point2D(point3D);
			}
		}
 
		/// <summary>
		/// Gets the string used in the debugger watch window
		/// </summary>
		private string DebugDisplayString
		{
			get { return this.ToString(); }
		}
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
 
			strBuilder.AppendFormat("NumPts={0}", Count);
 
			// If polygon has points and the number of points
			// is reasonable, push the values into the string
			// output.
			if (Count > 0 && Count <= 10)
			{
				bool first = true;
				for (int i = 0; i < Count; i++)
				{
					// Coordinates are rounded to one decimal and formatted with the current
					// culture.
					string pt = Math.Round(this[i].X, 1).ToString() + ", " + Math.Round(this[i].Y, 1).ToString();
					if (first)
					{
						strBuilder.AppendFormat(" ({0})", pt);
						first = false;
					}
					else
					{
						strBuilder.AppendFormat(", ({0})", pt);
					}
				}
			}
			return strBuilder.ToString();
		}
 
		///<summary>Gets specific point in this polygon.</summary>
		///<param name="index">Index of point to return.</param>
		///<value>The Point2D at the specified index in the polygon.</value>
		///<remarks>
		///<para>
		///  An index value out of bounds is clamped to the first or last point; an empty polygon returns (0,0).
		///</para>
		///  This property maintains compatibility with the old Profile type.
		///</remarks>
		public Point2D Point(int index)
		{
			return this[index];
		}
 
		///<summary>Indexer to underlying List(Point2D) which bounds the index value.</summary>
		///<param name="index">Index of point to return.</param>
		///<value>The Point2D at the specified index in the List&lt;Point2D&gt;.</value>
		public new Point2D this[int index]
		{
			get
			{
				// Check indexed value and adjust as needed.
				index = boundIndex(index);
 
				// Index value is good, but the list might be empty and thus
				// return a default value.
				return (index < Count) ? (base[index]) : (new Point2D());
			}
 
			// On an empty list the index clamps to 0, and the base setter still throws
			// ArgumentOutOfRangeException.
			set { base[boundIndex(index)] = value; }
		}
 
		/// <summary>
		/// Clamps to [0, Count - 1]. For example, with Count 3, index 7 gives 2 and index -4 gives
		/// 0; with Count 0 it gives 0.
		/// </summary>
		private int boundIndex(int index)
		{
			// If indexed value is above upper bound, set it to 
			// the last point.
			index = (index < Count) ? (index) : (Count - 1);
 
			// Set index to zero if it's a negative (below zero);
			if (index < 0) index = 0;
 
			return index;
		}
 
		///<summary>Gets specific point in this polygon.</summary>
		///<param name="index">Index of point to return.</param>
		///<value>The Point2D at the specified index.</value>
		///<remarks>
		///<para>
		///  An index value out of bounds is clamped to the first or last point; an empty polygon returns (0,0).
		///</para>
		///  This property maintains compatibility with the old Profile type.
		///</remarks>
		public Point2D At(int index)
		{
			return this[index];
		}
 
		///<summary>Copy a polygon.</summary>
		///<param name="from">Polygon to copy.</param>
		public void Copy(Polygon2D from)
		{
			// Without the self-check, Clear would empty the source before it was read.
			if (from == null || this == from) return;
			this.Clear();
			foreach (Point2D point in from)
			{
				this.Add(point);
			}
		}
 
		///<summary>Clone a polygon.</summary>
		///<returns>The cloned polygon.</returns>
		public object Clone()
		{
			var polygon = new Polygon2D();
			foreach (Point2D point in this)
			{
				// Each point is cloned, so the copy does not share point objects with this
				// polygon.
				polygon.Add((Point2D)point.Clone());
			}
			return polygon;
		}
	}
}
