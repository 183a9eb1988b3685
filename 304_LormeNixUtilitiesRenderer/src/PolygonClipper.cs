using System;
using System.Collections.Generic;
using System.Collections;

namespace LormeNix.Utilities.Renderer
{
  /// <summary>
  /// Implements a polygon clipping algorithm for distentangling the union of two arbitrary shaped polygons. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// The polygons to be clipped against each other are referred to as the <c>subject polygon</c> and the <c>clip 
  /// polygon</c> respectively. The <c>subject polygon</c> is the "primary" polygon, of which a portion (or portions) is 
  /// extracted through clipping. This extracted portion may be a single polygon or multiple polygons, depending on the 
  /// method used to perform the clipping. Call one of the clipping methods to extract the union of the two polygons:
  /// <list type="bullet">
  /// <item><see cref="ClipIntersection"/></item>
  /// <item><see cref="ClipUnion"/></item>
  /// <item><see cref="ClipDifference"/></item>
  /// </list>
  /// </para>
  /// <para>
  /// For the actual extracted polygons, call <see cref="GetNextPoly"/> repeatedly until it returns null. Each call 
  /// returns a structure containing a list of points that describe a single polygon. There is no guarantee the polygons 
  /// will be returned in any particular order, so don't rely on this behavior to determine which polygon is which.
  /// </para>
  /// <para>
  /// Currently the polygons are assumed to be convex, and therefore the algorithm will not handle concave polygons 
  /// correctly. If concave polygons need to be clipped against one another, then break the polygon into multiple convex
  /// sections. No mechanism is provided here to perform this service (however, it is relatively simple as the polygon 
  /// structure is a collection of points that make up a convex area).
  /// </para>
  /// </remarks>
  internal class PolygonClipper
  {
    /// <summary>
    /// Shared by point de-duplication in RemoveDuplicateListPoints and by the comparer built lazily
    /// in IntersectVertComparer; that comparer captures the value when first used and is rebuilt
    /// when the Tolerance property changes it.
    /// </summary>
    private float tol;
    private ProjectedPolyInfo subjectPoly;
    private ProjectedPolyInfo clipPoly;
    private List<VertRef>     subjectList;
    private List<VertRef>     clipList;
    private bool              intersectionsCalculated;
    private List<VertIntersect> intersectList;
    private int               properIntersectCount;
    private PolygonClipMode   clippingMode;
    private bool              exhaustedVertexListData;
    private List<VertRef>     currOutputPoly;

    #region PolygonClipper Properties and Constructors

    /// <summary>
    /// Gets or sets the clipping threshold used for point comparison purposes and other tolerance checking.
    /// </summary>
    public float Tolerance
    {
      get { return tol; }
      set { tol = value; intersectVertCmp = null; }
    }

    /// <summary>
    /// Gets or sets the "subject" polygon of the clipping operation. This is the "primary" polygon, from which a 
    /// portion will be clipped. This polygon is also referred to as the "out poly", as this is the polygon that is 
    /// returned as the "new" polygon after the clipping operation is complete.
    /// </summary>
    public ProjectedPolyInfo SubjectPoly
    {
      get { return subjectPoly; }
      set
      {
        subjectPoly = value;
        // Assigning a new polygon throws away cached intersections and vertex lists, so the next
        // clip call recomputes them from scratch.
        ResetIntersectionState(); 
      }
    }

    /// <summary>
    /// Gets or sets the "clip" polygon of the clipping operation. This is the "secondary" polygon, used to determine the 
    /// portion that is clipped from the "subject" polygon. Whenever a clipping operation is performed, one or more 
    /// polygons are returned from the "subject" polygon that represent area <em>outside</em> the "clip" polygon. To 
    /// perform the inverse operation, simply transpose the "subject" and "clip" polygons.
    /// </summary>
    public ProjectedPolyInfo ClipPoly
    {
      get { return clipPoly; }
      set
      {
        clipPoly = value;
        ResetIntersectionState(); 
      }
    }

