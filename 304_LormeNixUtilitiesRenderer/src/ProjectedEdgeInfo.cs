/*
 * Tests two projected polygon edges for intersection in the X-Y plane; Z is used only when the hit
 * point is interpolated. Each edge holds its polygon and two vertex indices and reads the vertices
 * from the polygon's ProjectedVerts on every access. EdgeTest solves both edges' parametric
 * equations with perpendicular dot products and classifies a hit by how near the parameters lie to
 * 0 or 1. It falls back to a same-line overlap check for parallel edges.
 */
using System;

namespace LormeNix.Utilities.Renderer
{
  // This class represents an edge of a projected polygon, defined by the indices
  // of its start and end vertices.  Edges are used to test for intersections
  // between projected polygons.
  internal class ProjectedEdgeInfo
  {
    #region Data Members

    ProjectedPolyInfo sourcePolygon;
    int index1;
    int index2;

    #endregion

    #region Public Properties

    public ProjectedPolyInfo SourcePolygon
    {
      get
      {
        return sourcePolygon;
      }
    }

    public int Index1
    {
      get
      {
        return index1;
      }
    }

    public int Index2
    {
      get
      {
        return index2;
      }
    }

    public Vector3 Vertex1
    {
      get
      {
        return sourcePolygon.ProjectedVerts[index1];
      }
    }

    public Vector3 Vertex2
    {
      get
      {
        return sourcePolygon.ProjectedVerts[index2];
      }
    }

    #endregion

    #region Constructor(s)

    /// <summary>
    /// Indices are stored as given and only resolved against ProjectedVerts when Vertex1 or Vertex2
    /// is read.
    /// </summary>
    public ProjectedEdgeInfo( ProjectedPolyInfo sourcePolygonData, int vertIndex1, int vertIndex2 )
    {
      sourcePolygon = sourcePolygonData;
      index1 = vertIndex1;
      index2 = vertIndex2;
    }

    #endregion

    public enum EdgeIntersectResult
    {
      None,
      Edge, // The edges are parallel and overlap.
      Vertex, // The intersection lies at or near an endpoint of either edge.
      Proper, // The edges cross away from their endpoints.
    }

    /// <summary>
    /// t is the parameter along this edge and u the parameter along sourceEdge. For example, this
    /// edge (0,0)-(2,0) and the other (1,-1)-(1,1) give d = -4 and t = u = 0.5, which is Proper
    /// with the point at (1,0).
    /// </summary>
    public EdgeIntersectResult EdgeTest( ProjectedEdgeInfo sourceEdge, out float t, out float u, out Vector3 intersectPoint )
    {
      intersectPoint = Vector3.Empty;
      t = 0.0f;
      u = 0.0f;

      Vector3 v0 = Vertex1;
      Vector3 v1 = Vertex2;

      Vector3 p0 = sourceEdge.Vertex1;
      Vector3 p1 = sourceEdge.Vertex2;

      Vector2 edgeVecA = new Vector2(v1.X - v0.X, v1.Y - v0.Y);
      Vector2 edgeVecB = new Vector2(p1.X - p0.X, p1.Y - p0.Y);

      Vector2 edgeNormal = new Vector2(-edgeVecB.Y, edgeVecB.X);

      float d = edgeNormal.Dot(edgeVecA);
      // d is the 2D cross product of the two edge vectors, so it scales with both edge lengths,
      // and values within 0.0001 of zero take the parallel branch.
      if ( Math.Abs(d) > 0.0001f)
      {
        Vector2 vecAB = new Vector2(p0.X - v0.X, p0.Y - v0.Y);

        float u1 = edgeNormal.Dot(vecAB);
        t = u1/d;

        // Outside [0,1] the crossing lies beyond this edge; the method then returns None, with t
        // and u keeping whatever was computed before the rejection.
        if ( t >= 0 && t <= 1 )
        {
          Vector2 edgeNormal2 = new Vector2(-edgeVecA.Y, edgeVecA.X);
          u = edgeNormal2.Dot(vecAB)/d;

          if ( u >= 0 && u <= 1 )
          {
            intersectPoint = v0 + Vector3.Scale(v1 - v0, t);

            // Parameters within 0.0001 of either end count as a vertex touch; for example, t =
            // 0.99995 gives Vertex.
            if ( t < 0.0001f || t > 0.9999f )
            {
              return EdgeIntersectResult.Vertex;
            }
            else if ( u < 0.0001f || u > 0.9999f )
            {
              return EdgeIntersectResult.Vertex;
            }

            return EdgeIntersectResult.Proper;
          }
        }
      }
      else
      {
        // Parallel edges must lie on the same line, and are then checked for overlapping extents.
        // The first endpoint found is reported as the intersection point.
        Vector2 lineNormal = new Vector2(-edgeVecA.Y, edgeVecA.X);
        if (Math.Abs(lineNormal.Dot(new Vector2(p0.X - v0.X, p0.Y - v0.Y))) > 0.0001f)
        {
          return EdgeIntersectResult.None;
        }
        // In the parallel case t and u stay 0 and only intersectPoint is set.
        if (IsPointBetween2D(v0, v1, p0))
        {
          intersectPoint = p0;
          return EdgeIntersectResult.Edge;
        }
        if (IsPointBetween2D(v0, v1, p1))
        {
          intersectPoint = p1;
          return EdgeIntersectResult.Edge;
        }

        if (IsPointBetween2D(p0, p1, v0))
        {
          intersectPoint = v0;
          return EdgeIntersectResult.Edge;
        }

        if (IsPointBetween2D(p0, p1, v1))
        {
          intersectPoint = v1;
          return EdgeIntersectResult.Edge;
        }
      }

      return EdgeIntersectResult.None;
    }

    /// <summary>
    /// Compares only one axis: X, or Y when the segment is vertical. This is enough because the
    /// caller has already found the point on the segment's line, and endpoints count as between.
    /// </summary>
    private bool IsPointBetween2D( Vector3 start, Vector3 end, Vector3 point )
    {
      if (start.X != end.X)
      {
        return (((start.X <= point.X) && (end.X >= point.X))
          || ((start.X >= point.X) && (end.X <= point.X)));
      }
      else
      {
        return (((start.Y <= point.Y) && (end.Y >= point.Y))
          || ((start.Y >= point.Y) && (end.Y <= point.Y)));
      }
    }

    public override string ToString()
    {
      return string.Format("{0}-{1} [ {2}, {3} ]", index1, index2, Vertex1, Vertex2);
    }
  }
}
