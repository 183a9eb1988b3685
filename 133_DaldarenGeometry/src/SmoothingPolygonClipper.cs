/*
 * Runs intersection, union and difference on PolygonN shapes and tidies every result using a
 * tolerance fixed at construction. Each operation hands new PolygonN objects built from its inputs
 * to a PolygonN routine. Each returned polygon is then cleaned: adjacent duplicates and collinear
 * points are removed, and self-crossing polygons are broken into pieces that are cleaned again.
 * The pieces may also be split at pinch points. The clip and merge methods chain these operations
 * over collections, with difference removing overlaps and union joining shapes.
 */
using System;
using System.Collections;

namespace Daldaren.Geometry
{
   public sealed class SmoothingPolygonClipper
   {
      private delegate ArrayList ClippingOperationDelegate (PolygonN polygon1, PolygonN polygon2);

      readonly float equalityTolerance;

      readonly bool breakAtPinchPoints;
      readonly bool throwGeometryExceptions;

      /// <summary>
      /// The two flags decide whether results are split at pinch points and whether a failed
      /// PolygonN routine throws or yields an empty list.
      /// </summary>
      public SmoothingPolygonClipper (float equalityTolerance, bool breakAtPinchPoints, bool throwGeometryExceptions)
      {
         if (equalityTolerance < 0.0f)
            throw new ArgumentException ("The equality tolerance value must be non-negative.",
               "Value:  " + equalityTolerance);

         this.equalityTolerance = equalityTolerance;

         this.breakAtPinchPoints = breakAtPinchPoints;
         this.throwGeometryExceptions = throwGeometryExceptions;
      }

      public Single EqualityTolerance
      {
         get { return equalityTolerance; }
      }

      public Boolean BreakAtPinchPoints
      {
         get { return breakAtPinchPoints; }
      }

      public Boolean ThrowGeometryExceptions
      {
         get { return throwGeometryExceptions; }
      }

      public ArrayList GetIntersection (PolygonN polygon1, PolygonN polygon2)
      {
         if (polygon1 == null)
            throw new ArgumentNullException ("polygon1");

         if (polygon2 == null)
            throw new ArgumentNullException ("polygon2");

         return PerformClippingOperation (clippingOperationDelegate: new ClippingOperationDelegate (Intersection),
            polygon1: polygon1, polygon2: polygon2);
      }

      public ArrayList GetUnion (PolygonN polygon1, PolygonN polygon2)
      {
         if (polygon1 == null)
            throw new ArgumentNullException ("polygon1");

         if (polygon2 == null)
            throw new ArgumentNullException ("polygon2");

         return PerformClippingOperation (clippingOperationDelegate: new ClippingOperationDelegate (Union),
            polygon1: polygon1, polygon2: polygon2);
      }

      public ArrayList GetDifference (PolygonN polygon1, PolygonN polygon2)
      {
         if (polygon1 == null)
            throw new ArgumentNullException ("polygon1");

         if (polygon2 == null)
            throw new ArgumentNullException ("polygon2");

         return PerformClippingOperation (clippingOperationDelegate: new ClippingOperationDelegate (Difference),
            polygon1: polygon1, polygon2: polygon2);
      }

      /// <summary>
      /// Joins polygons wherever a union gives one shape. It then subtracts the survivors from one
      /// another, so the returned shapes do not overlap.
      /// </summary>
      public ArrayList MergePolygons (ICollection polygons)
      {
         if (polygons == null)
            throw new ArgumentNullException ("polygons");

         ArrayList merged = new ArrayList (polygons);

         MergePolygonsRecursively (merged);

         return ClipPolygons (polygons: merged);
      }

      /// <summary>
      /// Each polygon has every clip polygon subtracted from it, and the pieces from all polygons
      /// are returned together.
      /// </summary>
      public ArrayList ClipPolygons (ICollection polygons, ICollection clipPolygons)
      {
         if (polygons == null)
            throw new ArgumentNullException ("polygons");

         if (clipPolygons == null)
            throw new ArgumentNullException ("clipPolygons");

         ArrayList finalPolygons = new ArrayList ();

         foreach (PolygonN polygon in polygons)
            finalPolygons.AddRange (ClipPolygon (polygon: polygon, clipPolygons: clipPolygons));

         return finalPolygons;
      }

      /// <summary>
      /// Walks from the end of the list, and each polygon has every polygon before it subtracted,
      /// so earlier polygons win. For A, B, C the result is C minus A minus B, then B minus A, then
      /// A.
      /// </summary>
      public ArrayList ClipPolygons (ICollection polygons)
      {
         if (polygons == null)
            throw new ArgumentNullException ("polygons");

         ArrayList finalPolygons = new ArrayList ();

         ArrayList polygonList = new ArrayList (polygons);

         for (int i = polygonList.Count - 1; i >= 0; i--) {
            PolygonN polygonN = (PolygonN)polygonList[i];
            polygonList.RemoveAt (i);

            finalPolygons.AddRange (ClipPolygon (polygon: polygonN, clipPolygons: polygonList));
         }

         return finalPolygons;
      }

      /// <summary>
      /// Subtracts each clip polygon from every piece left so far. With no clip polygons the list
      /// holds the input object itself, not a cleaned copy. Once the pieces run out, later clip
      /// polygons have nothing to act on.
      /// </summary>
      public ArrayList ClipPolygon (PolygonN polygon, ICollection clipPolygons)
      {
         if (polygon == null)
            throw new ArgumentNullException ("polygon");

         if (clipPolygons == null)
            throw new ArgumentNullException ("clipPolygons");

         ArrayList finalPolygons = new ArrayList ();

         finalPolygons.Add (polygon);

         foreach (PolygonN clipPolygon in clipPolygons) {
            ArrayList clippedPolygons = new ArrayList ();

            foreach (PolygonN finalPolygon in finalPolygons) {
               clippedPolygons.AddRange (GetDifference (polygon1: finalPolygon, polygon2: clipPolygon));
            }

            finalPolygons = clippedPolygons;
         }

         return finalPolygons;
      }