    /// <summary>
    /// Standard constructor. Initializes a new instance of the <see cref="PolygonClipper"/> class.
    /// </summary>
    public PolygonClipper()
    {
      subjectList = new List<VertRef>();
      clipList = new List<VertRef>();
      intersectList = new List<VertIntersect>();
      currOutputPoly = new List<VertRef>();
    }

    /// <summary>
    /// Custom constructor. Initializes a new instance of the <see cref="PolygonClipper"/> class with a custom
    /// tolerance setting.
    /// </summary>
    /// <param name="clipTolerance">[<see langword="in"/>] Clipping threshold.</param>
    public PolygonClipper(float clipTolerance) : this()
    {
      tol = clipTolerance;
    }
        #endregion        

    #region Clip State Variables

    /// <summary>
    /// Clears the visited marks on every vertex reference so a second clip mode can walk the same
    /// cached lists again without recomputing intersections.
    /// </summary>
    private void ResetClipState()
    {
      // Reset the enumerator of this clipping operation.

      for (int vertRefIndex = 0; vertRefIndex < subjectList.Count; vertRefIndex++)
        subjectList[vertRefIndex] = VertRef.CreateVisited(subjectList[vertRefIndex], false);
      for (int vertRefIndex = 0; vertRefIndex < clipList.Count; vertRefIndex++)
        clipList[vertRefIndex] = VertRef.CreateVisited(clipList[vertRefIndex], false);

      exhaustedVertexListData = false;
    }

    /// <summary>
    /// Does nothing unless intersections were calculated, so assigning both polygons in a row
    /// clears the cache only once.
    /// </summary>
    private void ResetIntersectionState()
    {
      if (intersectionsCalculated)
      {
        intersectionsCalculated = false;
        intersectList.Clear();
        properIntersectCount = 0;
        subjectList.Clear();
        clipList.Clear();
        exhaustedVertexListData = false;
      }
    }

    #endregion

    #region Clip Intersections

    private UniqueIntersectComparer intersectVertCmp;
    /// <summary>
    /// Created on first use with the tolerance current at that moment; setting a new tolerance
    /// discards it so it is created again.
    /// </summary>
    private UniqueIntersectComparer IntersectVertComparer
    {
      get
      {
        if (intersectVertCmp == null)
          intersectVertCmp = new UniqueIntersectComparer(tol);
        return intersectVertCmp;
      }
    }

    private bool AddUniqueIntersect(VertIntersect vertIntersect)
    {
      bool addResult = true;

      // BinarySearch depends on the list already being ordered by this same comparer, which is why
      // every add is followed by a full re-sort.
      if (intersectList.BinarySearch(vertIntersect, IntersectVertComparer) >= 0)
      {
        // Don't recalculate this one, we already have. It does not really matter which point we
        // take, because a clipped line will always produce the same results.
        addResult = false;
      }
      else
      {
        intersectList.Add(vertIntersect);
        // Re-sorting after each add keeps the BinarySearch precondition, at a cost of one sort per
        // accepted intersection.
        intersectList.Sort(IntersectVertComparer);
      }

      return addResult;
    }

