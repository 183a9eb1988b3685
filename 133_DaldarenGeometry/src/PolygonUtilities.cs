/*
 * Answers whether a ring of vertices lying in a plane crosses itself, pinches or has edges that
 * touch, and splits the ring at such points. Each public entry first prepares the ring: collinear
 * vertices are removed, and a vertex is inserted wherever two non-adjacent edges cross, so
 * crossings become pairs of coincident vertices. FindVertexPair then scans the non-adjacent vertex
 * pairs, and ClassifyVertices labels each coincident pair by how the four edges meeting there are
 * arranged. BreakPolygon cuts the ring at the first pair of the wanted kind and then works on both
 * halves recursively.
 */
using System;
using System.Collections.Generic;

namespace Daldaren.Geometry
{
   internal static class PolygonUtilities
   {
      /// <summary>
      /// NotEqual means the two vertices lie farther apart than the tolerance.
      /// </summary>
      private enum VertexPairType
      {
         NotEqual = 0,
         Touching = 1,
         PinchPoint = 2,
         Crossing = 3
      }

      /// <summary>
      /// Wraps from the last index to the first, so for count 5, index 4 gives 0. An index outside
      /// 0..count-1 throws.
      /// </summary>
      public static Int32 GetNextIndex (Int32 index, Int32 count)
      {
         if (index < 0 || index >= count)
            throw new ArgumentOutOfRangeException ();

         if (index == count - 1)
            return 0;

         return index + 1;
      }

      /// <summary>
      /// For count 5, index 0 gives 4. Out-of-range indexes throw, as in GetNextIndex.
      /// </summary>
      public static Int32 GetPreviousIndex (Int32 index, Int32 count)
      {
         if (index < 0 || index >= count)
            throw new ArgumentOutOfRangeException ();

         if (index == 0)
            return count - 1;

         return index - 1;
      }

      /// <summary>
      /// A ring that collinear removal reduces to null counts as not complex. Otherwise the test is
      /// whether any coincident non-adjacent pair is classed Crossing.
      /// </summary>
      public static Boolean IsPolygonComplex (Point3DArray vertices, Plane3D polygonPlane, Single tolerance)
      {
         if (vertices == null)
            throw new ArgumentNullException ("vertices");

         if (polygonPlane == null)
            throw new ArgumentNullException ("polygonPlane");

         if (tolerance < 0.0f)
            throw new ArgumentException ("Tolerance is less than zero.");

         Point3DArray polyVerts = UpdateCollinearVertices (vertices, tolerance);

         if (polyVerts == null)
            return false;

         Int32 index1, index2;

         return FindVertexPair (polyVerts, polygonPlane, tolerance, VertexPairType.Crossing, out index1, out index2);
      }

      /// <summary>
      /// Same preparation and null rule as IsPolygonComplex, but the search is for a PinchPoint
      /// pair.
      /// </summary>
      public static Boolean DoesPolygonContainPinchPoint (Point3DArray vertices, Plane3D polygonPlane, Single tolerance)
      {
         if (vertices == null)
            throw new ArgumentNullException ("vertices");

         if (polygonPlane == null)
            throw new ArgumentNullException ("polygonPlane");

         if (tolerance < 0.0f)
            throw new ArgumentException ("Tolerance is less than zero.");

         Point3DArray polyVerts = UpdateCollinearVertices (vertices, tolerance);

         if (polyVerts == null)
            return false;

         Int32 index1, index2;

         return FindVertexPair (polyVerts, polygonPlane, tolerance, VertexPairType.PinchPoint, out index1, out index2);
      }

      /// <summary>
      /// Same preparation and null rule, but the search is for a Touching pair.
      /// </summary>
      public static Boolean DoesPolygonContainTouchingEdges (Point3DArray vertices, Plane3D polygonPlane, Single tolerance)
      {
         if (vertices == null)
            throw new ArgumentNullException ("vertices");

         if (polygonPlane == null)
            throw new ArgumentNullException ("polygonPlane");

         if (tolerance < 0.0f)
            throw new ArgumentException ("Tolerance is less than zero.");

         Point3DArray polyVerts = UpdateCollinearVertices (vertices, tolerance);

         if (polyVerts == null)
            return false;

         Int32 index1, index2;

         return FindVertexPair (polyVerts, polygonPlane, tolerance, VertexPairType.Touching, out index1, out index2);
      }

      /// <summary>
      /// The list is empty if collinear removal rejects the ring. If no pinch point is found, the
      /// list holds only the prepared ring.
      /// </summary>
      public static IList<Point3DArray> BreakAtPinchPoints (Point3DArray vertices, Plane3D polygonPlane, Single equalityTolerance)
      {
         if (vertices == null)
            throw new ArgumentNullException ("vertices");

         if (polygonPlane == null)
            throw new ArgumentNullException ("polygonPlane");

         if (equalityTolerance < 0.0f)
            throw new ArgumentException ("Tolerance is less than zero.");

         return BreakPolygon (vertices, polygonPlane, equalityTolerance, VertexPairType.PinchPoint);
      }

