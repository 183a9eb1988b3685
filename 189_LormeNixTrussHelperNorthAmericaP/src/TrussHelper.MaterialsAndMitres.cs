/*
 * Answers material, ply, mitre and overlap questions about a truss for the base truss helper. Most
 * methods walk the member chain from the first truss member through NextMember and cast to the
 * concrete Truss and Member types. GetCommonMaterials groups members by material and picks a
 * winning material for each of four role counts. GetMemberPlies and GetPlatePlies turn the 1-based
 * ply numbers from the truss's special quantities into 0-based indexes. CalculateMitredPolygon
 * returns a reshaped copy of a member's outline, but it also resets near-vertical bevel lines on
 * the member itself. DoMembersOverlap decides from the clipped overlap polygon whether two members
 * clash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagementCommon;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;
using LormeNix.Pieces;
using LormeNix.EngineeringApp.Common;
using LormeNix.EngineeringApp.BusinessEntities;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using LormeNix.TrussBase.Objects;
using LormeNix.TrussHelpers;
using LormeNix.TrussHelper.Common;
using LormeNix.Truss.Helper.Common;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Diagnostics;
using LormeNix.Trigonometry;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.DeserializeMaterials.Entities;
using LormeNix.Truss;
using LormeNix.Foundation;
using LormeNix.MaterialManagement.Extensions;




namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  /// <summary>
  /// A truss helper specifically for the North America BC.
  /// </summary>
  public partial class TrussHelper : AlmedexTrussHelpers
  {
    #region interface
    /// <summary>
    /// Walks every member and assigns the material of each existing trimmable block to the left or
    /// right output, depending on the truss's TrimEnds setting. When the setting is LeftEndOnly or
    /// RightEndOnly, a later block overwrites an earlier one, so the last block in chain order
    /// wins. If no block exists or the setting matches none of the three cases, both outputs stay
    /// null. The direct cast throws if the truss is not a Truss.Truss.
    /// </summary>
    public void GetTrimmableBlockMaterial(ITruss truss, out IMaterial pLeftBlockMat, out IMaterial pRightBlockMat)
    {
      Truss.Truss t = (Truss.Truss)truss;
      Defaults.TrimmableEnds trimmableEnd = t.Defaults.Basics.DetailBasics.TrimEnds;
      pLeftBlockMat = null;
      pRightBlockMat = null;
      Pieces.Member member = t.Pieces.FirstTrussMember;
      while (member != null)
      {
        if (member.Exist && member.MemberType == FabricatedItems.MemberType.MT_TRIMMABLE_BLOCK)
        {
          if (trimmableEnd.TrimmableEnd == LormeNix.Defaults.TrimmableEndEnum.LeftEndOnly)
          {
            pLeftBlockMat = member.Material;
          }
          else if (trimmableEnd.TrimmableEnd == LormeNix.Defaults.TrimmableEndEnum.RightEndOnly)
          {
            pRightBlockMat = member.Material;
          }
          else if (trimmableEnd.TrimmableEnd == LormeNix.Defaults.TrimmableEndEnum.BothEnds)
          {
            // With BothEnds, the first block in chain order fills the left output and every later
            // block overwrites the right one. For example, with three blocks the left gets the
            // first block's material and the right gets the third's.
            if (pLeftBlockMat == null)
            {
              pLeftBlockMat = member.Material;
            }
            else
            {
              pRightBlockMat = member.Material;
            }
          }
        }

        member = member.NextMember as Pieces.Member;
      }
    }
    /// <summary>
    /// Returns 0 when the argument is not a Truss.Truss, because the as-cast yields null and the
    /// loop is skipped.
    /// </summary>
    private int GetNumberOfBirdsmouths(ITruss itruss)
    {
      int numBirds = 0;

      Truss.Truss truss = itruss as Truss.Truss;
      if (truss != null)
      {
        Member member = truss.Pieces.Members.FirstTrussMember as Member;
        while (member != null)
        {
          if (member.Exist)
          {
            // Notches on members with two points or fewer are not counted.
            if (member.Points > 2)
            {
              numBirds = numBirds + member.Notches.Count(notch => notch.Type == NotchType.Birdsmouth);
            }
          }
          member = member.NextMember as Member;
        }
      }
      return numBirds;
    }

    /// <summary>
    /// Stops at the first top chord whose thickness is exactly 3.5. The float comparison has no
    /// tolerance, and unlike the other walks this one does not test Exist.
    /// </summary>
    public bool Has4X2TopChord(Truss.Truss truss)
    {
      Member member = truss.Pieces.Members.FirstTrussMember as Member;
      while (member != null)
      {
        if (member.MemberType == FabricatedItems.MemberType.MT_TOP_CHORD && member.MemberThickness == 3.5f)
        {
          return true;
        }
        member = member.NextMember as Member;
      }
      return false;
    }

    /// <summary>
    /// GetCommonMaterials
    /// </summary>
    public override void GetCommonMaterials(ITruss truss, out IMaterial pMatTop, out IMaterial pMatBot, out IMaterial pMatWeb, out IMaterial pMatOth)
    {

      // These hold the best count seen so far for each role across all materials. A material
      // replaces the current winner only with a strictly greater count, so on a tie the material
      // met first in chain order is kept. For example, if material A has 3 top chords and B also
      // has 3, A stays; if B had 4, B would win.
      int numTopChd = 0;
      int numBotChd = 0;
      int numWeb = 0;
      int numOth = 0;

      List<IMaterial> materials = new List<IMaterial>();

      pMatOth = null;
      pMatTop = pMatBot = pMatWeb = null;
      // Each member is visited once, but counting is done only for the first member that carries a
      // material not yet registered.
      for (Pieces.Member member = (Pieces.Member)((Truss.Truss)truss).Pieces.FirstTrussMember; member != null; member = (Pieces.Member)member.NextMember)
      {
        if (IsMemberMaterialIncluded(member, MaterialInclusionFlags.None))
        {
          WoodMember woodMember = member as WoodMember;
          if (woodMember != null)
          {
            // Scab-repair wood members are skipped here, so they never register a material. They
            // can still be counted by the inner walk below, which does not check for scab repairs.
            if (woodMember.IsScabRepair)

            {
              continue;
            }
          }
          bool foundMaterial = false;
          // The materials are compared by reference, because == on interface-typed operands is
          // reference equality.
          for (int i = 0; i < materials.Count; i++)
          {
            if (member.Material == materials[i])
            {
              foundMaterial = true;
              break;
            }
          }
          if (!foundMaterial)
          {
            // The inner walk starts at this member and runs to the end of the chain. Members
            // earlier in the chain are never counted, even if they share this material but were
            // filtered out above.
            materials.Add(member.Material);
            int numTopChords = 0, numBotChords = 0, numWebs = 0, numOtherw = 0;
            for (Pieces.Member mm = member; mm != null; mm = (Pieces.Member)mm.NextMember)
            {
              // Members whose polygon has fewer than four points add to no count.
              if (mm.Polygon.Count < 4)
              {
                continue;
              }
              if (mm.IsPosiMember || member.Material != mm.Material)
              {
                continue;
              }

              // A continue inside this switch moves the inner for loop on to the next member. The
              // listed types therefore add to no count, and neither do EL/ER blocks after they are
              // counted.
              switch (mm.MemberType)
              {
                case FabricatedItems.MemberType.MT_OVERHANG:
                  continue;
                case FabricatedItems.MemberType.MT_SHEARWALL:
                  continue;
                case FabricatedItems.MemberType.MT_TIE_BEAM:
                  continue;
                case FabricatedItems.MemberType.MT_TOP_CHORD_PARALLELOGRAM:
                  continue;
                case FabricatedItems.MemberType.MT_GABLE_WEB:
                  continue;
                case FabricatedItems.MemberType.MT_BELT_BACK:
                  continue;
                case FabricatedItems.MemberType.MT_BELT_TWEEN:
                  continue;
                case FabricatedItems.MemberType.MT_BELT_TOP:
                  continue;
                case FabricatedItems.MemberType.MT_PART_PANEL_TOP_CHORD:
                  continue;
                case FabricatedItems.MemberType.MT_SHELF_STUD:
                  continue;
                case FabricatedItems.MemberType.MT_TOP_CHORD:
                  bool bvert = false;        // true if the web is vertical (or near vertical), otherwise it's a diagonal.
                  // A top chord that is vertical or near vertical counts as a web, not a top
                  // chord. When the lines are solved, IsMemberVertical decides; otherwise a
                  // near-zero B coefficient on the member's centre line is taken as vertical.
                  if (mm.AreLinesSolved)
                  {
                    bvert = IsMemberVertical(mm);
                  }
                  else
                  {
                    bvert = Tolerance.IsNearZero(GetMemberCentreLine(mm).B);
                  }                  

                  if (!bvert)
                  {
                    numTopChords++;
                  }
                  else
                  {
                    numWebs++;
                  }
                  break;
                case FabricatedItems.MemberType.MT_BOT_CHORD:
                  numBotChords++;
                  break;
                case FabricatedItems.MemberType.MT_WEB:
                  numWebs++;
                  break;
                case FabricatedItems.MemberType.MT_WEBTAIL:
                  numOtherw++;
                  break;
                default:
                  // Blocks and scab blocks whose internal label starts with "EL" or "ER" (the
                  // first two characters, compared in the current culture) count as webs. Every
                  // other unlisted type counts as other.
                  if (mm.MemberType == FabricatedItems.MemberType.MT_BLOCK || mm.MemberType == FabricatedItems.MemberType.MT_SCAB_BLOCK)
                  {
                    if (String.Compare(mm.InternalLabel, 0, "EL", 0, 2, StringComparison.CurrentCulture) == 0
                      || String.Compare(mm.InternalLabel, 0, "ER", 0, 2, StringComparison.CurrentCulture) == 0)
                    {
                      numWebs++;
                      continue;
                    }
                  }

                  numOtherw++;
                  break;
              }
            }
            if (numTopChords > numTopChd)
            {
              pMatTop = member.Material;
              numTopChd = numTopChords;
            }
            if (numBotChords > numBotChd)
            {
              pMatBot = member.Material;
              numBotChd = numBotChords;
            }
            if (numWebs > numWeb)
            {
              pMatWeb = member.Material;
              numWeb = numWebs;
            }
            if (numOtherw > numOth)
            {

              pMatOth = member.Material;
              numOth = numOtherw;
            }

          }
        }
      }
    }

    /// <summary>
    /// Picks the 1-based plies a member belongs to, then shifts them to 0-based indexes.
    /// Non-structural members follow the filler or gable-stud settings. Structural tie beams, and
    /// members on a layer other than 0, get only ply 1. The leftmost and rightmost top chords get
    /// the overhang plies when overhangs are not on all plies. Everything else gets plies 1 to
    /// total.
    /// </summary>
    public override List<int> GetMemberPlies(ITruss iTruss, IMember mp)
    {
      List<int> iplyList = new List<int>();
      Truss.Truss truss = iTruss as Truss.Truss;
      int total = truss.Defaults.Basics.Plies;
      if (truss != null)
      {
        SpecialQuantities specialQuantities = truss.Defaults.SpecialQuantities;
        if (!mp.IsStructural)
        {
          // A non-structural member whose label starts with "F" is treated as a filler. It takes
          // the filler plies only when fillers are not set to all plies; otherwise it falls
          // through to the checks below.
          if ((String.Compare(mp.Label, 0, "F", 0, 1, StringComparison.CurrentCulture) == 0) && !specialQuantities.FillerAllPlies)  // fillers
          {
            iplyList.AddRange(specialQuantities.GetFillerPlies(total));
          }
          else if (!specialQuantities.GableStudAllPlies && mp.MemberType != FabricatedItems.MemberType.MT_BRACE)
          {
            iplyList.AddRange(specialQuantities.GetGableStudPlies(total));
          }
          else // add braces and gable studs to all plies
          {
            for (int ply = 1; ply <= total; ply++)
            {
              iplyList.Add(ply);
            }
          }
        }
        else if (mp.MemberType == FabricatedItems.MemberType.MT_TIE_BEAM || mp.Layer != 0)   // tie beams or webs to any layer other than the truss
        {
          ExtendedList<int> ply = new ExtendedList<int> { 1 };  // all webs and tie beams default to ply 1 (only valid ply for those members)
          iplyList.AddRange(ply);
        }
        else if (mp.MemberType == FabricatedItems.MemberType.MT_TOP_CHORD && !specialQuantities.OverhangAllPlies)   // top chord (no added webs to consider)
        {
          // Both end top chords use the same overhang ply list; only the inner top chords get
          // every ply.
          if (mp == GetLeftMostTopChordMember(truss))
          {
            iplyList.AddRange(specialQuantities.GetOverhangPlies(total)); // get the left most top chord member
          }
          else if (mp == GetRightMostTopChordMember(truss))
          {
            iplyList.AddRange(specialQuantities.GetOverhangPlies(total)); // get the right most top chord member
          }
          else
          {
            for (int ply = 1; ply <= total; ply++)
            {
              iplyList.Add(ply);
            }
          }
        }
        else // all plies
        {
          for (int ply = 1; ply <= total; ply++)
          {
            iplyList.Add(ply);
          }
        }
        // Converts to 0-based ply indexes. For example, 3 plies with all selected gives 1,2,3 and
        // becomes 0,1,2, while a tie beam's [1] becomes [0].
        for (int i = 0; i < iplyList.Count; i++)
        {
          iplyList[i] = iplyList[i] - 1;
        }
      }
      return iplyList;
    }

    /// <summary>
    /// Finds the plate's index in the truss's plate list by reference, asks FindPliesOfPlate for
    /// its 1-based plies, and shifts them to 0-based. A plate not in the list yields an empty list.
    /// </summary>
    public override List<int> GetPlatePlies(ITruss iTruss, IPlatedConnection iPlate)
    {
      List<int> iplyList = new List<int>();
      Truss.Truss truss = iTruss as Truss.Truss;
      int platePos = -1;

      // find the position of the plate in the list
      for (int i = 0; i < truss.Pieces.Plates.Count; i++)
      {
        if (truss.Pieces.Plates[i] == iPlate)
        {
          platePos = i;
          break;
        }
      }
      if (platePos > -1)
      {
        iplyList = FindPliesOfPlate(truss, platePos);
        for (int i = 0; i < iplyList.Count; i++)
        {
          iplyList[i] = iplyList[i] - 1;
        }
      }
      return iplyList;
    }

    public override Polygon2D CalculateMitredPolygon(ITruss truss, Member member, bool includeMitre)
    {
      // Maps true to IncludeMitre and false to UNMODIFIED, so ExcludeMitre can only be reached
      // through the overload below.
      PolygonFlag includeMitreFlag = includeMitre ? PolygonFlag.IncludeMitre : PolygonFlag.UNMODIFIED;
      return CalculateMitredPolygon(member, includeMitreFlag);
    }

    /// <summary>
    /// Works on a clone of the member's polygon and moves the two points of each vertical end edge
    /// to x positions taken from that end's bevel lines. IncludeMitre and ExcludeMitre each place
    /// the points their own way, and any other flag uses a third placement. The clone is returned
    /// unchanged for members that are not WoodMember, are not mitred, or have no vertical edge.
    /// </summary>
    public Polygon2D CalculateMitredPolygon(Pieces.Member mp, PolygonFlag IncludeMitre)
    {
      Polygon2D polygon = (Polygon2D)mp.Polygon.Clone();
      WoodMember mm = mp as WoodMember;
      if (mm == null)
      {
        return polygon;
      }

      if (!IsMemberMitred(mm))
      {
        return polygon;
      }

      float tolerance = Tolerance.Onemm;
      float capMitreTolerance = Tolerance.DegreesToRadians(0.5f);
      float x1 = 0.0f, x2 = 0.0f, x3 = 0.0f;
      int yI;
      Bevel bevelEnd1 = null, bevelEnd2 = null;
      int side1xI = -1, side2xI = -1;
      Point2D pt = new Point2D();
      float[] yAr;
      float thickness = (float)mp.MemberThickness;
      bool isClockWise = Polygon2DUtils.IsPolygonClockwise(mp.Polygon);
      //Get Side of mitre
      for (int i = 0; i < polygon.Count - 1; i++)
      {
        if (side1xI == -1)
        {
          if (Tolerance.IsNearEqual(polygon[i].x, polygon[i + 1].x, tolerance))
          {
            if (!Tolerance.IsNearEqual(polygon[i].y, polygon[i + 1].y, tolerance))
            {
              side1xI = i;
              continue;
            }
          }
        }
        if (side2xI == -1)
        {
          if (Tolerance.IsNearEqual(polygon[i].x, polygon[i + 1].x, tolerance))
          {
            if (!Tolerance.IsNearEqual(polygon[i].y, polygon[i + 1].y, tolerance))
            {
              side2xI = i;
            }
          }
        }
      }
      if (side2xI == -1 && side1xI == -1)
      {
        return polygon; //couldn't located the sides so return
      }
      // If only one vertical edge is found and it starts at or after PointsOnEnd0, it belongs to
      // end 2. For example, with PointsOnEnd0 = 2, an edge found at index 2 moves from side1 to
      // side2.
      if (side2xI == -1 && side1xI >= mp.PointsOnEnd0)
      {
        side2xI = side1xI;
        side1xI = -1;
      }

      bevelEnd1 = mm.End1.BevelInfo;
      // Bevel lines whose A coefficient has an arcsine within half a degree of ±90° are reset on
      // the member itself, so this call changes the member. Because bevelEnd1 refers to the same
      // Bevel object, the checks below see the reset lines.
      if (IsMitrePresent(bevelEnd1.a) && Tolerance.IsNearEqual(Math.Abs(Math.Asin(bevelEnd1.a.A)), Math.PI / 2, capMitreTolerance))
      {
        mm.End1.BevelInfo.a.Initialize();
      }
      if (IsMitrePresent(bevelEnd1.b) && Tolerance.IsNearEqual(Math.Abs(Math.Asin(bevelEnd1.b.A)), Math.PI / 2, capMitreTolerance))
      {
        mm.End1.BevelInfo.b.Initialize();
      }
      // GetMitreYCoord returns the index yI of the edge's first point, plus four y values. The
      // code pairs yAr[0] and yAr[3] with x1, and yAr[1] and yAr[2] with x2, so points yI and yI+1
      // are rewritten as a vertical edge.
      if (side1xI != -1) // side1 needs mitre
      {
        if (IsMitrePresent(bevelEnd1.a) && IsMitrePresent(bevelEnd1.b))  // both sides needs mitre 
        {
          if (IncludeMitre == PolygonFlag.IncludeMitre)
          {
            // With both bevels present, IncludeMitre puts the edge at the x where the two bevel
            // lines cross. ExcludeMitre uses the midpoint between that x and that x plus the
            // member thickness. Any other flag uses the x of bevel b at 0.
            Point2DUtils.IntersectLines(out pt, bevelEnd1.a, bevelEnd1.b);  // crossing coordinates of mitre lines
            x1 = (float)pt.x;
            x2 = (float)pt.x + thickness;  // thickness of member increased beyond pt = x2
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D((float)x1, (float)yAr[0]);
            polygon[yI + 1] = new Point2D((float)x1, (float)yAr[3]);
          }
          else if (IncludeMitre == PolygonFlag.ExcludeMitre)
          {
            Point2DUtils.IntersectLines(out pt, bevelEnd1.a, bevelEnd1.b);  // crossing coordinates of mitre lines
            x1 = (float)pt.x;
            x2 = (float)pt.x + thickness;  // thickness of member increased beyond pt = x2
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D((x1 + x2) / 2, (yAr[0] + yAr[1]) / 2);
            polygon[yI + 1] = new Point2D(((x1 + x2) / 2), (yAr[3] + yAr[2]) / 2);
          }
          else
          {
            x1 = MitreUtils.GetXValueOfLine(bevelEnd1.a, 0.0f);  // x coordinate of where side1 facetouches
            x2 = MitreUtils.GetXValueOfLine(bevelEnd1.b, 0.0f);  // x coordinate of where side2 facetouches
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D((float)x2, (float)yAr[1]);
            polygon[yI + 1] = new Point2D((float)x2, (float)yAr[2]);

          }
        }
        else if (IsMitrePresent(bevelEnd1.a)) // only mitre for side1
        {
          // With one bevel, x1 and x2 are the line's x at 0 and at the member thickness, sorted so
          // that x1 ≤ x2. The polygon[0].x > polygon[PointsOnEnd0].x test selects the end by the
          // member's direction. For example, with x values 10 and 13.5 and that test true,
          // IncludeMitre uses 13.5 and the unmodified case uses 10.
          x2 = MitreUtils.GetXValueOfLine(bevelEnd1.a, (float)thickness);   // x coordinate of increased side beyond where side1 faceintersects
          x1 = MitreUtils.GetXValueOfLine(bevelEnd1.a, 0.0f);   // x coordinate of where side1 faceintersects
          if (x2 < x1)
          {
            float temp = x2;
            x2 = x1;
            x1 = temp;
          }
          yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
          if (IncludeMitre == PolygonFlag.IncludeMitre)
          {
            polygon[yI] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x2 : x1), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[1] : yAr[0]));
            polygon[yI + 1] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x2 : x1), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[2] : yAr[3]));
          }
          else if (IncludeMitre == PolygonFlag.ExcludeMitre)
          {
            polygon[yI] = new Point2D(((x2 + x1) / 2), ((yAr[1] + yAr[0]) / 2));
            polygon[yI + 1] = new Point2D(((x2 + x1) / 2), ((yAr[2] + yAr[3]) / 2));
          }
          else
          {
            polygon[yI] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x1 : x2), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[0] : yAr[1]));
            polygon[yI + 1] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x1 : x2), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[3] : yAr[2]));
          }
        }
      }

      // End 2 repeats the end-1 steps: bevel lines within half a degree of vertical are reset on
      // the member, then the same three placements follow.
      bevelEnd2 = mm.End2.BevelInfo;
      if (IsMitrePresent(bevelEnd2.a) && Tolerance.IsNearEqual(Math.Abs(Math.Asin(bevelEnd2.a.A)), Math.PI / 2, capMitreTolerance))
      {
        mm.End2.BevelInfo.a.Initialize();
      }
      if (IsMitrePresent(bevelEnd2.b) && Tolerance.IsNearEqual(Math.Abs(Math.Asin(bevelEnd2.b.A)), Math.PI / 2, capMitreTolerance))
      {
        mm.End2.BevelInfo.b.Initialize();
      }
      if (side2xI != -1) // side2 needs mitre
      {
        if (IsMitrePresent(bevelEnd2.a) && IsMitrePresent(bevelEnd2.b))  // both sides needs mitre 
        {
          if (IncludeMitre == PolygonFlag.IncludeMitre)
          {
            Point2DUtils.IntersectLines(out pt, bevelEnd2.a, bevelEnd2.b);  // crossing coordinates of mitre lines
            x1 = (float)pt.x;
            x2 = (float)pt.x + thickness;  // thickness of member increased beyond pt = x2
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D((float)x1, (float)yAr[0]);
            polygon[yI + 1] = new Point2D((float)x1, (float)yAr[3]);
          }
          else if (IncludeMitre == PolygonFlag.ExcludeMitre)
          {
            Point2DUtils.IntersectLines(out pt, bevelEnd2.a, bevelEnd2.b);  // crossing coordinates of mitre lines
            x1 = (float)pt.x;
            x2 = (float)pt.x + thickness;  // thickness of member increased beyond pt = x2
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D(((x1 + x2) / 2), ((yAr[0] + yAr[1]) / 2));
            polygon[yI + 1] = new Point2D(((x1 + x2) / 2), ((yAr[3] + yAr[2]) / 2));
          }
          else
          {
            x1 = MitreUtils.GetXValueOfLine(bevelEnd2.a, 0.0f);  // x coordinate of where side1 facetouches
            x2 = MitreUtils.GetXValueOfLine(bevelEnd2.b, 0.0f);  // x coordinate of where side2 facetouches
            yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
            polygon[yI] = new Point2D((float)x2, (float)yAr[1]);
            polygon[yI + 1] = new Point2D((float)x2, (float)yAr[2]);
          }
        }
        else if (IsMitrePresent(bevelEnd2.a)) // only mitre for side1
        {
          x2 = MitreUtils.GetXValueOfLine(bevelEnd2.a, (float)thickness);   // x coordinate of increased side beyond where side1 faceintersects
          x1 = MitreUtils.GetXValueOfLine(bevelEnd2.a, 0.0f);   // x coordinate of where side1 faceintersects
          // Here the sort is reversed, so x1 ≥ x2 and the same selection formulas pick the
          // opposite extreme from end 1. With 10 and 13.5 and the direction test true,
          // IncludeMitre now uses 10.
          if (x2 > x1)
          {
            float temp = x2;
            x2 = x1;
            x1 = temp;
          }
          yI = GetMitreYCoord(mp, polygon, x1, x2, out yAr, isClockWise);
          if (IncludeMitre == PolygonFlag.IncludeMitre)
          {
            polygon[yI] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x2 : x1), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[1] : yAr[0]));
            polygon[yI + 1] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x2 : x1), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[2] : yAr[3]));
          }
          else if (IncludeMitre == PolygonFlag.ExcludeMitre)
          {
            polygon[yI] = new Point2D(((x2 + x1) / 2), ((yAr[1] + yAr[0]) / 2));
            polygon[yI + 1] = new Point2D(((x2 + x1) / 2), ((yAr[2] + yAr[3]) / 2));
          }
          else
          {
            polygon[yI] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x1 : x2), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[0] : yAr[1]));
            polygon[yI + 1] = new Point2D((float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? x1 : x2), (float)(polygon[0].x > polygon[mp.PointsOnEnd0].x ? yAr[3] : yAr[2]));
          }
        }
      }

      return polygon;
    }

    /// <summary>
    /// Members on different layers, Pieces members with different part numbers, and undoubled metal
    /// webs of different styles never overlap. Otherwise the result comes from clipping member1's
    /// polygon against member2's within a 0.01 tolerance. With more than two clipped points, the
    /// shared area decides. With exactly two, the points are checked against member1's corners.
    /// Fewer than two points means no overlap.
    /// </summary>
    public override bool DoMembersOverlap(IMember member1, IMember member2, out Polygon2D overlapPoly)
    {
      const float flatAreaLimit = .35f;
      overlapPoly = new Polygon2D();
      // if layers aren't the same then members are always clear
      if (member1.Layer != member2.Layer)
      {
        return false;
      }
      // are the members problem pieces in the tolerance?
      LormeNix.Pieces.Member p1 = member1 as LormeNix.Pieces.Member;
      LormeNix.Pieces.Member p2 = member2 as LormeNix.Pieces.Member;

      if (p1 != null && p2 != null && p1.PartNo != p2.PartNo)
      {
        return false;
      }
      //Difference: If this is a metalweb (virtual member) we need to cancel overlap when the webs are the different style
      LormeNix.Parts.MetalWebMember mp1 = p1 as LormeNix.Parts.MetalWebMember;
      if (mp1 != null)
      {
        LormeNix.Parts.MetalWebMember mp2 = p2 as LormeNix.Parts.MetalWebMember;
        if (mp2 != null)
        {
          if (!mp1.PosiInfo.IsDoubled && !mp2.PosiInfo.IsDoubled
            && mp1.PosiStyle != mp2.PosiStyle)
          {
            return false;
          }
        }
      }

      // clip the first polygon to the second
      int iNumPtClip = Polygon2DUtils.iNumPtClipdPoly(member1.Polygon, member2.Polygon, overlapPoly, 0.01f);
      if (iNumPtClip > 2)
      {
        Polygon2D simplePoly;
        // The overlap polygon is replaced only when simplification succeeds; otherwise the clipped
        // polygon is measured as is.
        if (ConvertToSimplePolygon(overlapPoly, out simplePoly))
        {
          overlapPoly = simplePoly;
        }
        float area = Polygon2DUtils.CalcArea(overlapPoly);  // resultant polygon area
        // An area above 0.35 is always an overlap. A smaller positive area counts only if its
        // widest span exceeds 0.5 less 1mm. For example, an area of 0.2 spanning 0.6 overlaps,
        // while a thin sliver spanning 0.3 does not.
        if (area > flatAreaLimit)
        {
          return true;
        }
        if (area > 0.0f)
        {
          // be tougher on small overlaps, which are usually cuts.

          float fldstnc = 0;
          for (int ii = 0; ii < overlapPoly.Count - 1; ii++)
          {
            for (int jj = ii + 1; jj < overlapPoly.Count; jj++)
            {
              // Keeps the largest squared distance between any two vertices of the overlap, and
              // takes the square root once after the loops.
              fldstnc = Math.Max(Point2DUtils.GetDistanceSquare(overlapPoly[ii], overlapPoly[jj]), fldstnc);
            }
          }
          if (Math.Sqrt(fldstnc) > 0.5f - Tolerance.Onemm)
          {
            return true;
          }
        }
      }
      else if (iNumPtClip == 2)
      {
        if(p1 == null || p2 == null)
        {
          // Not sure about this if statement, but apparently a position member typed 'IMember' is never of a type 'LormeNix.Pieces.Member'.
          return false;
        }

        // Two members that touch at a cut made one against the other do not overlap.
        if (TrussHelperMemberUtils.IsMemberCutAgainstMember(p1, p2)) 
        {
          return false;
        }
        
        // A two-point clip is an overlap unless both points lie within 1mm of corners of member1,
        // that is, unless the contact runs along member1's own corners.
        bool[] found = new bool[iNumPtClip];
        for (int i = 0; i < iNumPtClip && overlapPoly.Count > 0; i++)
        {
          for (int j = 0; j < member1.Polygon.Count; j++)
          {
            if (Tolerance.IsNearEqual((float)overlapPoly[i].x, (float)member1.Polygon[j].x, Tolerance.Onemm))
            {
              if (Tolerance.IsNearEqual((float)overlapPoly[i].y, (float)member1.Polygon[j].y, Tolerance.Onemm))
              {
                found[i] = true;
                break;
              }
            }
          }
        }
        for (int i = 0; i < iNumPtClip; i++)
        {
          if (!found[i])
          {
            return true;
          }
        }
      }
      return false;
    }
    #endregion

    #region helper methods
    /// <summary>
    /// Needs at least three points. Fewer returns false with an empty polygon, and exactly three
    /// returns the same instance unchanged. Larger polygons go to ConvertIntoSimplePolygon starting
    /// from index 0, and its result decides whether the caller replaces its polygon.
    /// </summary>
    private bool ConvertToSimplePolygon(Polygon2D poly, out Polygon2D simplePoly)
    {
      simplePoly = new Polygon2D();
      int polyCount = poly.Count;
      if (polyCount < 3)
      {
        return false;
      }
      if (polyCount == 3)
      {
        simplePoly = poly;
        return true;
      }

      int startIndex = 0;
      return ConvertIntoSimplePolygon(poly, startIndex, out simplePoly);
    }
    #endregion

  }
}