    /// <summary>
    /// Runs at most once per pair of polygons; the flag is set before the work, so degenerate input
    /// (null, or fewer than three edges) is also marked as done and leaves no proper intersections.
    /// </summary>
    private void CalculateIntersections()
    {
      VertIntersect vertIntersect;

      if (!intersectionsCalculated)
      {
        intersectionsCalculated = true;

        if (subjectPoly != null && subjectPoly.Edges.Length > 2 &&
            clipPoly != null && clipPoly.Edges.Length > 2)
        {
          // Make sure the polygons are in clockwise order.

          if (!subjectPoly.IsClockwise())
            subjectPoly.Reverse();
          if (!clipPoly.IsClockwise())
            clipPoly.Reverse();

          ProjectedEdgeInfo subjEdge;
          ProjectedEdgeInfo clipEdge;
          float subjHitTime;
          float clipHitTime;
          Vector3 vertexHit;
          int origIndex = 0;
          ProjectedEdgeInfo.EdgeIntersectResult intersectResult;
          // Always true here, so vertex-touch hits are collected together with proper crossings.
          bool restrictedIntersect = true;

          // Calculate all intersections that have occurred, so we can analyze them afterward...

          for (int subjIndex = 0; subjIndex < subjectPoly.Edges.Length; subjIndex++)
          {
            subjEdge = subjectPoly.Edges[subjIndex];
            for (int clipIndex = 0; clipIndex < clipPoly.Edges.Length; clipIndex++)
            {
              clipEdge = clipPoly.Edges[clipIndex];
              intersectResult = subjEdge.EdgeTest(clipEdge, out subjHitTime, out clipHitTime, out vertexHit);
              if (intersectResult == ProjectedEdgeInfo.EdgeIntersectResult.Proper ||
                  (restrictedIntersect && intersectResult == ProjectedEdgeInfo.EdgeIntersectResult.Vertex))
              {
                // Only proper crossings are counted; if two polygons merely touch at vertices, the
                // count stays zero and the clip calls return false.
                if (intersectResult == ProjectedEdgeInfo.EdgeIntersectResult.Proper)
                  properIntersectCount++;

                vertIntersect = new VertIntersect();
                vertIntersect.OrigIndex = origIndex;
                vertIntersect.SubjEdge = subjIndex;
                vertIntersect.ClipEdge = clipIndex;
                vertIntersect.SubjHitTime = subjHitTime;
                vertIntersect.ClipHitTime = clipHitTime;
                vertIntersect.Vertex = vertexHit;
                vertIntersect.Type = intersectResult;

                // OrigIndex only advances for accepted points, so the indices stay dense from 0
                // and match list positions once the list is sorted by OrigIndex.
                if (AddUniqueIntersect(vertIntersect))
                  origIndex++;
              }
            }
          }

          // Without a proper crossing the vertex lists are never filled, so GetNextPoly finds
          // nothing to walk and returns null.
          if (properIntersectCount > 0)
          {
            PopulateVertInfoList(subjectPoly.Edges.Length, VertSource.Subject);
            PopulateVertInfoList(clipPoly.Edges.Length, VertSource.Clip);

            // VertRef.Index for intersect points is used as a direct index into intersectList,
            // which is only valid in this OrigIndex order.
            intersectList.Sort(VertIntersectCompareByOrigIndex);
          }
        }
      }
    }
    /// <summary>
    /// Orders intersections along the subject outline: first by edge index, then by the parametric
    /// hit time along that edge.
    /// </summary>
    private static int VertIntersectCompareBySubj(VertIntersect a, VertIntersect b)
    {
      int res = a.SubjEdge.CompareTo(b.SubjEdge);
      if (res == 0)
        res = a.SubjHitTime.CompareTo(b.SubjHitTime);
      return res;
    }

    private static int VertIntersectCompareByClip(VertIntersect a, VertIntersect b)
    {
      int res = a.ClipEdge.CompareTo(b.ClipEdge);
      if (res == 0)
        res = a.ClipHitTime.CompareTo(b.ClipHitTime);
      return res;
    }

    private static int VertIntersectCompareByOrigIndex(VertIntersect a, VertIntersect b)
    {
      return a.OrigIndex.CompareTo(b.OrigIndex);
    }

