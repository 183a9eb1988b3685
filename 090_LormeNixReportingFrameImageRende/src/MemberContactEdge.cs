/*
 * A contact edge on a truss member outline, with corners taken from Member.Points. The points
 * split at End0Points into two end groups. Edge properties classify a side as a long side joining
 * the groups or wrapping from the last point to the first. Otherwise it is an end cut inside one
 * group. Winding comes from the corners adjacent to point 0.
 */
using LormeNix.Reporting.FrameImageHelper.Trusses;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class MemberContactEdge : ContactEdge
  {
    public int EndEdgeIndex
    {
      get
      {
        var member = (Member)Parent.Source;
        // For example, with End0Points 3, edge 1→2 has maximum index 2 and belongs to end 0, while
        // edge 2→3 belongs to end 1.
        int maxIndex = Math.Max(StartPointIndex, EndPointIndex);
        if (maxIndex < member.End0Points)
        {
          return 0;
        }
        else
        {
          return 1;
        }
      }
    }

    public bool IsLongEdge
    {
      get
      {
        var member = (Member)Parent.Source;
        int minIndex = Math.Min(StartPointIndex, EndPointIndex);
        int maxIndex = Math.Max(StartPointIndex, EndPointIndex);
        // With 6 points and End0Points 3, edges 0–5 and 2–3 are long. Edges 0–1, 1–2, 3–4 and 4–5
        // are end cuts.
        return (minIndex == 0 && maxIndex == member.Points.Count - 1) || (minIndex == member.End0Points - 1 && maxIndex == member.End0Points);
      }
    }

    public bool IsEndCutEdge => !IsLongEdge;

    public override bool IsSourceClockwise => IsMemberClockwise((Member)Parent.Source);

    public MemberContactEdge(ContactPolygon parent, int startPtIndex, double startParam, int endPtIndex, double endParam)
      : base(parent, ContactEdgeType.Member, startPtIndex, startParam, endPtIndex, endParam)
    { }

    public static bool IsMemberClockwise(Member member)
    {
      // Member.Points must be a List<Vector2>; otherwise the as-cast yields null and indexing
      // throws NullReferenceException.
      var points = member.Points as System.Collections.Generic.List<Vector2>;
      var face0end = member.End0Points;
      var p0 = points[0];
      var pAfter0 = points[face0end - 1];
      var pBefore0 = points[face0end];
      var vAfterDir = pAfter0 - p0;
      var v0Dir = pBefore0 - p0;
      // Compares the vectors from point 0 to points End0Points-1 and End0Points; a zero
      // (collinear) determinant counts as clockwise.
      return vAfterDir.Determinant(v0Dir) >= 0;
    }

    /// <summary>
    /// Parent.Source must be a Member, or the cast throws InvalidCastException.
    /// </summary>
    protected override Vector2 GetIndexedPoint(int index) => ((Member)Parent.Source).Points[index];

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("{0} {1:D}({2:F3}) -> {3:D}({4:F3})", ((Member)Parent.Source).Id, StartPointIndex, StartParameter, EndPointIndex, EndParameter);
      if (SharedEdge != null)
      {
        sb.AppendFormat(" shared with {0}", SharedEdge.Parent);
      }
      return sb.ToString();
    }
  }
}
