using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using StringID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.Estimation
{
  /// <summary>
  /// This class is the classification for the estimating on wood walls.  This means that all the calculators and
  /// methods of getting those calculators are inside this class.
  /// </summary>
  [Serializable]
  public class WoodWallEstimationClassification : WallEstimationClassification
  {
    /// <summary>
    /// This property returns all the estimate calculators specific to the wood wall type.  It is decoupled with the
    /// filter.
    /// </summary>
    public override IEnumerable<EstimateCalculator> EstimateCalculators
    {
      // Each calculator carries a fixed id. Keep these ids unchanged, because changing one would
      // detach any stored reference to that formula.
      get
      {
        // Common wall calculators
        yield return new ActualLengthCalculator(Filter, new Guid("CDEDB888-690A-4FF4-9132-B38905D1BDA1"));
        yield return new LoadBearingActualLengthCalculator(Filter, new Guid("E36D3599-8A9A-4D73-83AD-AA923990C663"));
        yield return new NonLoadBearingActualLengthCalculator(Filter, new Guid("7460B222-222C-471B-9331-3BB305FF334F"));
        yield return new AreaOfOneSideCalculator(Filter, new Guid("DE2D7F58-3665-4720-994E-E636FD48D4E1"));
        yield return new AreaOfOneSideMinusOpeningsOfOneSideCalculator(Filter, new Guid("28E5F800-9C12-42A8-A51F-6F89215EF7A7"));
        yield return new ExteriorLengthCalculator(Filter, new Guid("1CFBD3C9-9A62-4134-91E2-18CC989FB408"));
        yield return new InteriorLengthCalculator(Filter, new Guid("C7C67C1C-32CE-4459-B0DA-178376F590E6"));
        yield return new ExteriorLengthMinusDoorWidthCalculator(Filter, new Guid("233B36C1-B329-4F49-8048-28FA86AC6466"));
        yield return new InteriorLengthMinusDoorWidthCalculator(Filter, new Guid("42E2F97E-6FC1-44A4-8654-C8283B2C1C8F"));
        yield return new DoorHeightCalculator(Filter, new Guid("FCFC1D23-AD5B-48B8-84E3-425F1AE74E47"));
        yield return new DoorWidthCalculator(Filter, new Guid("88D5C8CB-556B-45BD-9599-0342DE062573"));
        yield return new WindowHeightCalculator(Filter, new Guid("47C4FBA0-9311-46EA-B42F-140FB428A034"));
        yield return new WindowWidthCalculator(Filter, new Guid("2E462E39-5714-4166-AC54-1F3663CB5CD3"));
        yield return new ExteriorWidthCalculator(Filter, new Guid("CF17F7FD-29CD-4D6A-80A4-5B72F77C01C7"));
        yield return new InteriorWidthCalculator(Filter, new Guid("DD813A72-9DFD-4F2C-B097-E1D32EB11153"));
        yield return new ExteriorAreaCalculator(Filter, new Guid("9AA7CF5B-BD95-47ED-82CB-8AEA3E3C229E"));
        yield return new InteriorAreaCalculator(Filter, new Guid("FE3EE946-2250-47E4-BD56-1EC23F337347"));
        yield return new ExteriorAreaMinusOpeningAreaCalculator(Filter, new Guid("8694A3B0-7E11-4FE4-ADB4-64B1B1B231E0"));
        yield return new InteriorAreaMinusOpeningAreaCalculator(Filter, new Guid("DFCBF596-85C0-4207-9AFA-956CCD62A2E8"));
        yield return new ExteriorWindowPerimeterCalculator(Filter, new Guid("38CEAEF9-219B-44AF-97BB-EAA57F00816B"));
        yield return new InteriorWindowPerimeterCalculator(Filter, new Guid("0A745C76-13AA-40E7-9664-1942D1797964"));
        yield return new ExteriorDoorPerimeterCalculator(Filter, new Guid("C6969B0B-0C0F-4E3D-B076-577216DA72DD"));
        yield return new InteriorDoorPerimeterCalculator(Filter, new Guid("2E5D64E8-ECA3-4961-90D8-C8B4962A2807"));
        yield return new ComboWidthCalculator(Filter, new Guid("FC0F0B48-7E1F-48E6-BA32-6BBCE1EA2378"));
        yield return new ComboPerimeterCalculator(Filter, new Guid("0DF2E001-B8AE-403A-8A95-20ACD195025A"));
        yield return new OverallHeightCalculator(Filter, new Guid("69149e00-d21e-4f78-bbdf-48c102f2022f"));

        // Wood wall calculators
        yield return new BottomPlateNone(Filter, new Guid("E75449FB-DCB5-4AD5-AC4B-42A2929B9536"));
        yield return new BottomPlateLoose(Filter, new Guid("F79026CF-1949-42C6-B999-12857B190EE0"));
        yield return new BottomPlateAttached(Filter, new Guid("36C9BF17-016B-44F9-8B29-E711C3AFF145"));
        yield return new TopPlateNone(Filter, new Guid("0FE025C1-04B3-4FF8-A74B-9D9E690BA5F4"));
        yield return new TopPlateLoose(Filter, new Guid("1441CCBD-ED96-4AF7-BB3B-094D5EB1E7AC"));
        yield return new TopPlateAttached(Filter, new Guid("ED738949-6DE0-4EB2-95EF-56480E241194"));
        yield return new PanelIntersectionsCalculator(Filter, new Guid("43C6886A-4B87-4072-97AC-46D2B2AD1E5E"));
        yield return new RippedStudsCalculator(Filter, new Guid("E169E4EB-2CFD-43F6-B4C6-FF62D6C15838"));
        yield return new WoodWallInteriorInsideCornerLengthCalculator(Filter, new Guid("5608583D-BA34-4A88-9A9B-C81DD5A4B93E"));
        yield return new WoodWallExteriorInsideCornerLengthCalculator(Filter, new Guid("C89E0CC7-A11A-47AE-A547-8B0444B9723F"));
        yield return new WoodWallInteriorOutsideCornerLengthCalculator(Filter, new Guid("EBABBC7E-7B6F-4430-8E6F-6C6FE98B60DD"));
        yield return new WoodWallExteriorOutsideCornerLengthCalculator(Filter, new Guid("ECA86EB4-D159-40F8-971E-4212D8F08F05"));
        yield return new SlopedPanelsCalculator(Filter, new Guid("4A0EAA4E-B50A-4BF9-A4AD-7219D89E8471"));
        yield return new WallStudSpacingCalculator(Filter, new Guid("AB90A0EB-D9AC-4C55-88E9-F76F4E622C5E"));
        yield return new WallStripBracingXkNCalculator(Filter, new Guid("B4D9F2C4-CC27-4E77-85D8-717B75667606"));
        yield return new WallStripBracingYkNCalculator(Filter, new Guid("21603CCA-2D46-43C4-B966-8EA7DA9AB9F3"));
        yield return new WallSheetBracingXkNCalculator(Filter, new Guid("39A4BB78-DB83-4BCC-9F2A-A66116F5E93B"));
        yield return new WallSheetBracingYkNCalculator(Filter, new Guid("BB438E15-D5DA-4404-8160-B95B4EB34477"));
        yield return new SinglePlyCriticalStudsCalculator(Filter, new Guid("3707CDA2-0C4B-4FD7-80C6-C5D530909F87"));
        yield return new DoublePlyCriticalStudsCalculator(Filter, new Guid("AB29C204-CBC0-4958-8E43-BC815A4A31BC"));
        yield return new TriplePlyCriticalStudsCalculator(Filter, new Guid("3A770602-80ED-4C90-8399-39E8ABB33305"));
        yield return new SinglePlyNailingStudsCalculator(Filter, new Guid("735C319A-CABF-43D7-801A-FE972F4F02CC"));
        yield return new DoublePlyNailingStudsCalculator(Filter, new Guid("636B4D11-651B-4B4F-BFC1-0ACD2BDAB9CE"));
        yield return new TriplePlyNailingStudsCalculator(Filter, new Guid("154E350A-3C1D-4FF8-9528-76046CEC5249"));
        yield return new SinglePlyOpeningKingStudsCalculator(Filter, new Guid("AC92122A-32C8-4214-951D-7D417A8374BC"));
        yield return new DoublePlyOpeningKingStudsCalculator(Filter, new Guid("603C5B6D-3F94-41D1-878C-EA35296A7285"));
        yield return new TriplePlyOpeningKingStudsCalculator(Filter, new Guid("4D5E63BA-13AC-447A-9E32-A89196821BB3"));
        yield return new SinglePlyOpeningTrimmersCalculator(Filter, new Guid("6C232817-7AB0-49C0-9CEB-311C5DF5386F"));
        yield return new DoublePlyOpeningTrimmersCalculator(Filter, new Guid("65B0710E-EF5B-4EBE-847E-587C3B4FF1DD"));
        yield return new TriplePlyOpeningTrimmersCalculator(Filter, new Guid("B9220F19-2240-4125-ABC7-B63E0AF909C3"));
        yield return new SinglePlyOpeningHeadersCalculator(Filter, new Guid("996E7F13-1818-4559-A53D-ECAA2499EFD3"));
        yield return new DoublePlyOpeningHeadersCalculator(Filter, new Guid("1E2DFB44-7D06-4011-A988-A70CA5592450"));
        yield return new TriplePlyOpeningHeadersCalculator(Filter, new Guid("2A3E2680-4DC8-4E92-AF6E-C20F56C1E511"));
        yield return new SinglePlyOpeningSillsCalculator(Filter, new Guid("4FB132E5-7987-4A4B-A857-B48BD7711F5D"));
        yield return new DoublePlyOpeningSillsCalculator(Filter, new Guid("FA0F0327-4484-45E3-9279-663561E5092D"));
        yield return new TriplePlyOpeningSillsCalculator(Filter, new Guid("6C8753B0-41EE-492B-A56A-C6DA26B602B9"));
        yield return new SinglePlyOpeningFillerBtmNailersCalculator(Filter, new Guid("6F180BCC-5F00-4445-AEC1-C263CF93BFCF"));
        yield return new DoublePlyOpeningFillerBtmNailersCalculator(Filter, new Guid("8FA01A7C-12D1-47FA-B750-1980522C9B9E"));
        yield return new TriplePlyOpeningFillerBtmNailersCalculator(Filter, new Guid("FCD3F71F-6FC7-411F-9259-BE83F288CDC1"));
        yield return new WallSingleStripBracingCalculator(Filter, new Guid("0D55A93D-CBAA-4969-800D-DADD99A67F02"));
        yield return new WallCrossStripBracingCalculator(Filter, new Guid("6B823F8C-5667-4830-9218-F8A2155E8418"));
      }
    }

    /// <summary>
    /// This property returns the name of the class.  The name is localized.
    /// </summary>
    public override string Name
    {
      get { return Strings.Text(StringID.estimate_calcs_woodWall); }
    }

    /// <summary>
    /// This property returns the abbreviated name of the class.  The name is localized.
    /// </summary>
    public override string AbbreviatedName
    {
      get { return Strings.Text(StringID.estimate_calcs_woodWall_ABR); }
    }

    /// <summary>
    /// This property holds the mask to use when determining if individual formulas should be displayed.
    /// </summary>
    protected override Mask VisibilityMask
    {
      get { return WoodWall.EstimationFormulaVisibilityMask; }
    }

    /// <summary>
    /// This method returns the image to use when displaying this class in a user interface.
    /// </summary>
    /// <returns></returns>
    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("wall.woodWall.ico");
    }

    /// <summary>
    /// This fixed id identifies the wood wall sub-category and must stay stable.
    /// </summary>
    public override Guid SubCategoryId { get { return new Guid("281E9EBD-D477-4D98-9AB3-CA10DCB681E3"); } }

    protected override WallEntityFilter Filter { get { return filter; } }

    #region Data members

    private WallEntityFilter filter = new WoodWallEntityFilter();

    #endregion

    [Serializable]
    private sealed class WoodWallEntityFilter : WallEntityFilter
    {
      /// <summary>
      /// This filter limits the calculators to WoodWall instances.
      /// </summary>
      public override bool IsMyWallType(IWall wall)
      {
        return wall is WoodWall;
      }
    }

    #region Formula Implementations

    [Serializable]
    abstract class WoodWallEstimateCalculator : WallEstimateCalculator
    {
      public WoodWallEstimateCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculate the rippedstuds number of items in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items in.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculateRippedStuds(IEnumerable<IWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var returnValue = 0;

        foreach (WoodWall wall in walls)
        {
          foreach (var start in wall.Entities.Filter(false, typeof(StartStuds)))
          {
            foreach (var member in ((StartStuds)start).Entities.Filter(false, typeof(WoodWallMember)))
            {
              if (((WoodWallMember)member).Type == MemberType.RippedStud)
              {
                ++returnValue;
              }
            }
          }

          foreach (var end in wall.Entities.Filter(false, typeof(EndStuds)))
          {
            foreach (var member in ((EndStuds)end).Entities.Filter(false, typeof(WoodWallMember)))
            {
              if (((WoodWallMember)member).Type == MemberType.RippedStud)
              {
                ++returnValue;
              }
            }
          }
        }

        return returnValue;
      }

      /// <summary>
      /// This method calculate the panel intersections number of items in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculatePanelIntersections(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var connectedPanelIds = new List<string>();
        string ids;

        foreach (var wall in walls)
        {
          var wallID = wall.EntityInfo.EntityID.ToString();

          foreach (var co in wall.ConnectionObjects)
          {
            // Both sides of the connection must be wood walls touching along a line. Point
            // contacts and joins to other wall types are ignored.
            if (co.Geometry == ContactGeometry.Line && co.Supported is WoodWall && co.Supporter is WoodWall)
            {
              LineSeg lineA = (co.Supported as WoodWall).RefSegment;
              LineSeg lineB = (co.Supporter as WoodWall).RefSegment;

              // Only non-parallel line contacts count as intersections. Collinear joins between
              // panels along one run are left out.
              if (!(lineA.IsParallel(lineB)))
              {
                // The pair key puts the smaller id first, in ordinal-free String.Compare order.
                // The same junction seen from either wall then gives one key, so each intersection
                // is counted once even when both walls are in the set.
                string otherId = (wall == (co.Supported as WoodWall) ? (co.Supporter as WoodWall) : (co.Supported as WoodWall)).EntityInfo.EntityID.ToString();
                if (String.Compare(wallID, otherId) < 0)
                {
                  ids = wallID + "to" + otherId;
                }
                else
                {
                  ids = otherId + "to" + wallID;
                }
                if (!(connectedPanelIds.Contains(ids)))
                {
                  connectedPanelIds.Add(ids);
                }
              }
            }
          }
        }

        return connectedPanelIds.Count();
      }

      /// <summary>
      /// This method calculates the sloped panels number of items in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculateSlopedPanels(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var slopedPanels = 0;

        foreach (var wall in walls)
        {
          var isSloped = false;
          foreach (LineSeg s in wall.TopPlatePoints)
          {
            // This is an exact float comparison, so any nonzero difference in Y marks the panel as
            // sloped.
            if ((s.StartPoint.Y) != (s.EndPoint.Y))
            {
              isSloped = true;
            }
          }
          if (!isSloped)
          {
            foreach (var s in wall.BottomPlatePoints)
            {
              if ((s.StartPoint.Y) != (s.EndPoint.Y))
              {
                isSloped = true;
              }
            }
          }
          if (isSloped)
          {
            ++slopedPanels;
          }
        }

        return slopedPanels;
      }

      /// <summary>
      /// This method calculates the walls studs spacing in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      protected float CalculateWallStudSpacing(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var spacing = 0.0f;

        foreach (var wall in walls)
        {
          spacing = ((WoodWallProperties)wall.WallProperties).CommonStudProps.StudSpacing;
          break;
        }

        return spacing;
      }

      /// <summary>
      /// This method calculates the walls strip bracing Xk in kN in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      protected float CalculateWallStripBracingXkN(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        double nX = 0.0;

        // iterate through wall
        foreach (var wall in walls)
        {
          // The absolute value keeps walls drawn in either direction from subtracting from the
          // total. The variable holds a cosine, not an angle.
          double radian = Math.Abs(Math.Cos(wall.CenterLine.FindAngleToHorizontal()));
          foreach (StripBracingComponent c in wall.GetAllEntitiesOfType(typeof(StripBracingComponent), true))
          {
            nX += c.ComponentShearResistance * radian;
          }
        }
        // The sum is built in double and narrowed to float only on return, so many small terms are
        // not rounded along the way.
        return (float)nX;
      }

      /// <summary>
      /// This method calculates the walls strip bracing Yk in kN in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      protected float CalculateWallStripBracingYkN(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        double nY = 0.0;

        // iterate through wall
        foreach (var wall in walls)
        {
          double radian = Math.Abs(Math.Sin(wall.CenterLine.FindAngleToHorizontal()));
          foreach (StripBracingComponent c in wall.GetAllEntitiesOfType(typeof(StripBracingComponent), true))
          {
            nY += c.ComponentShearResistance * radian;
          }
        }
        return (float)nY;
      }

      /// <summary>
      /// This method calculates the walls sheet bracing Xk in kN in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      protected float CalculateWallSheetBracingXkN(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }
        
        double nX = 0.0;

        foreach (var wall in walls)
        {
          double radian = Math.Abs(Math.Cos(wall.CenterLine.FindAngleToHorizontal()));
          foreach (SheetZone c in wall.GetAllEntitiesOfType(typeof(SheetZone), true))
          {
            nX += c.ComponentShearResistance * radian;
          }
        }
        return (float)nX;
      }

      /// <summary>
      /// This method calculates the walls sheet bracing Yk in kN in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      protected float CalculateWallSheetBracingYkN(IEnumerable<WoodWall> walls)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        double nY = 0.0;

        // iterate through wall
        foreach (var wall in walls)
        {
          double radian = Math.Abs(Math.Sin(wall.CenterLine.FindAngleToHorizontal()));
          foreach (SheetZone c in wall.GetAllEntitiesOfType(typeof(SheetZone), true))
          {
            nY += (c as SheetZone).ComponentShearResistance * radian;
          }
        }
        return (float)nY;
      }

      /// <summary>
      /// This method calculates the critical studs number of items in the given wall based on number of plies.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <param name="numberOfPly">The number of plies to search for.</param>
      /// <param name="includeStandardStud">includes studs types.</param>
      /// <param name="includeNailingStud">includes nailer types.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculatePlyCriticalStuds(IEnumerable<IWall> walls, int numberOfPly, bool includeStandardStud, bool includeNailingStud)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var returnValue = 0;
        foreach (var wall in walls)
        {
          var criticalStuds = ((WoodWall)wall).InternalEntities.Filter(false, typeof(CriticalStuds)).OfType<CriticalStuds>();
          foreach (var cs in criticalStuds)
          {
            if (cs.Properties.Plies == numberOfPly)
            {
              //standard criteria
              // exluding nailers and add -- true , false
              // for nailers add ---- false, true
              if ((includeStandardStud && !cs.IsNailer)
                || (includeNailingStud && cs.IsNailer))
              {
                ++returnValue;
              }
            }
          }
        }

        return returnValue;
      }

      /// <summary>
      /// This method calculates the opening members number of items in the given wall based on number of plies.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <param name="numberOfPly">The number of plies to search for.</param>
      /// <param name="memberType">The memberType to search for.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculatePlyOpeningMembers(IEnumerable<IWall> walls, int numberOfPly, Member.MemberType memberType)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var returnValue = 0;
        foreach (var wall in walls)
        {
          var openings = ((WoodWall)wall).InternalEntities.Filter(false, typeof(OpeningAssembly)).OfType<OpeningAssembly>();
          foreach (var op in openings)
          {
            var memberTypes = op.InternalEntities.Filter<IWoodWallMember>(true, e => e.Type == memberType).ToList();
            int temp = memberTypes.Count();
            // Openings whose count of matching members is below two, or below the requested ply,
            // are not split further: a lone member counts once, and only for the single-ply
            // formula. Two or more members below the requested ply count nothing. For example, one
            // sill gives 1 to single-ply and 0 to double and triple.
            if (temp < 2 || temp < numberOfPly)
            {
              if (temp == 1 && numberOfPly == 1)
              {
                ++returnValue;
              }
              continue;
            }
            switch (memberType)
            {
              case MemberType.Header:
                int mem;
                // With no header object the ply is taken as 1, so every matching member is then
                // counted one by one, and only by the single-ply formula.
                mem = op.Header == null ? 1 : ((IExposesMemberProblem)op.Header).Ply;
                if (mem > 1)
                {
                  int count;
                  int mod;
                  // Members are grouped by the header's own ply, with the remainder as one partial
                  // group. For example, 5 members and a ply of 2 give count 2 and mod 1: the
                  // double-ply formula adds 2 and the single-ply formula adds 1.
                  count = Math.DivRem(temp, mem, out mod);
                  // A requested ply equal to the header ply takes the full groups, and one equal
                  // to the remainder takes the single partial group. Any other ply adds nothing
                  // for this opening.
                  if (numberOfPly == mem)
                  {
                    returnValue += count;
                  }
                  else if (numberOfPly == mod)
                  {
                    ++returnValue;
                  }
                  else
                  {
                    continue;
                  }
                }
                else if (numberOfPly == 1)
                {
                  // A single-ply header counts each matching member on its own, so 3 members add 3
                  // to the single-ply formula.
                  returnValue += temp;
                }
                continue;
              case MemberType.King:
              case MemberType.Trim:
                float startLength;
                float endLength;
                op.GetOpeningExtents(out startLength, out endLength);
                // The midpoint of the opening extents splits kings and trimmers into a left side
                // and a right side. A member whose start X equals the midpoint counts on the
                // right.
                var half = 0.5f * (startLength + endLength);
                int leftcount = 0;
                int rightcount = 0;
                foreach (var tempOp in memberTypes)
                {
                  if (tempOp.CenterSegment.StartPoint.X < half)
                  {
                    leftcount += 1;
                  }
                  else
                  {
                    rightcount += 1;
                  }
                }
                // Each side adds at most one item, and only when its member count equals the
                // requested ply exactly. For example, 2 left and 1 right add 1 to double-ply and 1
                // to single-ply.
                returnValue += leftcount == numberOfPly ? 1 : 0;
                returnValue += rightcount == numberOfPly ? 1 : 0;
                continue;
              case MemberType.Sill:
              case MemberType.FillerBottomPlate:
                // Sills and filler bottom plates count one item per opening when the whole member
                // count equals the ply. For example, 3 sills add 1 to triple-ply only.
                if (temp == numberOfPly)
                {
                  ++returnValue;
                }
                continue;
            }
          }
        }

        return returnValue;
      }

      /// <summary>
      /// This method calculates the wall strip bracing in the given wall.
      /// </summary>
      /// <param name="walls">The walls to search for items for.</param>
      /// <param name="countCrossBraces">A flag to determine if the function will return count of single and crossbracing of only crossbracing.</param>
      /// <returns>Returns the number of items found in the given walls.</returns>
      /// <exception cref="ArgumentNullException">walls is <c>null</c>.</exception>
      protected int CalculateWallStripBracing(IEnumerable<WoodWall> walls, bool countCrossBraces)
      {
        if (walls == null)
        {
          throw new ArgumentNullException("walls");
        }

        var returnValue = 0;
        foreach (var wall in walls)
        {
          foreach (var c in wall.GetAllEntitiesOfType(typeof(StripBracingComponent), true))
          {
            var count = ((StripBracingComponent)c).InternalEntities.Count<IStripBraceMember>(false);
            if ((countCrossBraces && count == 2) || (!countCrossBraces && count == 1))
            {
              ++returnValue;
            }
          }
        }
        return returnValue;
      }
    }

    [Serializable]
    private class BottomPlateLoose : WoodWallEstimateCalculator
    {
      public BottomPlateLoose(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(BottomPlates)))
          {
            if (((BottomPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.Loose)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateLoose); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateLooseHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private class BottomPlateAttached : WoodWallEstimateCalculator
    {
      public BottomPlateAttached(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(BottomPlates)))
          {
            if (((BottomPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateAttached); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateAttachedHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private class BottomPlateNone : WoodWallEstimateCalculator
    {
      public BottomPlateNone(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(BottomPlates)))
          {
            if (((BottomPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.None)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateNone); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_bottomPlateNoneHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private class TopPlateLoose : WoodWallEstimateCalculator
    {
      public TopPlateLoose(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(TopPlates)))
          {
            if (((TopPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.Loose)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateLoose); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateLooseHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private class TopPlateAttached : WoodWallEstimateCalculator
    {
      public TopPlateAttached(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(TopPlates)))
          {
            if (((TopPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateAttached); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateAttachedHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private class TopPlateNone : WoodWallEstimateCalculator
    {
      public TopPlateNone(WallEntityFilter filter, Guid id)
        : base(filter, id)
      { }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        foreach (var wall in entities.OfType<IWall>().Where(wall => (wall != null)))
        {
          foreach (var child in ((IEntityParent)wall).Entities.Filter(true, typeof(TopPlates)))
          {
            if (((TopPlates)child).Properties.OuterPlateProps.Type == OuterPlateProperties.OPType.None)
            {
              return 100;
            }
          }
        }

        return 0;
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateNone); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_topPlateNoneHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class PanelIntersectionsCalculator : WoodWallEstimateCalculator
    {
      public PanelIntersectionsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePanelIntersections(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallPanelIntersections); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallPanelIntersectionsHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WoodWallInteriorInsideCornerLengthCalculator : InteriorInsideCornerLengthCalculator
    {
      public WoodWallInteriorInsideCornerLengthCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        // Interior walls only; the base class measures their inside corners.
        var walls = entities.OfType<WoodWall>().Where(wall => wall != null && !wall.IsExterior);

        return GetLengthOfInsideCorners<WoodWall>(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallInteriorInsideCornerLength); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallInteriorInsideCornerLengthHelp); }
      }
    }

    [Serializable]
    private sealed class WoodWallExteriorInsideCornerLengthCalculator : ExteriorInsideCornerLengthCalculator
    {
      public WoodWallExteriorInsideCornerLengthCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        // Exterior walls only; the base class measures their inside corners.
        var walls = entities.OfType<WoodWall>().Where(wall => wall != null && wall.IsExterior);

        return GetLengthOfInsideCorners<WoodWall>(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallExteriorInsideCornerLength); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallExteriorInsideCornerLengthHelp); }
      }
    }

    [Serializable]
    private sealed class WoodWallInteriorOutsideCornerLengthCalculator : InteriorOutsideCornerLengthCalculator
    {
      public WoodWallInteriorOutsideCornerLengthCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        // Interior walls only; the base class measures their outside corners.
        var walls = entities.OfType<WoodWall>().Where(wall => wall != null && !wall.IsExterior);

        return GetLengthOfOutsideCorners(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallInteriorOutsideCornerLength); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallInteriorOutsideCornerLengthHelp); }
      }
    }

    [Serializable]
    private sealed class WoodWallExteriorOutsideCornerLengthCalculator : ExteriorOutsideCornerLengthCalculator
    {
      public WoodWallExteriorOutsideCornerLengthCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        // Exterior walls only; the base class measures their outside corners.
        var walls = entities.OfType<WoodWall>().Where(wall => wall != null && wall.IsExterior);

        return GetLengthOfOutsideCorners(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallExteriorOutsideCornerLength); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_woodWallExteriorOutsideCornerLengthHelp); }
      }
    }

    [Serializable]
    private sealed class RippedStudsCalculator : WoodWallEstimateCalculator
    {
      public RippedStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateRippedStuds(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallRippedStuds); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallRippedStudsHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SlopedPanelsCalculator : WoodWallEstimateCalculator
    {
      public SlopedPanelsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));
        return CalculateSlopedPanels(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_slopedPanels); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_slopedPanelsHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallStudSpacingCalculator : WoodWallEstimateCalculator
    {
      public WallStudSpacingCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallStudSpacing(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStudSpacing); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStudSpacingHelp); }
      }

      public override UnitType UnitType
      {
        get { return DistanceUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallStripBracingXkNCalculator : WoodWallEstimateCalculator
    {
      public WallStripBracingXkNCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallStripBracingXkN(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStripBracingXk); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStripBracingXkHelp); }
      }

      public override UnitType UnitType
      {
        get { return BigForceUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallStripBracingYkNCalculator : WoodWallEstimateCalculator
    {
      public WallStripBracingYkNCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallStripBracingYkN(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStripBracingYk); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallStripBracingYkHelp); }
      }

      public override UnitType UnitType
      {
        get { return BigForceUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallSheetBracingXkNCalculator : WoodWallEstimateCalculator
    {
      public WallSheetBracingXkNCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallSheetBracingXkN(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSheetBracingXk); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSheetBracingXkHelp); }
      }

      public override UnitType UnitType
      {
        get { return BigForceUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallSheetBracingYkNCalculator : WoodWallEstimateCalculator
    {
      public WallSheetBracingYkNCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallSheetBracingYkN(walls);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSheetBracingYk); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSheetBracingYkHelp); }
      }

      public override UnitType UnitType
      {
        get { return BigForceUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyCriticalStudsCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyCriticalStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        // Single-ply standard critical studs only, with nailers left out.
        return CalculatePlyCriticalStuds(walls, 1, true, false);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyCriticalStudsCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyCriticalStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyCriticalStuds(walls, 2, true, false);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyCriticalStudsCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyCriticalStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyCriticalStuds(walls, 3, true, false);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.CommonStud)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }


    [Serializable]
    private sealed class SinglePlyNailingStudsCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyNailingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        // Single-ply nailers only, with standard critical studs left out.
        return CalculatePlyCriticalStuds(walls, 1, false, true);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyNailingStudsCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyNailingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyCriticalStuds(walls, 2, false, true);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyNailingStudsCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyNailingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyCriticalStuds(walls, 3, false, true);
      }

      public override string DisplayName
      {
        get {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override string HelpText
      {
        get {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Nailer)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyOpeningKingStudsCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyOpeningKingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 1, MemberType.King);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyOpeningKingStudsCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyOpeningKingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 2, MemberType.King);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyOpeningKingStudsCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyOpeningKingStudsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 3, MemberType.King);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.King)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyOpeningTrimmersCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyOpeningTrimmersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 1, MemberType.Trim);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyOpeningTrimmersCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyOpeningTrimmersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 2, MemberType.Trim);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyOpeningTrimmersCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyOpeningTrimmersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 3, MemberType.Trim);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Trim)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyOpeningHeadersCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyOpeningHeadersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 1, MemberType.Header);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyOpeningHeadersCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyOpeningHeadersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 2, MemberType.Header);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyOpeningHeadersCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyOpeningHeadersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 3, MemberType.Header);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Header)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyOpeningSillsCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyOpeningSillsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 1, MemberType.Sill);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyOpeningSillsCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyOpeningSillsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 2, MemberType.Sill);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyOpeningSillsCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyOpeningSillsCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));
        return CalculatePlyOpeningMembers(walls, 3, MemberType.Sill);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.Sill)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class SinglePlyOpeningFillerBtmNailersCalculator : WoodWallEstimateCalculator
    {
      public SinglePlyOpeningFillerBtmNailersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 1, MemberType.FillerBottomPlate);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_single),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class DoublePlyOpeningFillerBtmNailersCalculator : WoodWallEstimateCalculator
    {
      public DoublePlyOpeningFillerBtmNailersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 2, MemberType.FillerBottomPlate);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_double),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class TriplePlyOpeningFillerBtmNailersCalculator : WoodWallEstimateCalculator
    {
      public TriplePlyOpeningFillerBtmNailersCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculatePlyOpeningMembers(walls, 3, MemberType.FillerBottomPlate);
      }

      public override string DisplayName
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyName),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override string HelpText
      {
        get
        {
          return string.Format(Strings.Text(StringID.estimate_calcs_wallPlyHelp),
                        Strings.Text(StringID.plyValue_triple),
                        (WallMemberTypeUtilities.MemberTypeDisplayNameUnique(MemberType.FillerBottomPlate)));
        }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallSingleStripBracingCalculator : WoodWallEstimateCalculator
    {
      public WallSingleStripBracingCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallStripBracing(walls, false);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSingleStripBracing); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallSingleStripBracingHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    [Serializable]
    private sealed class WallCrossStripBracingCalculator : WoodWallEstimateCalculator
    {
      public WallCrossStripBracingCalculator(WallEntityFilter filter, Guid id)
        : base(filter, id)
      {
      }

      /// <summary>
      /// This method calculates the value for this calculator.
      /// </summary>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="arguments">The collection of results from child formulas, if any exist.</param>
      /// <returns>The calculated value.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="entities"/> is <c>null</c>.</exception>
      public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
      {
        if (entities == null)
        {
          throw new ArgumentNullException("entities");
        }

        var walls = entities.OfType<WoodWall>().Where(wall => (wall != null));

        return CalculateWallStripBracing(walls, true);
      }

      public override string DisplayName
      {
        get { return Strings.Text(StringID.estimate_calcs_wallCrossStripBracing); }
      }

      public override string HelpText
      {
        get { return Strings.Text(StringID.estimate_calcs_wallCrossStripBracingHelp); }
      }

      public override UnitType UnitType
      {
        get { return EachUnitType.Instance; }
      }
    }

    #endregion
  }
}
