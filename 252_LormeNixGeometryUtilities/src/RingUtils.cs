using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Helper methods for rings.
	/// </summary>
	public static class RingUtils
	{
		/// <summary>
		/// Returns an array of points of the ring.  All points are on the XY plane.
		/// The first point is repeated at the end to close the ring.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static Point3D[] Points(Ring ring)
		{
			// Returns null for an empty ring; otherwise the array holds one more entry than there
			// are vertices.
			if (ring.Vertices.Count == 0)
			{
				return null;
			}
			Point3D[] points = new Point3D[ring.Vertices.Count + 1];
			for (int i = 0; i < ring.Vertices.Count; i++)
			{
				points[i] = ring.Vertices[i];
			}
			points[ring.Vertices.Count] = ring.Vertices[0];

			return points;
		}

		/// <summary>
		/// Returns an array of points of the ring.  All points are on the XY plane.
		/// Omits winding points.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static Polygon2D Points2D(Ring ring)
		{
			Polygon2D points = new Polygon2D();
			foreach (Point3D point in ring.Vertices)
			{
				points.Add(new Point2D(point));
			}
			return points;
		}

		/// <summary>
		/// Returns a line segment that linearly contains the entire ring.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static LineSeg3D Extent(Ring ring)
		{
			return Polygon3DUtils.Extent(ring.Vertices);
		}

		/// <summary>
		/// Adds a list of points to the current state of the polygon having the specified points added to the boundary.
		/// The entries must be of type Point2D.
		/// NOTE: Redundant points are ignored.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="points"></param>
		public static void AddPoints2D(Ring ring, System.Collections.IEnumerable points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			try
			{
				// The cast happens in the foreach, so a wrong entry type raises
				// InvalidCastException after earlier points were already added.
				foreach (Point2D point in points)
				{
					Point3D coord = new Point3D(point);
					if (ring.Vertices.Count > 0)
					{
						Point3D lastPoint = ring.Vertices[ring.Vertices.Count - 1];
						if (Point3DUtils.AreNotEqual(coord, lastPoint))
						{
							ring.Vertices.Add(coord);
						}
					}
					else
					{
						ring.Vertices.Add(coord);
					}
				}
			}
			catch (InvalidCastException)
			{
				throw new InvalidCastException(Resource.EntriesNotPoint3D);
			}
			// The closing point is dropped so a ring never stores its first vertex twice.
			if (ring.Vertices.Count > 1)
			{
				if (Point3DUtils.AreEqual(ring.Vertices[0], ring.Vertices[ring.Vertices.Count - 1]))
				{
					ring.Vertices.RemoveAt(ring.Vertices.Count - 1);  // Remove last entry as the first point is a duplicate
				}
			}
		}

		/// <summary>
		/// Adds a list of points to the current state of the polygon having the specified points added to the boundary.
		/// The entries in the list must be of type Point2D or Point3D.
		/// NOTE: Redundant points are ignored.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="points"></param>
		public static void AddPoints(Ring ring, System.Collections.IEnumerable points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			IEnumerator enumerator = points.GetEnumerator();
			if (enumerator.MoveNext())
			{
				// Only the first entry picks the path; in a mixed list, entries of the other type
				// fail the cast.
				if (enumerator.Current is Point2D)
				{
					RingUtils.AddPoints2D(ring, points);
				}
				else
				{
					RingUtils.AddPoints3D(ring, points);
				}
			}
		}

		/// <summary>
		/// Add the specified ArrayList of Point2Ds or Point3D's to the collection.
		/// Duplicate or redundant points are removed when added.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="points">The Point2D's represent the line segments.</param>
		public static void AddSegmentsFrom(Ring ring, ArrayList points)
		{
			RingUtils.AddPoints(ring, points);
		}

		/// <summary>
		/// Add the specified vertices to the collection.
		/// Duplicate or redundant points are removed when added.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="points">The vertices represent the points of the polygons.</param>
		public static void AddVertices(Ring ring, params Point3D[] points)
		{
			RingUtils.AddPoints(ring, points);
		}

		/// <summary>
		/// Removes duplicate and colinear points from the ring.
		/// </summary>
		/// <param name="ring"></param>
		public static void RemoveRedundantPoints(Ring ring)
		{
			// Duplicates are removed first, because a zero-length edge would otherwise keep its
			// point during the collinear pass.
			Polygon3DUtils.RemoveAdjacentDuplicatePoints(ring.Vertices);
			Polygon3DUtils.RemoveAdjacentColinearPoints(ring.Vertices);
		}

		/// <summary>
		/// Returns a "true" or "false" value telling whether the ring is self intersecting.
		/// The ring should be in the XY plane or the results are undefined.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static bool IsSelfIntersecting(Ring ring)
		{
			if(ExternalGeometry.Algorithms == null)
			{
				throw new InvalidOperationException("No external geometry algorthims provided");
			}
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException("Ring must be in the XY plane");
			}
			return ExternalGeometry.Algorithms.IsSelfIntersecting(ring);
		}

		/// <summary>
		/// Returns a "true" or "false" value indicating whether the current and other rings are the same.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="otherRing"></param>
		/// <returns></returns>
		public static bool AreSameRing(Ring ring, Ring otherRing)
		{
			if (otherRing == null)
			{
				return false;
			}
			if (ring.IsVoid != otherRing.IsVoid)
			{
				return false;
			}
			if (ring.Vertices.Count != otherRing.Vertices.Count)
			{
				return false;
			}
			for (int i = 0; i < ring.Vertices.Count; i++)
			{
				if (Point3DUtils.AreNotEqual(ring.Vertices[i], otherRing.Vertices[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a "true" or "false" value telling whether the ring is in the XY plane.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static bool IsRingInXYPlane(Ring ring)
		{
			// Only checks that all Z values match each other, not that they are zero; a ring with
			// one or no vertices passes.
			for (int i = 0; i < ring.Vertices.Count - 1; i++)
			{
				if (Tolerance.Compare(ring.Vertices[i].Z, ring.Vertices[i + 1].Z) != 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a "true" or "false" value indicating whether the points are in a consistent orientation with the ring.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static bool IsRingConsistentlyOriented(Ring ring)
		{
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.OrientRingNotInPlane);
			}
			if (ring.SegmentCount() < 3)
			{
				// Nothing to orient
				return true;
			}
			// Solid rings must wind counter-clockwise (positive area) and voids clockwise.
			return (RingUtils.Area(ring) < 0) == ring.IsVoid;
		}

		/// <summary>
		/// Returns the area of the ring.  Area = 0.5 * (X1 * Y2 - X2 * Y1).
		/// The returned value is positive for a counter-clockwise ring, negative for clockwise.
		/// </summary>
		/// <param name="ring"></param>
		/// <returns></returns>
		public static double Area(Ring ring)
		{
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.RingNotInPlane);
			}
			double area = 0;
			// Shoelace formula over every segment. The square (0,0),(1,0),(1,1),(0,1) gives 0.5
			// times (0+1+1+0), which is 1.
			for (int i = 0; i < ring.SegmentCount(); i++)
			{
				LineSeg3D segment = ring.Segment(i);
				area += 0.5 * (segment.Start.X * segment.End.Y -
						segment.End.X * segment.Start.Y);
			}
			return area;
		}

		/// <summary>
		/// Moves the vertices of the ring to a consistent orientation with the orientation of the void property.
		/// </summary>
		/// <param name="ring"></param>
		public static void ConsistentlyOrientRing(Ring ring)
		{
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.OrientRingNotInPlane);
			}
			// Nothing to orient
			if (ring.SegmentCount() < 3)
			{
				return;
			}
			if (!RingUtils.IsRingConsistentlyOriented(ring))
			{
				// wind the vertices in the opposite direction
				Polygon3D newVertices = new Polygon3D();
				// Reverses the order while keeping the vertex at index 1 first: for vertices
				// 0,1,2,3 the new order is 1,0,3,2.
				int i = 2;
				for (int j = 0; j < ring.Vertices.Count; j++)
				{
					newVertices.Add(ring.Vertices[i = (--i)]);
					if (i == 0)
					{
						i = ring.Vertices.Count;
					}
				}
				ring.Vertices = newVertices;
			}
		}

		/// <summary>
		/// Returns an ArrayList of Point3D objects representing the points where the line intersects with the ring.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="line"></param>
		/// <returns></returns>
		public static ArrayList IntersectWith(Ring ring, LinearEntity3D line)
		{
			if (line == null)
			{
				throw new ArgumentNullException("line");
			}
			if (Vector3DUtils.IsZeroLength(line.Direction()))
			{
				throw new ArgumentException(Resource.WidthWithUndefinedLine, "line");
			}

			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.PointOnRingNotInPlane);
			}

			ArrayList intersections = new ArrayList();
			for (int i = 0; i < ring.SegmentCount(); i++)
			{
				Point3D point;
				if (LinearEntity3DUtils.IntersectWith(line, ring.Segment(i), out point))
				{
					// Contains uses Equals, so points shared by two segments, such as a vertex,
					// are usually listed only once.
					if (!intersections.Contains(point))
					{
						intersections.Add(point);
					}
				}
			}
			if (intersections.Count == 0)
			{
				return null;
			}
			return intersections;
		}

		/// <summary>
		/// Returns the index of the first segment containing the point, or -1 when none does.
		/// </summary>
		public static int SegmentForPoint(Ring ring, Point3D point)
		{
			for (int i = 0; i < ring.SegmentCount(); i++)
			{
				if (LineSeg3DUtils.IsOn(ring.Segment(i), point))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns a "true" or "false" value telling whether the point is within the ring.
		/// The ring and point should be in the XY plane or the results are undefined.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool IsPointInRing(Ring ring, Point3D point)
		{
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.PointInRingNotInPlane);
			}
			// Points on the boundary count as outside; callers test the boundary separately with
			// IsPointOnRing.
			if (RingUtils.IsPointOnRing(ring, point))
			{
				return false;
			}
			Line3D line = new Line3D(point, Vector3DUtils.XAxis);
			ArrayList intersections = RingUtils.IntersectWith(ring, line);
			if (intersections == null)
			{
				return false;
			}
			int intersectionCount = 0;
			for (int i = 0; i < ring.SegmentCount(); i++)
			{
				// Counts only the crossings to the right, since the line through the point runs
				// both ways along X; an odd count means inside. A segment counts only when its
				// ends lie on opposite sides of the line, so a vertex the line merely touches
				// adds no crossing.
				LineSeg3D segment = ring.Segment(i);
				if ((segment.Start.Y > point.Y) != (segment.End.Y > point.Y))
				{
					double crossX = segment.Start.X + (point.Y - segment.Start.Y) *
						(segment.End.X - segment.Start.X) / (segment.End.Y - segment.Start.Y);
					if (crossX > point.X)
					{
						intersectionCount++;
					}
				}
			}
			return intersectionCount % 2 == 1;
		}

		/// <summary>
		/// Returns a "true" or "false" value telling whether the point is on the ring.
		/// The ring and point should be in the XY plane or the results are undefined.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool IsPointOnRing(Ring ring, Point3D point)
		{
			if (!RingUtils.IsRingInXYPlane(ring))
			{
				throw new InvalidOperationException(Resource.PointOnRingNotInPlane);
			}
			for (int i = 0; i < ring.SegmentCount(); i++)
			{
				if (LineSeg3DUtils.IsOn(ring.Segment(i), point))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Adds a list of points to the current state of the polygon having the specified points added to the boundary.
		/// The entries must be of type Point3D.
		/// NOTE: Redundant points are ignored.
		/// </summary>
		/// <param name="ring"></param>
		/// <param name="points"></param>
		public static void AddPoints3D(Ring ring, System.Collections.IEnumerable points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			try
			{
				foreach (Point3D coord in points)
				{
					if (ring.Vertices.Count > 0)
					{
						Point3D lastPoint = ring.Vertices[ring.Vertices.Count - 1];
						if (Point3DUtils.AreNotEqual(coord, lastPoint))
							ring.Vertices.Add(coord);
					}
					else
					{
						ring.Vertices.Add(coord);
					}
				}
			}
			catch (InvalidCastException)
			{
				throw new InvalidCastException(Resource.EntriesNotPoint3D);
			}
			if (ring.Vertices.Count > 1)
			{
				if (Point3DUtils.AreEqual(ring.Vertices[0], ring.Vertices[ring.Vertices.Count - 1]))
				{
					ring.Vertices.RemoveAt(ring.Vertices.Count - 1);  // Remove last entry as the first point is a duplicate
				}
			}
		}


	}
}