      public static IList<Point3DArray> BreakComplexPolygon (Point3DArray vertices, Plane3D polygonPlane, Single equalityTolerance)
      {
         if (vertices == null)
            throw new ArgumentNullException ("vertices");

         if (polygonPlane == null)
            throw new ArgumentNullException ("polygonPlane");

         if (equalityTolerance < 0.0f)
            throw new ArgumentException ("Tolerance is less than zero.");

         return BreakPolygon (vertices, polygonPlane, equalityTolerance, VertexPairType.Crossing);
      }

      /// <summary>
      /// Collinear removal runs on a new array built from the input, and a null result from it is
      /// passed straight back. Intersection points are inserted into the array that the removal
      /// returns.
      /// </summary>
      static Point3DArray UpdateCollinearVertices (Point3DArray vertices, Single tolerance)
      {
         Point3DArray updatedVertices = new Point3DArray (vertices);

         updatedVertices = updatedVertices.RemoveCollinearPoints (tolerance, 0.0f);

         if (updatedVertices == null)
            return null;

         InsertCollinearPointsAtIntersections (updatedVertices, tolerance);

         return updatedVertices;
      }

      static void InsertCollinearPointsAtIntersections (Point3DArray vertices, Single tolerance)
      {
         // With three vertices every pair of edges shares a vertex, so there is nothing to test.
         if (vertices.Count <= 3)
            return;

         float tolSq = tolerance * tolerance;

         Point3D intPt;

         // Edge i→j is tested against every edge x→y that shares no vertex with it. x runs from
         // i+2 round the ring and stops before i-1, so for 6 vertices and i = 0 it visits 2, 3 and
         // 4.
         for (int i = 0; i < vertices.Count; i++) {
            int j = GetNextIndex (i, vertices.Count);

            LineSeg3D checkingLine = new LineSeg3D (vertices[i], vertices[j]);

            for (int x = GetNextIndex (GetNextIndex (i, vertices.Count), vertices.Count);
               x != GetPreviousIndex (i, vertices.Count); x = GetNextIndex (x, vertices.Count)) {
               int y = GetNextIndex (x, vertices.Count);

               LineSeg3D checkLine = new LineSeg3D (vertices[x], vertices[y]);

               if (checkingLine.Intersect (checkLine, out intPt)) {
                  // A crossing within the tolerance of either end of edge i needs no new vertex.
                  // Otherwise the point is inserted between i and j. The loop then steps i back
                  // and breaks, so the increment returns to i and checks the shortened edge again.
                  if (intPt.SqDistance (checkingLine.StartPoint) > tolSq &&
                     intPt.SqDistance (checkingLine.EndPoint) > tolSq) {
                     vertices.Insert (j, intPt);

                     i--;

                     break;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Only pairs within the tolerance of each other go on to the direction tests. If any vector
      /// built from one vertex and a neighbour has the same direction as such a vector at the other
      /// vertex, two edges run along each other and the pair is classed Crossing.
      /// </summary>
      static VertexPairType ClassifyVertices (Point3DArray vertices, Plane3D polygonPlane, Single tolerance,
         Int32 index1, Int32 index2)
      {
         float tolSq = tolerance * tolerance;

         if (vertices[index1].SqDistance (vertices[index2]) > tolSq)
            return VertexPairType.NotEqual;

         Vector3D incomingDir1 = new Vector3D (vertices[index1],
            vertices[GetPreviousIndex (index1, vertices.Count)]);
         Vector3D outgoingDir1 = new Vector3D (vertices[index1],
            vertices[GetNextIndex (index1, vertices.Count)]);
         Vector3D incomingDir2 = new Vector3D (vertices[index2],
            vertices[GetPreviousIndex (index2, vertices.Count)]);
         Vector3D outgoingDir2 = new Vector3D (vertices[index2],
            vertices[GetNextIndex (index2, vertices.Count)]);

         if (incomingDir1.IsSameDirectionAs (incomingDir2) || incomingDir1.IsSameDirectionAs (outgoingDir2) ||
            outgoingDir1.IsSameDirectionAs (incomingDir2) ||
            outgoingDir1.IsSameDirectionAs (outgoingDir2)) {
            return VertexPairType.Crossing;
         }

         // Angles are measured from incomingDir1. A direction on the negative side of glb, which
         // is incomingDir1 crossed with the plane's vector form, gets 2π minus its angle, so all
         // three angles are sweeps taken the same way round the vertex.
         float outgoingDirAngle1 = incomingDir1.Angle (outgoingDir1);
         float angle2 = incomingDir1.Angle (incomingDir2);
         float angle3 = incomingDir1.Angle (outgoingDir2);

         Vector3D glb = incomingDir1.CrossProduct ((Vector3D)polygonPlane);

         if (outgoingDir1.Projection (glb) < 0.0f)
            outgoingDirAngle1 = (float)(2.0 * Math.PI) - outgoingDirAngle1;

         if (incomingDir2.Projection (glb) < 0.0f)
            angle2 = (float)(2.0 * Math.PI) - angle2;

         if (outgoingDir2.Projection (glb) < 0.0f)
            angle3 = (float)(2.0 * Math.PI) - angle3;

         // Both of vertex2's directions inside the sweep to outgoingDir1 give PinchPoint, both
         // outside give Touching, and one of each gives Crossing. With the sweep at π/2,
         // directions at π/4 and π/3 give PinchPoint, π and 3π/2 give Touching, and π/4 with π
         // gives Crossing.
         bool angle2LessThanAngle1 = angle2 < outgoingDirAngle1;
         bool angle3LessThanAngle1 = angle3 < outgoingDirAngle1;

         if (angle2LessThanAngle1 && angle3LessThanAngle1)
            return VertexPairType.PinchPoint;
         else if (!angle2LessThanAngle1 && !angle3LessThanAngle1)
            return VertexPairType.Touching;

         return VertexPairType.Crossing;
      }

      /// <summary>
      /// Returns the first pair of the given type in scan order. index2 starts two past index1, and
      /// the pair made of the first and last vertex is skipped because those two are ring
      /// neighbours. For 5 vertices the scan order is (0,2), (0,3), (1,3), (1,4), (2,4). On failure
      /// both indexes are Int32.MinValue.
      /// </summary>
      static bool FindVertexPair (Point3DArray vertices, Plane3D polygonPlane, float tolerance, VertexPairType type,
         out Int32 index1, out Int32 index2)
      {
         int vertexCount = vertices.Count;

         for (index1 = 0; index1 < vertexCount - 2; index1++)
            for (index2 = index1 + 2; index2 < vertexCount && (index1 > 0 || index2 < vertexCount - 1); index2++)
               if (ClassifyVertices (vertices, polygonPlane, tolerance, index1, index2) == type)
                  return true;

         index1 = Int32.MinValue;
         index2 = Int32.MinValue;

         return false;
      }

      static IList<Point3DArray> BreakPolygon (Point3DArray vertices, Plane3D polygonPlane, float tolerance,
         VertexPairType type)
      {
         List<Point3DArray> polygons = new List<Point3DArray> ();

         Point3DArray updatedVertices = UpdateCollinearVertices (vertices, tolerance);

         if (updatedVertices == null)
            return polygons;

         // When no pair matches, the prepared ring is returned whole, which ends the recursion.
         if (!FindVertexPair (updatedVertices, polygonPlane, tolerance, type, out int pointsIndex1,
            out int pointsIndex2)) {
            polygons.Add (updatedVertices);
            return polygons;
         }

         // The first piece keeps vertices 0..index1 and index2+1..end, leaving out index2 because
         // it coincides with index1. The second piece keeps index1..index2-1. For 8 vertices and
         // the pair (2,5), the pieces are 0,1,2,6,7 and 2,3,4.
         Point3D[] polyVertArray1 = new Point3D[updatedVertices.Count - pointsIndex2 + pointsIndex1];

         Point3D[] polyVertArray2 = new Point3D[pointsIndex2 - pointsIndex1];

         Point3D[] oldVertArray = updatedVertices.CopyToArray ();

         Array.Copy (sourceArray: oldVertArray, sourceIndex: 0, destinationArray: polyVertArray1, destinationIndex: 0,
            length: pointsIndex1 + 1);

         // When index2 is the last vertex, nothing follows it, and the first piece is only
         // 0..index1.
         if (pointsIndex2 < oldVertArray.Length - 1) {
            Array.Copy (sourceArray: oldVertArray, sourceIndex: pointsIndex2 + 1, destinationArray: polyVertArray1,
               destinationIndex: pointsIndex1 + 1, length: oldVertArray.Length - pointsIndex2 - 1);
         }

         Array.Copy (sourceArray: oldVertArray, sourceIndex: pointsIndex1, destinationArray: polyVertArray2,
            destinationIndex: 0, length: pointsIndex2 - pointsIndex1);

         Point3DArray polyVerts1 = new Point3DArray ((IEnumerable<Point3D>)polyVertArray1);

         Point3DArray polyVerts2 = new Point3DArray ((IEnumerable<Point3D>)polyVertArray2);

         // Each piece is prepared and searched again, so cutting continues until no pair of this
         // kind is left.
         polygons.AddRange (BreakPolygon (polyVerts1, polygonPlane, tolerance, type));
         polygons.AddRange (BreakPolygon (polyVerts2, polygonPlane, tolerance, type));

         return polygons;
      }
   }
}
