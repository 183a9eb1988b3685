/*
 * Represents a planar polygon tied to a Plane and splits it against a cutting plane. Inside this
 * class, Create is the only caller of the private constructor. It rejects outlines with fewer than
 * three points or a null area normal. It also reverses the outline when its area normal, computed
 * by Normal from projected shoelace areas, opposes the plane normal. Cut rotates the outline to
 * start on the kept side and walks its edges, using Line and Plane to find the crossings. It then
 * appends the surviving piece and the crossing segment to lists owned by the caller.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Volume
{
	public class Facet
	{
		/// <summary>
		/// Outline points in order, implicitly closed from the last point back to the first; Create
		/// ensures there are at least three.
		/// </summary>
		private readonly Point[] _points;
		private readonly Plane _plane;

        public Point[] Points
        {
            get { return _points; }
        }

        public Plane Plane
        {
            get { return _plane; }
        }

		private Facet(Point[] points, Plane plane)
		{
			_points = points;
			_plane = plane;
		}

		/// <summary>
		/// Keeps the part of the outline that is not on the positive side of plane. Returns true
		/// and adds nothing when point 0 is positive and no point is negative. Returns false after
		/// adding this facet unchanged when no point is positive. Otherwise it adds the trimmed
		/// facet, if Create accepts it, to facets and the crossing segment to segs, and returns
		/// true.
		/// </summary>
		public bool Cut(Plane plane, ref List<Segment> segs, ref List<Facet> facets)
		{
			var count = _points.Length;

			var pts = new Point[count + 1];

			if (plane.IsPointOnPositiveSide(_points[0]))
			{
				int firstNegativeIndex = -1;
				for (int i = 1; i < count; ++i)
				{
					if (plane.IsPointOnNegativeSide(_points[i]))
					{
						firstNegativeIndex = i;
						break;
					}
				}

				if (firstNegativeIndex == -1)
				{
					return true;
				}

				// Rotate so the first negative point lands at pts[0]; e.g. with five points and
				// firstNegativeIndex 2, pts becomes points 2, 3, 4, 0, 1.
				Array.Copy(_points, firstNegativeIndex, pts, 0, count - firstNegativeIndex);
				Array.Copy(_points, 0, pts, count - firstNegativeIndex, firstNegativeIndex);
			}
			else
			{
				int lastPositiveIndex = -1;
				for (int i = count - 1; i > 0; --i)
				{
					if (plane.IsPointOnPositiveSide(_points[i]))
					{
						// Stores the index just after the last positive point, so the rotation
						// starts the outline on the trailing run of non-positive points.
						lastPositiveIndex = i + 1;
						break;
					}
				}

				if (lastPositiveIndex == -1)
				{
					facets.Add(this);
					return false;
				}

				// The last point is positive, so point 0 already starts that run and no rotation
				// is needed.
				if (lastPositiveIndex == count)
				{
					Array.Copy(_points, pts, count);
				}
				else
				{
					Array.Copy(_points, lastPositiveIndex, pts, 0, count - lastPositiveIndex);
					Array.Copy(_points, 0, pts, count - lastPositiveIndex, lastPositiveIndex);
				}
			}

			// The extra slot holds a copy of pts[0] so the walk below also visits the closing
			// edge.
			pts[count] = pts[0];
			count += 1;

			// n gathers the points of the piece being built; d maps each crossing segment to the
			// piece that ends on it.
			var n = new List<Point>();
			var d = new Dictionary<Segment, List<Point>>();

			n.Add(pts[0]);

			for (int i = 1; i < count; ++i)
			{
				// A positive point means the edge from pts[i-1] crossed the plane; that crossing
				// point ends the kept run and starts the cut segment.
				if (plane.IsPointOnPositiveSide(pts[i]))
				{
					var l = Line.Create(pts[i - 1], pts[i]);
					if (l == null)
					{
						throw new Exception("Program Error: Why does this facet have duplicate points?");
					}

					var p = plane.Intersection(l);
					if (p == null)
					{
						throw new Exception("Program Error: Why did the intersection of the line with the plane not produce a point?");
					}

					n.Add(p);
					int nextPositiveIndex = -1;

					// Skip ahead to the first negative point; its incoming edge crosses back, and
					// that crossing ends both the segment and the piece.
					for (int j = i + 1; j < count; ++j)
					{
						if (plane.IsPointOnNegativeSide(pts[j]))
						{
							var l2 = Line.Create(pts[j - 1], pts[j]);
							if (l2 == null)
							{
								throw new Exception("Program Error: Why does this facet have duplicate points?");
							}

							var p2 = plane.Intersection(l2);
							if (p2 == null)
							{
								throw new Exception("Program Error: Why did the intersection of the line with the plane not produce a point?");
							}

							n.Add(p2);
							var s = Segment.Create(p, p2);
							if (s == null)
							{
								throw new Exception("Program Error: Why did the intersection points failed to produce a valid segment?");
							}

							d.Add(s, n);
							n = new List<Point>();
							nextPositiveIndex = j;
							break;
						}
					}

					// No return crossing was found, so the segment runs to the closing copy of
					// pts[0].
					if (nextPositiveIndex == -1)
					{
						var p3 = pts[count - 1];
						var s2 = Segment.Create(p, p3);
						if (s2 == null)
						{
							throw new Exception("Program Error: Why did the end point fail to produce a valid segment?");
						}
						d.Add(s2, n);
						n = new List<Point>();
						break;
					}
					else
					{
						i = nextPositiveIndex;
					}
				}
				else
				{
					// Points on the negative side or lying on the plane itself are kept.
					n.Add(pts[i]);
				}
			}

			// Every kept point must have been stored with a segment; leftover points mean the walk
			// ended without closing a piece.
			if (n.Count > 0)
			{
				throw new Exception("Program Error: Why are there unsaved new points?");
			}

			if (d.Count == 0)
			{
				throw new Exception("Program Error: Why did the intersection of the line with the plane not produce at least one segment?");
			}

			if (d.Count != 1)
			{
				throw new Exception("TODO: Compare edges for overlaps - this indicates multiple facets - break accordingly");
			}

			foreach (var item in d)
			{
				// ToArray hands Create a fresh array, so a reversal inside Create leaves n
				// untouched; the piece keeps this facet's plane, not the cutting plane.
				var f = Create(item.Value.ToArray(), _plane);
				if (f != null)
				{
					facets.Add(f);
				}
				segs.Add(item.Key);
			}

			return true;
		}

		/// <summary>
		/// For each outline point, in outline order, returns the index that Point3DArray.IndexOf
		/// reports for the same coordinates cast to float.
		/// </summary>
		public int[] DetermineIndicies(Daldaren.Member.PointCollection points)
		{
			List<int> intList = new List<int>();
			Daldaren.Geometry.Point3DArray point3DArray = points.ConvertToPoint3DArray();
			foreach (LormeNix.Volume.Point p in Points)
			{
				int num = point3DArray.IndexOf(new Daldaren.Geometry.Point3D((float)p.X, (float)p.Y, (float)p.Z));
				intList.Add(num);
			}
			return intList.ToArray();
		}

        /// <summary>
        /// Shortest edge, including the closing edge from the last point to the first; e.g. a 3-4-5
        /// triangle gives 3.
        /// </summary>
        public double MinEdgeLength
		{
			get
			{
				var len = double.MaxValue;
				double t;
				for (var i = 0; i < _points.Length - 1; ++i)
				{
					t = _points[i].Distance(_points[i + 1]);
					if (t < len)
					{
						len = t;
					}
				}

				t = Points[0].Distance(_points[Points.Length - 1]);

				if (t < len)
				{
					len = t;
				}

				return len;
			}
		}

		/// <summary>
		/// Longest edge, closing edge included; starting from double.MinValue lets any distance
		/// replace it.
		/// </summary>
		public double MaxEdgeLength
		{
			get
			{
				var len = double.MinValue;
				double t;
				for (var i = 0; i < _points.Length - 1; ++i)
				{
					t = _points[i].Distance(_points[i + 1]);
					if (t > len)
					{
						len = t;
					}
				}

				t = Points[0].Distance(_points[Points.Length - 1]);

				if (t > len)
				{
					len = t;
				}

				return len;
			}
		}

		/// <summary>
		/// Reverses the caller's array in place when the outline's normal points away from
		/// plane.Normal, so stored outlines wind consistently with their plane.
		/// </summary>
		public static Facet Create(Point[] points, Plane plane)
		{
			if (points.Length < 3)
			{
				return null;
			}

			var n = Normal(points);
			if (n == null)
			{
				return null;
			}

			if (Vector.DotProduct(n, plane.Normal) < 0)
			{
				Array.Reverse(points);
			}

			return new Facet(points, plane);
		}

		/// <summary>
		/// The components are the signed areas of the outline projected onto the YZ, ZX and XY
		/// planes, so for a planar outline they are proportional to its normal.
		/// </summary>
		public static Vector Normal(Point[] points)
		{
			if (points.Length < 3)
			{
				return null;
			}

			var p = new double[points.Length, 2];

			for (var i = 0; i < points.Length; ++i)
			{
				p[i, 0] = points[i].Y;
				p[i, 1] = points[i].Z;
			}
			var x = CalculateNormalComponent(p);

			for (var i = 0; i < points.Length; ++i)
			{
				p[i, 0] = points[i].Z;
				p[i, 1] = points[i].X;
			}
			var y = CalculateNormalComponent(p);

			for (var i = 0; i < points.Length; ++i)
			{
				p[i, 0] = points[i].X;
				p[i, 1] = points[i].Y;
			}

			var z = CalculateNormalComponent(p);

			return Vector.Create(x, y, z);
		}

		/// <summary>
		/// Shoelace formula over (u, v) rows, wrapping at both ends, with counterclockwise
		/// positive. Example (0,0), (1,0), (0,1): the sum is 0 - 1 + 0 = -1, so the result is 0.5.
		/// </summary>
		private static double CalculateNormalComponent(double[,] pts)
		{
			var count = pts.GetLength(0);
			if (count < 3)
			{
				return 0;
			}

			var sum = pts[0, 0] * (pts[count - 1, 1] - pts[1, 1]);
			for (var i = 1; i < count - 1; ++i)
			{
				sum += pts[i, 0] * (pts[i - 1, 1] - pts[i + 1, 1]);
			}

			sum += pts[count - 1, 0] * (pts[count - 2, 1] - pts[0, 1]);

			return (-sum / 2);
		}
	}
}
