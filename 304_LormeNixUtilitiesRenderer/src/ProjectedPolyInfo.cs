using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
  /// <summary>
  /// This class represents the temporary data required for the transformation pipeline to project a PolygonData instance.
  /// </summary>
  internal class ProjectedPolyInfo
  {
    #region Data Members

    private PolygonData sourcePoly; // The polygon being projected.
    private int typeId;

    // Cache the temporary data required for projection.
    private Vector4[] clipCoordVerts;
    private Vector3[] projectedVerts;
    private Vector3 projectedNormal;
    private BoundingBox projectedBounds;

    private bool culled; // Is the projected poly entirely outside of the view volume?
    private bool clipped; // Is the projected poly partially outside of the view volume?
    private bool generated; // Is the projected poly a created, temporary polygon?
    private bool moved; // The source poly has been moved, in which case the poly needs to be updated.
    
    private ProjectedEdgeInfo[] edges;

    private List<CVVClipVert> cvvClipVerts; // Temporary list of vertices used during clipping to the Clip Volume View.

    #endregion

    #region Public Properties

    /// <summary>
    /// Get the source polygon that is being projected.
    /// </summary>
    public PolygonData SourcePolygon
    {
      get
      {
        return sourcePoly;
      }
    }

    public int TypeId
    {
      get
      {
        return typeId;
      }

      set
      {
        typeId = value;
      }
    }

    public Vector4[] ClipCoordVerts
    {
      get
      {
        return clipCoordVerts;
      }
    }

    public Vector3[] ProjectedVerts
    {
      get
      {
        return projectedVerts;
      }
    }

    public Vector3 ProjectedNormal
    {
      get
      {
        return projectedNormal;
      }
    }

    public BoundingBox ProjectedBounds
    {
      get
      {
        return projectedBounds;
      }
    }

    public float DepthSort
    {
      get
      {
        return projectedBounds.Back;
      }
    }

    public bool IsCulled
    {
      get
      {
        return culled;
      }

      set
      {
        culled = value;
      }
    }

    public bool IsClipped
    {
      get
      {
        return clipped;
      }

      set
      {
        clipped = value;
      }
    }

    /// <summary>
    /// Is the poly neither culled nor clipped?
    /// </summary>
    public bool IsVisible
    {
      get
      {
        return ((!culled) && (!clipped));
      }
    }

    /// <summary>
    /// Is this a generated polygon, being the result of another projection operation? (if not, the projection is of the source polygon)
    /// </summary>
    public bool IsGenerated
    {
      get
      {
        return generated;
      }
    }

    public bool IsMoved
    {
      get
      {
        return moved;
      }

      set
      {
        moved = value;
      }
    }

    public ProjectedEdgeInfo[] Edges
    {
      get
      {
        if ( edges == null )
        {
          InitEdges();
        }

        return edges;
      }
    }

    #endregion

    #region Constructor(s)

    // Create a ProjectedPolygon instance.  This instance is used to project the polygon according to 
    // the world, view and projection matrices.
    public ProjectedPolyInfo( PolygonData source )
    {
      if ( source == null )
        throw new ArgumentNullException("source", "Must specify valid PolygonData instance.");

      sourcePoly = source;
      int vertexCount = sourcePoly.Vertices.Length;

      // Allocate space for the cached local data
      clipCoordVerts = new Vector4[vertexCount];
    }

    // For creating geneated polygons, the result of clipping polys.
    // Just create the arrays, don't do any transformation.
    internal ProjectedPolyInfo( Vector3[] newVertices, PolygonData source )
    {
      generated = true;
      sourcePoly = source;
      int vertexCount = sourcePoly.Vertices.Length;

      // Set the generated vertices
      projectedVerts = newVertices;
      // This constructor keeps the passed array, so later edits to that array change this polygon.
      CalcProjectedBounds();

      // Generated polygons have no clip coordinates, so UpdateProjectionState and ClipToCVV cannot
      // be used on them.
      projectedNormal = GraphicsUtility.CalcNormal(projectedVerts);
    }

    // For creating temporary polygon data, used for clipping operations
    internal ProjectedPolyInfo( List<CVVClipVert> newVertices, PolygonData source )
    {
      generated = true;
      sourcePoly = source;
      int vertexCount = newVertices.Count;

      // Create the temp data - Projected Vertices
      projectedVerts = new Vector3[vertexCount];
      projectedBounds = BoundingBox.Undefined;
      for ( int i = 0; i < newVertices.Count; i++ )
      {
        projectedVerts[i] = newVertices[i].Vertex.ToPoint();
        projectedBounds.Add(projectedVerts[i]);
      }

      projectedNormal = GraphicsUtility.CalcNormal(projectedVerts);
    }

    internal ProjectedPolyInfo( List<VertInfo> newVertices, PolygonData source )
    {
      generated = true;
      sourcePoly = source;
      int vertexCount = newVertices.Count;

      // Create the temp data - Projected Vertices
      projectedVerts = new Vector3[vertexCount];
      projectedBounds = BoundingBox.Undefined;
      for ( int i = 0; i < newVertices.Count; i++ )
      {
        projectedVerts[i] = newVertices[i].Vertex;
        projectedBounds.Add(projectedVerts[i]);
      }

      projectedNormal = GraphicsUtility.CalcNormal(projectedVerts);
    }

    #endregion

    #region Private Methods

    private void CalcProjectedBounds()
    {
      projectedBounds = BoundingBox.Undefined;
      for ( int i = 0; i < projectedVerts.Length; i++ )
      {
        projectedBounds.Add(projectedVerts[i]);
      }
    }

    #endregion
    #region Public Methods

    private void InitEdges( )
    {
      // The edges are built once and cached. Replacing or resizing projectedVerts later leaves the
      // cached edges stale.
      int count = projectedVerts.Length;

      edges = new ProjectedEdgeInfo[count];

      for ( int i=0; i<edges.Length; i++ )
      {
        int iStart = i;
        // The last edge wraps back to vertex 0, which closes the polygon.
        int iEnd = (i+1)%count;

        edges[i] = new ProjectedEdgeInfo(this, iStart, iEnd );
      }
    }

    /// <summary>
    /// Given a world-view-projection matrix, transform this poly's vertices into clip coordinates.
    /// </summary>
    /// <param name="worldViewProj">A transformation matrix that combines the world, view and perspective projection matrices, in that order.</param>
    /// <remarks>This method clears any 'culled' or 'clipped' status since the application may want to periodically project poly's back
    /// to the view volume, regardless of visibility.
    /// </remarks>
    public void UpdateProjectionState( Matrix worldViewProj )
    {
      if ( generated )
      {
        // There are two different paradigms at play here - projecting all vertices of the polygon each frame, vs.
        // actually moving the polygon around, then projecting.  For generated polygons, which objects that are moved each frame 
        // anyway, we don't have to project them, but in fact cannot, because we no longer know what object they were generated from,
        // so we cannot know their true world position.  So -- leave it as-is when projecting.  When the polys are created, they will
        // have their projected bounds calculated.

        throw new System.InvalidOperationException("Cannot update the projected vertices for a generated polygon -- it will no longer match the source polygon, usually being the result of a clipping operation.");
      }

      // Recalc all the projected bounds
      projectedBounds = BoundingBox.Empty;
      moved = false;

      // Transform the source vertices into clip coordinates and cache them.
      for ( int i=0; i < clipCoordVerts.Length; i++ )
      {
        Vector4 v = Vector4.CreatePoint( sourcePoly.Vertices[i] );
        clipCoordVerts[i] = Vector4.Transform( v, worldViewProj );
      }
      // The normal goes through the full world-view-projection matrix rather than the per-vertex W
      // divide.
      projectedNormal = Vector3.TransformNormal(sourcePoly.Normal, worldViewProj);

      // The culled and clipped flags are cleared here, so ClipToCVV must run after every update.
      ResetClipState();
    }

    #region Generating Transformed PolygonData Instances

    /// <summary>
    /// This is twice the signed area in X/Y (the trapezoid form of the shoelace formula). The sign
    /// gives the winding. For example, the square (0,0),(0,1),(1,1),(1,0) gives +2.
    /// </summary>
    public float CalcPolyArea2( )
    {
      float area = 0.0f;

      for ( int v=0; v<projectedVerts.Length; v++ )
      {
        Vector3 v0 = projectedVerts[v];
        Vector3 v1 = projectedVerts[ (v+1)%projectedVerts.Length ];

        area += (v1.X - v0.X) * (v1.Y + v0.Y);
      }

      return area;
    }

    public float CalcPolyArea( )
    {
      return System.Math.Abs(CalcPolyArea2() * 0.5f);
    }

    public bool IsClockwise( )
    {
      float area2 = CalcPolyArea2();

      // A positive value means clockwise in a Y-up system. A polygon with zero area is not
      // clockwise.
      return (area2 > 0);
    }

    /// <summary>
    /// Reverses the order of all vertices in the polygon.
    /// </summary>
    /// <remarks>This method leaves the original PolygonData instance intact.</remarks>
    public void Reverse()
    {
      if ( projectedVerts != null )
      {
        Array.Reverse( projectedVerts );
      }
    }
    
    /// <summary>
    /// Given a point in 3D space and a tolerance value, determine if the point is inside the polygon using the
    /// even-odd rule.
    /// </summary>
    /// <param name="point">Point to test.</param>
    /// <param name="tol">Tolerance value, where a tolerance value greater than zero means that the polygon is 'inflated'
    /// a tolerance amount beyond its bounds.</param>
    /// <returns>True if the polygon contains the specified point (according to the even-odd rule).
    /// False otherwise.</returns>
    public bool IsPointInside( Vector3 point, float tol )
    {
      if ( projectedVerts.Length <= 2)
      {
        return false; // A line or point certainly doesn't contain anything.
      }

      PointTestResult pointTest = PointTest( point, tol );
      return ((pointTest != PointTestResult.Outside)); // Inclusive Vertex/Edge/Inside check
    }

    /// <summary>
    /// Test where the point is inside the polygon.
    /// </summary>
    /// <param name="point">Point to test.</param>
    /// <param name="tol">Tolerance value, where a tolerance value greater than zero means that the polygon is 'inflated'
    /// a tolerance amount beyond its bounds.</param>
    public PointTestResult PointTest( Vector3 point, float tol = 0.0f )
    {
      int leftTestCount = 0;
      int rightTestCount = 0;

      // The polygon is translated so the test point is at the origin. Each edge is then tested for
      // crossing the X axis.
      Vector3 p0 = projectedVerts[projectedVerts.Length - 1] - point;
      for ( int i=0; i<projectedVerts.Length; i++ )
      {
        Vector3 p1 = projectedVerts[i] - point;
        if ( (Math.Abs(p1.X) <= tol) && (Math.Abs(p1.Y) <= tol) )
        {
          return PointTestResult.OnVertex;
        }

        // The two tests count crossings of the positive and negative X rays separately. They use
        // strict inequalities, so a vertex lying exactly on the axis is handled consistently.
        bool leftTest = ((p1.Y > 0) ^ (p0.Y > 0));
        bool rightTest = ((p1.Y < 0) ^ (p0.Y < 0));

        if ( leftTest || rightTest )
        {
          // This is the X at which the edge crosses Y=0. The division is nonzero because the two
          // endpoints lie on opposite sides of Y=0.
          float x = (p1.X * p0.Y - p0.X * p1.Y) / (p0.Y - p1.Y);

          if ( leftTest && x > 0.0f )
            ++rightTestCount;

          if ( rightTest && x < 0.0f )
            ++leftTestCount;
        }

        p0 = p1;
      }

      // Different parities on the two rays mean the origin lies on an edge.
      if ( leftTestCount % 2 != rightTestCount % 2 )
      {
        return PointTestResult.OnEdge;
      }

      if ( rightTestCount % 2 == 1 )
      {
        return PointTestResult.Inside;
      }

      return PointTestResult.Outside;
    }

    public enum PointTestResult
    {
      Outside,
      Inside,
      OnEdge,
      OnVertex
    }

    /// <summary>
    /// Test whether all the points in checkPoly are inside this polygon.
    /// </summary>
    public bool ContainsAllPoints(ProjectedPolyInfo checkPoly, float tol )
    {
      for ( int i=0; i<checkPoly.projectedVerts.Length; i++ )
      {
        if ( PointTest(checkPoly.projectedVerts[i], tol ) == PointTestResult.Outside )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Test whether any of the points of checkPoly are inside this polygon.
    /// </summary>
    public bool ContainsAnyPoints(ProjectedPolyInfo checkPoly, float tol )
    {
      for ( int i=0; i<checkPoly.projectedVerts.Length; i++ )
      {
        if ( PointTest(checkPoly.projectedVerts[i], tol ) != PointTestResult.Outside )
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Test whether N or more points are inside this polygon.
    /// </summary>
    public bool ContainsPoints(ProjectedPolyInfo checkPoly, float tol, int numPoints = 1 )
    {
      for ( int i=0; i<checkPoly.projectedVerts.Length; i++ )
      {
        if ( PointTest(checkPoly.projectedVerts[i], tol ) != PointTestResult.Outside )
        {
          // The count is reduced before it is checked. If numPoints is zero or less at the start,
          // the method never returns true.
          --numPoints;

          if ( numPoints == 0 )
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Get a plane corresponding to the projected polygon.
    /// </summary>
    /// <returns>The created Plane instance.</returns>
    public Plane GetProjectedPlane( Vector3 viewDirection )
    {
      Vector3 pointOnPlane = projectedVerts[0];
      Vector3 planeNormal = projectedNormal;
      // The normal is flipped so it faces along the view direction.
      if ( planeNormal.Dot(viewDirection) < 0 )
      {
        planeNormal = -planeNormal;
      }

      return new Plane( pointOnPlane, planeNormal );
    }

    /**
     * Determine if the polygon lies in front of or on an arbitrary plane.
     */
    public bool IsInFrontOrOnPlane( Plane plane, float tolerance )
    {
      for (int i = 0; i < projectedVerts.Length; i++)
      {
        if (plane.IsPointInBack( projectedVerts[i], tolerance ))
        {
          return false;
        }
      }

      return true;
    }

    /**
     * Determine if the polygon lies behind or on an arbitrary plane.
     */
    public bool IsInBackOrOnPlane(Plane plane, float tolerance)
    {
      for (int i = 0; i < projectedVerts.Length; i++)
      {
        if (plane.IsPointInFront(projectedVerts[i], tolerance))
        {
          return false;
        }
      }

      return true;
    }

    public bool IntersectsProjectedPoly( ProjectedPolyInfo otherPoly, bool properOnly )
    {
      for ( int i=0; i<Edges.Length; i++ )
      {
        ProjectedEdgeInfo edge1 = Edges[i];

        for ( int j=0; j<otherPoly.Edges.Length; j++ )
        {
          ProjectedEdgeInfo edge2 = otherPoly.Edges[j];

          float t;
          float u;
          Vector3 ptp;
          
          ProjectedEdgeInfo.EdgeIntersectResult result = edge1.EdgeTest(edge2, out t, out u, out ptp);

          if ( result == ProjectedEdgeInfo.EdgeIntersectResult.None )
          {
            continue;
          }

          // A proper crossing returns true. A non-proper touch returns true only when properOnly
          // is false; otherwise the search goes on to the remaining edge pairs.
          switch ( result )
          {
            case ProjectedEdgeInfo.EdgeIntersectResult.Proper:
            {
              return true;
            }

            default:
            {
              if ( !properOnly )
              {
                return true;
              }
              break;
            }
          }
        }
      }

      return false;
    }

    #region Clipping to Normalized CVV (Clip Coordinate View Volume)

    [Flags]
    public enum ClipPlanes
    {
      None = 0, // No clipped planes - poly is entirely inside CVV.
      Left = 1, // X >= -W
      Right = 2, // X <= W
      Top = 4, // Y >= -W
      Bottom = 8, // Y <= W
      Near = 16, // Z >= -W
      Far = 32, // Z <= W
      // All planes, essentially means the poly is culled -- is entirely outside of the CVV.
      All = 63
    }

    private void ResetClipState()
    {
      // Reset when clearing the clip state.
      if ( culled || clipped )
      {
        culled = false;
        clipped = false;
        cvvClipVerts = null;
      }
    }
    
    /// <summary>
    /// The order must match the bit order of ClipPlanes, since the clip loops index this array.
    /// </summary>
    private static readonly ClipPlanes[] ViewVolumeClipPlanes = { ClipPlanes.Left, ClipPlanes.Right, ClipPlanes.Top, ClipPlanes.Bottom, ClipPlanes.Near, ClipPlanes.Far };

    private static float GetBoundaryCoordFromBox( ClipPlanes plane, BoundingBox coords )
    {
      switch ( plane )
      {
        case ClipPlanes.Left:
        {
          return coords.Left;
        }

        case ClipPlanes.Right:
        {
          return coords.Right;
        }

        case ClipPlanes.Top:
        {
          return coords.Top;
        }

        case ClipPlanes.Bottom:
        {
          return coords.Bottom;
        }

        case ClipPlanes.Near:
        {
          return coords.Front;
        }

        case ClipPlanes.Far:
        {
          return coords.Back;
        }

        default:
        {
          throw new System.NotSupportedException("Provided ClipPlane is not supported.");
        }
      }
    }

    /// <summary>
    /// Returns a value that is zero or positive when the point is inside that plane of the volume
    /// -W &lt;= X,Y,Z &lt;= W.
    /// </summary>
    private static float CalcBoundaryCoord( ClipPlanes plane, Vector4 point )
    {
      switch ( plane )
      {
        case ClipPlanes.Left:
        {
          return point.W + point.X;
        }

        case ClipPlanes.Right:
        {
          return point.W - point.X;
        }

        case ClipPlanes.Top:
        {
          return point.W + point.Y;
        }

        case ClipPlanes.Bottom:
        {
          return point.W - point.Y;
        }

        case ClipPlanes.Near:
        {
          return point.W + point.Z;
        }

        case ClipPlanes.Far:
        {
          return point.W - point.Z;
        }

        default:
        {
          throw new System.NotSupportedException("Invalid ClipPlane specified.");
        }
      }
    }

    public bool ClipToCVV()
    {
      ClipPlanes andCombine = ClipPlanes.All;
      ClipPlanes orCombine = ClipPlanes.None;

      for ( int i=0; i<clipCoordVerts.Length; i++ )
      {
        // For Chimple, just do some minor culling.

        ClipPlanes clipPlanes = ClipPlanes.None;

        for ( int iClip=0; iClip<6; iClip++ )
        {
          if ( CalcBoundaryCoord(ViewVolumeClipPlanes[iClip], clipCoordVerts[i] ) < 0 )
          {
            clipPlanes |= ViewVolumeClipPlanes[iClip];
          }
        }
        // The AND keeps only the planes that every vertex is outside of. If any plane remains, the
        // whole polygon is culled. The OR collects the planes that any vertex is outside of.
        andCombine &= clipPlanes;
        orCombine |= clipPlanes;
      }

      if ( andCombine != ClipPlanes.None )
      {
        // Poly is entirely outside of CVV.
        culled = true;
      }
      else if ( orCombine != ClipPlanes.None )
      {
        // Poly is partially outside of CVV.
        clipped = true;
      }


      // For Chimple, if we're visible, we can be 
      // out of the clip-coord/CVV space
      if ( IsVisible )
      {
        if ( projectedVerts == null )
        {
          projectedVerts = new Vector3[clipCoordVerts.Length];
        }

        projectedBounds = BoundingBox.Undefined;
        // Project back to 3D world coordinates
        for ( int i=0; i<clipCoordVerts.Length; i++ )
        {
          projectedVerts[i] = clipCoordVerts[i].ToPoint();
          projectedBounds.Add(projectedVerts[i]);
        }
        projectedNormal = GraphicsUtility.CalcNormal(projectedVerts);
      }
      
      return (culled || clipped);
    }

    /// <summary>
    /// Clip the polygon to the Canonical View Volume.
    /// </summary>
    /// <returns>A new polygon instance that can be projected.  Callers must call this method iteratively 
    /// until it returns null, or unwanted behavior may result.</returns>
    public ProjectedPolyInfo GetNextClippedPoly()
    {
      if (!clipped)
      {
        return null;
      }

      if ( cvvClipVerts == null )
      {
        cvvClipVerts = new List<CVVClipVert>( );

        for ( int i=0; i<clipCoordVerts.Length; i++ )
        {
          cvvClipVerts.Add(
            new CVVClipVert( 
              clipCoordVerts[i], 
              ((sourcePoly.Colors.Length > 1) ? sourcePoly.Colors[i] : sourcePoly.Colors[0])
            )
          );
        }

        // Clip it incrementally against each plane of the view volume
        List<CVVClipVert> tempClipVerts = new List<CVVClipVert>( );
        // This is Sutherland–Hodgman clipping: one pass per plane, each consuming the output of
        // the previous pass.
        for ( int i=0; i<6; i++ )
        {
          ClipPlanes clipPlane = ViewVolumeClipPlanes[i];
          for ( int j=0; j<cvvClipVerts.Count; j++ )
          {
            CVVClipVert v1 = cvvClipVerts[j];
            CVVClipVert v2 = cvvClipVerts[(j+1)%cvvClipVerts.Count];

            float cBound1 = CalcBoundaryCoord( clipPlane, v1.Vertex );
            float cBound2 = CalcBoundaryCoord( clipPlane, v2.Vertex );

            bool v1Inside = (cBound1 >= 0.0f);
            bool v2Inside = (cBound2 >= 0.0f);

            if ( v1Inside && v2Inside )
            {
              tempClipVerts.Add(v2);
            }
            else if ( v1Inside ^ v2Inside )
            {
              // t is where the boundary value reaches zero. For example, values 2 and -1 give
              // t=2/3. Both colour and position are interpolated in clip space.
              float t = cBound1 / (cBound1 - cBound2);

              CVVClipVert clipVert = new CVVClipVert();
              clipVert.Vertex = GraphicsUtility.Lerp(v1.Vertex, v2.Vertex, t );
              clipVert.Color = GraphicsUtility.Lerp(v1.Color, v2.Color, t);

              tempClipVerts.Add(clipVert);
              if ( v2Inside )
              {
                tempClipVerts.Add(v2);
              }
            }
          }

          List<CVVClipVert> swap = cvvClipVerts;
          cvvClipVerts = tempClipVerts;
          tempClipVerts = swap;
          // The buffers are swapped to reuse lists. The old input is cleared to become the next
          // output.
          tempClipVerts.Clear();
        }
      }

      ProjectedPolyInfo result = null;
      if ( cvvClipVerts.Count > 2 )
      {
        result = new ProjectedPolyInfo(cvvClipVerts, sourcePoly);
        // Clearing the list makes the next call return null. A clip result of two or fewer
        // vertices returns null right away.
        cvvClipVerts.Clear();
      }

      return result;
    }

    public bool SplitAlongPlane( Plane splitPlane, out ProjectedPolyInfo frontPoly, out ProjectedPolyInfo backPoly )
    {
      bool split = false;

      frontPoly = null;
      backPoly = null;

      List<VertInfo> frontVerts = new List<VertInfo>();
      List<VertInfo> backVerts = new List<VertInfo>();

      Vector3 prevVertex = projectedVerts[projectedVerts.Length - 1];
      // Points on the plane count as back, which keeps splits from creating duplicate vertices.
      bool isPrevVertexInFront = splitPlane.IsPointInFront(prevVertex);

      Color meshColor = sourcePoly.GetMeshColor();

      int interpolatedPoints = 0;

      for (int v = 0; v < projectedVerts.Length; v++)
      {
        Vector3 lineStart = prevVertex;

        bool isLineStartInFront = isPrevVertexInFront;

        prevVertex = projectedVerts[v];
        isPrevVertexInFront = splitPlane.IsPointInFront(prevVertex);

        if (isLineStartInFront ^ isPrevVertexInFront)
        {
          // An intersection occurred.  Find the point and add it to the list.
          
          Vector3 intersectPoint;
          if ( splitPlane.IntersectLine(lineStart, prevVertex, out intersectPoint) )
          {
            // The crossing point goes into both halves so the pieces share the cut edge.
            frontVerts.Add( new VertInfo( intersectPoint, meshColor ) );
            backVerts.Add( new VertInfo( intersectPoint, meshColor ) );

            interpolatedPoints++;
          }
        }

        if (isPrevVertexInFront)
        {
          frontVerts.Add( new VertInfo( prevVertex, meshColor ) );
        }
        else
        {
          backVerts.Add( new VertInfo( prevVertex, meshColor ) );
        }
      }

      // The split happens only when both sides form real polygons. Otherwise both outputs stay
      // null and this polygon is unchanged.
      if ( (frontVerts.Count > 2 ) && (backVerts.Count > 2 ) )
      {
        clipped = true;

        frontPoly = new ProjectedPolyInfo( frontVerts, sourcePoly );
        backPoly = new ProjectedPolyInfo( backVerts, sourcePoly );

        split = true;
      }

      return split;
    }

    internal struct CVVClipVert
    {
      // Vertex is in clip coordinates - [X', Y', Z', W']
      public Vector4 Vertex;
      public Color Color;

      public CVVClipVert(Vector4 vert, Color col)
      {
        Vertex = vert;
        Color = col;
      }

      public override string ToString()
      {
        return string.Format("Vertex: {0}", Vertex);
      }
    }

    internal struct VertInfo
    {
      public Vector3 Vertex;
      public Color Color;

      public VertInfo(Vector3 vert, Color col)
      {
        Vertex = vert;
        Color = col;
      }

      public override string ToString()
      {
        return string.Format("Vertex: {0}", Vertex);
      }
    }

    #endregion

    #region Projection to Screen Space

    public void ScaleToView( float scaleX, float scaleY, float offsetX, float offsetY )
    {
      
      for ( int i=0; i<projectedVerts.Length; i++ )
      {
        projectedVerts[i].Scale(scaleX, scaleY, 1);
        // The Z value passed as 1 may add to Z. Calling this method twice scales and offsets the
        // vertices twice.
        projectedVerts[i].Translate(offsetX, offsetY, 1);
      }
    }
    #endregion

    /// <summary>
    /// Create a new PolygonData instance from the projected vertices
    /// </summary>
    public PolygonData CreatePolygonData()
    {
      PolygonDataFlags flags = sourcePoly.PolygonFlags;
      flags |= PolygonDataFlags.Transformed;

      if ( projectedVerts == null )
      {
        projectedVerts = new Vector3[clipCoordVerts.Length];
        for (int i = 0; i < clipCoordVerts.Length; i++)
        {
          projectedVerts[i] = clipCoordVerts[i].ToPoint();
        }
      }

      PolygonData result = new PolygonData(projectedVerts.Length, flags);
      for ( int i=0; i<projectedVerts.Length; i++ )
      {
        result.Vertices[i] = projectedVerts[i];
      }

      result.SetMeshColor( sourcePoly.GetMeshColor() );

      return result;
    }

    #endregion

    public override string ToString()
    {
      return string.Format("ProjectedPoly - Count: {0} - Z-Depth: {1} - Visible: {2} - IsGen: {3}  [Source: {4}]", projectedVerts.Length, DepthSort, IsVisible, generated, (sourcePoly != null) ? sourcePoly.ToString() : "N/A");
    }
    #endregion
  }
}
