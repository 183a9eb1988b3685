/*
 * Helpers that work on whole collections of 3D line segments. They copy a collection segment by
 * segment, compute the axis-aligned bounding box of all segment endpoints, collect the distinct
 * intersection points between two collections, flatten a collection into a point list without
 * consecutive repeats, and build a segment chain from an ordered point profile. Each method walks
 * the collection in order and hands per-segment geometry to LineSeg3DUtils and point comparison to
 * Point3DUtils, so what counts as "equal" points comes from Point3DUtils.AreEqual. No state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Provided utility functions for LineSeg3DCollection 
    /// </summary>
    public static class LineSeg3DCollectionUtils
    {
        /// <summary>
        /// Creates a copy of the specified collection 
        /// </summary>
        public static LineSeg3DCollection CreateCopy(LineSeg3DCollection copyLineSeg3DCollection)
        {
            // A null source yields an empty collection rather than null, so callers can always
            // iterate the result.
            if (copyLineSeg3DCollection == null)
                return new LineSeg3DCollection();

            LineSeg3DCollection lineSeg3DCollection = new LineSeg3DCollection(copyLineSeg3DCollection.Count);
            // Each copy is a new LineSeg3D built from the source segment's Start and End, so the
            // result does not hold the source's segment objects.
            foreach (LineSeg3D seg in copyLineSeg3DCollection)
                lineSeg3DCollection.Add(new LineSeg3D(seg.Start, seg.End));

            return lineSeg3DCollection;
        }

        /// <summary>
        /// Returns the extents of the collection 
        /// </summary>
        public static LineSeg3D Extent(LineSeg3DCollection collection)
        {
            // The box is returned as a segment whose Start holds the minimum X, Y and Z and whose
            // End holds the maximum. It stays null for an empty collection, and a null collection
            // throws from the foreach.
            LineSeg3D extent = null;
            foreach (LineSeg3D seg in collection)
            {
                // The first segment seeds the box with its own per-axis min and max, because a
                // segment's Start need not be its lower corner.
                if (extent == null)
                    extent = new LineSeg3D(
                        new Point3D(Math.Min(seg.Start.X, seg.End.X), Math.Min(seg.Start.Y, seg.End.Y), Math.Min(seg.Start.Z, seg.End.Z)),
                        new Point3D(Math.Max(seg.Start.X, seg.End.X), Math.Max(seg.Start.Y, seg.End.Y), Math.Max(seg.Start.Z, seg.End.Z)));
                else
                {
                    Point3D min = extent.Start;
                    Point3D max = extent.End;

                    float minX = Math.Min(seg.Start.X, seg.End.X);
                    float minY = Math.Min(seg.Start.Y, seg.End.Y);
                    float minZ = Math.Min(seg.Start.Z, seg.End.Z);

                    float maxX = Math.Max(seg.Start.X, seg.End.X);
                    float maxY = Math.Max(seg.Start.Y, seg.End.Y);
                    float maxZ = Math.Max(seg.Start.Z, seg.End.Z);

                    // Each axis grows independently. For example, box (0,0,0)-(2,2,2) and a
                    // segment from (3,1,-1) to (1,1,1) give (0,0,-1)-(3,2,2).
                    if (minX < min.X)
                        min.X = minX;

                    if (minY < min.Y)
                        min.Y = minY;

                    if (minZ < min.Z)
                        min.Z = minZ;

                    if (maxX > max.X)
                        max.X = maxX;

                    if (maxY > max.Y)
                        max.Y = maxY;

                    if (maxZ > max.Z)
                        max.Z = maxZ;

                    // Writing min and max back through Set stores the grown corners on the extent
                    // segment, ready for the next iteration.
                    LineSeg3DUtils.Set(extent, min, max);
                }
            }

            return extent;
        }

        /// <summary>
        /// Returns list of intersection points between segments of two collections. Note: If the segments are collinear and overlapping, 
        /// no intersection points will be computed.
        /// </summary>
        public static Point3D[] Intersections(LineSeg3DCollection segs1, LineSeg3DCollection segs2)
        {
            // Only segs2 is checked here. segs1 must also be non-null, because its Count is read
            // below.
            if (segs2 == null)
                throw new ArgumentNullException("segs");

            Polygon3D verts = new Polygon3D();
            // Every pair is tested, so the work grows with the product of the two counts. Each hit
            // also adds a linear scan of the points already collected.
            for (int i = 0; i < segs1.Count; i++)
            {
                for (int j = 0; j < segs2.Count; j++)
                {
                    Point3D pt;
                    // A hit is kept only if no collected point equals it under
                    // Point3DUtils.AreEqual. A point shared by several pairs therefore appears
                    // once, in the order it was first found.
                    if (LineSeg3DUtils.IntersectWith(segs1[i], segs2[j], out pt) &&
                        !verts.Exists(delegate(Point3D pt1) { return Point3DUtils.AreEqual(pt1, pt); }))
                        verts.Add(pt);
                }
            }
            // The array is sized to the distinct count, so with no hits the result is an empty
            // array rather than null.
            Point3D[] intersections = new Point3D[verts.Count];
            if (verts.Count > 0)
                verts.CopyTo(intersections);
            return intersections;
        }

        /// <summary>
        /// Convert a collection into a set of points (shorthand if code is not knowledge of segment nature)
        /// </summary>
        public static Point3D[] AsPointArray(LineSeg3DCollection collection)
        {
            Polygon3D points = new Polygon3D();
            // curPt is compared only once first is true, so its origin value never suppresses the
            // first point.
            Point3D curPt = new Point3D(0.0f, 0.0f, 0.0f);
            bool first = false;
            for (int i = 0; i < collection.Count; i++)
            {
                bool bAdd = true;
                Point3D pointToAdd = collection[i].Start;
                // Each endpoint is compared only with the last point added. Consecutive duplicates
                // are dropped but later repeats stay: (A,B),(B,C) gives A,B,C, while (A,B),(B,A)
                // gives A,B,A.
                if ((first) && (Point3DUtils.AreEqual(curPt, pointToAdd)))
                    bAdd = false;
                if (bAdd)
                {
                    points.Add(pointToAdd);
                    curPt = pointToAdd;
                    first = true;
                }

                bAdd = true;
                pointToAdd = collection[i].End;
                // The End goes through the same test as the Start, so a zero-length segment adds
                // at most one point.
                if ((first) && (Point3DUtils.AreEqual(curPt, pointToAdd)))
                    bAdd = false;
                if (bAdd)
                {
                    points.Add(pointToAdd);
                    curPt = pointToAdd;
                    first = true;
                }
            }
            Point3D[] output = new Point3D[points.Count];
            if (points.Count > 0)
                points.CopyTo(output);
            return output;
        }

        /// <summary>
        /// Create a LineSeg3DCollection from a profile
        /// </summary>
        public static LineSeg3DCollection CreatCollection(Point3D[] profile)
        {
            // A null profile, or one with fewer than two points, yields an empty collection.
            LineSeg3DCollection Segments = new LineSeg3DCollection();
            if (profile != null)
            {
                // Segment i joins points i and i+1, so n points give at most n-1 segments.
                for (int i = 0; i < profile.Length - 1; i++)
                {
                    // Consecutive points that are equal within tolerance are skipped, so no
                    // zero-length segment is added. For example, A, A, B yields the single segment
                    // A-B.
                    if (Point3DUtils.AreNotEqual(profile[i], profile[i + 1]))
                    {
                        LineSeg3D seg = new LineSeg3D(profile[i], profile[i + 1]);
                        Segments.AddSegments(seg);
                    }
                }
            }

            return Segments;
        }
    }
}
