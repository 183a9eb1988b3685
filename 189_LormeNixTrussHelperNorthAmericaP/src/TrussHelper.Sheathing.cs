using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.BuildingCode;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Objects;
using LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Modifications;
using LormeNix.Objects.Defaults;
using LormeNix.Objects.Loads;
using LormeNix.Objects.JobManSettings;
using LormeNix.Objects.Parts;
using LormeNix.Parts;
using LormeNix.Pieces.Objects;
using LormeNix.Pieces.Utilities;
using LormeNix.Truss.Model;
using LormeNix.Truss.Helpers;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Utilities.Units;
using LormeNix.Information;
using LormeNix.TrussBase;
using LormeNix.Geometry.Calculations;
using LormeNix.Pieces;
using LormeNix.MaterialManagement.DATModel.NorthAmerica;
using LormeNix.Bearings.Objects.Identifier;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  /// <summary>
  /// The truss helper class for NorthAmerica
  /// </summary>
  public partial class TrussHelper : AlmedexTrussHelpers
  {

    #region Public Methods

    public bool ScabWebBracingMemberExistAt(ITruss iTruss, Member mpAttached, LineLocn lineLoc, int iLayer)
    {
      // A non-Truss ITruss gives null here, and the loop then throws.
      Truss.Truss truss = iTruss as Truss.Truss;
      Line lnAttached = mpAttached.MLine[lineLoc].ln;
      // Walks the linked member list and matches a bracing web on the same layer. A match means
      // one of its first three lines equals the attached line, with A, B and C compared exactly,
      // with no tolerance.
      for (Member bracingMember = truss.Pieces.FirstTrussMember; bracingMember != null; bracingMember = bracingMember.NextMember)
      {
        if (bracingMember.Exist && bracingMember.Layer == iLayer && bracingMember.MemberType == MemberType.BrcngWeb)
        {
          for (Int32 iCount = 0; iCount < 3; iCount++)
          {
            Line lnBracing = bracingMember.MLine[iCount].ln;
            if (lnBracing.A == lnAttached.A && lnBracing.B == lnAttached.B && lnBracing.C == lnAttached.C)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Gets the supported trim end details, given the truss's end
    /// </summary>
    /// <param name="iTruss">The truss.</param>
    /// <returns></returns>
    public override IList<IEndDetailAttribute> GetRegionalTrussEndDetails(ITruss iTruss)
    {
      List<IEndDetailAttribute> detailAttributes = new List<IEndDetailAttribute>();

      // A null truss returns every DetailType except Parallel and None. A truss that is not a
      // Truss.Truss returns an empty list.
      if (iTruss != null)
      {
        Truss.Truss truss = iTruss as Truss.Truss;
        if (truss != null)
        {
          for (int i = 0; i < truss.Modifications.FloorDetails.Count; i++)
          {
            EndDetailAttribute da = create_detail_attribute(truss.Modifications.FloorDetails[i].Type);
            detailAttributes.Add(da);
          }
        }
      }
      else
      {
        DetailType[] enumArray = (DetailType[])System.Enum.GetValues(typeof(DetailType));
        foreach (DetailType dt in enumArray)
        {
          if (dt != DetailType.Parallel && dt != DetailType.NODETAILTYPE)
          {
            EndDetailAttribute da = create_detail_attribute(dt);
            detailAttributes.Add(da);
          }
        }
      }
      return detailAttributes;
    }

    /// <summary>
    /// Get the sheathing plies based on the front or back sheathing.
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    public override int GetSheathingPlies(ITruss truss, bool onFront)
    {
      int plies = 0;

      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
        plies = sheathing.Setting.Plies;

      return plies;
    }

    /// <summary>
    /// Get the Sheathing quantity, based on the sheathing polygons the area, 
    /// plies and the sheathing material.
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    public override float GetSheathingQuantity(ITruss truss, bool onFront)
    {
      float quantity = 0.0f;

      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
      {
        ISheet material = GetSheathingMaterial(truss, onFront) as ISheet;
        // The number of sheets is plies times area divided by the area of one sheet. For example,
        // 2 plies over 64 square units with a 32-unit sheet gives 4.0. The result is fractional
        // and is not rounded. The material is assumed to be an ISheet.
        quantity = (GetSheathingPlies(truss, onFront) * GetSheathingArea(truss, onFront)) / material.Area;
      }

      return quantity;
    }

    /// <summary>
    /// Get the sheathing area of the piece on the front or back sheathing
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    public override float GetSheathingArea(ITruss truss, bool onFront)
    {
      float area = 0.0f;

      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
        area = sheathing.Area;

      // sheathing.Area is multiplied by 144, which scales square feet to square inches, to match
      // material.Area in the quantity calculation. Non-existent sheathing returns 0.
      return area * 144;
    }

    /// <summary>
    /// Get the sheathing polygon points if sheeting exist on the front or back sheathing
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    public override Polygon2D GetSheathingPoints(ITruss truss, bool onFront)
    {
      Polygon2D points = null;

      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
        points = sheathing.SheathingPoints;

      Truss.TrussModifications modifications = lormenixTruss.Modifications;

      Point2D profileOffset = modifications.ProfileOffset;
      // The offset is applied only when it is non-zero, within tolerance. The copy leaves the
      // sheathing's own points unchanged. With no offset, the stored polygon itself is returned.
      if (points != null && (!Tolerance.IsNearEqual(profileOffset.X, 0) ||
        !Tolerance.IsNearEqual(profileOffset.Y, 0)))
      {
        Polygon2D normalizedPoints = new Polygon2D();
        foreach (Point2D point in points)
        {
          Point2D normalizedPoint = new Point2D(0, 0);
          normalizedPoint.X = point.X;
          normalizedPoint.Y = point.Y;
          normalizedPoint.X += profileOffset.X;
          normalizedPoint.Y += profileOffset.Y;
          normalizedPoints.Add(normalizedPoint);
        }
        return normalizedPoints;
      }
      else
        return points;

    }

    /// <summary>
    /// Get the Tables material, for the part on the front or back sheathing
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    public override IMaterial GetSheathingMaterial(ITruss truss, bool onFront)
    {
      IMaterial material = null;

      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
        material = sheathing.Material;

      return material;
    }

    private bool IsPointOnMember(Point2D point, Member member)
    {
      // The threshold is the member depth squared. GetLsegDistFromPoint2 is compared against it in
      // the same squared units, so a member 3.5 deep gives a threshold of 12.25 for the edge test.
      // GetDistPointPoint is compared against the plain depth.
      float minDistFromPoint = member.MemberDepth * member.MemberDepth;
      // Tests two edges, from Polygon[0] to the last vertex and from Polygon[PointsOnEnd0] to the
      // vertex before it, plus those four corners. This needs PointsOnEnd0 to be at least 1.
      Point2D firstPoint = member.Polygon[0];
      Point2D middlePoint = (member.Polygon[member.Points - 1]);
      Point2D lastPoint = (member.Polygon[member.PointsOnEnd0]);
      Point2D middlePoint2 = (member.Polygon[member.PointsOnEnd0 - 1]);

      if (LineSeg2DUtils.GetLsegDistFromPoint2(firstPoint, middlePoint, point) < minDistFromPoint || LineSeg2DUtils.GetLsegDistFromPoint2(lastPoint, middlePoint2, point) < minDistFromPoint)
        return true;
      if (Point2DUtils.GetDistPointPoint(point, firstPoint) < member.MemberDepth ||
          Point2DUtils.GetDistPointPoint(point, middlePoint) < member.MemberDepth ||
          Point2DUtils.GetDistPointPoint(point, lastPoint) < member.MemberDepth ||
          Point2DUtils.GetDistPointPoint(point, middlePoint2) < member.MemberDepth)
        return true;
      else
        return false;
    }

    public List<int> GetSheathingOnTopOrBottom(Truss.Truss truss, List<LineSeg2D> zones)
    {
      List<int> returnTopOrBottom = new List<int>();
      foreach (LineSeg2D lseg in zones)
      {
        Point2D point1 = lseg.point1;
        Point2D point2 = lseg.point2;

        bool isPointOnTop = false;
        bool isPointOnBottom = false;
        for (int i = 0; i < truss.Pieces.Members.Count; i++)
        {
          Member member = truss.Pieces.Members[i];
          // Only chords with more than three polygon points are checked, because IsPointOnMember
          // reads several polygon indices.
          if (member.Exist && member.Points > 3)
          {
            if (member.MemberType == MemberType.BotChord)
            {
              // A point on a bottom chord sets isPointOnTop, and a point on a top chord sets
              // isPointOnBottom. Callers depend on these codes as returned.
              if (IsPointOnMember(point1, member) || IsPointOnMember(point2, member))
                isPointOnTop = true;

            }
            if (member.MemberType == MemberType.TopChord)
            {
              if (IsPointOnMember(point1, member) || IsPointOnMember(point2, member))
                isPointOnBottom = true;
            }
          }
        }
        // The result has one code per zone, in zone order: 4 means both, 3 means top chord only, 1
        // means bottom chord only, and 0 means neither.
        if (isPointOnTop & isPointOnBottom)
          returnTopOrBottom.Add(4);
        else if (isPointOnBottom)
          returnTopOrBottom.Add(3);
        else if (isPointOnTop)
          returnTopOrBottom.Add(1);
        else
          returnTopOrBottom.Add(0);
      }
      return returnTopOrBottom;
    }

    public float GetSheathingMaterialUnitWeight(ITruss truss, bool onFront)
    {
      float unitWeight = 0.0f;
      IMaterial selectedMaterial = null;
      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      Parts.Sheathing sheathing = lormenixTruss.Pieces.Sheathings.Back;
      if (onFront)
        sheathing = lormenixTruss.Pieces.Sheathings.Front;

      if (sheathing.Exist)
        selectedMaterial = sheathing.Material;

      if (selectedMaterial != null)
        unitWeight = (selectedMaterial as ISheet).MassPerUnitArea * sheathing.Setting.Plies;

      return unitWeight;
    }

    public float GetSheathingMaterialUnitWeight(ITruss truss, int i, bool onFront)
    {
      float unitWeight = 0.0f;
      Truss.Truss lormenixTruss = truss as Truss.Truss;

      // i must be a valid infill-area index. A null truss cast or an out-of-range index throws.
      if (lormenixTruss.StructureInformation.StructureInfillAreas.InfillAreas[i].SheathingMaterial != null)
      {
        unitWeight = (lormenixTruss.StructureInformation.StructureInfillAreas.InfillAreas[i].SheathingMaterial as ISheet).MassPerUnitArea * lormenixTruss.StructureInformation.StructureInfillAreas.InfillAreas[i].SheathPlys;
      }
      return unitWeight;
    }

    /// <param name="truss"></param>
    /// <param name="sheathingPolygon"></param>
    /// <returns>List of LineSegs of the sheathing sub zones(Due Zones)</returns>
    public List<LineSeg2D> GetSheathingSubZones(ITruss truss, Polygon2D sheathingPolygon, bool onFront)
    {
      List<LineSeg2D> subZones = new List<LineSeg2D>();

      if (sheathingPolygon == null || sheathingPolygon.Count < 3)
        return subZones;

      // Sorting Polygon 
      List<Point2D> sheathingPolygonBySortingHeight = new List<Point2D>();
      List<Point2D> pointsList = new List<Point2D>();
      int i = 0;
      for (; i < sheathingPolygon.Count; i++)
      {
        pointsList.Add(sheathingPolygon[i]);
      }
      float minX = float.MaxValue;
      float maxX = float.MinValue;
      foreach (Point2D point in pointsList)
      {
        if ((point.X) < minX)
          minX = point.X;
        if ((point.X) > maxX)
          maxX = point.X;
      }
      int newStartingPoint = 0;
      i = 0;
      for (; i < pointsList.Count; i++)
      {
        if (Tolerance.IsNearEqual(pointsList[i].X, minX))
        {
          newStartingPoint = i;
          // Where two points share the minimum X, start at whichever of the pair has the greater
          // Y. The walk then begins at the upper-left corner and runs along the top first.
          int nextPt = (i == pointsList.Count - 1) ? 0 : i + 1;
          if (Tolerance.IsNearEqual(pointsList[nextPt].X, minX) && pointsList[nextPt].Y > pointsList[i].Y)
            newStartingPoint = nextPt;
          break;
        }
      }
      i = newStartingPoint;
      for (; i < pointsList.Count; i++)
      {
        sheathingPolygonBySortingHeight.Add(pointsList[i]);
      }

      i = 0;
      for (; i < newStartingPoint; i++)
      {
        sheathingPolygonBySortingHeight.Add(pointsList[i]);
      }


      List<Point2D> topPointsList = new List<Point2D>();
      List<Point2D> bottomPointsList = new List<Point2D>();
      bool isTopList = false;
      i = 0;
      for (; i < sheathingPolygonBySortingHeight.Count; i++)
      {
        if (isTopList == false)
        {
          topPointsList.Add(sheathingPolygonBySortingHeight[i]);
          // The top run ends at the first point within a sixteenth of an inch of maxX. That point
          // closes the top run, and every point after it goes to the bottom run.
          if (Tolerance.IsNearEqual(maxX, sheathingPolygonBySortingHeight[i].X, Tolerance.SixteenthInch))
            isTopList = true;
        }
        else
          bottomPointsList.Add(sheathingPolygonBySortingHeight[i]);
      }
      // Both runs share their end points. The bottom run gets the top run's last point at its
      // start and the top run's first point at its end, so its segments span the full width.
      bottomPointsList.Insert(0, topPointsList[topPointsList.Count - 1]);
      bottomPointsList.Add(topPointsList[0]);


      float offset = 0.0f;
      float smallOffset = Tolerance.SixteenthInch / 2.0f;
      // Get the sub lines, the end point on the stringer and the end point on the vertical
      i = 0;
      for (; i < topPointsList.Count; i++)
      {
        // End points keep a zero offset. Anything else would drop the vertical past the polygon's
        // left or right edge.
        offset = 0.0f;
        if (i != 0 && i != topPointsList.Count - 1)
        {
          // A vertical edge in the outline gives two points with the same X. The point is nudged a
          // sixteenth of an inch left or right so that its drop lands on the sloped segment beside
          // the edge, not on the vertical edge. When both neighbours are vertical, the second test
          // wins.
          if (Tolerance.IsNearEqual(topPointsList[i].X, topPointsList[i + 1].X, Tolerance.SixteenthInch))
            offset = -Tolerance.SixteenthInch;
          if (Tolerance.IsNearEqual(topPointsList[i - 1].X, topPointsList[i].X, Tolerance.SixteenthInch))
            offset = Tolerance.SixteenthInch;
        }

        Point2D pt = new Point2D(topPointsList[i].X + offset, topPointsList[i].Y);
        int j = 0;
        for (; j < bottomPointsList.Count - 1; j++)
        {
          Point2D pt1 = bottomPointsList[j];
          Point2D pt2 = bottomPointsList[j + 1];

          // Vertical segments are skipped. A vertical drop cannot intersect them at a single
          // point.
          if (!Tolerance.IsNearEqual(pt1.X, pt2.X, Tolerance.SixteenthInch))
          {
            // The X range test allows for either direction of the segment and widens it by half a
            // sixteenth on each side. A point sitting exactly on a segment end still matches.
            if ((pt.X > (pt1.X - smallOffset) && pt.X < (pt2.X + smallOffset)) ||
                (pt.X < (pt1.X + smallOffset) && pt.X > (pt2.X - smallOffset)))
            {
              // The drop is built as a vertical line from pt through Y = 999. Only its direction
              // matters to IntersectLines, because the range test above has already confirmed that
              // the segment spans pt.X.
              Point2D iPt = Point2DUtils.IntersectLines(new Line(pt, new Point2D(pt.X, 999f)), new Line(pt1, pt2)).Value;

              subZones.Add(new LineSeg2D(pt, iPt));
              break;
            }
          }
        }
      }


      i = 0;
      for (; i < bottomPointsList.Count; i++)
      {
        // As in the top loop, the offset is reset on every pass, including the end points.
        offset = 0.0f;
        if (i != 0 && i != bottomPointsList.Count - 1)
        {
          // The bottom run is walked in the opposite direction from the top run, so the nudge
          // signs are reversed here.
          if (Tolerance.IsNearEqual(bottomPointsList[i].X, bottomPointsList[i + 1].X, Tolerance.SixteenthInch))
            offset = Tolerance.SixteenthInch;
          if (Tolerance.IsNearEqual(bottomPointsList[i - 1].X, bottomPointsList[i].X, Tolerance.SixteenthInch))
            offset = -Tolerance.SixteenthInch;
        }

        Point2D pt = new Point2D(bottomPointsList[i].X + offset, bottomPointsList[i].Y);
        int j = topPointsList.Count - 1;
        // Walks the top run backwards so that each pair (j, j-1) runs in the same X direction as
        // the bottom run. Index 0 is never a pt1, but it is still reached as pt2.
        for (; j > 0; j--)
        {
          Point2D pt1 = topPointsList[j];
          Point2D pt2 = topPointsList[j - 1];

          if (!Tolerance.IsNearEqual(pt1.X, pt2.X, Tolerance.SixteenthInch))
          {
            if ((pt.X > (pt1.X - smallOffset) && pt.X < (pt2.X + smallOffset)) ||
                (pt.X < (pt1.X + smallOffset) && pt.X > (pt2.X - smallOffset)))
            {
              Point2D iPt = Point2DUtils.IntersectLines(new Line(pt, new Point2D(pt.X, 999f)), new Line(pt1, pt2)).Value;

              subZones.Add(new LineSeg2D(pt, iPt));
              break;
            }
          }
        }
      }

      // Sort the lines, since the order of the lines will change when the same sub zone is repeated
      i = 1;
      // Insertion sort by the X of point1. The two passes give lines in mixed order, and the same
      // zone line can come from both runs. Sorting places any such duplicates next to each other
      // for the clean-up below.
      for (; i < subZones.Count; i++)
      {
        LineSeg2D key = subZones[i];
        int j = i - 1;
        while (j >= 0 && subZones[j].point1.X > key.point1.X)
        {
          subZones[j + 1] = subZones[j];
          j = j - 1;
        }
        subZones[j + 1] = key;
      }

      // clean up
      if ((Point2DUtils.AreSamePoint(subZones[0].point1, subZones[1].point1, smallOffset)
            && Point2DUtils.AreSamePoint(subZones[0].point2, subZones[1].point2, smallOffset))
            || (Point2DUtils.AreSamePoint(subZones[0].point1, subZones[1].point2, smallOffset)
            && Point2DUtils.AreSamePoint(subZones[0].point2, subZones[1].point1, smallOffset)))
        subZones.Remove(subZones[0]);

      int iLast = subZones.Count - 1;
      if ((Point2DUtils.AreSamePoint(subZones[iLast].point1, subZones[iLast - 1].point1, smallOffset)
            && Point2DUtils.AreSamePoint(subZones[iLast].point2, subZones[iLast - 1].point2, smallOffset))
            || (Point2DUtils.AreSamePoint(subZones[iLast].point1, subZones[iLast - 1].point2, smallOffset)
            && Point2DUtils.AreSamePoint(subZones[iLast].point2, subZones[iLast - 1].point1, smallOffset)))
        subZones.Remove(subZones[iLast]);

      return subZones;
    }

    /// <summary>
    /// Change the old truss ID to the library truss ID to avoid the
    /// ID being changed when using the library truss in the current design.
    /// </summary>
    /// <param name="truss">The truss</param>
    /// <param name="libraryTrussId">The library truss ID</param>
    public override void ChangeLibraryTrussID(ITruss truss, Guid libraryTrussId)
    {
      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      // The old ID is removed before the new one is added, so IDList does not keep the replaced
      // ID.
      if (lormenixTruss.IDList.Contains(lormenixTruss.ID))
        lormenixTruss.IDList.Remove(lormenixTruss.ID);

      lormenixTruss.ID = libraryTrussId;
      lormenixTruss.IDList.Add(lormenixTruss.ID);
    }

    /// <summary>
    /// Finds if there is a parametric overlap
    /// </summary>
    /// <param name="member1"></param>
    /// <param name="member2"></param>
    /// <returns>True or False</returns>
    public static Boolean DoMembersOverlapAbsolute(IMember member1, IMember member2, out LormeNix.Geometry.Polygon2D overlapPoly)
    {
      overlapPoly = new LormeNix.Geometry.Polygon2D(); // overlap poly should contain only 2 points in the case of cutbacks

      // limit the check to the material thickness.  Usually anything over 1.5mm 
      // is considered past the limit of a plate overlapping
      int iCount = Polygon2DUtils.iNumPtClipdPoly(member1.Polygon, member2.Polygon, overlapPoly, (float)0.01);

      // Three or more clipped points count as a real overlap. Exactly two points may be only a
      // cut-back, and the checks below decide that.
      if (iCount > 2) // two point overlap are only cut-backs
      {
        return true;
      }
      else if (iCount == 2) // two point occurance (was 3 initially) but changed to 2 for cut-back points
      {                     // In the cut-back overlap the overlap points are a combination 
                            // of 2 points which exist on the member, and  the 2 cut-back points
                            // which don't exist.  
                            // so by circling thru the 2 overlaping points and checking to see if they exist
                            // as part of the original part, we can get an idea of whether or not it is
                            // one of these cutback points or not.  In the case of cutback points being the
                            // culprit, we don't want the point overlap check to register as a point overlap


        // if these members are cut against one another, 
        // we don't want to check for a "falsly overlapped" stuffs
        Member memberWeb = member1 as Member;
        Member chordMember;
        if (memberWeb != null)
        {
          chordMember = member2 as Member;
          if (chordMember == null) // no point in checking it then
            return false;
        }
        else
          return false;
        // Members cut against each other are never reported as overlapping.
        if (TrussHelperMemberUtils.IsMemberCutAgainstMember(memberWeb, chordMember)) // they're cut against each other, no point in checking for overlap..
          return false;


        // Loop thru the points which make up the invalid polygon, looking to see if
        // the two overlapping points of the invalid polygon actually exist 
        // within the lparts polygons we are checking for overlap.  IF only
        // 2 of these empty points do not exist, then we can make the assumption that 
        // this member is possibly cut off against another member.. So instead of passing through
        // the overlap swith statement, we can should 
        bool[] bPointIsEmpty = new bool[iCount]; // initialized to false
        // Only member1's polygon is searched. A point matching one of its vertices within 1mm is
        // marked, and any unmarked point counts as an overlap.
        for (int iPolyCount = 0; iPolyCount < iCount && overlapPoly.Count > 0; iPolyCount++)
        {
          for (int iLpart1Poly = 0; iLpart1Poly < member1.Polygon.Count; iLpart1Poly++)
          {
            if (Tolerance.IsNearEqual(overlapPoly[iPolyCount].x, member1.Polygon[iLpart1Poly].x, Tolerance.Onemm))
            {
              if (Tolerance.IsNearEqual(overlapPoly[iPolyCount].y, member1.Polygon[iLpart1Poly].y, Tolerance.Onemm))
              {
                bPointIsEmpty[iPolyCount] = true;
                break;
              }
            }
          }
        }

        // now loop thru and find out
        for (int i = 0; i < iCount; i++)
        {
          if (bPointIsEmpty[i] == false)
          {
            return true;// overlap!  so we have to go further! 
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Get the severe errors for the truss.  This should not include any
    /// optimization error messages.
    /// </summary>
    /// <param name="truss">The truss</param>
    /// <returns>Severe error strings to be displayed</returns>
    public override IEnumerable<string> GetMostImportantErrors(ITruss truss)
    {
      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      List<string> MessageStrings = new List<string>();
      // Keeps only the Severe messages, in the dictionary's enumeration order.
      foreach (KeyValuePair<int, DesignResultMessage> kvp in lormenixTruss.Information.FailuresAndWarnings)
      {
        DesignResultMessage drm = kvp.Value;
        if (drm.Type == DesignResultItemStatus.Severe)
        {
          MessageStrings.Add(drm.Message);
        }
      }

      return MessageStrings;

    }

    /// <summary>
    /// Get the warning for the truss.  This should not include any
    /// optimization warning messages.
    /// </summary>
    /// <param name="truss">The truss</param>
    /// <returns>Warning strings to be displayed</returns>
    public override IEnumerable<string> GetMostImportantWarnings(ITruss truss)
    {
      Truss.Truss lormenixTruss = (Truss.Truss)truss;
      List<string> MessageStrings = new List<string>();
      // Keeps only Warning-type messages. Severe messages are returned by GetMostImportantErrors.
      foreach (KeyValuePair<int, DesignResultMessage> kvp in lormenixTruss.Information.FailuresAndWarnings)
      {
        DesignResultMessage drm = kvp.Value;
        if (drm.Type == DesignResultItemStatus.Warning)
        {
          MessageStrings.Add(drm.Message);
        }
      }

      return MessageStrings;

    }

    /// <summary>
    /// Get the truss brace drawing info, which contains information abou each of the braces, and
    /// It must be ordered by face line and then position on that facial line ( the loop is
    /// started at the first face and the list is iterated from front to back)
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="memberType"></param>
    /// <returns></returns>
    public override IEnumerable<IBraceDrawingInfo> GetBraceDrawingInfo(ITruss truss, TrussBracedMemberType memberType)
    {
      Truss.Truss t = truss as Truss.Truss;
      if (t != null)
      {
        if (memberType == TrussBracedMemberType.Web)
          return new List<IBraceDrawingInfo>(t.WebBraceDrawingInfoList);
        else
          return new List<IBraceDrawingInfo>(t.ChordBraceDrawingInfoList);
      }
      else
        return base.GetBraceDrawingInfo(truss, memberType);
    }

    #endregion

    #region Public Static Methods

    public static TrimEndTypeDup MapTrimEndMaterialTypeStringToEnum(string sMaterialType)
    {
      return TopChordReacLimit.MapTrimEndMaterialTypeStringToEnum(sMaterialType);
    }
    #endregion
  }
}
