using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
    static class PolygonUtilities
    {
        private enum VertexPairType
        {
            NotEqual,   // The coordinates are not equal
            Touching,   // Two edges intersect at a common vertex
            PinchPoint, // Two edges intersect forming a vertex 
            Crossing    // Two vertices equal where one or more edges don't intersect at common point
        }

        /// <summary>
        /// Wraps the last index back to 0 so polygon edges close the loop; an index outside
        /// 0..count-1 throws rather than wrapping.
        /// </summary>
        public static int GetNextIndex(int index, int count)
        {
            if ((index < 0) || (index >= count))
            {
                throw new ArgumentOutOfRangeException();
            }
            if (index == count - 1)
            {
                return 0;
            }
            else
            {
                return index + 1;
            }
        }

        /// <summary>
        /// Wraps index 0 back to count-1, the closing vertex of the loop; out-of-range input
        /// throws.
        /// </summary>
        public static int GetPreviousIndex(int index, int count)
        {
            if ((index < 0) || (index >= count))
            {
                throw new ArgumentOutOfRangeException();
            }
            if (index == 0)
            {
                return count - 1;
            }
            else
            {
                return index - 1;
            }
        }

        /// <summary>
        /// Tests if the array of points likely to generate a crossing polygon.
        /// This method does not duplicate the logic of a complete computational geometric simple polygon tester.
        /// However, it can identify cases where one would find a crossing polygon.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.</param>
        /// <param name="polygonPlane">In the polygon's plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <returns>True if a pair of vertices 2 or more vertices apart are both within test tolerance of geometric equality
        /// and form a crossing polygon.</returns>
        public static bool IsPolygonComplex(Point3DArray vertices, Plane3D polygonPlane, float tolerance)
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices");
            }
            if (polygonPlane == null)
            {
                throw new ArgumentNullException("polygonPlane");
            }
            if (tolerance < 0)
            {
                throw new ArgumentException("Tolerance is less than zero.");
            }

            // Collinear runs are collapsed and crossing points inserted first, so a crossing that
            // lies mid-edge becomes a shared vertex the pair search can find.
            Point3DArray verticesNew = UpdateCollinearVertices(vertices, tolerance);

            // A null cleanup result, which RemoveCollinearPoints can return, is treated as no
            // crossing rather than as an error.
            if (verticesNew == null)
            {
                return false;
            }

            int index1, index2;
            return FindVertexPair(verticesNew, polygonPlane, tolerance, VertexPairType.Crossing, out index1, out index2);
        }

        /// <summary>
        /// Tests if the array of points likely to generate one or more pinch points.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.</param>
        /// <param name="polygonPlane">In the polygon's plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <returns>True if a pair of vertices 2 or more vertices apart are both within test tolerance of geometric equality
        /// and form a pinch point.</returns>
        public static bool DoesPolygonContainPinchPoint(Point3DArray vertices, Plane3D polygonPlane, float tolerance)
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices");
            }
            if (polygonPlane == null)
            {
                throw new ArgumentNullException("polygonPlane");
            }
            if (tolerance < 0)
            {
                throw new ArgumentException("Tolerance is less than zero.");
            }

            // Same cleanup as the crossing test, so the three tests classify the same vertex list.
            Point3DArray verticesNew = UpdateCollinearVertices(vertices, tolerance);

            if (verticesNew == null)
            {
                return false;
            }

            int index1, index2;
            return FindVertexPair(verticesNew, polygonPlane, tolerance, VertexPairType.PinchPoint, out index1, out index2);
        }

        /// <summary>
        /// Tests if the array of points likely to generate two or more touching edges.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.</param>
        /// <param name="polygonPlane">In the polygon's plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <returns>True if a pair of vertices 2 or more vertices apart are both within test tolerance of geometric equality
        /// and form touching edges.</returns>
        public static bool DoesPolygonContainTouchingEdges(Point3DArray vertices, Plane3D polygonPlane, float tolerance)
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices");
            }
            if (polygonPlane == null)
            {
                throw new ArgumentNullException("polygonPlane");
            }
            if (tolerance < 0)
            {
                throw new ArgumentException("Tolerance is less than zero.");
            }

            // Same cleanup as the crossing test, so the three tests classify the same vertex list.
            Point3DArray verticesNew = UpdateCollinearVertices(vertices, tolerance);

            if (verticesNew == null)
            {
                return false;
            }

            int index1, index2;
            return FindVertexPair(verticesNew, polygonPlane, tolerance, VertexPairType.Touching, out index1, out index2);
        }

        /// <summary>
        /// Returns all polygons when a pinch point is detected.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.</param>
        /// <param name="polygonPlane">In the polygon's plane.</param>
        /// <param name="equalityTolerance">Test tolerance.</param>
        /// <returns>The list of sub-polygons created by the pinch-point break.</returns>
        public static IList<Point3DArray> BreakAtPinchPoints(Point3DArray vertices, Plane3D polygonPlane, float equalityTolerance)
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices");
            }
            if (polygonPlane == null)
            {
                throw new ArgumentNullException("polygonPlane");
            }
            if (equalityTolerance < 0)
            {
                throw new ArgumentException("Tolerance is less than zero.");
            }

            // Unlike the Is/Does tests, the break path also returns an empty list when cleanup
            // yields null.
            return BreakPolygon(vertices, polygonPlane, equalityTolerance, VertexPairType.PinchPoint);
        }

        /// <summary>
        /// Returns all polygons when a crossing polygon is detected.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.</param>
        /// <param name="polygonPlane">In the polygon's plane.</param>
        /// <param name="equalityTolerance">Test tolerance.</param>
        /// <returns>The list of sub-polygons created by the pinch-point break.</returns>
        public static IList<Point3DArray> BreakComplexPolygon(Point3DArray vertices, Plane3D polygonPlane, float equalityTolerance)
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices");
            }
            if (polygonPlane == null)
            {
                throw new ArgumentNullException("polygonPlane");
            }
            if (equalityTolerance < 0)
            {
                throw new ArgumentException("Tolerance is less than zero.");
            }

            return BreakPolygon(vertices, polygonPlane, equalityTolerance, VertexPairType.Crossing);
        }

        /// <summary>
        /// Removes vertices that cause two sides of the polygon to be in the same direction or be collinear.
        /// This is different than removing a collinear vertex (which is not done by this method). Instead
        /// the middle vertex can be removed (if X is relocated) or the vertex can be stretched in the direction
        /// pointing toward the other vertex.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.
        /// These points are in CW or CCW order and coplanar.
        /// </param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <returns>A new array with only collinear vertices removed.</returns>
        static private Point3DArray UpdateCollinearVertices(Point3DArray vertices, float tolerance)
        {
            // Works on a copy so the caller's array is never changed by the insertions below.
            Point3DArray verticesNew = new Point3DArray(vertices);

            // remove all but one collinear point
            verticesNew = verticesNew.RemoveCollinearPoints(tolerance, 0f);

            if (verticesNew == null)
            {
                return null;
            }

            // Find intersecting points along any co-linear segments with non-contiguous vertices and insert vertices there
            InsertCollinearPointsAtIntersections(verticesNew, tolerance);
            
            return verticesNew;
        }

        /// <summary>
        /// Inserts a vertex wherever an edge of the polygon is intersected by a non-adjacent edge
        /// away from the edge's end points.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the polygon.
        /// These points are in CW or CCW order and coplanar.
        /// </param>
        /// <param name="tolerance">Test tolerance.</param>
        static private void InsertCollinearPointsAtIntersections(Point3DArray vertices, float tolerance)
        {
            // With three or fewer vertices every pair of edges is adjacent, so there is nothing to
            // intersect.
            if (vertices.Count <= 3)
            {
                return;
            }

            float tolSq = tolerance * tolerance;
            Point3D intersection;

            for (int i = 0; i < vertices.Count; i++)
            {
                int i1 = GetNextIndex(i, vertices.Count);
                LineSeg3D lineSeg1 = new LineSeg3D(vertices[i], vertices[i1]);

                // Skips edge i itself and its two neighbours, which always meet edge i at a shared
                // end point; e.g. with 6 vertices and i = 0, j runs 2, 3, 4.
                for (int j = GetNextIndex(GetNextIndex(i, vertices.Count), vertices.Count); j != GetPreviousIndex(i, vertices.Count); j = GetNextIndex(j, vertices.Count))
                {
                    int j1 = GetNextIndex(j, vertices.Count);

                    LineSeg3D lineSeg2 = new LineSeg3D(vertices[j], vertices[j1]);
                    if (lineSeg1.Intersect(lineSeg2, out intersection))
                    {
                        // An intersection within tolerance of either end of edge i is already a
                        // vertex, so inserting it would only add a near-duplicate.
                        if (intersection.SqDistance(lineSeg1.StartPoint) > tolSq &&
                            intersection.SqDistance(lineSeg1.EndPoint) > tolSq)
                        {
                            // Inserting at i1 splits edge i at the intersection; the count grows,
                            // so the loop bound is re-read each pass.
                            vertices.Insert(i1, intersection); 
                            // Decrementing i and breaking makes the outer loop retest the
                            // shortened edge i, which may still cross further edges.
                            i--;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places a pair of vertices into one of the four categories.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the roof field.
        /// These points are in CW or CCW order and coplanar.
        /// </param>
        /// <param name="polygonPlane">The field plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <param name="index1"> Index of the first vertex.</param>
        /// <param name="index2"> Index of the second vertex.</param>
        /// <returns>The classify verticies.</returns>
        static private VertexPairType ClassifyVertices(Point3DArray vertices, Plane3D polygonPlane, float tolerance, int index1, int index2)
        {
            // Check that the two vertices are within tolerance in distance.
            float sqTol = tolerance * tolerance;
            // Only vertices that coincide within tolerance form a pair; anything farther apart is
            // NotEqual regardless of the edges.
            if (vertices[index1].SqDistance(vertices[index2]) > sqTol)
            {
                return VertexPairType.NotEqual;
            }
            // Each vertex gets two outgoing vectors, towards its previous and next neighbour, so
            // the four edges meeting at the shared point can be compared.
            Vector3D v1a = new Vector3D(vertices[index1], vertices[GetPreviousIndex(index1, vertices.Count)]);
            Vector3D v1b = new Vector3D(vertices[index1], vertices[GetNextIndex(index1, vertices.Count)]);
            Vector3D v2a = new Vector3D(vertices[index2], vertices[GetPreviousIndex(index2, vertices.Count)]);
            Vector3D v2b = new Vector3D(vertices[index2], vertices[GetNextIndex(index2, vertices.Count)]);

            // If any edge of one vertex runs along an edge of the other, the outline overlaps
            // itself and is classed Crossing without the angle test.
            if (v1a.IsSameDirectionAs(v2a) || v1a.IsSameDirectionAs(v2b) || v1b.IsSameDirectionAs(v2a) || v1b.IsSameDirectionAs(v2b))
            {
                return VertexPairType.Crossing;
            }

            float angle1 = v1a.Angle(v1b);
            float angle1a = v1a.Angle(v2a);
            float angle1b = v1a.Angle(v2b);
            // The normal lies in the polygon plane, perpendicular to v1a; the sign of a projection
            // onto it tells which side of v1a a vector is on.
            Vector3D normal = v1a.CrossProduct((Vector3D)polygonPlane);

            // Angle returns the unsigned angle, at most pi; a vector on the negative side is
            // mapped to 2*pi minus that angle, so all three angles run one way round from v1a over
            // 0..2*pi.
            if (v1b.Projection(normal) < 0)
            {
                angle1 = 6.2831855f - angle1;
            }

            if (v2a.Projection(normal) < 0)
            {
                angle1a = 6.2831855f - angle1a;
            }

            if (v2b.Projection(normal) < 0)
            {
                angle1b = 6.2831855f - angle1b;
            }

            // determine if the vertices are a pinch or touch construction
            bool a = angle1a < angle1; // at most equal to
            bool b = angle1b < angle1; // at most equal to
            if (a && b)
            {
                return VertexPairType.PinchPoint;
            }
            else if (!a && !b)
            {
                return VertexPairType.Touching;
            }
            else
            {
                return VertexPairType.Crossing;
            }
        }

        /// <summary>
        /// Traverses an array of vertices two vertices apart, comparing to a given vertex pair type.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the roof field.
        /// These points are in CW or CCW order and coplanar.
        /// </param>
        /// <param name="polygonPlane">Field plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <param name="type">VertexPairType</param>
        /// <param name="index1">Index of first occurance found.</param>
        /// <param name="index2"> Index of second occurance found.</param>
        /// <returns>The find vertex pair.</returns>
        static private bool FindVertexPair(Point3DArray vertices, Plane3D polygonPlane, 
            float tolerance, VertexPairType type, out int index1, out int index2)
        {
            int count = vertices.Count;
            // Pairs start two apart so adjacent vertices, which share an edge, are never compared.
            for (index1 = 0; index1 < count - 2; index1++)
            {
                // When index1 is 0, index2 stops before count-1, because the last vertex is
                // adjacent to vertex 0 around the loop.
                for (index2 = index1 + 2; index2 < count && (index1 > 0 || index2 < count - 1); index2++)
                {
                    if (ClassifyVertices(vertices, polygonPlane, tolerance, index1, index2) == type)
                    {
                        return true;
                    }
                }
            }
            // int.MinValue marks "no pair found"; callers must check the return value before using
            // the indices.
            index1 = int.MinValue;
            index2 = int.MinValue;
            return false;
        }

        /// <summary>
        /// Breaks the polygon.
        /// </summary>
        /// <param name="vertices">Three dimensional points specifying the outer perimeter of the roof field.
        /// These points are in CW or CCW order and coplanar.
        /// </param>
        /// <param name="polygonPlane">Roof field plane.</param>
        /// <param name="tolerance">Test tolerance.</param>
        /// <param name="type">VertexPairType</param>
        /// <returns>The list of sub-polygons created by the pinch-point break.</returns>
        static private IList<Point3DArray> BreakPolygon(Point3DArray vertices, Plane3D polygonPlane, float tolerance, VertexPairType type)
        {
            // Common starting vertex will come later.
            // The algorithm for finding abberative vertices always steps up by atleast two vertices.
            // Therefore there will always be atleast 2 remaining vertices that this method can handle without having to
            // look for non-existant crossing vertices.
            // This is generally a better approach instead of trying to determine the stopping case for
            // those certain slivered vertices that cross:

            List<Point3DArray> multipleVertices = new List<Point3DArray>();
            // Each recursive call cleans its own piece again, since splitting can leave new
            // collinear runs or crossings.
            Point3DArray cleanedVertices = UpdateCollinearVertices(vertices, tolerance);

            if (cleanedVertices == null)
            {
                return multipleVertices;
            }

            int index1, index2;
            // Recursion ends when a piece has no pair of the requested type; that piece is
            // returned whole.
            if (!FindVertexPair(cleanedVertices, polygonPlane, tolerance, type, out index1, out index2))
            {
                // The vertices are simple or a pair of vertices could not be found. Return the entire list.
                multipleVertices.Add(cleanedVertices);
                return multipleVertices;
            }

            // If 8 vertices have a Pinch Point at vertices 2 and 5 (identical coordinates):
            //    vertices1 = { 0, 1, 2, 6, 7 }
            //    vertices2 = { 2, 3, 4 }
            var vertices1 = new Point3D[cleanedVertices.Count - index2 + index1];
            // Piece 2 is index1..index2-1, 5 - 2 = 3 points; index2 is left out because it
            // duplicates index1's position.
            var vertices2 = new Point3D[index2 - index1];

            // Two created sub-vertices will share a common vertex.
            Point3D[] cleanedVerticesArray = cleanedVertices.CopyToArray();
            // Copies index1 + 1 points so the shared vertex at index1 ends piece 1's first run.
            System.Array.Copy(cleanedVerticesArray, 0, vertices1, 0, index1 + 1);

            // The second from last point needs to be copied over to get next vertex.
            // With pinch at senario where point 5 and 12 where identical index 2 would be 5 and the last vertex index would be 12
            // where you start at 5, take vertices 5, 6, 7, 8, and 9 so that you stop at 10. Then index2 + 1 would be
            // 6 and the difference between it being last index(12) - the stop(10) so that you capture vertices 6-10
            // Can't just always capture index 6-end because you can miss vertexes that were before v1
            // Since would wrap around. Index2 + 1 would capture the very end index.
            if (index2 < cleanedVerticesArray.Length - 1)
            {
                System.Array.Copy(cleanedVerticesArray, index2 + 1, vertices1, index1 + 1, cleanedVerticesArray.Length - index2 - 1);
            }

            System.Array.Copy(cleanedVerticesArray, index1, vertices2, 0, index2 - index1);

            Point3DArray newVertices1 = new Point3DArray(vertices1);
            Point3DArray newVertices2 = new Point3DArray(vertices2);

            // Both pieces are split again until neither holds a pair, so one outline can yield
            // many parts.
            multipleVertices.AddRange(BreakPolygon(newVertices1, polygonPlane, tolerance, type));
            multipleVertices.AddRange(BreakPolygon(newVertices2, polygonPlane, tolerance, type));

            return multipleVertices;
        }
    }
}
