/*
 * Builds a member's geometry for drawing. Plan outlines come from the member's edge lines and its
 * start and end cut lines; from those outlines the code makes extruded contact surfaces, 2D plan
 * and elevation primitives, and 3D projection solids for each ply. Plan data flows from
 * GetBasePolygon through PlanPolygon and StartCornerFirst into PlanPrimitives, which draws a
 * masked outline, ply lines and an optional hole arrow. Projection methods dispatch on whether the
 * material is an IShapeMaterial, then walk the plies outward from the left line, trimming each
 * against the cuts with CalculateProjectionEndPts (state carried by ref from ply to ply) and
 * extruding with AddFaces. All members are static; each drawing method appends to the caller's
 * GroupPrimitive, and most then OR every child mask into the group mask.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Member
{
  public class MemberCalculator
  {

    #region Plan Polygons


    /// <summary>
    /// Get the 4 pointed plan polygon for a regular member
    /// </summary>
    public static Polygon4 PlanPolygon4(MemberInfo memberInfo, float width, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      // The base quadrilateral is returned unchanged unless an end has two or more cut lines. In
      // that case, the corners at that end are pushed outward along the side edges to where the
      // apex of the first two cut lines projects. The base order puts index 0 and 3 on the start
      // cut and index 1 and 2 on the end cut.
      Polygon4 polygon = GetBasePolygon(memberInfo, width, startEndCut, endEndCut);
      // Allow for start and end cut lines
      if (memberInfo.StartCutLines.Count > 1 || memberInfo.EndCutLines.Count > 1)
      {
        FPoint p1 = polygon[0];
        FPoint p2 = polygon[1];
        FPoint p3 = polygon[2];
        FPoint p4 = polygon[3];
        // le1 runs along one side through the start and end corners, and le2 along the other side.
        // Projecting the apex onto them keeps every moved corner on a member edge.
        LineEq le1 = new LineEq(p1, p2);
        LineEq le2 = new LineEq(p4, p3);
        if (memberInfo.StartCutLines.Count > 1)
        {
          FPoint intersect = memberInfo.StartCutLines[0].Intersect(memberInfo.StartCutLines[1]);
          FPoint projected1 = le1.Project(intersect);
          // A corner only moves when the projected apex lies farther from the opposite corner than
          // the corner does, so the outline can only lengthen. Example: p2 at 0 and p1 at distance
          // 10; a projection at distance 12 replaces p1, while one at 8 leaves p1 where it is.
          if (p2.DistanceSq(p1) < p2.DistanceSq(projected1))
            p1 = projected1;
          FPoint projected2 = le2.Project(intersect);
          if (p3.DistanceSq(p4) < p3.DistanceSq(projected2))
            p4 = projected2;
        }
        if (memberInfo.EndCutLines.Count > 1)
        {
          FPoint intersect = memberInfo.EndCutLines[0].Intersect(memberInfo.EndCutLines[1]);
          FPoint projected1 = le1.Project(intersect);
          // This mirrors the start-cut test, measured from the start corners, so the end corners
          // only move outward.
          if (p1.DistanceSq(p2) < p1.DistanceSq(projected1))
            p2 = projected1;
          FPoint projected2 = le2.Project(intersect);
          if (p4.DistanceSq(p3) < p4.DistanceSq(projected2))
            p3 = projected2;
        }
        // The polygon is rebuilt here only because a corner may have changed; on the no-extra-cut
        // path the base polygon is returned as it is.
        polygon = new Polygon4(p1, p2, p3, p4);
      }

      return polygon;
    }

    /// <summary>
    /// Builds a four- to six-point outline from the base quadrilateral, without moving any corner.
    /// The apex of a two-line end cut is inserted between corners 1 and 2, which both lie on the
    /// end cut. The apex of a two-line start cut is appended after corner 3, which closes back to
    /// corner 0 on the start cut. Only the first two cut lines of each end are used.
    /// </summary>
    public static PolygonN PlanPolygon(MemberInfo memberInfo, float width, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      PolygonN polygon = new PolygonN(GetBasePolygon(memberInfo, width, startEndCut, endEndCut));

      // Allow for start and end cut lines
      if (memberInfo.StartCutLines.Count > 1 || memberInfo.EndCutLines.Count > 1)
      {
        // Add 5th point, if necessary
        PolygonN pgn = new PolygonN(polygon);
        // pgn keeps the base corners while polygon is refilled in the new order.
        polygon = new PolygonN();
        polygon.AddPoint(pgn[0]);
        polygon.AddPoint(pgn[1]);
        if (memberInfo.EndCutLines.Count > 1)
        {
          FPoint intersect = memberInfo.EndCutLines[0].Intersect(
              memberInfo.EndCutLines[1]);
          // A null apex, as when the two cut lines do not meet, is left out. The point count
          // therefore depends on the geometry as well as on the number of cut lines.
          if(intersect!=null) polygon.AddPoint(intersect);
        }
        polygon.AddPoint(pgn[2]);
        polygon.AddPoint(pgn[3]);
        if (memberInfo.StartCutLines.Count > 1)
        {
          FPoint intersect = memberInfo.StartCutLines[0].Intersect(
              memberInfo.StartCutLines[1]);
          if(intersect!=null) polygon.AddPoint(intersect);
        }
      }

      return polygon;
    }

    /// <summary>
    /// Rotates the outline one place to the right so that the start apex, which PlanPolygon
    /// appended last, becomes point 0. It repeats the same intersection test PlanPolygon used, so
    /// no rotation happens when no apex was added. Example: [c0, c1, e, c2, c3, s] becomes [s, c0,
    /// c1, e, c2, c3].
    /// </summary>
    private static PolygonN StartCornerFirst(PolygonN pgn, MemberInfo memberInfo)
    {
      if (memberInfo.StartCutLines.Count < 2 ||
          memberInfo.StartCutLines[0].Intersect(memberInfo.StartCutLines[1]) == null)
        return pgn;
      PolygonN rotated = new PolygonN();
      // The last point goes first and the rest follow in their original order; the point count is
      // unchanged.
      rotated.AddPoint(pgn[pgn.NumPoints - 1]);
      for (int i = 0; i < pgn.NumPoints - 1; i++)
        rotated.AddPoint(pgn[i]);
      return rotated;
    }

    /// <summary>
    /// Produces the member's four plan corners by meeting its two width-offset edge lines with the
    /// start and end cuts, then orders them with a fixed turning sense. Both cut lists must hold at
    /// least one line, because index 0 of each is read unconditionally.
    /// </summary>
    private static Polygon4 GetBasePolygon(MemberInfo memberInfo, float width, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      // line1 and line2 are the two sides of a member that is width wide. Their placement relative
      // to the reference line is decided in MemberInfo.
      memberInfo.CreateEdgeLines(width, out var line1, out var line2);

      // Adjust end points for regular cuts
      ProjectedEndPts(line1, line2, memberInfo.StartCutLines,
          memberInfo.EndCutLines[0], startEndCut,
          out var p1, out var p4);
      // The first line of the opposite end is passed as a length reference for Hip, Valley and
      // Common squaring. p1 and p4 are the start corners on line1 and line2; p2 and p3 are the end
      // corners.
      ProjectedEndPts(line1, line2, memberInfo.EndCutLines,
          memberInfo.StartCutLines[0], endEndCut,
          out var p2, out var p3);

      // Figure out which side if the member the points are on
      FPoint f1;
      FPoint f2;
      FPoint f3;
      FPoint f4;
      // sp runs along line1 from start to end, and ep runs from line1's start corner to line2's
      // start corner. The sign of their cross product tells which side of line1 line2 lies on.
      FPoint sp = p2 - p1;
      FPoint ep = p4 - p1;
      // Example: p1=(0,0), p2=(10,0), p4=(0,1) gives 10·1−0·0=10>0, so the order is p4,p3,p2,p1 =
      // (0,1),(10,1),(10,0),(0,0). With p4=(0,−1) the value is −10, giving
      // (0,0),(10,0),(10,−1),(0,−1). Both orders turn clockwise with y up.
      if (sp.X * ep.Y - sp.Y * ep.X > 0)
      {
        f1 = p4;
        f3 = p3;
        f4 = p2;
        f2 = p1;
      }
      else
      {
        f1 = p1;
        f3 = p2;
        f4 = p3;
        f2 = p4;
      }
      // The resulting order is always: index 0 and 3 on the start cut, index 1 and 2 on the end
      // cut, edge 0–1 along one side and edge 2–3 along the other. PlanPolygon and the segment
      // masking in PlanPrimitives depend on this layout.
      Polygon4 polygon = new Polygon4(f1, f3, f4, f2);

      return polygon;
    }

    /// <summary>
    /// Finds one end's corner on each edge line. When there is exactly one cut line and the cut is
    /// Hip, Valley or Common, the end is squared: one edge/cut intersection is kept and projected
    /// perpendicularly onto the other edge. In every other case, line1 meets the first cut line and
    /// line2 meets the last.
    /// </summary>
    public static void ProjectedEndPts(LineEq line1, LineEq line2, LineEqArray cutLines, LineEq oppEndLine, TrussEndCut cut, out FPoint retPt1, out FPoint retPt2)
    {
      retPt1 = retPt2 = null;
      bool projected = false;
      if (cutLines.Count == 1)
      {
        // ptA and ptC are where line1 and line2 meet the cut. ptB is where line1 meets the
        // opposite end, and ptD is ptB projected onto line2. |AB| and |CD| are therefore the two
        // edge lengths measured from the far end.
        FPoint ptA = line1.Intersect(cutLines[0], out bool arb);
        FPoint ptB = line1.Intersect(oppEndLine, out arb);
        FPoint ptC = line2.Intersect(cutLines[0], out arb);
        FPoint ptD = line2.Project(ptB);
        switch (cut)
        {
          case TrussEndCut.Hip:
          case TrussEndCut.Valley:
          case TrussEndCut.Common:
            {
              // For Common and Hip, the end is squared at the corner of the shorter edge; for
              // Valley, at the longer edge. Example: |AB|=100 and |CD|=104 uses ptA for Common, so
              // both edges end about 100 from the far end; Valley uses ptC, giving about 104.
              if (BetterLength(ptA, ptB, ptC, ptD, cut))
              {
                retPt1 = ptA;
                retPt2 = line2.Project(ptA);
              }
              else
              {
                retPt1 = line1.Project(ptC);
                retPt2 = ptC;
              }
              projected = true;
            }
            break;
          default:
            break;
        }
      }

      //Use Intercept
      if (!projected)
      {
        // This is the fallback for square or other cuts and for multi-line ends. The out-parameter
        // overload supplies the intersection points directly.
        line1.Intersect(cutLines[0], out retPt1);
        line2.Intersect(cutLines[cutLines.Count - 1], out retPt2);
      }
    }

    /// <summary>
    /// Compares squared lengths, so no square roots are needed. The first pair being shorter is the
    /// preferred answer for Common and Hip; for any other cut type (only Valley reaches here) the
    /// answer is inverted.
    /// </summary>
    private static bool BetterLength(FPoint linePt1, FPoint linePt2, FPoint linePt3, FPoint linePt4, TrussEndCut spantype)
    {
      bool betterAsMaster = linePt1.DistanceSq(linePt2) < linePt3.DistanceSq(linePt4);
      if (spantype == TrussEndCut.Common || spantype == TrussEndCut.Hip)
        return betterAsMaster;
      return !betterAsMaster;
    }
    #endregion

    #region Contact Surfaces

    /// <summary>
    /// For a plain four-corner outline, one start line is assumed. That leaves 4−1−2 = 1 end line,
    /// which is tagged End rather than EndCut.
    /// </summary>
    private static ContactSurfaceCollection ContactSurfaces(Polygon4 poly, float depth, float topHt)
    {
      return ContactSurfaces(new PolygonN(poly), depth, topHt, 1);
    }

    /// <summary>
    /// Extrudes a plan outline into top and bottom faces at topHt and topHt−depth, plus one side
    /// face per outline edge. Each side face is typed by the edge's position: edge 0 Left, then
    /// numEndLines end edges, then Right, then the start edges. The outline must already follow
    /// this order, as PlanPolygon's does. An empty collection is returned for a null outline, for a
    /// depth that is not positive, or when the counts leave no start or end edge.
    /// </summary>
    public static ContactSurfaceCollection ContactSurfaces(PolygonN poly, float depth, float topHt, int numStartLines)
    {
      ContactSurfaceCollection csc = new ContactSurfaceCollection();
      if (poly != null)
      {
        // Points within the tolerance distance are merged first, and the side count is taken
        // afterwards, so a near-duplicate point removes an edge rather than creating a zero-length
        // face.
        PolygonN ply = poly.RemovedDuplicatePoints(Units.ToleranceDistance);
        int npt = ply.NumberOfSides;    // set to number of sides.
        // Example: 6 sides with 2 start lines gives 6−2−2 = 2 end lines. Edge 0 is Left, edges 1–2
        // are EndCut, edge 3 is Right and edges 4–5 are StartCut.
        int numEndLines = npt - numStartLines - 2;  // set to number of ending cuts

        if (ply != null && depth > 0 && numStartLines > 0 && numEndLines > 0)
        {
          // Create top and bottom
          float btmHt = topHt - depth;
          ContactSurface topCs = new ContactSurface(ply, topHt, ContactFaceType.Top);
          csc.Add(topCs);
          ContactSurface bottomCs = new ContactSurface(ply, btmHt, ContactFaceType.Bottom);
          csc.Add(bottomCs);

          // An end or start with a single edge gets End or Start; with two or more edges each gets
          // EndCut or StartCut.
          for (int i = 0; i < npt; i++)
          {
            ContactFaceType fc;
            if (i == 0)
              fc = ContactFaceType.Left;
            else if (i >= 1 && i <= numEndLines)
              fc = numEndLines < 2 ? ContactFaceType.End : ContactFaceType.EndCut;
            else if (i == (numEndLines + 1))
              fc = ContactFaceType.Right;
            else
              fc = numStartLines < 2 ? ContactFaceType.Start : ContactFaceType.StartCut;

            // k wraps to 0 so the last edge closes back to the first point.
            int k = i + 1;
            if (k >= npt) k = 0;
            // Side corners go top i, top k, bottom k, bottom i. Top and bottom are indexed by
            // outline point, so both surfaces must keep the outline's point order.
            ContactSurface cs = new ContactSurface(fc,
topCs[i], topCs[k], bottomCs[k], bottomCs[i]);
            csc.Add(cs);
          }

        }
      }
      return csc;
    }

    /// <summary>
    /// Uses the same face layout and typing as ContactSurfaces. The difference is that the top
    /// points are dropped vertically onto topPlane and the bottom points onto a plane parallel to
    /// it, so both faces follow the slope instead of sitting at fixed heights. The face-type rule
    /// is written out twice, so both copies must change together.
    /// </summary>
    public static ContactSurfaceCollection SlopedContactSurfaces(PolygonN poly, float depth, float topHt, int numStartLines, Plane3D topPlane)
    {
      ContactSurfaceCollection csc = new ContactSurfaceCollection();
      if (poly != null)
      {
        PolygonN ply = poly.RemovedDuplicatePoints(Units.ToleranceDistance);
        int npt = ply.NumberOfSides;    // set to number of sides.
        int numEndLines = npt - numStartLines - 2;  // set to number of ending cuts

        if (ply != null && depth > 0 && numStartLines > 0 && numEndLines > 0)
        {
          // Every outline point keeps its plan X/Y and takes its Z from the plane, so the indices
          // match the outline's.
          Point3D[] topPts = topPlane.ProjectPointsVertically(ply.Points);
          ContactSurface topCs = new ContactSurface(ContactFaceType.Top, topPts);
          csc.Add(topCs);
          // The bottom uses the plane that Plane3D reports as parallel at distance depth; its
          // direction of offset is defined there.
          Point3D[] bottomPts = topPlane.ParallelPlane(depth).ProjectPointsVertically(ply.Points);
          ContactSurface bottomCs = new ContactSurface(ContactFaceType.Bottom, bottomPts);
          csc.Add(bottomCs);

          for (int i = 0; i < npt; i++)
          {
            ContactFaceType fc;
            if (i == 0)
              fc = ContactFaceType.Left;
            else if (i >= 1 && i <= numEndLines)
              fc = numEndLines < 2 ? ContactFaceType.End : ContactFaceType.EndCut;
            else if (i == numEndLines + 1)
              fc = ContactFaceType.Right;
            else
              fc = numStartLines < 2 ? ContactFaceType.Start : ContactFaceType.StartCut;

            int k = i + 1;
            if (k >= npt) k = 0;
            ContactSurface cs = new ContactSurface(fc,
    topCs[i], topCs[k], bottomCs[k], bottomCs[i]);
            csc.Add(cs);
          }
        }
      }
      return csc;
    }

    #endregion

    #region Plan Primitives
    /// <summary>
    /// Forwards to the full overload, using colorMask as the fill colour as well.
    /// </summary>
    public static void PlanPrimitives(GroupPrimitive gp, MemberInfo memberInfo, float matWidth, int plies,
   Mask mask, Mask colorMask, Mask plyColorMask, Mask startMask, Mask endMask, Mask leftMask, Mask rightMask,
   bool fillPolyWithColor,
     TrussEndCut startEndCut, TrussEndCut endEndCut, ColorLineStyleInfo colorLineStyleInfo,
     bool drawHolesSymbol, Mask holeColorMask, Mask holeMask)
    {
      PlanPrimitives(gp, memberInfo, matWidth, plies, 
        mask, colorMask, plyColorMask, startMask, endMask, leftMask, rightMask,
        fillPolyWithColor,
        startEndCut, endEndCut, colorLineStyleInfo,
        colorMask, drawHolesSymbol, holeColorMask, holeMask);
    }
    public static void PlanPrimitives(GroupPrimitive gp, MemberInfo memberInfo, float matWidth, int plies,
  Mask mask, Mask colorMask, Mask plyColorMask, Mask startMask, Mask endMask, Mask leftMask, Mask rightMask,
  bool fillPolyWithColor,
    TrussEndCut startEndCut, TrussEndCut endEndCut, ColorLineStyleInfo colorLineStyleInfo,
    Mask fillColorMask, bool drawHolesSymbol, Mask holeColorMask, Mask holeMask)
    {
      float width = matWidth * plies;
      // StartCornerFirst must run on PlanPolygon's result. The segment masks and the end-segment
      // lookups below assume the start apex, when there is one, sits at index 0.
      PolygonN pgn = StartCornerFirst(PlanPolygon(memberInfo, width, startEndCut, endEndCut), memberInfo);
      PointF[] pts = new PointF[pgn.NumPoints];
      for (int i = 0; i < pgn.NumPoints; i++)
        pts[i] = pgn[i];

      // Create primitive
      Shared.DrawingPrimitives.PolyLine polyLineP = new Shared.DrawingPrimitives.PolyLine(mask, pts, true);
      // Outline colour, and fill colour when fillPolyWithColor is set, are independent of the
      // drawing mask passed to the constructor.
      polyLineP.ColorMask = colorMask;
      if (fillPolyWithColor)
        polyLineP.FillMask = fillColorMask;

      // Complete segment masking
      if (pgn.NumPoints > 3)
      {
        // Segment masks follow the outline order from PlanPolygon with the start corner moved
        // first: a is an extra start corner, b
        // an extra end corner. Up to six segments occur when both ends have two cut lines.
        bool a = memberInfo.StartCutLines.Count > 1;
        bool b = memberInfo.EndCutLines.Count > 1;
        // The array size comes from the polyline itself, so it matches its segment count.
        Mask[] segMask = new Mask[polyLineP.NumberOfSegmentMasks];
        // Cases, with a as the start apex and b as the end apex. No apex: left, end, right, start.
        // a only: start, left, end, right, start. b only: left, end, end, right, start. Both:
        // start, left, end, end, right, start. These follow the point orders [s,]c0,c1,[e,]c2,c3.
        segMask[0] = a ? startMask : leftMask;
        segMask[1] = a ? leftMask : endMask;
        segMask[2] = (a || b) ? endMask : rightMask;
        segMask[3] = (a && b) ? endMask : ((!a && !b) ? startMask : rightMask);
        if (pgn.NumPoints > 4)
          segMask[4] = (a && b) ? rightMask : startMask;
        if (pgn.NumPoints > 5)
          segMask[5] = startMask;
        polyLineP.SetSegmentMasks(segMask);
      }

      if (colorLineStyleInfo != null)
        polyLineP.ColorLineStyle = colorLineStyleInfo;
      gp.Primitives.Add(polyLineP);

      // Set up member end segments
      int startSearch = memberInfo.StartCutLines.Count > 1 ? 1 : 0;
      // seg is the index of the first end corner: 1 with no start apex, 2 when the start apex
      // shifted the points.
      int seg = 1;
      LineSegArray startLines = new LineSegArray();
      LineSegArray endLines = new LineSegArray();
      // The segment from the last point to point 0 is always a start edge. With a start apex, the
      // apex-to-c0 segment is added as the other start part. With an end apex, the two end parts
      // are c1–e and e–c2.
      startLines.Add(new LineSeg(pgn[0], pgn[pgn.NumPoints - 1]));
      if (memberInfo.StartCutLines.Count > 1)
      {
        startLines.Add(new LineSeg(pgn[0], pgn[1]));
        seg++;
      }
      endLines.Add(new LineSeg(pgn[seg], pgn[seg + 1]));
      if (memberInfo.EndCutLines.Count > 1)
      {
        seg++;
        endLines.Add(new LineSeg(pgn[seg], pgn[seg + 1]));
      }

      // Determine layout
      LineEq line1 = new LineEq(pgn[startSearch], pgn[startSearch + 1]);
      LineEq lefMemberLine = line1;
      float plyWidth = matWidth;
      // One separator per pair of adjacent plies (plies−1 lines), each offset a further matWidth
      // from the previous one, because line1 is advanced at the end of each pass.
      for (int p = 0; p < plies - 1; p++)
      {
        LineEq lineSep = line1.ParallelVectorDis(plyWidth);
        Shared.DrawingPrimitives.Line plyLine = new Shared.DrawingPrimitives.Line();
        // A notched end has two segments, so each segment is tried in turn and the first hit is
        // used. If either end is missed, plyLine remains the default-constructed Line, which is
        // still coloured and added.
        if (memberInfo.StartCutLines.Count > 1 || memberInfo.EndCutLines.Count > 1)
        {
          FPoint startPt = null;
          foreach (LineSeg seg1 in startLines)
          {
            if (lineSep.Intersect(seg1, ref startPt))
              break;
          }

          FPoint endPt = null;
          foreach (LineSeg seg2 in endLines)
          {
            if (lineSep.Intersect(seg2, ref endPt))
              break;
          }

          if (startPt != null && endPt != null)
            plyLine = new Shared.DrawingPrimitives.Line(mask, (PointF)startPt, (PointF)endPt);
        }
        else
        {
          // Straight ends intersect the separator with the single infinite cut line at each end.
          plyLine = new Shared.DrawingPrimitives.Line(mask, (PointF)lineSep.Intersect(
              memberInfo.StartCutLines[0]),
              (PointF)lineSep.Intersect(
                  memberInfo.EndCutLines[0]));
        }
        // Ply lines take plyColorMask, so they can be coloured apart from the outline.
        plyLine.ColorMask = plyColorMask;
        if (colorLineStyleInfo != null)
          plyLine.ColorLineStyle = colorLineStyleInfo;
        gp.Primitives.Add(plyLine);

        line1 = new LineEq(lineSep);
      }

      // The arrow is placed on the first start segment and measured from the member's left edge
      // line, captured before the ply loop moved line1.
      if (drawHolesSymbol)
        DrawHoleSymbol(gp, startLines[0], lefMemberLine, holeMask, holeColorMask);

      // Bounding mask
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Convenience form: the one mask serves as drawing, colour, ply and edge masks, and no hole
    /// symbol is drawn.
    /// </summary>
    public static void PlanPrimitives(GroupPrimitive gp, MemberInfo memberInfo, float matWidth, int plies,
           Mask mask, bool fillPolyWithColor, TrussEndCut startEndCut, TrussEndCut endEndCut,
           ColorLineStyleInfo colorLineStyleInfo)
    {
      PlanPrimitives(gp, memberInfo, matWidth, plies, mask,
        mask, mask, mask, mask, mask, mask,
        fillPolyWithColor, startEndCut, endEndCut, colorLineStyleInfo, false, mask, mask);
    }

    /// <summary>
    /// Uses the ordinary plan drawing unless the view setting DrawMemberAsLine is on. In that case
    /// it builds a single PlyPolyLine carrying the outline, the ply separators and a centre line
    /// for each ply. The corner, end-segment and segment-mask logic copies the other overload and
    /// must stay in step with it.
    /// </summary>
    public static void PlanPrimitives(GroupPrimitive gp, MemberInfo memberInfo, float matWidth, int plies,
  Mask mask, Mask colorMask, Mask plyColorMask, Mask startMask, Mask endMask, Mask leftMask, Mask rightMask,
  bool fillPolyWithColor,
    TrussEndCut startEndCut, TrussEndCut endEndCut, ColorLineStyleInfo colorLineStyleInfo,
    Mask fillColorMask, bool drawHolesSymbol, Mask holeColorMask, Mask holeMask, Mask centerLineMask)
    {
      // The plain-drawing path passes every argument except centerLineMask, which only the line
      // form uses.
      if (!LormeNix.DisplayProperties.ProgramSettings.ViewProperties.DrawMemberAsLine)
      {
        PlanPrimitives(gp, memberInfo, matWidth, plies,
          mask, colorMask, plyColorMask, startMask, endMask, leftMask, rightMask,
          fillPolyWithColor,
          startEndCut, endEndCut, colorLineStyleInfo,
          fillColorMask, drawHolesSymbol, holeColorMask, holeMask);
        return;
      }

      PolygonN pgn = StartCornerFirst(PlanPolygon(memberInfo, matWidth * plies, startEndCut, endEndCut), memberInfo);
      PointF[] pts = new PointF[pgn.NumPoints];
      for (int i = 0; i < pgn.NumPoints; i++)
        pts[i] = pgn[i];

      // Set up member end segments
      bool multipleCuts = memberInfo.StartCutLines.Count > 1 || memberInfo.EndCutLines.Count > 1;
      // startSearch picks the first corner of the left side edge: index 1 when a start apex is at
      // 0, otherwise 0.
      int startSearch = memberInfo.StartCutLines.Count > 1 ? 1 : 0;
      int seg = 1;
      LineSegArray startLines = new LineSegArray();
      LineSegArray endLines = new LineSegArray();
      startLines.Add(new LineSeg(pgn[0], pgn[pgn.NumPoints - 1]));
      if (memberInfo.StartCutLines.Count > 1)
      {
        startLines.Add(new LineSeg(pgn[0], pgn[1]));
        seg++;
      }
      endLines.Add(new LineSeg(pgn[seg], pgn[seg + 1]));
      if (memberInfo.EndCutLines.Count > 1)
      {
        seg++;
        endLines.Add(new LineSeg(pgn[seg], pgn[seg + 1]));
      }

      // Ply separation lines
      LineEq line1 = new LineEq(pgn[startSearch], pgn[startSearch + 1]);
      // The left edge is kept so the centre-line pass below can restart from it after line1 has
      // moved.
      LineEq lefMemberLine = line1;
      float offset = matWidth;
      List<PlyPolyLine.Segment> plySegments = new List<PlyPolyLine.Segment>();
      for (int p = 0; p < plies - 1; p++)
      {
        LineEq lineSep = line1.ParallelVectorDis(offset);
        if (multipleCuts)
        {
          FPoint startPt = null;
          foreach (LineSeg seg1 in startLines)
          {
            if (lineSep.Intersect(seg1, ref startPt))
              break;
          }
          FPoint endPt = null;
          foreach (LineSeg seg2 in endLines)
          {
            if (lineSep.Intersect(seg2, ref endPt))
              break;
          }
          // Unlike the plain overload, a separator that misses an end segment is left out instead
          // of being added empty.
          if (startPt != null && endPt != null)
            plySegments.Add(new PlyPolyLine.Segment((PointF)startPt, (PointF)endPt));
        }
        else
        {
          plySegments.Add(new PlyPolyLine.Segment((PointF)lineSep.Intersect(memberInfo.StartCutLines[0]),
            (PointF)lineSep.Intersect(memberInfo.EndCutLines[0])));
        }
        line1 = new LineEq(lineSep);
      }

      // Ply center lines
      line1 = new LineEq(lefMemberLine);
      // The first centre line is half a ply in from the left edge and each later one a full ply
      // further. Example: matWidth 1.5 with 3 plies gives offsets 0.75, 2.25 and 3.75, one per
      // ply.
      offset = matWidth / 2.0f;
      List<PlyPolyLine.Segment> centerSegments = new List<PlyPolyLine.Segment>();
      for (int p = 0; p < plies; p++)
      {
        LineEq centerLine = line1.ParallelVectorDis(offset);
        if (multipleCuts)
        {
          FPoint startPt = null;
          foreach (LineSeg seg1 in startLines)
          {
            if (centerLine.Intersect(seg1, ref startPt))
              break;
          }
          FPoint endPt = null;
          foreach (LineSeg seg2 in endLines)
          {
            if (centerLine.Intersect(seg2, ref endPt))
              break;
          }
          if (startPt != null && endPt != null)
            centerSegments.Add(new PlyPolyLine.Segment((PointF)startPt, (PointF)endPt));
        }
        else
        {
          centerSegments.Add(new PlyPolyLine.Segment((PointF)centerLine.Intersect(memberInfo.StartCutLines[0]),
            (PointF)centerLine.Intersect(memberInfo.EndCutLines[0])));
        }
        line1 = new LineEq(centerLine);
        // From the second ply on, the step grows to a full ply width.
        offset = matWidth;
      }

      // Create primitive
      PlyPolyLine plyPolyLine = new PlyPolyLine(mask, plyColorMask, centerLineMask, pts, plySegments, centerSegments, true);
      // Outline colour and fill follow the same rules as in the plain overload.
      plyPolyLine.ColorMask = colorMask;
      if (fillPolyWithColor)
        plyPolyLine.FillMask = fillColorMask;

      // Complete segment masking
      if (pgn.NumPoints > 3)
      {
        // Same segment-role table as the plain overload, for the same point orders.
        bool a = memberInfo.StartCutLines.Count > 1;
        bool b = memberInfo.EndCutLines.Count > 1;
        Mask[] segMask = new Mask[plyPolyLine.NumberOfSegmentMasks];
        segMask[0] = a ? startMask : leftMask;
        segMask[1] = a ? leftMask : endMask;
        segMask[2] = (a || b) ? endMask : rightMask;
        segMask[3] = (a && b) ? endMask : ((!a && !b) ? startMask : rightMask);
        if (pgn.NumPoints > 4)
          segMask[4] = (a && b) ? rightMask : startMask;
        if (pgn.NumPoints > 5)
          segMask[5] = startMask;
        plyPolyLine.SetSegmentMasks(segMask);
      }

      if (colorLineStyleInfo != null)
        plyPolyLine.ColorLineStyle = colorLineStyleInfo;
      gp.Primitives.Add(plyPolyLine);

      if (drawHolesSymbol)
        DrawHoleSymbol(gp, startLines[0], lefMemberLine, holeMask, holeColorMask);

      // Bounding mask
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Draws a filled arrow across the start end of the member: a rectangular shaft, a circle at
    /// the shaft's start and a triangular head. Its size is a fixed internal length, the circle
    /// radius is half that length, and the arrow is centred half the start edge's length from
    /// line1.
    /// </summary>
    public static void DrawHoleSymbol(GroupPrimitive gp, LineSeg startSeg, LineEq line1, Mask switchMask, Mask holeColorMask)
    {
      // The symbol size is a fixed value from Units; it is not scaled by member width.
      float symbolSize = Units.TolInchHalfInchToInternal;
      float radius = symbolSize * 0.5f;
      // The sign flips when the start segment runs toward smaller X, or is vertical and runs
      // toward larger Y. This keeps the offsets below on a consistent side whichever way the
      // segment is stored.
      if (startSeg.StartPoint.X.IsGreaterThan(startSeg.EndPoint.X, Units.ToleranceDistance) ||
          (startSeg.IsVertical(Units.ToleranceDistance) && startSeg.StartPoint.Y.IsLessThan(startSeg.EndPoint.Y, Units.ToleranceDistance)))
        symbolSize *= -1;

      // Arrow shaft
      FPoint startPt = new FPoint();
      // startPt is where the left edge line meets the start segment.
      line1.Intersect(startSeg, ref startPt);
      // offsetLine is perpendicular to line1 at startPt, shifted by symbolSize, and is where the
      // shaft begins.
      LineEq offsetLine = new LineEq(line1.Perpendicular(startPt).ParallelDis(symbolSize));
      float shaftLength = symbolSize * 2;
      // The two shaft edges sit 0.2·symbolSize either side of the line at half the start-edge
      // length, giving a shaft 0.4·symbolSize thick.
      LineEq lowerLine = line1.ParallelVectorDis(startSeg.Length() / 2 - symbolSize * 0.2f);
      LineEq upperLine = line1.ParallelVectorDis(startSeg.Length() / 2 + symbolSize * 0.2f);
      // Each shaft edge starts on offsetLine and runs shaftLength, which is twice the signed
      // symbol size.
      LineSeg lowerSeg = lowerLine.GetASegment(lowerLine.Intersect(offsetLine), shaftLength);
      LineSeg upperSeg = upperLine.GetASegment(upperLine.Intersect(offsetLine), shaftLength);
      // The order lower start, lower end, upper end, upper start walks around the rectangle
      // without crossing itself.
      PointF[] pts = new PointF[] { (PointF)lowerSeg.StartPoint, (PointF)lowerSeg.EndPoint, (PointF)upperSeg.EndPoint, (PointF)upperSeg.StartPoint };
      Shared.DrawingPrimitives.PolyLine shaft = new Shared.DrawingPrimitives.PolyLine(switchMask, pts, true);
      SetHoleSymbol(shaft, holeColorMask);
      shaft.FillMask = holeColorMask;
      gp.Primitives.Add(shaft);

      // Circle at the shaft start
      FPoint center = new LineSeg(lowerSeg.StartPoint, upperSeg.StartPoint).MidPoint;
      // The circle is centred between the two shaft starts.
      Shared.DrawingPrimitives.Circle circle = new Shared.DrawingPrimitives.Circle(switchMask, (PointF)center, radius);
      SetHoleSymbol(circle, holeColorMask);
      circle.FillMask = holeColorMask;
      gp.Primitives.Add(circle);

      // Arrow head
      LineSeg endSeg = new LineSeg(lowerSeg.EndPoint, upperSeg.EndPoint);
      // The head base points are taken 1.5 radii along endSeg, once with end index 0 and once with
      // 1, so the head is sized from the circle rather than from the shaft.
      FPoint headPt1 = endSeg.FindPointDistFromEnd(radius * 1.5f, 0);
      FPoint headPt2 = endSeg.FindPointDistFromEnd(radius * 1.5f, 1);
      LineSeg headBase = new LineSeg(headPt1, headPt2);
      // The tip is the base's midpoint pushed half a symbol size sideways, so the head's length is
      // half the signed symbol size.
      FPoint tip = headBase.ParallelDis(symbolSize / 2).MidPoint;
      pts = new PointF[] { (PointF)headBase.StartPoint, (PointF)tip, (PointF)headBase.EndPoint };
      Shared.DrawingPrimitives.PolyLine head = new Shared.DrawingPrimitives.PolyLine(switchMask, pts, true);
      SetHoleSymbol(head, holeColorMask);
      head.FillMask = holeColorMask;
      gp.Primitives.Add(head);
    }

    /// <summary>
    /// Gives hole-symbol parts their colour and symbol draw order, excludes them from selected
    /// drawing, and hides them when tiny.
    /// </summary>
    private static void SetHoleSymbol(Primitive primitive, Mask colorMask)
    {
      primitive.ColorMask = colorMask;
      primitive.DrawOrderHint = Primitive.DrawingOrderHint.Symbol;
      primitive.NeverDrawnSelected = true;
      primitive.VisibleWhenTiny = false;
    }
    #endregion

    #region Elevation Primitives

    /// <summary>
    /// Shape materials are drawn as flanges plus web using one mask for both; any other material,
    /// or null, becomes a plain rectangle.
    /// </summary>
    public static void ElevationPrimitives(GroupPrimitive gp,IMaterial m,float length, Mask mbrMask)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null) 
        ElevationPrimitivesIJoistAndOpenJoist(gp, ewp, length, false, false, mbrMask, mbrMask);
      else
        ElevationPrimitivesDimensional(gp, m, length, mbrMask);
    }

    /// <summary>
    /// Same dispatch, with a separate mask for the web.
    /// </summary>
    public static void ElevationPrimitives(GroupPrimitive gp, IMaterial m, float length, Mask mbrMask, Mask webMask)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ElevationPrimitivesIJoistAndOpenJoist(gp, ewp, length, false, false, mbrMask, webMask);
      else
        ElevationPrimitivesDimensional(gp, m, length, mbrMask);
    }

    /// <summary>
    /// Passes the open-joist and trim-end flags on. They only matter on the shape-material path.
    /// </summary>
    public static void ElevationPrimitives(GroupPrimitive gp, IMaterial m, float length, bool isOpenJoist, bool isTrimEndOnLeftEnd, Mask mbrMask, Mask webMask)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ElevationPrimitivesIJoistAndOpenJoist(gp, ewp, length, isOpenJoist, isTrimEndOnLeftEnd, mbrMask, webMask);
      else
        ElevationPrimitivesDimensional(gp, m, length, mbrMask);
    }

    /// <summary>
    /// pitch is passed to Math.Cos and Math.Tan, so it is in radians.
    /// </summary>
    public static void SlopedElevationPrimitives(GroupPrimitive gp, IMaterial m, float length, Mask mbrMask, Mask webMask, float pitch)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ElevationPrimitivesIJoistSloped(gp, ewp, length, mbrMask, webMask, pitch);
      else
        ElevationPrimitivesDimensionalSloped(gp, m, length, mbrMask, pitch);
    }

    /// <summary>
    /// Draws a length × depth rectangle starting at the origin. A null material gets a depth of
    /// 1.0.
    /// </summary>
    private static void ElevationPrimitivesDimensional(GroupPrimitive gp, IMaterial m, float length, Mask mask)
    {
      // When m is null, 1.0 is used so the rectangle still has height.
      float depth = m != null ? m.ActualDepth : 1.0f;
      float len = length;

      // Create member polygon
      PointF[] pts = new PointF[4];
      pts[0] = new FPoint(0, 0);
      pts[1] = new FPoint(len, 0);
      pts[2] = new FPoint(len, depth);
      pts[3] = new FPoint(0, depth);

      // Create primitive
      Shared.DrawingPrimitives.PolyLine polyLineP = new Shared.DrawingPrimitives.PolyLine(mask, pts, true);
      polyLineP.FillMask = mask;
      gp.Primitives.Add(polyLineP);

      // Bounding mask
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }
    /// <summary>
    /// Draws a parallelogram. The vertical depth becomes depth/cos(pitch) and the right end rises
    /// by length·tan(pitch). Example: pitch π/4, depth 10 and length 100 give a vertical depth of
    /// about 14.14 and a rise of 100.
    /// </summary>
    private static void ElevationPrimitivesDimensionalSloped(GroupPrimitive gp, IMaterial m, float length, Mask mask, float pitch)
    {
      float depth = m != null ? m.ActualDepth : 1.0f;
      float len = length;

      // This is the vertical thickness of a board measured perpendicular to its slope.
      depth /= (float)Math.Cos(pitch);
      float depthOffset = length * (float)Math.Tan(pitch);
      FPoint[] pts = new FPoint[4];
      pts[0] = new FPoint(0, 0);
      pts[1] = new FPoint(len, depthOffset);
      pts[2] = new FPoint(len, depth + depthOffset);
      pts[3] = new FPoint(0, depth);
      PolygonN pgn = new PolygonN(pts);
      Shared.DrawingPrimitives.PolyLine polyLineP = new Shared.DrawingPrimitives.PolyLine(mask, pts, true);
      polyLineP.FillMask = mask;
      gp.Primitives.Add(polyLineP);
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Draws the two flange rectangles: one from 0 to flangeDepth and one from
    /// materialDepth−flangeDepth to materialDepth. Between them goes either a single web rectangle
    /// or the open-joist pieces.
    /// </summary>
    private static void ElevationPrimitivesIJoistAndOpenJoist(GroupPrimitive gp, IShapeMaterial material, float length, bool isOpenJoist, bool isTrimEndOnLeftEnd, Mask flangeMask, Mask webMask)
    {
      float flangeDepth = material.FlangeDepth;
      float len = length;

      float materialDepth = material.ActualDepth;

      // Create flange polygons
      PointF[] flangePts = new PointF[4];
      // The lower flange starts at the origin and runs the full length.
      flangePts[0] = new PointF(0, 0);
      flangePts[1] = new PointF(len, 0);
      flangePts[2] = new PointF(len, flangeDepth);
      flangePts[3] = new PointF(0, flangeDepth);
      PointF[] flangePts2 = new PointF[4];
      // The upper flange is listed downward from the top edge.
      flangePts2[0] = new PointF(0, materialDepth);
      flangePts2[1] = new PointF(len, materialDepth);
      flangePts2[2] = new PointF(len, materialDepth - flangeDepth);
      flangePts2[3] = new PointF(0, materialDepth - flangeDepth);

      // Create flanges
      Shared.DrawingPrimitives.PolyLine polyLineP = new Shared.DrawingPrimitives.PolyLine(flangeMask, flangePts, true);
      polyLineP.FillMask = flangeMask;
      gp.Primitives.Add(polyLineP);
      polyLineP = new Shared.DrawingPrimitives.PolyLine(flangeMask, flangePts2, true);
      polyLineP.FillMask = flangeMask;
      gp.Primitives.Add(polyLineP);

      // Create web
      if (!isOpenJoist)
      {
        // The web fills the whole gap between the flanges, from flangeDepth to
        // materialDepth−flangeDepth.
        PointF[] webPts = new PointF[4];
        webPts[0] = new PointF(0, flangeDepth);
        webPts[1] = new PointF(0, materialDepth - flangeDepth);
        webPts[2] = new PointF(len, materialDepth - flangeDepth);
        webPts[3] = new PointF(len, flangeDepth);
        Shared.DrawingPrimitives.PolyLine polyLineP2 = new Shared.DrawingPrimitives.PolyLine(webMask, webPts, true);
        polyLineP2.FillMask = webMask;
        gp.Primitives.Add(polyLineP2);
      }
      else
      {
        // Open-joist order: the plain web away from the webbing, then the two end blocks. The
        // first block's corners seed the webbing. The webbing is only drawn when the blocks
        // returned four points, which happens only for an IJoistEWP.
        ElevationPrimitivesOpenJoistSolidWeb(gp, material, len, isTrimEndOnLeftEnd, webMask);
        PointF[] lastSolidBlockEndPts = ElevationPrimitivesOpenJoistSolidBlocks(gp, material, len, isTrimEndOnLeftEnd, webMask);
        if (lastSolidBlockEndPts.Length == 4)
        {
          // [2] is the first block's inner corner at the upper web edge and [3] is the one at the
          // lower edge. The webbing therefore starts at the top when trimming on the left,
          // matching startAtTop in the webbing method.
          PointF startPoint = isTrimEndOnLeftEnd ? lastSolidBlockEndPts[2] : lastSolidBlockEndPts[3];
          ElevationPrimitivesOpenJoistOpenWebbing(gp, material, startPoint, isTrimEndOnLeftEnd, webMask);
        }
      }

      // Bounding mask
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Sloped counterpart of the I-joist drawing. Flange and total depths are divided by
    /// cos(pitch), each right-hand point rises by length·tan(pitch), and the web is always solid,
    /// with no open-joist branch.
    /// </summary>
    private static void ElevationPrimitivesIJoistSloped(GroupPrimitive gp, IShapeMaterial material, float length, Mask flangeMask, Mask webMask, float pitch)
    {
      float flangeDepth = material.FlangeDepth;
      // Each depth is measured vertically on a sloped member, so it grows by 1/cos(pitch).
      flangeDepth = flangeDepth / (float)Math.Cos(pitch);
      float len = length;

      float materialDepth = material.ActualDepth;
      materialDepth = materialDepth / (float)Math.Cos(pitch);
      // This rise is added to every right-hand point, so flanges and web stay parallel.
      float depthOffset = length * (float)Math.Tan(pitch);
      FPoint[] flangePts = new FPoint[4];
      flangePts[0] = new FPoint(0, 0);
      flangePts[1] = new FPoint(len, depthOffset);
      flangePts[2] = new FPoint(len, flangeDepth + depthOffset);
      flangePts[3] = new FPoint(0, flangeDepth);
      FPoint[] flangePts2 = new FPoint[4];
      flangePts2[0] = new FPoint(0, materialDepth);
      flangePts2[1] = new FPoint(len, materialDepth + depthOffset);
      flangePts2[2] = new FPoint(len, materialDepth - flangeDepth + depthOffset);
      flangePts2[3] = new FPoint(0, materialDepth - flangeDepth);
      FPoint[] webPts = new FPoint[4];
      webPts[0] = new FPoint(0, flangeDepth);
      webPts[1] = new FPoint(0, materialDepth - flangeDepth);
      webPts[2] = new FPoint(len, materialDepth - flangeDepth + depthOffset);
      webPts[3] = new FPoint(len, flangeDepth + depthOffset);
      Shared.DrawingPrimitives.PolyLine polyLineP = new Shared.DrawingPrimitives.PolyLine(flangeMask, flangePts, true);
      polyLineP.FillMask = flangeMask;
      gp.Primitives.Add(polyLineP);
      polyLineP = new Shared.DrawingPrimitives.PolyLine(flangeMask, flangePts2, true);
      polyLineP.FillMask = flangeMask;
      gp.Primitives.Add(polyLineP);
      polyLineP = new Shared.DrawingPrimitives.PolyLine(webMask, webPts, true);
      polyLineP.FillMask = webMask;
      gp.Primitives.Add(polyLineP);
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Fills the web between the trim end and the open-webbing zone. totalL is the webbing length
    /// plus two block lengths. When trimming on the left, the web spans 0 to length−totalL and the
    /// webbing zone sits at the right end; otherwise the web spans totalL to length.
    /// </summary>
    private static void ElevationPrimitivesOpenJoistSolidWeb(GroupPrimitive gp, IShapeMaterial openJoistMaterial, float length, bool isTrimEndOnLeftEnd, Mask webMask)
    {
      // blockToWebL is a fixed length in Units.LengthUnits.IF, converted to internal units.
      float blockToWebL = UnitsFactory.DefaultInstance.DistanceToInternal(2.5f, Units.LengthUnits.IF);
      float materialDepth = openJoistMaterial.ActualDepth;
      float flangeDepth = openJoistMaterial.FlangeDepth;

      if (!(openJoistMaterial is IJoistEWP))
        return;

      // The same totalL is computed in the block method, so the web and the blocks meet at the
      // same X.
      float totalL = FindLengthOfOpenWebbing(((IJoistEWP)openJoistMaterial).MaxMaterialLength) + 2 * blockToWebL;
      float section1EndX = isTrimEndOnLeftEnd ? 0 : totalL;
      float section3StartX = isTrimEndOnLeftEnd ? (length - totalL) : length;

      // Create center web
      PointF[] webPts = new PointF[4];
      webPts[0] = new PointF(section1EndX, flangeDepth);
      webPts[1] = new PointF(section1EndX, materialDepth - flangeDepth);
      webPts[2] = new PointF(section3StartX, materialDepth - flangeDepth);
      webPts[3] = new PointF(section3StartX, flangeDepth);
      Shared.DrawingPrimitives.PolyLine polyLineWEB = new Shared.DrawingPrimitives.PolyLine(webMask, webPts, true);
      polyLineWEB.FillMask = webMask;
      gp.Primitives.Add(polyLineWEB);
    }

    /// <summary>
    /// Draws the two solid blocks at either end of the webbing zone, each blockToWebL long, and
    /// returns the first block's corners. It returns an empty array when the material is not an
    /// IJoistEWP.
    /// </summary>
    private static PointF[] ElevationPrimitivesOpenJoistSolidBlocks(GroupPrimitive gp, IShapeMaterial openJoistMaterial, float length, bool isTrimEndOnLeftEnd, Mask webMask)
    {
      float blockToWebL = UnitsFactory.DefaultInstance.DistanceToInternal(2.5f, Units.LengthUnits.IF);
      float materialDepth = openJoistMaterial.ActualDepth;
      float flangeDepth = openJoistMaterial.FlangeDepth;

      if (!(openJoistMaterial is IJoistEWP))
        return new PointF[0];

      float totalL = FindLengthOfOpenWebbing(((IJoistEWP)openJoistMaterial).MaxMaterialLength) + 2 * blockToWebL;
      // Trim on left: the blocks span length−totalL to +blockToWebL and length−blockToWebL to
      // length. Otherwise they span 0 to blockToWebL and totalL−blockToWebL to totalL.
      float section1StartX = isTrimEndOnLeftEnd ? (length - totalL) : 0;
      float section1EndX = isTrimEndOnLeftEnd ? section1StartX + blockToWebL : blockToWebL;
      float section2StartX = isTrimEndOnLeftEnd ? length : (0 + totalL);
      float section2EndX = isTrimEndOnLeftEnd ? length - blockToWebL : section2StartX - blockToWebL;

      // Create leftmost web
      PointF[] startSolidWebPts = new PointF[4];
      startSolidWebPts[0] = new PointF(section1StartX, flangeDepth);
      startSolidWebPts[1] = new PointF(section1StartX, materialDepth - flangeDepth);
      startSolidWebPts[2] = new PointF(section1EndX, materialDepth - flangeDepth);
      startSolidWebPts[3] = new PointF(section1EndX, flangeDepth);
      Shared.DrawingPrimitives.PolyLine polyLine1 = new Shared.DrawingPrimitives.PolyLine(webMask, startSolidWebPts, true);
      polyLine1.FillMask = webMask;
      gp.Primitives.Add(polyLine1);

      // Create rightmost web
      PointF[] endSolidWebPts = new PointF[4];
      endSolidWebPts[0] = new PointF(section2EndX, flangeDepth);
      endSolidWebPts[1] = new PointF(section2EndX, materialDepth - flangeDepth);
      endSolidWebPts[2] = new PointF(section2StartX, materialDepth - flangeDepth);
      endSolidWebPts[3] = new PointF(section2StartX, flangeDepth);
      Shared.DrawingPrimitives.PolyLine polyLine2 = new Shared.DrawingPrimitives.PolyLine(webMask, endSolidWebPts, true);
      polyLine2.FillMask = webMask;
      gp.Primitives.Add(polyLine2);

      // Corners are returned in the order built: [0],[1] at the block's outer X (bottom, top) and
      // [2],[3] at its inner X (top, bottom).
      return startSolidWebPts;
    }

    /// <summary>
    /// Draws the open webbing as a run of six-point diagonal strips between the inner flange faces,
    /// starting at startPoint and alternating top and bottom. The first and last strips span webW
    /// and those between span gap. Example: 4 segments gives widths webW, gap, gap, webW; 1 segment
    /// gives a single webW.
    /// </summary>
    private static void ElevationPrimitivesOpenJoistOpenWebbing(GroupPrimitive gp, IShapeMaterial openJoistMaterial, PointF startPoint, bool isTrimEndOnLeftEnd, Mask webMask)
    {
      // These are fixed lengths, converted from the unit each names to internal units.
      float webW = UnitsFactory.DefaultInstance.DistanceToInternal(11.6875f, Units.LengthUnits.IF);
      float gap = UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.Inches);
      float materialDepth = openJoistMaterial.ActualDepth;
      float flangeDepth = openJoistMaterial.FlangeDepth;

      // Starting at the top pairs with the top start point chosen in
      // ElevationPrimitivesIJoistAndOpenJoist.
      bool startAtTop = isTrimEndOnLeftEnd;
      float startingHeight = startAtTop ? (materialDepth - flangeDepth) : flangeDepth;
      float endingHeight = startAtTop ? flangeDepth : (materialDepth - flangeDepth);
      FindOpenWebbingDistances(openJoistMaterial, startingHeight, endingHeight, startAtTop, out float blockPointDist, out float interiorIntersectDist, out float firstLastFlangeDist, out float interiorFlangeDist);

      // Create solid web that will be the start of the open webbing
      float currentWebW = webW;
      // The first strip's start point is offset from the flange by the block-point distance;
      // interior ends use the intersect distance.
      float startPointHeight = startAtTop ? (startingHeight - blockPointDist) : (startingHeight + blockPointDist);
      float endPointHeight = startAtTop ? (endingHeight + interiorIntersectDist) : (endingHeight - interiorIntersectDist);
      PointF solidWebStartPoint = new PointF(startPoint.X, startPointHeight);
      PointF solidWebEndPoint = new PointF(startPoint.X + webW, endPointHeight);
      PointF webStartPointOnFlange = new PointF(startPoint.X + firstLastFlangeDist, startingHeight);
      PointF webEndPointOnFlange = new PointF(startPoint.X + currentWebW - interiorFlangeDist, endingHeight);

      if (!(openJoistMaterial is IJoistEWP))
        return;

      // Calculate the number of web segments
      float maxMaterialLength = FindLengthOfOpenWebbing(((IJoistEWP)openJoistMaterial).MaxMaterialLength);
      // The segment count is the open-webbing length converted to feet and rounded up, e.g. 3.2
      // becomes 4.
      float numberOfWebSegments = (float)Math.Ceiling(UnitsFactory.DefaultInstance.InternalToDistance(maxMaterialLength, LormeNix.Foundation.Units.LengthMeasurementUnit.Feet));

      // Create the open webbing
      for (int i = 0; i < numberOfWebSegments; i++)
      {
        // Outline order: start flange corner, point on the start flange, raised point at the far
        // X, far flange corner, point back on the far flange, raised point at the start X. This
        // forms a diagonal band with vertical ends.
        PointF[] webSegmentPoints = new PointF[]
        {
          new PointF(startPoint.X, startingHeight),
          webStartPointOnFlange,
          solidWebEndPoint,
          new PointF(startPoint.X + currentWebW, endingHeight),
          webEndPointOnFlange,
          solidWebStartPoint
        };

        Shared.DrawingPrimitives.PolyLine polyLine = new Shared.DrawingPrimitives.PolyLine(webMask, webSegmentPoints, true);
        polyLine.FillMask = webMask;
        gp.Primitives.Add(polyLine);

        // The next strip starts at this strip's far flange corner on the opposite flange.
        startPoint = new PointF(startPoint.X + currentWebW, endingHeight);
        // True on the second-to-last pass, so the strip built next (the last one) uses the full
        // width and the first/last distances.
        bool lastWebSegment = i == (numberOfWebSegments - 2);
        currentWebW = lastWebSegment ? webW : gap;

        // Flipping the side makes consecutive strips zigzag between the flanges.
        startAtTop = !startAtTop;
        startingHeight = startAtTop ? (materialDepth - flangeDepth) : flangeDepth;
        endingHeight = startAtTop ? flangeDepth : (materialDepth - flangeDepth);

        // Interior strip starts always use the intersect distance; only the final strip's end uses
        // the block-point distance.
        startPointHeight = startAtTop ? (startingHeight - interiorIntersectDist) : (startingHeight + interiorIntersectDist);
        float endOffset = lastWebSegment ? blockPointDist : interiorIntersectDist;
        endPointHeight = startAtTop ? (endingHeight + endOffset) : (endingHeight - endOffset);

        solidWebStartPoint = new PointF(startPoint.X, startPointHeight);
        solidWebEndPoint = new PointF(startPoint.X + currentWebW, endPointHeight);
        // The far point on the flange is measured back from the strip's far X.
        webStartPointOnFlange = new PointF(startPoint.X + interiorFlangeDist, startingHeight);
        webEndPointOnFlange = new PointF(startPoint.X + currentWebW - (lastWebSegment ? firstLastFlangeDist : interiorFlangeDist), endingHeight);
      }
    }

    #endregion

    #region Projection Primitives
    /// <summary>
    /// Gathers every contact surface into one Solid3D, one face each, copying X, Y and Z point by
    /// point, then widens gp.Mask.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, ContactSurfaceCollection surfaces, Mask mbrMask)
    {
      Solid3D solidP = new Solid3D(mbrMask);
      foreach (ContactSurface cs in surfaces)
      {
        int npt = cs.Length;
        List<Point3D> pts = new List<Point3D>(npt);
        for (int i = 0; i < npt; i++)
          pts.Add(new Point3D(cs[i].X, cs[i].Y, cs[i].Z));
        solidP.AddFace(pts);
      }
      gp.Primitives.Add(solidP);

      // Bounding mask
      foreach (Primitive p in gp.Primitives)
        gp.Mask |= p.Mask;
    }

    /// <summary>
    /// Adds a separate Polygon3D per surface and leaves gp.Mask as it is.
    /// </summary>
    public static void ProjectionPrimitivesWithoutMasking(GroupPrimitive gp, ContactSurfaceCollection surfaces, Mask mbrMask)
    {
      foreach (ContactSurface cs in surfaces)
      {
        int npt = cs.Length;
        Polygon3D polyP = new Polygon3D(npt, mbrMask);
        for (int i = 0; i < npt; i++)
          polyP.AddPoint(cs[i].X, cs[i].Y, cs[i].Z);
        gp.Primitives.Add(polyP);
      }
    }

    /// <summary>
    /// Builds square ends perpendicular to leftSeg at its two endpoints, then dispatches to the
    /// I-joist or dimensional solids with Square cuts and no slope plane.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineSeg leftSeg, int plies, float topHt, Mask mbrMask, Mask webMask)
    {
      LineEq leftLine = new LineEq(leftSeg);
      LineEqArray startLines = new LineEqArray();
      // The start and end lines are perpendicular to the left line at the segment's endpoints, so
      // the footprint is a rectangle.
      startLines.Add(leftLine.Perpendicular(leftSeg.StartPoint));
      LineEqArray endLines = new LineEqArray();
      endLines.Add(leftLine.Perpendicular(leftSeg.EndPoint));
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        MemberCalculator.ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, startLines, endLines, mbrMask, mbrMask, webMask, TrussEndCut.Square, TrussEndCut.Square, null);
      else
        MemberCalculator.ProjectionPrimitivesDimensional(gp, m, leftLine, plies, topHt, startLines, endLines, mbrMask, mbrMask, TrussEndCut.Square, TrussEndCut.Square);
    }

    /// <summary>
    /// I-joists use mbrMask for both the switch mask and the flange colour, and webMask for the
    /// web. Other materials use mbrMask for both of their masks.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        MemberCalculator.ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, webMask, startEndCut, endEndCut, null);
      else
        MemberCalculator.ProjectionPrimitivesDimensional(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// Forwards to the overload above with mbrMask also serving as the web mask.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      ProjectionPrimitives(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// Takes the ply width and both heights explicitly rather than from the material. The shape
    /// path always builds a plain I-joist, never open webbing.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float w, float topHt, float btmHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ProjectionPrimitivesIJoistAndOpenJoist(gp, ewp, leftLine, plies, w, topHt, btmHt, new LineEqArray(startLines), new LineEqArray(endLines), false, false, mbrMask, mbrMask, webMask, startEndCut, endEndCut, null);
      else
        ProjectionPrimitivesDimensional(gp, leftLine, plies, w, topHt, btmHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut);
    }

    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float w, float topHt, float btmHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      ProjectionPrimitives(gp, m, leftLine, plies, w, topHt, btmHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// colorMask becomes the flange colour for shape materials and the body colour otherwise.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask colorMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, colorMask, webMask, startEndCut, endEndCut,null);
      else
        ProjectionPrimitivesDimensional(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, colorMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// Open joists need the width and bottom height up front, taken from the material's actual
    /// width and depth. Other shape materials go through the I-joist wrapper, which derives them
    /// itself.
    /// </summary>
    public static void ProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, bool isOpenJoist, bool isTrimEndOnLeftEnd, Mask mbrMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
      {
        if (isOpenJoist)
        {
          // The bottom height is topHt minus the material depth.
          float w = m.ActualWidth;
          float btmHt = topHt - m.ActualDepth;
          ProjectionPrimitivesIJoistAndOpenJoist(gp, ewp, leftLine, plies, w, topHt, btmHt, startLines, endLines, isOpenJoist, isTrimEndOnLeftEnd, mbrMask, mbrMask, webMask, startEndCut, endEndCut, null);
        }
        else
          ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, webMask, startEndCut, endEndCut, null);
      }
      else
        ProjectionPrimitivesDimensional(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// Sloped form: shape materials pass topPlane to the I-joist builder, other materials use the
    /// plane-based dimensional solids.
    /// </summary>
    public static void SlopedProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
        ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, webMask, startEndCut, endEndCut, topPlane);
      else
        ProjectionPrimitivesDimensionalSloped(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut, topPlane);
    }

    /// <summary>
    /// As the overload above, with the open-joist choice also taking the slope plane.
    /// </summary>
    public static void SlopedProjectionPrimitives(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, bool isOpenJoist, bool isTrimEndOnLeftEnd, Mask mbrMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      IShapeMaterial ewp = m as IShapeMaterial;
      if (ewp != null)
      {
        if (isOpenJoist)
        {
          float w = m.ActualWidth;
          float btmHt = topHt - m.ActualDepth;
          ProjectionPrimitivesIJoistAndOpenJoist(gp, ewp, leftLine, plies, w, topHt, btmHt, startLines, endLines, isOpenJoist, isTrimEndOnLeftEnd, mbrMask, mbrMask, webMask, startEndCut, endEndCut, topPlane);
        }
        else
          ProjectionPrimitivesIJoist(gp, ewp, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, webMask, startEndCut, endEndCut, topPlane);
      }
      else
        ProjectionPrimitivesDimensionalSloped(gp, m, leftLine, plies, topHt, new LineEqArray(startLines), new LineEqArray(endLines), mbrMask, mbrMask, startEndCut, endEndCut, topPlane);
    }

    /// <summary>
    /// Supplies the material's actual width and depth to the plane-based builder.
    /// </summary>
    private static void ProjectionPrimitivesDimensionalSloped(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask colorMask, TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      float len = m.ActualWidth;
      float depth = m.ActualDepth;
      ProjectionPrimitivesDimensionalSloped(gp, leftLine, plies, len, m.ActualDepth, startLines, endLines, mbrMask, colorMask, startEndCut, endEndCut, topPlane);
    }

    /// <summary>
    /// Builds one solid per ply between top and bottom planes. Plies are laid side by side from
    /// leftLine, each actualWidth wide, and trimmed against the cuts with the same carried state as
    /// the flat version.
    /// </summary>
    private static void ProjectionPrimitivesDimensionalSloped(GroupPrimitive gp, LineEq leftLine, int plies, float actualWidth, float actualDepth, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask colorMask, TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      LineEq lfLine = leftLine;
      LineEq rtLine;
      // These start as the first cut line of each end and are replaced as
      // CalculateProjectionEndPts moves across later cut lines.
      LineEq lastStartLine = new LineEq(startLines[0]);
      LineEq lastEndLine = new LineEq(endLines[0]);
      int lastStartComparison = 0;
      int lastEndComparison = 0;

      // Adjust end points for regular cuts
      if (startLines.Count == 1 && startEndCut != TrussEndCut.Square)
      {
        // A single non-square cut is replaced once by the squared end across the full width
        // actualWidth·plies, so every ply ends on the same line.
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(actualWidth * plies),
            startLines, endLines[0], startEndCut,
            out var p1, out var p2);
        lastStartLine = new LineEq(p1, p2);
      }
      if (endLines.Count == 1 && endEndCut != TrussEndCut.Square)
      {
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(actualWidth * plies),
            endLines, startLines[0], endEndCut,
            out var p1, out var p2);
        lastEndLine = new LineEq(p1, p2);
      }

      // Make plies
      for (int p = 0; p < plies; p++)
      {
        // The ply's right line is actualWidth from its left line; the next ply starts here.
        rtLine = lfLine.ParallelVectorDis(actualWidth);
        FPointArray pts1 = CalculateProjectionEndPts(lfLine, rtLine, startLines, ref lastStartLine, ref lastStartComparison);
        FPointArray pts2 = CalculateProjectionEndPts(lfLine, rtLine, endLines, ref lastEndLine, ref lastEndComparison);

        // Each ply is its own solid, so ply boundaries stay visible.
        Solid3D solidP = new Solid3D(mbrMask, colorMask);
        AddFaces(solidP, pts1, pts2, actualDepth, topPlane);
        gp.Primitives.Add(solidP);

        lfLine = rtLine;
      }
    }

    /// <summary>
    /// Derives the ply width from the material and places the bottom one material depth below
    /// topHt, then builds an I-joist without open webbing.
    /// </summary>
    private static void ProjectionPrimitivesIJoist(GroupPrimitive gp, IShapeMaterial ewp, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask switchMask, Mask flangeMask, Mask webMask, TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      float len = ewp.ActualWidth;
      float btmHt = topHt - ewp.ActualDepth;
      ProjectionPrimitivesIJoistAndOpenJoist(gp, ewp, leftLine, plies, len, topHt, btmHt, startLines, endLines, false, false, switchMask, flangeMask, webMask, startEndCut, endEndCut, topPlane);
    }

    /// <summary>
    /// Builds each ply as either three solids (top flange, bottom flange, web) or, for open joists,
    /// flange solids plus blocks, webbing and a plain web. The web footprint is narrowed equally
    /// from both sides to webThickness. Four separate trim states let the flange and web footprints
    /// follow multi-line cuts independently.
    /// </summary>
    private static void ProjectionPrimitivesIJoistAndOpenJoist(GroupPrimitive gp, IShapeMaterial material, LineEq leftLine, int plies, float width, float topHt, float btmHt,
                                                               LineEqArray startLines, LineEqArray endLines, bool isOpenJoist, bool isTrimEndOnLeftEnd, Mask switchMask, Mask flangeMask, Mask webMask,
                                                               TrussEndCut startEndCut, TrussEndCut endEndCut, Plane3D topPlane)
    {
      LineEq lfLine = leftLine;
      LineEq rtLine, lfWebLine, rtWebLine;

      float len = width;
      float webThickness = material.WebThickness;
      // Example: width 2.5 and web 0.375 give (2.5−0.375)/2 = 1.0625 from each edge.
      float lfWebDistToLeftEdge = (len - webThickness) / 2.0f;
      float upperBlockHt = topHt - material.FlangeDepth;
      float lowerBlockHt = btmHt + material.FlangeDepth;
      // The web and flange states start on the same cut line but move independently.
      LineEq lastWebStartLine = new LineEq(startLines[0]);
      LineEq lastWebEndLine = new LineEq(endLines[0]);
      LineEq lastStartLine = new LineEq(startLines[0]);
      LineEq lastEndLine = new LineEq(endLines[0]);

      // 0 marks that no earlier ply has been measured, which CalculateProjectionEndPts treats as
      // having no previous side.
      int lastStartComparison = 0;
      int lastEndComparison = 0;
      int lastLfWebStartComparison = 0;
      int lastLfWebEndComparison = 0;

      // Adjust end points for regular cuts
      if (startLines.Count == 1 && startEndCut != TrussEndCut.Square)
      {
        // Squares a single Hip, Valley or Common cut across all plies at once, and applies the
        // result to both the flange and web states.
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(len * plies),
            startLines, endLines[0], startEndCut,
            out var p1, out var p2);
        lastWebStartLine = lastStartLine = new LineEq(p1, p2);
      }
      if (endLines.Count == 1 && endEndCut != TrussEndCut.Square)
      {
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(len * plies),
            endLines, startLines[0], endEndCut,
            out var p1, out var p2);
        lastWebEndLine = lastEndLine = new LineEq(p1, p2);
      }

      // Each ply steps right by len, reusing the trim state left by the previous ply.
      for (int p = 0; p < plies; p++)
      {
        // The web lines are offset inward from both edges by the same distance, which centres the
        // web in the ply.
        rtLine = lfLine.ParallelVectorDis(len);
        lfWebLine = lfLine.ParallelVectorDis(lfWebDistToLeftEdge);
        rtWebLine = rtLine.ParallelVectorDis(-lfWebDistToLeftEdge);
        // Flange footprints are trimmed between the ply edges.
        FPointArray pts1Upper = CalculateProjectionEndPts(lfLine, rtLine, startLines, ref lastStartLine, ref lastStartComparison);
        FPointArray pts2Upper = CalculateProjectionEndPts(lfLine, rtLine, endLines, ref lastEndLine, ref lastEndComparison);
        // Web footprints are trimmed between the inner web lines.
        FPointArray pts1Lower = CalculateProjectionEndPts(lfWebLine, rtWebLine, startLines, ref lastWebStartLine, ref lastLfWebStartComparison);
        FPointArray pts2Lower = CalculateProjectionEndPts(lfWebLine, rtWebLine, endLines, ref lastWebEndLine, ref lastLfWebEndComparison);

        // Open joists are built flat and then moved with one transform, which stays the identity
        // when there is no slope plane.
        if (isOpenJoist)
        {
          Transform3D transform = new Transform3D();
          if (topPlane != null)
          {
            Point3D point = topPlane.ProjectPointVertically(pts1Upper.First());
            Point3D point2 = topPlane.ProjectPointVertically(pts2Upper.First());

            FPoint perpendicular = leftLine.Perpendicular(point.Point2D()).LineDirection;

            Vector3D slopeVector = new Vector3D(point, point2);

            // topHt and the block heights are re-derived from the plane at the first start corner.
            // These assignments change the values the later plies use.
            topHt = point.Z;
            btmHt = topHt - material.ActualDepth;
            upperBlockHt = topHt - material.FlangeDepth;
            lowerBlockHt = btmHt + material.FlangeDepth;

            // The member is rotated about a horizontal axis through the first start corner, at top
            // height, perpendicular to the left line, by the slope between the start and end
            // corners.
            transform.Translate(-point.X, -point.Y, -topHt);
            transform.Rotate(perpendicular.X, perpendicular.Y, 0, slopeVector.Slope);
            transform.Translate(point.X, point.Y, topHt);
          }

          // The top flange runs from topHt down to upperBlockHt, and the bottom flange from
          // lowerBlockHt down to btmHt.
          Solid3D solidTop = new Solid3D(switchMask, flangeMask);
          AddFaces(solidTop, pts1Upper, pts2Upper, topHt, upperBlockHt);
          solidTop.GeometricTransform(transform);
          gp.Primitives.Add(solidTop);

          Solid3D solidBottom = new Solid3D(switchMask, flangeMask);
          AddFaces(solidBottom, pts1Upper, pts2Upper, lowerBlockHt, btmHt);
          solidBottom.GeometricTransform(transform);
          gp.Primitives.Add(solidBottom);

          if (!(material is IJoistEWP))
            return;

          float maxMaterialLength = ((IJoistEWP)material).MaxMaterialLength;
          // Blocks are inset by this distance from each flange edge line.
          float distanceToSolidBlock = (width - material.FlangeDepth) / 2.0f;
          // The block nearest the trim-free end is trimmed against that end's current cut line.
          LineEq lastValidSolidBlockLine = isTrimEndOnLeftEnd ? lastEndLine : lastStartLine;
          // The block corners returned here position the webbing's first strip and the ends of the
          // plain web.
          ProjectionPrimitivesOpenJoistSolidBlocks(gp, maxMaterialLength, leftLine, lfLine, rtLine, distanceToSolidBlock, startLines, endLines, lowerBlockHt, upperBlockHt, isTrimEndOnLeftEnd, lastValidSolidBlockLine, switchMask, webMask, transform, out FPointArray firstSolidBlockStartPts, out FPointArray firstSolidBlockEndPts, out FPointArray secondSolidBlockEndPts);

          ProjectionPrimitivesOpenJoistOpenWebbing(gp, material, leftLine, firstSolidBlockEndPts, lowerBlockHt, upperBlockHt, isTrimEndOnLeftEnd, switchMask, webMask, transform);

          ProjectionPrimitivesOpenJoistSolidWeb(gp, leftLine, lowerBlockHt, upperBlockHt, lfWebLine, rtWebLine, isTrimEndOnLeftEnd, (PointF)firstSolidBlockStartPts[0], (PointF)secondSolidBlockEndPts[0], switchMask, webMask, pts1Lower, pts2Lower, transform);
        }
        else
        {
          // Three solids per ply: the top flange, the bottom flange (soffit) and the web, with the
          // web taking its own colour mask.
          Solid3D solidP = new Solid3D(switchMask, flangeMask);
          Solid3D solidPSoffit = new Solid3D(switchMask, flangeMask);
          Solid3D solidPWeb = new Solid3D(switchMask, webMask);
          if (topPlane != null)
          {
            // With a plane: the top flange is FlangeDepth thick below topPlane, the soffit is
            // FlangeDepth thick starting ActualDepth−FlangeDepth below it, and the web fills the
            // gap between. Example: depth 9.5 and flange 1.5 give 0–1.5, 1.5–8 and 8–9.5 below the
            // plane.
            AddFaces(solidP, pts1Upper, pts2Upper, material.FlangeDepth, topPlane);
            Plane3D parallelPlane = topPlane.ParallelPlane(material.ActualDepth - material.FlangeDepth);
            AddFaces(solidPSoffit, pts1Upper, pts2Upper, material.FlangeDepth, parallelPlane);
            Plane3D parallelPlane2 = topPlane.ParallelPlane(material.FlangeDepth);
            AddFaces(solidPWeb, pts1Lower, pts2Lower, (material.ActualDepth - (2 * material.FlangeDepth)), parallelPlane2);
          }
          else
          {
            // Flat case: the same three layers between fixed heights.
            AddFaces(solidP, pts1Upper, pts2Upper, topHt, upperBlockHt);
            AddFaces(solidPSoffit, pts1Upper, pts2Upper, lowerBlockHt, btmHt);
            AddFaces(solidPWeb, pts1Lower, pts2Lower, lowerBlockHt, upperBlockHt);
          }
          gp.Primitives.Add(solidP);
          gp.Primitives.Add(solidPSoffit);
          gp.Primitives.Add(solidPWeb);
        }

        // The next ply's left line is this ply's right line, so plies abut without a gap.
        lfLine = rtLine;
      }
    }

    private static void ProjectionPrimitivesDimensional(GroupPrimitive gp, IMaterial m, LineEq leftLine, int plies, float topHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask colorMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      float len = m.ActualWidth;
      float btmHt = topHt - m.ActualDepth;
      ProjectionPrimitivesDimensional(gp, leftLine, plies, len, topHt, btmHt, startLines, endLines, mbrMask, colorMask, startEndCut, endEndCut);
    }

    /// <summary>
    /// Builds one prism per ply between topHt and btmHt, each w wide, stepping across from
    /// leftLine.
    /// </summary>
    private static void ProjectionPrimitivesDimensional(GroupPrimitive gp, LineEq leftLine, int plies, float w, float topHt, float btmHt, LineEqArray startLines, LineEqArray endLines, Mask mbrMask, Mask colorMask, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      LineEq lfLine = leftLine;
      LineEq rtLine;
      // Trimming state is carried from ply to ply; see CalculateProjectionEndPts.
      LineEq lastStartLine = new LineEq(startLines[0]);
      LineEq lastEndLine = new LineEq(endLines[0]);
      int lastStartComparison = 0;
      int lastEndComparison = 0;

      // Adjust end points for regular cuts
      if (startLines.Count == 1 && startEndCut != TrussEndCut.Square)
      {
        // A single non-square cut is squared across the full width w·plies once, so every ply
        // shares the end.
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(w * plies),
            startLines, endLines[0], startEndCut,
            out var p1, out var p2);
        lastStartLine = new LineEq(p1, p2);
      }
      if (endLines.Count == 1 && endEndCut != TrussEndCut.Square)
      {
        ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(w * plies),
            endLines, startLines[0], endEndCut,
            out var p1, out var p2);
        lastEndLine = new LineEq(p1, p2);
      }

      // Make plies
      for (int p = 0; p < plies; p++)
      {
        // Ply p spans p·w to (p+1)·w from leftLine.
        rtLine = lfLine.ParallelVectorDis(w);
        FPointArray pts1 = CalculateProjectionEndPts(lfLine, rtLine, startLines, ref lastStartLine, ref lastStartComparison);
        FPointArray pts2 = CalculateProjectionEndPts(lfLine, rtLine, endLines, ref lastEndLine, ref lastEndComparison);

        Solid3D solidP = new Solid3D(mbrMask, colorMask);
        AddFaces(solidP, pts1, pts2, topHt, btmHt);
        gp.Primitives.Add(solidP);

        lfLine = rtLine;
      }
    }

    /// <summary>
    /// Trims the plain web to stop at the blocks. When trimming on the left, its end becomes a
    /// perpendicular through the first block's start. Otherwise its start becomes a perpendicular
    /// through the second block's end. The other end keeps the web's trimmed points.
    /// </summary>
    private static void ProjectionPrimitivesOpenJoistSolidWeb(GroupPrimitive gp, LineEq leftLine, float webBtmHt, float webTopHt, LineEq lWebLine, LineEq rWebLine, bool isTrimEndOnLeftEnd, PointF firstSolidBlockStartPoint, PointF secondSolidBlockEndPoint, Mask switchMask, Mask webMask, FPointArray solidWebStartPts, FPointArray solidWebEndPts, Transform3D transform)
    {
      // The replaced end is the one facing the webbing zone.
      if (isTrimEndOnLeftEnd)
      {
        LineEq perpendicularLine = leftLine.Perpendicular((FPoint)firstSolidBlockStartPoint);
        solidWebEndPts = new FPointArray { perpendicularLine.Intersect(lWebLine), perpendicularLine.Intersect(rWebLine) };
      }
      else
      {
        LineEq perpendicularLine = leftLine.Perpendicular((FPoint)secondSolidBlockEndPoint);
        solidWebStartPts = new FPointArray { perpendicularLine.Intersect(lWebLine), perpendicularLine.Intersect(rWebLine) };
      }

      // The web fills the height between the flanges and follows the same transform as the
      // flanges.
      Solid3D solidWeb = new Solid3D(switchMask, webMask);
      AddFaces(solidWeb, solidWebStartPts, solidWebEndPts, webBtmHt, webTopHt);
      solidWeb.GeometricTransform(transform);
      gp.Primitives.Add(solidWeb);
    }

    /// <summary>
    /// Places the two blocks on lines inset by distanceToSolidBlock from the flange lines. One
    /// block is anchored by trimming against the end lines: the end cut when trimming on the left,
    /// otherwise the start cut. The other is found totalL along the member. Each block is
    /// blockToWebL long. The corners needed later are returned through the out parameters.
    /// </summary>
    private static void ProjectionPrimitivesOpenJoistSolidBlocks(GroupPrimitive gp, float materialLength, LineEq leftLine, LineEq lFlangeLine, LineEq rFlangeLine, float distanceToSolidBlock, LineEqArray startLines, LineEqArray endLines, float webBtmHt, float webTopHt, bool isTrimEndOnLeftEnd, LineEq lastValidSolidBlockLine, Mask switchMask, Mask webMask, Transform3D transform, out FPointArray firstSolidBlockStartPts, out FPointArray firstSolidBlockEndPts, out FPointArray secondSolidBlockEndPts)
    {
      float blockToWebL = UnitsFactory.DefaultInstance.DistanceToInternal(2.5f, Units.LengthUnits.IF);
      // The left block line moves inward from the left flange line, and the right one inward from
      // the right flange line by the negated distance.
      LineEq lSolidBlockLine = lFlangeLine.ParallelVectorDis(distanceToSolidBlock);
      LineEq rSolidBlockLine = rFlangeLine.ParallelVectorDis(-distanceToSolidBlock);
      // This must match the elevation's totalL so plan and elevation agree.
      float totalLOfOpenWebbing = FindLengthOfOpenWebbing(materialLength) + 2 * blockToWebL;

      // Create the solid web on the left or right end of the joist member
      if (isTrimEndOnLeftEnd)
      {
        // A fresh comparison of 0 keeps this trim separate from the ply-level trimming state.
        int ptComparison = 0;
        secondSolidBlockEndPts = CalculateProjectionEndPts(lSolidBlockLine, rSolidBlockLine, endLines, ref lastValidSolidBlockLine, ref ptComparison);
        firstSolidBlockStartPts = FindSolidBlockEndPoints(secondSolidBlockEndPts, leftLine, lSolidBlockLine, rSolidBlockLine, totalLOfOpenWebbing, false);
      }
      else
      {
        int ptComparison = 0;
        firstSolidBlockStartPts = CalculateProjectionEndPts(lSolidBlockLine, rSolidBlockLine, startLines, ref lastValidSolidBlockLine, ref ptComparison);
        secondSolidBlockEndPts = FindSolidBlockEndPoints(firstSolidBlockStartPts, leftLine, lSolidBlockLine, rSolidBlockLine, totalLOfOpenWebbing, true);
      }

      // Both blocks are blockToWebL long, measured toward the webbing zone.
      firstSolidBlockEndPts = FindSolidBlockEndPoints(firstSolidBlockStartPts, leftLine, lSolidBlockLine, rSolidBlockLine, blockToWebL, true);
      FPointArray secondSolidBlockStartPts = FindSolidBlockEndPoints(secondSolidBlockEndPts, leftLine, lSolidBlockLine, rSolidBlockLine, blockToWebL, false);

      Solid3D solidWeb = new Solid3D(switchMask, webMask);
      AddFaces(solidWeb, firstSolidBlockStartPts, firstSolidBlockEndPts, webBtmHt, webTopHt);
      solidWeb.GeometricTransform(transform);
      gp.Primitives.Add(solidWeb);

      Solid3D solidWeb2 = new Solid3D(switchMask, webMask);
      AddFaces(solidWeb2, secondSolidBlockStartPts, secondSolidBlockEndPts, webBtmHt, webTopHt);
      solidWeb2.GeometricTransform(transform);
      gp.Primitives.Add(solidWeb2);
    }

    /// <summary>
    /// 3D counterpart of the elevation webbing. It uses the same segment count and the same
    /// first/interior/last width rule, but hands each strip to the single-web builder, which
    /// advances webStart by ref. The start and end heights are swapped after each strip so the
    /// strips zigzag.
    /// </summary>
    private static void ProjectionPrimitivesOpenJoistOpenWebbing(GroupPrimitive gp, IShapeMaterial openJoistMaterial, LineEq leftLine, FPointArray firstSolidBlockEndPts, float webBtmHt, float webTopHt, bool isTrimEndOnLeftEnd, Mask switchMask, Mask webMask, Transform3D transform)
    {
      float webWidth = UnitsFactory.DefaultInstance.DistanceToInternal(11.6875f, Units.LengthUnits.IF);
      float webGap = UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.Inches);

      // Starting at the top when trimming on the left matches the elevation drawing.
      bool startAtTop = isTrimEndOnLeftEnd;
      float startWebIntersectHeight = startAtTop ? webTopHt : webBtmHt;
      float endWebIntersectHeight = startAtTop ? webBtmHt : webTopHt;
      FindOpenWebbingDistances(openJoistMaterial, startWebIntersectHeight, endWebIntersectHeight, startAtTop, out float blockPointDist, out float interiorIntersectDist, out float firstLastFlangeDist, out float interiorFlangeDist);

      // Create solid web that will be the start of the open webbing
      FPointArray webStart = new FPointArray(firstSolidBlockEndPts);
      // The first strip uses the full web width with block-point and first/last flange distances
      // at its start.
      float calcWebWidth = webWidth;
      float calcStartIntersectDist = blockPointDist;
      float calcEndIntersectDist = interiorIntersectDist;
      float calcStartFlangeDist = firstLastFlangeDist;
      float calcEndFlangeDist = interiorFlangeDist;

      if (!(openJoistMaterial is IJoistEWP))
        return;

      // Calculate the number of web segments
      float maxMaterialLength = FindLengthOfOpenWebbing(((IJoistEWP)openJoistMaterial).MaxMaterialLength);
      // Example: 2.3 feet of webbing gives 3 strips, of width webWidth, webGap and webWidth.
      float numberOfWebSegments = (float)Math.Ceiling(UnitsFactory.DefaultInstance.InternalToDistance(maxMaterialLength, LormeNix.Foundation.Units.LengthMeasurementUnit.Feet));

      // Create the open webbing
      for (int i = 0; i < numberOfWebSegments; i++)
      {
        // webStart advances to this strip's far corners.
        ProjectionPrimitivesOpenJoistSingleWeb(gp, leftLine, startWebIntersectHeight, endWebIntersectHeight, calcWebWidth, calcStartIntersectDist, calcEndIntersectDist, calcStartFlangeDist, calcEndFlangeDist, switchMask, webMask, ref webStart, transform);

        // Once the second-to-last strip is built, the next one is set up as the last, using the
        // full width and the first/last end distances.
        bool isLastIteration = i == (numberOfWebSegments - 2);
        calcWebWidth = isLastIteration ? webWidth : webGap;
        calcStartIntersectDist = interiorIntersectDist;
        calcEndIntersectDist = isLastIteration ? blockPointDist : interiorIntersectDist;
        calcStartFlangeDist = interiorFlangeDist;
        calcEndFlangeDist = isLastIteration ? firstLastFlangeDist : interiorFlangeDist;

        // Swapping the heights flips the next strip's direction.
        float temp = startWebIntersectHeight;
        startWebIntersectHeight = endWebIntersectHeight;
        endWebIntersectHeight = temp;
      }
    }

    /// <summary>
    /// Builds one strip as a solid. Its front and back faces repeat the elevation's six-point
    /// outline at the two plan points in webStart, and two more faces lie along the diagonal edges.
    /// Plan offsets follow the left line's direction; heights come from the arguments. The far
    /// flange corners are returned in webStart for the next strip.
    /// </summary>
    private static void ProjectionPrimitivesOpenJoistSingleWeb(GroupPrimitive gp, LineEq leftLine, float startingHeight, float endingHeight, float webSpan, float distanceToStartWebIntersectPoint,
      float distanceToEndWebIntersectPoint, float distanceToWebStartPointOnFlange, float distanceToWebEndPointOnFlange, Mask switchMask, Mask webMask, ref FPointArray webStart, Transform3D transform)
    {
      // Distances along the member are split into X and Y using this angle.
      float webAngle = leftLine.FindAngleToHorizontal();

      // Find points at open web external corners
      bool isHighStart = startingHeight > endingHeight;
      // Naming: section3 is the start flange corner, section1 the raised start point, section2 the
      // point on the start flange, section4 the far flange corner, section5 the raised far point
      // and section6 the point on the far flange. Suffix 1 uses webStart[0] and suffix 2 uses
      // webStart[1].
      Point3D section3Pt1 = new Point3D(webStart[0].X, webStart[0].Y, startingHeight);
      Point3D section3Pt2 = new Point3D(webStart[1].X, webStart[1].Y, startingHeight);
      // isHighStart picks whether the offset goes down or up from the starting flange.
      float perpendicularHeightDiff = isHighStart ? (startingHeight - distanceToStartWebIntersectPoint) : (startingHeight + distanceToStartWebIntersectPoint);
      Point3D section1Pt1 = new Point3D(webStart[0].X, webStart[0].Y, perpendicularHeightDiff);
      Point3D section1Pt2 = new Point3D(webStart[1].X, webStart[1].Y, perpendicularHeightDiff);

      // The magnitudes come from |cos| and |sin|; the sign comes from the left line's direction
      // components, with a sixteenth-inch tolerance treating near-zero as positive.
      float dx = Math.Abs(distanceToWebStartPointOnFlange * (float)Math.Cos(webAngle));
      float dy = Math.Abs(distanceToWebStartPointOnFlange * (float)Math.Sin(webAngle));
      float midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[0].X + dx : webStart[0].X - dx;
      float midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[0].Y + dy : webStart[0].Y - dy;
      Point3D section2Pt1 = new Point3D(midX, midY, startingHeight);
      midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[1].X + dx : webStart[1].X - dx;
      midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[1].Y + dy : webStart[1].Y - dy;
      Point3D section2Pt2 = new Point3D(midX, midY, startingHeight);

      // The far corners sit webSpan along the member.
      dx = Math.Abs(webSpan * (float)Math.Cos(webAngle));
      dy = Math.Abs(webSpan * (float)Math.Sin(webAngle));
      midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[0].X + dx : webStart[0].X - dx;
      midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[0].Y + dy : webStart[0].Y - dy;
      Point3D section4Pt1 = new Point3D(midX, midY, endingHeight);
      midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[1].X + dx : webStart[1].X - dx;
      midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? webStart[1].Y + dy : webStart[1].Y - dy;
      Point3D section4Pt2 = new Point3D(midX, midY, endingHeight);

      // The far raised point moves away from the ending flange toward the starting one.
      perpendicularHeightDiff = isHighStart ? (endingHeight + distanceToEndWebIntersectPoint) : (endingHeight - distanceToEndWebIntersectPoint);
      Point3D section5Pt1 = new Point3D(section4Pt1.X, section4Pt1.Y, perpendicularHeightDiff);
      Point3D section5Pt2 = new Point3D(section4Pt2.X, section4Pt2.Y, perpendicularHeightDiff);

      dx = Math.Abs(distanceToWebEndPointOnFlange * (float)Math.Cos(webAngle));
      dy = Math.Abs(distanceToWebEndPointOnFlange * (float)Math.Sin(webAngle));

      // Points on the far flange are stepped back toward the start, so the signs reverse.
      midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? (section4Pt1.X - dx) : (section4Pt1.X + dx);
      midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? (section4Pt1.Y - dy) : (section4Pt1.Y + dy);
      Point3D section6Pt1 = new Point3D(midX, midY, endingHeight);
      midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? (section4Pt2.X - dx) : (section4Pt2.X + dx);
      midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? (section4Pt2.Y - dy) : (section4Pt2.Y + dy);
      Point3D section6Pt2 = new Point3D(midX, midY, endingHeight);

      // The six-point order matches the elevation strip outline.
      Point3DArray frontFace = new Point3DArray { section3Pt1, section2Pt1, section5Pt1, section4Pt1, section6Pt1, section1Pt1 };
      Point3DArray backFace = new Point3DArray { section3Pt2, section2Pt2, section5Pt2, section4Pt2, section6Pt2, section1Pt2 };
      // These edge faces join the two diagonal edges across the strip's thickness.
      Point3DArray edgeFace1 = new Point3DArray { section2Pt1, section2Pt2, section5Pt2, section5Pt1 };
      Point3DArray edgeFace2 = new Point3DArray { section1Pt1, section1Pt2, section6Pt2, section6Pt1 };

      Solid3D solidWeb = new Solid3D(switchMask, webMask);
      // The solid gets the front, back and two diagonal faces, then the shared transform.
      AddFaces(solidWeb, frontFace, backFace, edgeFace1, edgeFace2);
      solidWeb.GeometricTransform(transform);
      gp.Primitives.Add(solidWeb);

      // The next strip starts at these far flange corners.
      webStart = new FPointArray { section4Pt1.Point2D(), section4Pt2.Point2D() };
    }

    /// <summary>
    /// Moves each given point offsetToBlockEnd along the member, forward or backward as asked, and
    /// draws a perpendicular to the left line through each. It keeps the perpendicular closest to
    /// the first given point and returns where that line meets the left and right block lines. On a
    /// skewed end, choosing the closer line keeps the block at least the requested length along its
    /// shorter side.
    /// </summary>
    private static FPointArray FindSolidBlockEndPoints(FPointArray solidBlockStartPoints, LineEq leftLine, LineEq lSolidBlockLine, LineEq rSolidBlockLine,
      float offsetToBlockEnd, bool endIsRightOfStart)
    {
      // The offset is split into X and Y by this angle, and the sign is taken from the line
      // direction as in the single-web builder.
      float webAngle = leftLine.FindAngleToHorizontal();
      float dx = Math.Abs(offsetToBlockEnd * (float)Math.Cos(webAngle));
      float dy = Math.Abs(offsetToBlockEnd * (float)Math.Sin(webAngle));

      LineEq closestPerpendicularLine = new LineEq();
      float closestDist = float.MaxValue;
      // An empty input leaves the default LineEq in place.
      foreach (FPoint endPt in solidBlockStartPoints)
      {
        float midX;
        float midY;
        if (endIsRightOfStart)
        {
          midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? endPt.X + dx : endPt.X - dx;
          midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? endPt.Y + dy : endPt.Y - dy;
        }
        else
        {
          midX = leftLine.LineDirection.X.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? endPt.X - dx : endPt.X + dx;
          midY = leftLine.LineDirection.Y.IsGreaterThanOrEqual(0, Units.TolSixteenthInchToInternal) ? endPt.Y - dy : endPt.Y + dy;
        }

        // The candidate end point lies offsetToBlockEnd along the member from this start point.
        FPoint midPoint = new FPoint(midX, midY);
        LineEq perpendicularLine = leftLine.Perpendicular(midPoint);
        // Distance is always measured from the first start point, whichever point produced the
        // line.
        float dist = perpendicularLine.Distance(solidBlockStartPoints[0]);

        if (dist < closestDist)
        {
          closestPerpendicularLine = perpendicularLine;
          closestDist = dist;
        }
      }

      // Intersecting with the block lines squares the block end across the block width.
      FPoint start = closestPerpendicularLine.Intersect(lSolidBlockLine);
      FPoint end = closestPerpendicularLine.Intersect(rSolidBlockLine);

      return new FPointArray { start, end };
    }

    private static FPointArray CalculateProjectionEndPts(LineEq lfLine, LineEq rtLine, LineEqArray endLines, ref LineEq lastValidLine, ref int lastComparison)
    {
      FPointArray endPts = new FPointArray();
      // The first point is the left edge meeting the current cut line.
      endPts.Add(lfLine.Intersect(lastValidLine));
      if (endLines.Count > 1)
      {
        FPoint ptI;
        for (int n = 1; n < endLines.Count; n++)
        {
          // Only cut lines that actually meet the current one can produce a corner.
          if (lastValidLine.Intersect(endLines[n], out ptI))
          {
            // These are the sides of the left and right edge lines the vertex lies on.
            int newComparison = (int)(lfLine.Fsign(ptI));
            int newComparison2 = (int)(rtLine.Fsign(ptI));
            // Differing signs put the vertex between the ply's edges, so it becomes a corner of
            // this ply's end and the chain moves on.
            if (newComparison != newComparison2)
            {
              endPts.Add(ptI);
              lastValidLine = new LineEq(endLines[n]);
            }
            else if (lastComparison != 0 && lastComparison != newComparison)
            {
              // The vertex lies beyond the left edge but on the opposite side from the one seen at
              // the previous ply's right edge, so the switch fell at the ply boundary. The first
              // point is moved onto the new cut line.
              lastValidLine = new LineEq(endLines[n]);
              endPts[0] = lfLine.Intersect(lastValidLine);
            }
            // The right-edge side is stored because it becomes the next ply's left edge.
            lastComparison = newComparison2;
          }
        }
      }
      // The last point is the right edge meeting whichever cut line was reached.
      endPts.Add(rtLine.Intersect(lastValidLine));

      return endPts;
    }

    /// <summary>
    /// Makes a prism from two point chains. The top ring is the start points in order followed by
    /// the end points reversed, the bottom ring likewise, plus one quad per chain segment and one
    /// per long side. AddUnique drops repeated ring points, for example where the chains share a
    /// point. Example: 2 start and 3 end points give a 5-point top ring, 1 + 2 end quads and 2 side
    /// quads, 7 faces in all.
    /// </summary>
    private static void AddFaces(Solid3D solid, FPointArray startPts, FPointArray endPts, float top, float btm)
    {
      // Reversing the end chain makes start and end form one closed loop.
      Point3DArray pts1 = new Point3DArray();
      foreach (FPoint fp in startPts)
        pts1.AddUnique(new Point3D(fp.X, fp.Y, top));
      for (int i = endPts.Count - 1; i >= 0; i--)
        pts1.AddUnique(new Point3D(endPts[i].X, endPts[i].Y, top));
      AddFace(solid, pts1);
      Point3DArray pts2 = new Point3DArray();
      foreach (FPoint fp in startPts)
        pts2.AddUnique(new Point3D(fp.X, fp.Y, btm));
      for (int i = endPts.Count - 1; i >= 0; i--)
        pts2.AddUnique(new Point3D(endPts[i].X, endPts[i].Y, btm));
      AddFace(solid, pts2);
      // Each quad joins consecutive start points from top to bottom.
      for (int i = 0; i < startPts.Count - 1; i++)
      {
        Point3D pt1 = new Point3D(startPts[i].X, startPts[i].Y, top);
        Point3D pt2 = new Point3D(startPts[i + 1].X, startPts[i + 1].Y, top);
        Point3D pt3 = new Point3D(startPts[i + 1].X, startPts[i + 1].Y, btm);
        Point3D pt4 = new Point3D(startPts[i].X, startPts[i].Y, btm);
        AddFace(solid, pt1, pt2, pt3, pt4);
      }
      // Each quad joins consecutive end points in the same way.
      for (int i = 0; i < endPts.Count - 1; i++)
      {
        Point3D pt1 = new Point3D(endPts[i].X, endPts[i].Y, top);
        Point3D pt2 = new Point3D(endPts[i + 1].X, endPts[i + 1].Y, top);
        Point3D pt3 = new Point3D(endPts[i + 1].X, endPts[i + 1].Y, btm);
        Point3D pt4 = new Point3D(endPts[i].X, endPts[i].Y, btm);
        AddFace(solid, pt1, pt2, pt3, pt4);
      }
      // This side joins the first start point to the first end point, both on the left edge.
      Point3D pt1a = new Point3D(startPts[0].X, startPts[0].Y, top);
      Point3D pt2a = new Point3D(endPts[0].X, endPts[0].Y, top);
      Point3D pt3a = new Point3D(endPts[0].X, endPts[0].Y, btm);
      Point3D pt4a = new Point3D(startPts[0].X, startPts[0].Y, btm);
      AddFace(solid, pt1a, pt2a, pt3a, pt4a);
      // This side joins the last points, both on the right edge.
      Point3D pt1b = new Point3D(startPts[startPts.Count - 1].X,
          startPts[startPts.Count - 1].Y, top);
      Point3D pt2b = new Point3D(endPts[endPts.Count - 1].X,
          endPts[endPts.Count - 1].Y, top);
      Point3D pt3b = new Point3D(endPts[endPts.Count - 1].X,
          endPts[endPts.Count - 1].Y, btm);
      Point3D pt4b = new Point3D(startPts[startPts.Count - 1].X,
          startPts[startPts.Count - 1].Y, btm);
      AddFace(solid, pt1b, pt2b, pt3b, pt4b);
    }

    /// <summary>
    /// Same face layout as the fixed-height AddFaces, except each point takes its Z by dropping
    /// vertically onto topPlane for the top and onto a parallel plane for the bottom, so the solid
    /// follows the slope.
    /// </summary>
    private static void AddFaces(Solid3D solid, FPointArray startPts, FPointArray endPts, float actualDepth, Plane3D topPlane)
    {
      Point3DArray pts1 = new Point3DArray();
      foreach (FPoint fp in startPts)
        pts1.AddUnique(topPlane.ProjectPointVertically(fp));
      for (int i = endPts.Count - 1; i >= 0; i--)
        pts1.AddUnique(topPlane.ProjectPointVertically(endPts[i]));
      AddFace(solid, pts1);

      Point3DArray pts2 = new Point3DArray();
      // The bottom plane is the one reported parallel at actualDepth.
      Plane3D bottomPlane = topPlane.ParallelPlane(actualDepth);
      foreach (FPoint fp in startPts)
        pts2.AddUnique(bottomPlane.ProjectPointVertically(fp));
      for (int i = endPts.Count - 1; i >= 0; i--)
        pts2.AddUnique(bottomPlane.ProjectPointVertically(endPts[i]));
      AddFace(solid, pts2);

      for (int i = 0; i < startPts.Count - 1; i++)
      {
        Point3D pt1 = topPlane.ProjectPointVertically(startPts[i]);
        Point3D pt2 = topPlane.ProjectPointVertically(startPts[i + 1]);
        Point3D pt3 = bottomPlane.ProjectPointVertically(startPts[i + 1]);
        Point3D pt4 = bottomPlane.ProjectPointVertically(startPts[i]);

        AddFace(solid, pt1, pt2, pt3, pt4);
      }

      for (int i = 0; i < endPts.Count - 1; i++)
      {
        Point3D pt1 = topPlane.ProjectPointVertically(endPts[i]);
        Point3D pt2 = topPlane.ProjectPointVertically(endPts[i + 1]);
        Point3D pt3 = bottomPlane.ProjectPointVertically(endPts[i + 1]);
        Point3D pt4 = bottomPlane.ProjectPointVertically(endPts[i]);
        AddFace(solid, pt1, pt2, pt3, pt4);
      }

      Point3D pt1a = topPlane.ProjectPointVertically(startPts[0]);
      Point3D pt2a = topPlane.ProjectPointVertically(endPts[0]);
      Point3D pt3a = bottomPlane.ProjectPointVertically(endPts[0]);
      Point3D pt4a = bottomPlane.ProjectPointVertically(startPts[0]);
      AddFace(solid, pt1a, pt2a, pt3a, pt4a);
      Point3D pt1b = topPlane.ProjectPointVertically(startPts[startPts.Count - 1]);
      Point3D pt2b = topPlane.ProjectPointVertically(endPts[endPts.Count - 1]);
      Point3D pt3b = bottomPlane.ProjectPointVertically(endPts[endPts.Count - 1]);
      Point3D pt4b = bottomPlane.ProjectPointVertically(startPts[startPts.Count - 1]);
      AddFace(solid, pt1b, pt2b, pt3b, pt4b);
    }

    /// <summary>
    /// Copies the array into a List for Solid3D.AddFace.
    /// </summary>
    private static void AddFace(Solid3D solid, Point3DArray pts)
    {
      List<Point3D> pts1 = new List<Point3D>();
      foreach (Point3D pt in pts)
        pts1.Add(pt);
      solid.AddFace(pts1);
    }

    /// <summary>
    /// Makes a six-faced box from four plan points between top and bottom. The face orders treat
    /// pt1 and pt4 as opposite corners, with pt2 and pt3 beside both. The top ring is 1, 2, 4, 3
    /// and the bottom ring runs the opposite way, 1, 3, 4, 2.
    /// </summary>
    private static void AddFaces(Solid3D solid, FPoint pt1, FPoint pt2, FPoint pt3, FPoint pt4, float top, float btm)
    {
      Point3D pt1a = new Point3D(pt1.X, pt1.Y, top);
      Point3D pt1b = new Point3D(pt1.X, pt1.Y, btm);
      Point3D pt2a = new Point3D(pt2.X, pt2.Y, top);
      Point3D pt2b = new Point3D(pt2.X, pt2.Y, btm);
      Point3D pt3a = new Point3D(pt3.X, pt3.Y, top);
      Point3D pt3b = new Point3D(pt3.X, pt3.Y, btm);
      Point3D pt4a = new Point3D(pt4.X, pt4.Y, top);
      Point3D pt4b = new Point3D(pt4.X, pt4.Y, btm);
      // The bottom is listed in the opposite turning order to the top.
      List<Point3D> pts = new List<Point3D>();
      pts.Add(pt1a);
      pts.Add(pt2a);
      pts.Add(pt4a);
      pts.Add(pt3a);
      solid.AddFace(pts);
      pts.Clear();
      pts.Add(pt1b);
      pts.Add(pt3b);
      pts.Add(pt4b);
      pts.Add(pt2b);
      solid.AddFace(pts);
      pts.Clear();
      pts.Add(pt1a);
      pts.Add(pt3a);
      pts.Add(pt3b);
      pts.Add(pt1b);
      solid.AddFace(pts);
      pts.Clear();
      pts.Add(pt3a);
      pts.Add(pt4a);
      pts.Add(pt4b);
      pts.Add(pt3b);
      solid.AddFace(pts);
      pts.Clear();
      pts.Add(pt4a);
      pts.Add(pt2a);
      pts.Add(pt2b);
      pts.Add(pt4b);
      solid.AddFace(pts);
      pts.Clear();
      pts.Add(pt2a);
      pts.Add(pt1a);
      pts.Add(pt1b);
      pts.Add(pt2b);
      solid.AddFace(pts);
    }

    /// <summary>
    /// The four faces are added as given, with no top or bottom face.
    /// </summary>
    private static void AddFaces(Solid3D solid, Point3DArray frontFace, Point3DArray backFace, Point3DArray edgeFace1, Point3DArray edgeFace2)
    {
      solid.AddFace(frontFace);
      solid.AddFace(backFace);
      solid.AddFace(edgeFace1);
      solid.AddFace(edgeFace2);
    }

    /// <summary>
    /// Wraps four corners in order as one face.
    /// </summary>
    private static void AddFace(Solid3D solid, Point3D pt1, Point3D pt2, Point3D pt3, Point3D pt4)
    {
      var gons = new List<Point3D>();
      gons.Add(pt1);
      gons.Add(pt2);
      gons.Add(pt3);
      gons.Add(pt4);
      solid.AddFace(gons);
    }
    #endregion

    #region Conversion Functions For Fixed Side
    /// <summary>
    /// Converts the fixed side of a member from vector to oriented
    /// </summary>
    /// <param name="referenceSeg">reference segment</param>
    /// <param name="fixedSide">the current fixed side of the current member</param>
    public static MemberFixedSide ConvertVectorToOriented(LineSeg referenceSeg, MemberFixedSide fixedSide)
    {
      // Center maps to itself. For AboveRight or BelowLeft, the reference segment is offset by one
      // unit with ParallelVectorDis (−1 or +1), and Fsign of the offset's first point against the
      // reference line picks the result: positive gives BelowLeft, anything else AboveRight.
      MemberFixedSide newFixed = MemberFixedSide.Center;
      if (fixedSide != MemberFixedSide.Center)
      {
        LineSeg line = null;
        switch (fixedSide)
        {
          case MemberFixedSide.AboveRight:
            // The −1 and +1 offsets are only used for their side; their size does not matter.
            line = referenceSeg.ParallelVectorDis(-1);

            break;
          case MemberFixedSide.BelowLeft:
            line = referenceSeg.ParallelVectorDis(1.0f);
            break;
        }

        // The side test uses the infinite line through the reference segment.
        LineEq midLine = new LineEq(referenceSeg);
        if (midLine.Fsign(line[0]) > 0)
        {
          newFixed = MemberFixedSide.BelowLeft;
        }
        else
        {
          newFixed = MemberFixedSide.AboveRight;
        }
      }
      return newFixed;
    }
    /// <summary>
    /// Converts the fixed side of a member from oriented to vector
    /// </summary>
    /// <param name="referenceSeg">reference segment</param>
    /// <param name="fixedSide">the current fixed side of the current member</param>
    public static MemberFixedSide ConvertOrientedToVector(LineSeg referenceSeg, MemberFixedSide fixedSide)
    {
      // Same mapping as ConvertVectorToOriented, with ParallelDis doing the offset and Evaluate
      // doing the side test. A positive value again gives BelowLeft.
      MemberFixedSide newFixed = MemberFixedSide.Center;
      if (fixedSide != MemberFixedSide.Center)
      {
        LineSeg line = null;
        switch (fixedSide)
        {
          case MemberFixedSide.AboveRight:
            // ParallelDis is the offset this conversion uses, in place of ParallelVectorDis.
            line = referenceSeg.ParallelDis(-1);

            break;
          case MemberFixedSide.BelowLeft:
            line = referenceSeg.ParallelDis((1));
            break;
        }

        // Evaluate's sign decides the side here instead of Fsign.
        LineEq midLine = new LineEq(referenceSeg);
        if (midLine.Evaluate(line[0]) > 0)
        {
          newFixed = MemberFixedSide.BelowLeft;
        }
        else
        {
          newFixed = MemberFixedSide.AboveRight;
        }
      }
      return newFixed;
    }

    #endregion

    /// <summary>
    /// Projects every plan-outline point, cut apexes included, onto the reference segment's unit
    /// direction and returns the spread between the largest and smallest projections. Example:
    /// direction (1,0) and points at x = 0, 100 and 103 give 103.
    /// </summary>
    public static float LongestLength(MemberInfo memberInfo, float width, TrussEndCut startEndCut, TrussEndCut endEndCut)
    {
      LineSeg segment = memberInfo.RefSegment;
      // Z is zeroed so only the plan direction counts.
      Vector3D unitVector = new Vector3D(new Point3D(segment[0].X, segment[0].Y, 0), new Point3D(segment[1].X, segment[1].Y, 0));
      unitVector.Normalise();

      // Get the plan polygon
      FPointArray bOMPoints = new FPointArray(PlanPolygon(memberInfo, width, startEndCut, endEndCut));

      float maxValue = float.MinValue;
      float minValue = float.MaxValue;

      foreach (FPoint point in bOMPoints)
      {
        // A and B are used as the unit vector's X and Y components, so this is a dot product.
        float pt = unitVector.A * (point.X) + unitVector.B * point.Y;
        if (pt < minValue)
          minValue = pt;
        if (pt > maxValue)
          maxValue = pt;
      }

      return maxValue - minValue;
    }

    /// <summary>
    /// Returns two lines per ply bounding the web in plan. Their ends lie on lines joining the edge
    /// segments' start points and end points, not on the cut lines. A null material, or one that is
    /// neither a shape material nor an IInventoryJoistEWP, gives an empty list.
    /// </summary>
    public static IEnumerable<LineSeg> GetPlanViewWebSegments(MemberInfo memberInfo, IMaterial material, float plyWidth, int ply)
    {
      List<LineSeg> webSegments = new List<LineSeg>();
      if (material != null)
      {
        // The edge segments span the full width plyWidth·ply.
        memberInfo.CreateEdgeLineSegments(plyWidth * ply, out var line1, out var line2);
        // These end lines join matching ends of the two edge segments.
        LineEq endCutLine1 = new LineEq(line1.StartPoint, line2.StartPoint);
        LineEq endCutLine2 = new LineEq(line1.EndPoint, line2.EndPoint);
        LineEq leftMost = new LineEq(line1);
        if (material is IShapeMaterial ewp)
        {
          float tSign = leftMost.Evaluate(line2.StartPoint);
          // C shapes put the web against the left side of each ply, from i·plyWidth to
          // i·plyWidth+webThickness.
          if (ewp is IUserDefinedCShapeMaterial || (ewp is IInventorySteelMaterial && ((IInventorySteelMaterial)ewp).Shape.IsCShape()))
          {
            // C shapes: the web lies against the outer edge of each ply
            float webThickness = ewp.WebThickness;
            // Example: plyWidth 3.5, web 0.5 and 2 plies give lines at 0 and 0.5, then 3.5 and
            // 4.0.
            for (int i = 0; i < ply; i++)
            {
              var dis = (i * plyWidth);
              LineEq outlineLine = leftMost.ParallelVectorDis(dis);
              LineEq innerlineline = leftMost.ParallelVectorDis(dis + webThickness);
              LineSeg webLine1 = new LineSeg(outlineLine.Intersect(endCutLine1), outlineLine.Intersect(endCutLine2));
              LineSeg webLine2 = new LineSeg(innerlineline.Intersect(endCutLine1), innerlineline.Intersect(endCutLine2));
              webSegments.Add(webLine1);
              webSegments.Add(webLine2);
            }
          }
          else
          {
            // Other shapes centre the web in each ply at (i+0.5)·plyWidth, plus or minus half the
            // web thickness.
            var oringinalwebTh = 0.5f * ewp.WebThickness;
            float len = 0.5f * plyWidth;
            for (int i = 0; i < ply; i++)
            {
              // Example: plyWidth 3.5, web 0.5 and 2 plies give lines at 1.5 and 2.0, then 5.0 and
              // 5.5.
              var dis = (i * plyWidth) + len;
              LineEq outlineLine = leftMost.ParallelVectorDis(dis - oringinalwebTh);
              LineEq innerlineline = leftMost.ParallelVectorDis(dis + oringinalwebTh);
              LineSeg webLine1 = new LineSeg(outlineLine.Intersect(endCutLine1), outlineLine.Intersect(endCutLine2));
              LineSeg webLine2 = new LineSeg(innerlineline.Intersect(endCutLine1), innerlineline.Intersect(endCutLine2));
              webSegments.Add(webLine1);
              webSegments.Add(webLine2);
            }
          }
        }
        else if (material is IInventoryJoistEWP)
        {
          // Inventory joists that are not shape materials use their effective web thickness,
          // centred the same way.
          var oringinalwebTh = 0.5f * ((IInventoryJoistEWP)material).EffectiveWebThickness;
          float len = 0.5f * plyWidth;
          for (int i = 0; i < ply; i++)
          {
            var dis = (i * plyWidth) + len;
            LineEq outlineLine = leftMost.ParallelVectorDis(dis - oringinalwebTh);
            LineEq innerlineline = leftMost.ParallelVectorDis(dis + oringinalwebTh);
            LineSeg webLine1 = new LineSeg(outlineLine.Intersect(endCutLine1), outlineLine.Intersect(endCutLine2));
            LineSeg webLine2 = new LineSeg(innerlineline.Intersect(endCutLine1), innerlineline.Intersect(endCutLine2));
            webSegments.Add(webLine1);
            webSegments.Add(webLine2);
          }
        }
      }
      return webSegments;
    }

    /// <summary>
    /// Subtracts a fixed end allowance and two block lengths from the material length. Every
    /// open-joist method uses this to size the webbing zone, so they stay in step.
    /// </summary>
    private static float FindLengthOfOpenWebbing(float materialLength)
    {
      float blockToWebL = UnitsFactory.DefaultInstance.DistanceToInternal(2.5f, Units.LengthUnits.IF);
      float punchoutToEndL = UnitsFactory.DefaultInstance.DistanceToInternal(31.625f, Units.LengthUnits.IF);
      return materialLength - punchoutToEndL - 2 * blockToWebL;
    }

    /// <summary>
    /// Works out the four distances the webbing strips use. The depth in converted units is divided
    /// by fixed factors and rounded to whole numbers for the block-point and interior intersect
    /// distances. The first/last flange distance comes from an angle search for a web strip, and
    /// the interior flange distance adds a fixed length to it.
    /// </summary>
    private static void FindOpenWebbingDistances(IShapeMaterial openJoistMaterial, float startingHeight, float endingHeight, bool startAtTop, out float firstAndLastWebDistanceToPointOnBlock, out float interiorWebDistanceToWebIntersectPoint, out float firstAndLastWebDistanceToPointOnFlange, out float interiorWebDistanceToPointOnFlange)
    {
      float webSpan = UnitsFactory.DefaultInstance.DistanceToInternal(11.6875f, Units.LengthUnits.IF);
      float webWidth = UnitsFactory.DefaultInstance.DistanceToInternal(0.125f, Units.LengthUnits.Inches);
      // The depth is converted out of internal units with the factory's default unit before
      // dividing.
      float depthInches = UnitsFactory.DefaultInstance.InternalToDistance(openJoistMaterial.ActualDepth);

      // Math.Round uses banker's rounding, so 0.5 becomes 0 and 1.5 becomes 2. Example: a
      // converted depth of 14 gives 14/18.5 ≈ 0.76, which rounds to 1.
      firstAndLastWebDistanceToPointOnBlock = UnitsFactory.DefaultInstance.DistanceToInternal((float)Math.Round(depthInches / 18.5f));
      interiorWebDistanceToWebIntersectPoint = UnitsFactory.DefaultInstance.DistanceToInternal((float)Math.Round(depthInches / 32.0f));

      // These points match the first strip's raised ends in the drawing code.
      float startPointHeight = startAtTop ? (startingHeight - firstAndLastWebDistanceToPointOnBlock) : (startingHeight + firstAndLastWebDistanceToPointOnBlock);
      float endPointHeight = startAtTop ? (endingHeight + interiorWebDistanceToWebIntersectPoint) : (endingHeight - interiorWebDistanceToWebIntersectPoint);
      firstAndLastWebDistanceToPointOnFlange = FindDistanceToOpenJoistWebPointOnFlange(webSpan, startPointHeight, endPointHeight, startingHeight, webWidth, startAtTop);
      // Interior strips are measured this fixed amount farther along than the first and last.
      interiorWebDistanceToPointOnFlange = firstAndLastWebDistanceToPointOnFlange + UnitsFactory.DefaultInstance.DistanceToInternal(5);
    }

    /// <summary>
    /// Joins the raised start point to the lowered end point across webSpan, then searches for a
    /// line through the end point whose distance from the start point equals webWidth. That line is
    /// the other edge of a web strip of that width. Its crossing with the horizontal at
    /// startingHeight gives the returned X offset from the start point, or 0 when the search finds
    /// nothing.
    /// </summary>
    private static float FindDistanceToOpenJoistWebPointOnFlange(float webSpan, float startPointHeight, float endPointHeight, float startingHeight, float webWidth, bool startAtTop)
    {
      FPoint point1 = new FPoint(0, startPointHeight);
      FPoint point2 = new FPoint(webSpan, endPointHeight);

      LineEq joistWebLine = new LineEq(point1, point2);
      float angle = joistWebLine.FindAngleToHorizontal();

      // The angle window runs from the base line's angle to a fixed limit, 110 when starting at
      // the top or 70 when starting at the bottom, converted to internal angle units.
      float minWebAngle = startAtTop ? UnitsFactory.DefaultInstance.AngleToInternal(110) : (angle);
      float maxWebAngle = startAtTop ? (angle) : UnitsFactory.DefaultInstance.AngleToInternal(70);

      LineEq webLine = SearchForWebLine(point1, point2, webWidth, minWebAngle, maxWebAngle);

      if (webLine == null)
        return 0;

      // The horizontal line at the starting flange height is where the offset is read.
      LineEq dispLine = new LineEq(new FPoint(0, startingHeight), 0.0f);
      FPoint intersectPoint = webLine.Intersect(dispLine);

      return Math.Abs(point1.X - intersectPoint.X);
    }

    /// <summary>
    /// Recursively halves the angle range until the mid-angle line through the end point lies
    /// webWidth from the start point, within a sixteenth inch divided by 12. Each step keeps the
    /// half whose limit line comes closer to the target and moves 0.01 past the midpoint, so the
    /// range always shrinks and eventually empties, which returns null. The search assumes distance
    /// changes steadily with angle across the range.
    /// </summary>
    private static LineEq SearchForWebLine(FPoint startWebIntersectPoint, FPoint endWebIntersectPoint, float webWidth, float minAngle, float maxAngle)
    {
      if (minAngle > maxAngle)
        return null;

      // This is the angle tested on this pass.
      float midAngle = (minAngle + maxAngle) / 2;

      LineEq webLine = new LineEq(endWebIntersectPoint, midAngle);
      float dist = webLine.Distance(startWebIntersectPoint);

      // An exact-enough match ends the search.
      if (dist.IsEqual(webWidth, Units.TolSixteenthInchToInternal / 12.0f))
        return webLine;

      LineEq lowLine = new LineEq(endWebIntersectPoint, minAngle);
      float lowDist = lowLine.Distance(startWebIntersectPoint);
      LineEq highLine = new LineEq(endWebIntersectPoint, maxAngle);
      float highDist = highLine.Distance(startWebIntersectPoint);
      // The half kept is the one whose boundary distance is nearer webWidth.
      if (Math.Abs(lowDist - webWidth) < Math.Abs(highDist - webWidth))
        return SearchForWebLine(startWebIntersectPoint, endWebIntersectPoint, webWidth, minAngle, midAngle - UnitsFactory.DefaultInstance.AngleToInternal(0.01f));
      else
        return SearchForWebLine(startWebIntersectPoint, endWebIntersectPoint, webWidth, midAngle + UnitsFactory.DefaultInstance.AngleToInternal(0.01f), maxAngle);
    }

  }
}
