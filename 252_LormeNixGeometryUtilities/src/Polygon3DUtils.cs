/*
 * Copies, bounds, cleans and splits lists of 3D points treated as closed polygons, where the last
 * point joins back to the first. Normal and PlaneTransform build a local frame from the winding.
 * The two Remove methods rewrite the caller's polygon in place: each builds its result in a
 * separate list, then clears the input and refills it. GetSegments feeds HasSharedSegment, which
 * compares every edge of one polygon against every edge of the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Helper methods for polygons of 3D points.
	/// </summary>
	public static class Polygon3DUtils
	{
		/// <summary>
		/// A null source yields an empty polygon rather than null. Each point is rebuilt with new
		/// Point3D, so the result holds its own point objects.
		/// </summary>
		public static Polygon3D CreateCopy(Polygon3D copyPoint3DCollection)
		{
			if (copyPoint3DCollection == null)
			{
				return new Polygon3D();
			}
			else
			{
				Polygon3D copyCollection = new Polygon3D(copyPoint3DCollection.Count);
				foreach (Point3D point3D in copyPoint3DCollection)
			        {
					copyCollection.Add(new Point3D(point3D));
			        }

				return copyCollection;
			}
		}

		/// <summary>
		/// Returns a line segment that linearly contains the entire collection.
		/// </summary>
		/// <param name="collection"></param>
		/// <returns></returns>
		public static LineSeg3D Extent(Polygon3D collection)
		{
			// Stays null when the polygon is empty, so callers must handle a null extent.
			LineSeg3D extent = null;
			foreach (Point3D point in collection)
			{
				if (extent == null)
				{
					extent = new LineSeg3D(point, point);
				}
				else
				{
					Point3D start = extent.Start;
					Point3D end = extent.End;
					if (point.X < start.X)
					{
						start.X = point.X;
					}

					if (point.Y < start.Y)
					{
						start.Y = point.Y;
					}

					if (point.Z < start.Z)
					{
						start.Z = point.Z;
					}

					if (point.X > end.X)
					{
						end.X = point.X;
					}

					if (point.Y > end.Y)
					{
						end.Y = point.Y;
					}

					if (point.Z > end.Z)
					{
						end.Z = point.Z;
					}

					LineSeg3DUtils.Set(extent, start, end);
				}
			}

			return extent;
		}

		public static TransformationMatrix PlaneTransform(Polygon3D ptCollection)
		{
			// Three points are the minimum that define a plane.
			if (ptCollection.Count < 3)
			{
				return null;
			}

			// Normalize the length of the normal vector in the transformation
			Point3D ptOrigin = ptCollection[0];
			// The first edge sets the frame's X axis; Y is normal × X, so the three axes come out
			// right-handed.
			Vector3D xAxis = Vector3DUtils.Normal(ptCollection[1] - ptCollection[0]);
			Vector3D nrm = Polygon3DUtils.Normal(ptCollection);
			Vector3D yAxis = Vector3DUtils.CrossProduct(nrm, xAxis);
			return new TransformationMatrix(ptOrigin, xAxis, yAxis, nrm);
		}
		/// <summary>
		/// Newell's method: each edge adds to all three components. For the square
		/// (0,0,0),(1,0,0),(1,1,0),(0,1,0), only edge 2 adds to Z, with (1-0)*(1+1)=2, giving +Z
		/// for counter-clockwise winding.
		/// </summary>
		public static Vector3D Normal(Polygon3D ptCollection)
		{
			Vector3D nrm = new Vector3D();
			for (int i = 0; i < ptCollection.Count; i++)
			{
				Point3D curPoint = ptCollection[i];
				Point3D nextPoint = ptCollection[(i + 1) % ptCollection.Count];

				nrm.X += (curPoint.Y - nextPoint.Y) * (curPoint.Z + nextPoint.Z);
				nrm.Y += (curPoint.Z - nextPoint.Z) * (curPoint.X + nextPoint.X);
				nrm.Z += (curPoint.X - nextPoint.X) * (curPoint.Y + nextPoint.Y);
			}
			return Vector3DUtils.Normal(nrm);
		}
		public static void RemoveAdjacentColinearPoints(Polygon3D ptCollection)
		{
			Polygon3D resultPtCollection = new Polygon3D();
			// Polygons under three points are left unchanged.
			if (ptCollection.Count < 3)
			{
				return;
			}
			for (int i = 0; i < ptCollection.Count; i++)
			{
				int prevI = i - 1;
				if (prevI < 0)
				{
					prevI = ptCollection.Count - 1;
				}
				int curI = i;
				int nextI = i + 1;
				if (nextI == ptCollection.Count)
				{
					nextI = 0;
				}
				Point3D prevPoint = ptCollection[prevI];
				Point3D curPoint = ptCollection[curI];
				Point3D nextPoint = ptCollection[nextI];
				Vector3D prevVector = curPoint - prevPoint;
				Vector3D nextVector = nextPoint - curPoint;

				// A point that coincides with a neighbour is kept, because a zero-length direction
				// can't be measured.
				if (Point3DUtils.AreEqual(prevPoint, curPoint) || Point3DUtils.AreEqual(curPoint, nextPoint))
				{
					resultPtCollection.Add(curPoint);
					continue;
				}

				Vector3DUtils.Normalize(ref prevVector);
				Vector3DUtils.Normalize(ref nextVector);
				// Keeps the point only if the path turns by more than 0.1 degree, i.e. the dot of
				// the unit directions is below cos 0.1°.
				if (Vector3DUtils.DotProduct(prevVector, nextVector) < Math.Cos(Tolerance.DegreesToRadians(0.1f)))
				{
					resultPtCollection.Add(curPoint);
				}
			}
			ptCollection.Clear();
			ptCollection.AddRange(resultPtCollection);
		}
		public static void RemoveAdjacentDuplicatePoints(Polygon3D collection)
		{
			Polygon3D resultCollection = new Polygon3D();

			for (int i = 0; i < collection.Count; i++)
			{
				Point3D point = collection[i];
				// Walks past runs of equal points, wrapping with modulo. [A,A,B] gives [A,B].
				// [A,B,A] also gives [A,B], because the trailing A matches the first point and
				// pushes i to Count. [A,A] gives [A], because the empty-result rule keeps one
				// point.
				for (int j = i + 1; j <= collection.Count; j++)
				{
					int ptr = j % collection.Count;
					Point3D nextPoint = collection[ptr];
					if (!Point3DUtils.AreEqual(point, nextPoint))
						break;
					else
						i++;
				}

				if (i < collection.Count || resultCollection.Count == 0)
					resultCollection.Add(point);
			}

			collection.Clear();
			collection.AddRange(resultCollection);
		}

		public static bool HasSharedSegment(Polygon3D collection, Polygon3D other)
		{
			bool hasSharedSegment = false;

			LineSeg3DCollection segments = Polygon3DUtils.GetSegments(collection);
			LineSeg3DCollection otherSegments = Polygon3DUtils.GetSegments(other);

			foreach (LineSeg3D segment in segments)
			{
				foreach (LineSeg3D otherSegment in otherSegments)
				{
					if (LineSeg3DUtils.IsEqual(segment, otherSegment))
					{
						hasSharedSegment = true;
						break;
					}
				}
			}

			return hasSharedSegment;
		}

		public static LineSeg3DCollection GetSegments(Polygon3D collection)
		{
			LineSeg3DCollection segments = new LineSeg3DCollection();

			for (int i = 0; i < collection.Count - 1; i++)
			{
				segments.Add(new LineSeg3D(collection[i], collection[i + 1]));
			}

			// The closing edge is added only when the ends are more than 1 mm apart, so an
			// explicitly closed polygon gets no zero-length segment.
			if (Point3DUtils.DistanceTo(collection[0], collection[collection.Count - 1]) > Tolerance.ConvertFromMilliMetres(1))
				segments.Add(new LineSeg3D(collection[collection.Count - 1], collection[0]));

			return segments;
		}
	}
}