      ArrayList Intersection (PolygonN polygon1, PolygonN polygon2)
      {
         ArrayList intersections = PolygonN.GenericClip (p1: polygon1, p2: polygon2);

         // Null marks a failed PolygonN routine. It becomes an exception or an empty list
         // depending on ThrowGeometryExceptions, and Union and Difference follow the same rule.
         if (intersections == null) {
            if (ThrowGeometryExceptions)
               throw new GeometryException ("An error has occurred while performing a polygon clipping operation.  " +
                  "An attempt to find the intersection of two polygons has failed.  " +
                  "The PolygonN class writes the polygons to a dump file in your trace directory.");
            else
               return new ArrayList ();
         }

         return intersections;
      }

      ArrayList Union (PolygonN polygon1, PolygonN polygon2)
      {
         ArrayList unions = PolygonN.Union (p1: polygon1, p2: polygon2, eliminateHoles: true);

         if (unions == null) {
            if (ThrowGeometryExceptions)
               throw new GeometryException ("An error has occurred while performing a polygon clipping operation.  " +
                  "An attempt to find the union of two polygons has failed.  " +
                  "The PolygonN class writes the polygons to a dump file in your trace directory.");
            else
               return new ArrayList ();
         }

         return unions;
      }

      ArrayList Difference (PolygonN polygon1, PolygonN polygon2)
      {
         ArrayList differences = PolygonN.Difference (p1: polygon1, p2: polygon2);

         if (differences == null) {
            if (ThrowGeometryExceptions)
               throw new GeometryException ("An error has occurred while performing a polygon clipping operation.  " +
                  "An attempt to find the difference of two polygons has failed.  " +
                  "The PolygonN class writes the polygons to a dump file in your trace directory.");
            else
               return new ArrayList ();
         }

         return differences;
      }

      ArrayList PerformClippingOperation (ClippingOperationDelegate clippingOperationDelegate,
         PolygonN polygon1, PolygonN polygon2)
      {
         // The routine gets new objects built from the inputs rather than the caller's objects.
         PolygonN polygon1Clone = new PolygonN (polygon1);

         PolygonN polygon2Clone = new PolygonN (polygon2);

         ArrayList clippedPolygons =
            clippingOperationDelegate.Invoke (polygon1: polygon1Clone, polygon2: polygon2Clone);

         ArrayList finalPolygons = new ArrayList ();

         // Cleaning can turn one raw result into zero, one or several polygons.
         foreach (PolygonN clippedPolygon in clippedPolygons)
            finalPolygons.AddRange (CleanUpPolygon (polygon: clippedPolygon));

         // Pinch-point splitting runs only after cleaning.
         if (BreakAtPinchPoints) {
            ArrayList polygons = new ArrayList ();

            foreach (PolygonN polygon in finalPolygons)
               polygons.AddRange (polygon.BreakAtPinchPoints (equalityTolerance: EqualityTolerance));

            return polygons;
         }

         return finalPolygons;
      }

      ArrayList CleanUpPolygon (PolygonN polygon)
      {
         PolygonN tmp = new PolygonN (polygon);

         // Repeats until ContainsDuplicateAdjacentPoints reports none at the tolerance, because a
         // single pass may leave new adjacent duplicates.
         while (tmp.ContainsDuplicateAdjacentPoints (fTol: EqualityTolerance))
            tmp = tmp.RemovedDuplicatePoints (fTol: EqualityTolerance);

         tmp = tmp.RemoveCollinearPoints (EqualityTolerance, false);

         // A polygon that collinear removal reduces to null is dropped.
         if (tmp == null)
            return new ArrayList ();

         return BreakComplexPolygon (polygon: tmp);
      }

      /// <summary>
      /// This method and CleanUpPolygon call each other. Each piece of a complex polygon is cleaned
      /// and broken again while it stays complex.
      /// </summary>
      ArrayList BreakComplexPolygon (PolygonN polygon)
      {
         ArrayList polygons = new ArrayList ();

         if (polygon.IsComplex (equalityTolerance: EqualityTolerance)) {
            foreach (PolygonN brokenPolygon in polygon.BreakComplexPolygon (equalityTolerance: EqualityTolerance))
               polygons.AddRange (CleanUpPolygon (polygon: brokenPolygon));
         }
         else {
            polygons.Add (polygon);
         }

         return polygons;
      }

      /// <summary>
      /// Takes the last polygon and unions it with each remaining polygon, starting from the end.
      /// When a union gives exactly one polygon, that result becomes the merged shape, the absorbed
      /// polygon is removed, and i is reset so the scan restarts, because the grown shape may now
      /// reach polygons already passed. A union giving none or several polygons leaves both apart.
      /// The rest of the list is then merged recursively, and this shape is appended last.
      /// </summary>
      void MergePolygonsRecursively (ArrayList polygons)
      {
         if (polygons.Count < 2)
            return;

         PolygonN polygon = (PolygonN)polygons[polygons.Count - 1];
         polygons.RemoveAt (polygons.Count - 1);

         for (int i = (polygons.Count - 1); i >= 0; i--) {
            PolygonN unionWith = (PolygonN)polygons[i];
            IList unions = GetUnion (polygon1: polygon, polygon2: unionWith);

            if (unions.Count == 1) {
               polygon = (PolygonN)unions[0];
               polygons.RemoveAt (i);
               i = polygons.Count;
            }
         }

         MergePolygonsRecursively (polygons: polygons);
         polygons.Add (polygon);
      }
   }
}