    /// <summary>
    /// Builds one polygon's walk list: each original vertex followed by the intersections on its
    /// outgoing edge in hit-time order. The intersect list is re-sorted for this polygon, so the
    /// caller must restore OrigIndex order afterwards.
    /// </summary>
    private void PopulateVertInfoList(int edgeCount, VertSource vertType)
    {
      List<VertRef> pointList = null;

      switch (vertType)
      {
        case VertSource.Subject:
          pointList = subjectList;
          intersectList.Sort(VertIntersectCompareBySubj);
          break;
        case VertSource.Clip:
          pointList = clipList;
          intersectList.Sort(VertIntersectCompareByClip);
          break;
        default:
          throw new InvalidOperationException("Vertex info can only be populated for the 'subject' or 'clip' list.");
      }

      // Kept across outer iterations because intersections are sorted by edge; each one is
      // consumed once as the edge index rises.
      int currIntersectVertIndex = 0;
      int edgeIndex = -1;
      float edgeHitTime = 0.0f;

      for (int i = 0; i < edgeCount; i++)
      {
        pointList.Add(new VertRef(vertType, i));

        for (; currIntersectVertIndex < intersectList.Count; currIntersectVertIndex++)
        {
          // Get the index and time associated with this intersection...

          switch (vertType)
          {
            case VertSource.Subject:
              edgeIndex = intersectList[currIntersectVertIndex].SubjEdge;
              edgeHitTime = intersectList[currIntersectVertIndex].SubjHitTime;
              break;
            case VertSource.Clip:
              edgeIndex = intersectList[currIntersectVertIndex].ClipEdge;
              edgeHitTime = intersectList[currIntersectVertIndex].ClipHitTime;
              break;
          }

          if (edgeIndex == i)
          {
            // Keep a list of points that certainly reside within the polygon, and
            // points we're unsure about that may be located within the bounds or
            // out of bounds of the polygon. Add all certain points, and insert any
            // questionable points just before the other list.

            if (edgeHitTime < 0.0001f)
            {
              pointList.Insert(pointList.Count - 1, new VertRef(VertSource.Intersect, intersectList[currIntersectVertIndex].OrigIndex));
            }
            else
            {
              pointList.Add(new VertRef(VertSource.Intersect, intersectList[currIntersectVertIndex].OrigIndex));
            }
          }
          else if (edgeIndex > i)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// The loop removes while iterating; after a removal the next index is skipped or wraps, so one
    /// pass may leave some adjacent duplicates.
    /// </summary>
    private void RemoveDuplicateListPoints(List<VertRef> polyVertList)
    {
      int currVertIndex;
      VertRef currVertRef;
      VertRef nextVertRef;
      Vector3 currVert;
      Vector3 nextVert;

      // Must run first so GetPointFromRef can index intersectList by OrigIndex.
      intersectList.Sort(VertIntersectCompareByOrigIndex);

      if (polyVertList.Count > 0)
      {
        // Eliminate all duplicate points and keep only intersect points, when possible.

        for (currVertIndex = 0; currVertIndex < polyVertList.Count; currVertIndex++)
        {
          currVertRef = polyVertList[currVertIndex];
          currVert = GetPointFromRef(currVertRef);

          int nextVertIndex = (currVertIndex + 1) % polyVertList.Count;
          nextVertRef = polyVertList[nextVertIndex];
          nextVert = GetPointFromRef(nextVertRef);

          // Points are compared in X and Y only; Z is ignored for projected vertices.
          if (Math.Abs(currVert.X - nextVert.X) < tol &&
              Math.Abs(currVert.Y - nextVert.Y) < tol)
          {
            // Favor the intersect point over a clip or subject poly point, as it will have
            // more valuable "hit-time" distance information. Clip and subject polygon points
            // inevitably fall directly on the clipping lines of the other polygon, which gives
            // them inferior "hit-time" distance values of 0.0 or 1.0 usually.

            if (nextVertRef.Source != VertSource.Intersect)
              polyVertList.RemoveAt(nextVertIndex);
            else
              polyVertList.RemoveAt(currVertIndex);
          }
        }
      }
    }

    #endregion

    #region Clip Levels

    /// <summary>
    /// Extracts the <i>intersection</i> between the <see cref="SubjectPoly">subject</see> and <see cref="ClipPoly">clip
    /// </see> polygons and returns only the polygon associated with the <i>intersection</i> of the two source polygons.
    /// </summary>
    /// <remarks>
    /// This method will only return the clipped polygon as a result of this operation. To get at the polygon tat this 
    /// method will return, call one of the following methods in a loop, and store the results, <b>in addition</b> to 
    /// the cleanup of the <see cref="SubjectPoly">subject</see> and <see cref="ClipPoly">clip</see> polygons you 
    /// provided to this class:
    /// <list type="bullet">
    /// <item><see cref="GetNextPoly"/></item>
    /// </list>
    /// <para>
    /// This is the area shared by the two polygons assigned to <see cref="SubjectPoly"/> and 
    /// <see cref="ClipPoly"/>. This means that this operation will <i>treat the given polygons as if they were <b>not</b> 
    /// holes in some underlying polygon</i>; the intersection of non-overlapping polygons will be an empty operation. 
    /// The subject and clip polygons do not have to have the same shape, the same size, or the same line style for this 
    /// operation to work, and may or may not overlap. Feer free to swap the two are any point after the last clipping 
    /// operation has been performed.
    /// </para>
    /// </remarks>
    /// <returns>
    /// <see langword="true"/> if the clipping operation completed and <see cref="GetNextPoly"/> will return valid 
    /// polygon return values, otherwise <see langword="false"/> is returned from this method indicating that 
    /// <see cref="GetNextPoly"/> will not return any data.
    /// </returns>
    public bool ClipIntersection()
    {
      this.clippingMode = PolygonClipMode.Intersection;
      return BeginPolyClipping();
    }

    /// <summary>
    /// Extracts the <i>union</i> between the <see cref="SubjectPoly">subject</see> and <see cref="ClipPoly">clip
    /// </see> polygons and returns only the polygon associated with the <i>union</i> of the two source polygons.
    /// </summary>
    /// <remarks>
    /// This method will only return the clipped polygon as a result of this operation. To get at the polygon tat this 
    /// method will return, call one of the following methods in a loop, and store the results, <b>in addition</b> to 
    /// the cleanup of the <see cref="SubjectPoly">subject</see> and <see cref="ClipPoly">clip</see> polygons you 
    /// provided to this class:
    /// <list type="bullet">
    /// <item><see cref="GetNextPoly"/></item>
    /// </list>
    /// <para>
    /// This is the combined area of the two polygons assigned to <see cref="SubjectPoly"/> and 
    /// <see cref="ClipPoly"/>. This means that this operation will <i>treat the given polygons as if they were <b>not</b> 
    /// holes in some underlying polygon</i>; the union of non-overlapping polygons will always return both polygons. 
    /// The subject and clip polygons do not have to have the same shape, the same size, or the same line style for this 
    /// operation to work, and may or may not overlap. The returned polygon requires no internal lining, as the polygon 
    /// is the perimeter of all areas outside the two polygons. Feel free the swap the two at any point after the last 
    /// clipping operation has been performed.
    /// </para>
    /// </remarks>
    /// <returns>
    /// <see langword="true"/> if the clipping operation completed and <see cref="GetNextPoly"/> will return valid 
    /// polygon return values, otherwise <see langword="false"/> is returned from this method indicating that 
    /// <see cref="GetNextPoly"/> will not return any data.
    /// </returns>
    public bool ClipUnion()
    {
      this.clippingMode = PolygonClipMode.Union;
      return BeginPolyClipping();
    }

    /// <summary>
    /// Extracts the <i>difference</i> between the <see cref="SubjectPoly">subject</see> and <see cref="ClipPoly">clip
    /// </see> polygons and returns all polygons that reside outside of the area contained by the <see cref="ClipPoly">clip
    /// </see> polygon.
    /// </summary>
    /// <remarks>
    /// This method is very similar to the output returned from <see cref="ClipIntersection"/>, except that the 
    /// polygons that result from this method will consist of not only polygons that existed solely in the 
    /// <see cref="SubjectPoly">subject</see> polygon, but also a polygon that is larger than will fit into a 1:1 
    /// replacement of the <see cref="SubjectPoly">subject</see> polygon. The directions in which this extra polygon 
    /// grows is away from the inner-most contour of the <see cref="SubjectPoly">subject</see> polygon, so this method 
    /// is guaranteed to return at least one polygon. If the <see cref="ClipPoly">clip</see> polygon does not occupy 
    /// any area inside the <see cref="SubjectPoly">subject</see> polygon then the <see cref="SubjectPoly">subject</see> 
    /// polygon will be returned as if it were unaltered. If the <see cref="ClipPoly">clip</see> occupies some or all of
    /// the <see cref="SubjectPoly">subject</see> polygon an additional polygon  is always returned that describes 
    /// polygon that was clipped from the <see cref="SubjectPoly">subject</see> polygon, and wrapped around the 
    /// <see cref="ClipPoly">clip</see> polygon to produce a polygon that is larger than expected in that area. To 
    /// perform the inverse operation of this, simply swap the two polygon references (take care not to rely on output 
    /// different than expected when doing this, as operations such as <see cref="ClipDifference"/> are noncommutative 
    /// operations).
    /// </remarks>
    /// <returns>
    /// <see langword="true"/> if the clipping operation completed and <see cref="GetNextPoly"/> will return valid 
    /// polygon return values, otherwise <see langword="false"/> is returned from this method indicating that 
    /// <see cref="GetNextPoly"/> will not return any data.
    /// </returns>
    public bool ClipDifference()
    {
      this.clippingMode = PolygonClipMode.Difference;

      return BeginPolyClipping();
    }

    /// <summary>
    /// The first call computes intersections; later calls on the same polygons only clear visited
    /// marks, so switching modes reuses the cached lists.
    /// </summary>
    private bool BeginPolyClipping()
    {
      if (!intersectionsCalculated)
        CalculateIntersections();
      else
        ResetClipState();

      // False means GetNextPoly will return null; nothing was built to walk.
      return properIntersectCount > 0;
    }

    /// <summary>
    /// Returns Vector3.Empty for any source outside the three known ones.
    /// </summary>
    private Vector3 GetPointFromRef(VertRef vertRef)
    {
      Vector3 refVec = Vector3.Empty;

      switch (vertRef.Source)
      {
        case VertSource.Subject:  refVec = subjectPoly.ProjectedVerts[vertRef.Index]; break;
        case VertSource.Clip:     refVec = clipPoly.ProjectedVerts[vertRef.Index]; break;
        case VertSource.Intersect: refVec = intersectList[vertRef.Index].Vertex; break;
      }

      return refVec;
    }

    /// <summary>
    /// Linear scan; returns -1 when the intersection is not in the list.
    /// </summary>
    private int FindIntersectPointInList(int intersectIndex, List<VertRef> polyList)
    {
      int intersectFirst = -1;

      for (int vertRefIndex = 0; vertRefIndex < polyList.Count; vertRefIndex++)
      {
        if (polyList[vertRefIndex].Source == VertSource.Intersect &&
            polyList[vertRefIndex].Index == intersectIndex)
        {
          intersectFirst = vertRefIndex;
          break;
        }
      }
      return intersectFirst;
    }

    /// <summary>
    /// Gets a single polygon that was extracted as a result of a polygon clipping operation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Call this method repeatedly until <see langword="null"/> is returned to get all polygons out of a given clipping 
    /// operation. This method will return a one polygon at a time each time it is called until the clipping operation 
    /// contains no further polygons to return.
    /// </para>
    /// <para>
    /// Before calling this method for the first time, you must make a clipping operation with one of the methods used 
    /// for this purpose:
    /// <list type="bullet">
    /// <item><see cref="ClipIntersection"/></item>
    /// <item><see cref="ClipUnion"/></item>
    /// <item><see cref="ClipDifference"/></item>
    /// </list>
    /// If none of the clipping operations are called, then a result is guaranteed not to be returned from this method.
    /// </para>
    /// </remarks>
    /// <returns>
    /// An instance of a <see cref="ProjectedPolyInfo"/> object if a polygon is available as the result of a preceeding
    /// polygon clipping operation, otherwise <see langword="null"/> is returned.
    /// </returns>
    public ProjectedPolyInfo GetNextPoly()
    {
      // A polygon is built only after a clip call has computed intersections.
      if (!intersectionsCalculated || intersectList.Count == 0)
        return null;

      if (exhaustedVertexListData)
        return null;

      bool searchForOutPoint = true;
      bool followSubjPolyInsteadOfClipPoly = false;

      // Determine which poly we are clipping to, and what direction
      // we will travel around the clipped polygon's edges.

      switch(clippingMode)
      {
        case PolygonClipMode.Union:
          searchForOutPoint = false;
          break;
        case PolygonClipMode.Difference:
          followSubjPolyInsteadOfClipPoly = true;
          break;
      }

      VertRef? nextPolyFirstVertRef = null;
      int intersectFirst = -1;

      // Locate the first intersect point that begins a polygon in out space...

      for (int vertRefIndex = 0; vertRefIndex < subjectList.Count; vertRefIndex++)
      {
        if (subjectList[vertRefIndex].Source == VertSource.Intersect)
        {
          if (!subjectList[vertRefIndex].IsVisited)
          {
            Vector3 intersectPoly = intersectList[subjectList[vertRefIndex].Index].Vertex;
            // Previous entry with wrap-around: (i + Count - 1) % Count, so index 0 maps to Count -
            // 1.
            int nextIndex = (vertRefIndex + subjectList.Count - 1) % subjectList.Count;

            // The two intersect points are valid endpoints really. Using the midpoint of the line gives
            // us a truer position of where this line segment resides.
            Vector3 midPoint = Vector3.MidPoint(GetPointFromRef(subjectList[nextIndex]), intersectPoly);
            // The midpoint of the segment that ends at this intersection is tested instead of the
            // intersection itself, because the intersection lies exactly on the clip border and an
            // inside test there is unreliable.
            bool isMidInsideClippingPoly = clipPoly.IsPointInside(midPoint, tol);

            // For union operations, we need to know if we're outside or inside an edge.
            // For intersection and difference operations, we need to know if we're inside.

            if (searchForOutPoint == !isMidInsideClippingPoly)
            {
              nextPolyFirstVertRef = subjectList[vertRefIndex];
              intersectFirst = vertRefIndex;
              // VertRef is a struct, so the mark must be written back into the list; changing a
              // copy would be lost.
              subjectList[vertRefIndex] = VertRef.CreateVisited(subjectList[vertRefIndex], true);
              break;
            }
          }
        }
      }

      // We are finished if this condition is true
      if (!nextPolyFirstVertRef.HasValue)
      {
        exhaustedVertexListData = true;
        return null;
      }

      // Select the intial poly list to traverse.
      List<VertRef> currList = subjectList;
      int iterStep = 1;

      // Which polygon we're actually following:
      int iterator = intersectFirst;

      if (clippingMode == PolygonClipMode.Difference)
      {
        currList = clipList;
        iterStep = -1;
        // The clip list holds its own VertRef for the same intersection, so the walk position is
        // found by intersection index.
        iterator = FindIntersectPointInList(subjectList[intersectFirst].Index, clipList);
      }

      // This is our new out polygon...
      currOutputPoly.Clear();
      // Caps the walk at the total of both list lengths so that a malformed cycle cannot loop
      // forever.
      int mostIters = subjectList.Count + clipList.Count;

      for (int count = 0; count < mostIters; count++)
      {
        // Add the point to the new out polygon. We don't know which polygon we are actually following
        // at any point in time.
        currOutputPoly.Add(currList[iterator]);
        currList[iterator] = VertRef.CreateVisited(currList[iterator], true);

        // Increment the correct polygon.
        iterator += iterStep;
        // Wrap-around in both walk directions, since iterStep can be -1.
        if (iterator < 0)
          iterator = currList.Count - 1;
        else if (iterator >= currList.Count)
          iterator = 0;

        // Have we already visited this point?
        if (currList[iterator].IsVisited)
          break;

        // Are we back at the poly where we started?
        if (currList[iterator].IsSameVert(nextPolyFirstVertRef.Value))
          break;

        if (currList[iterator].Source == VertSource.Intersect)
        {
          int nextIndex = currList[iterator].Index;
          currList[iterator] = VertRef.CreateVisited(currList[iterator], true);

          // Decide to follow either the clip or the subject polygon from here...
          currList = currList == subjectList ? clipList : subjectList;
          // At a crossing the walk switches to the other polygon's list, continuing from the same
          // intersection there.
          iterator = FindIntersectPointInList(nextIndex, currList);

          // Walk around the polys in the opposite direction...
          if (followSubjPolyInsteadOfClipPoly)
            iterStep *= -1;
        }
      }

      // Walks that produce fewer than three points are not returned as polygons; the search moves
      // on to the remaining starting points instead.
      if (currOutputPoly.Count > 2)
      {
        Vector3[] outputPoints = new Vector3[currOutputPoly.Count];

        // Store the points that comprise this new polygon. Any hole in the
        // polygon will have a new structure in the returned list that describes
        // the inner polygon.

        for (int pointIndex = 0; pointIndex < currOutputPoly.Count; pointIndex++)
          outputPoints[pointIndex] = GetPointFromRef(currOutputPoly[pointIndex]);

        // The result keeps the subject polygon's SourcePolygon, whatever the clip mode.
        return new ProjectedPolyInfo(outputPoints, subjectPoly.SourcePolygon);
      }

      return GetNextPoly();
    }

    #endregion

    #region Local Structs & Classes

    /// <summary>
    /// Value type: each change must be written back by replacing the list element, as CreateVisited
    /// callers do.
    /// </summary>
    struct VertRef
    {
      public VertSource Source;  // Where does this point come from?
      public int Index;          // Identify the source structure.

      private bool visited;      // Have we visited this vertex while trying to complete the clip?

      public VertRef(VertSource vertSource, int vertIndex)
      {
        this.Source = vertSource;
        this.Index = vertIndex;
        this.visited = false;
      }

      /// <summary>
      /// Changes the parameter copy and returns it; the caller's original value is left unchanged.
      /// </summary>
      public static VertRef CreateVisited(VertRef existing, bool isVisited)
      {
        existing.visited = isVisited;
        return existing;
      }

      public bool IsVisited { get { return visited; } }

      /// <summary>
      /// Identity ignores the visited flag, so a visited copy still matches the start reference.
      /// </summary>
      public bool IsSameVert(VertRef info)
      {
        return Source == info.Source && Index == info.Index;
      }

      public override string ToString()
      {
        return String.Format("Source: {0} - Index: {1} - Visited: {2}", Source, Index, visited);
      }
    }

    struct VertIntersect
    {
      public int OrigIndex;
      public int SubjEdge;
      public int ClipEdge;
      public float SubjHitTime;
      public float ClipHitTime;
      public ProjectedEdgeInfo.EdgeIntersectResult Type;
      public Vector3 Vertex;

      public override string ToString()
      {
        return string.Format("[#{0}] Subject: {1} @ {2} - Clip: {3} @ {4} - Vertex: {5} - Type: {6}", 
          OrigIndex, SubjEdge, SubjHitTime, ClipEdge, ClipHitTime, Vertex, Type);
      }
    }

    enum VertSource { Subject, Clip, Intersect }
    enum PolygonClipMode { Intersection, Union, Difference }

    private class UniqueIntersectComparer : IComparer<VertIntersect>
    {
      float tol;

      public UniqueIntersectComparer(float tolerance) { tol = tolerance; }

      /// <summary>
      /// Points within tolerance on both X and Y compare equal (0). Such an ordering is not
      /// transitive near the tolerance edge, so sorting and searching treat it only approximately.
      /// </summary>
      public int Compare(VertIntersect vert1, VertIntersect vert2)
      {
        int result = 0;
        if (!TolUtil.Equals(vert1.Vertex.X, vert2.Vertex.X, tol))
          result = vert1.Vertex.X.CompareTo(vert2.Vertex.X);
        else if(!TolUtil.Equals(vert1.Vertex.Y, vert2.Vertex.Y, tol))
          result = vert1.Vertex.Y.CompareTo(vert2.Vertex.Y);

        return result;
      }
    }
    #endregion
  }
}
