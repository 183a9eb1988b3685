/*
 * Answers truss queries for costing and production reporting. It maps members to costing
 * categories, copies a truss's production counters, and builds an information record with chord,
 * brace, bevel, pitch-break and sheathing figures. It also lists members together with truncated
 * top chords, tests for leftmost and rightmost top chords and overhang plies, and totals timber
 * footage. Most methods cast the incoming ITruss to the concrete LormeNix.Truss.Truss, so any
 * other implementation throws InvalidCastException. Geometry settings are cached until
 * FacilitySettingsUpdated clears them, and the next read rebuilds them from the first facility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using LormeNix.Utilities.Units;
using LormeNix.TrussBase;
using LormeNix.FabricatedItems;
using LormeNix.Truss.Helpers;
using LormeNix.Settings;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities;
using BusinessOrganizationConfiguration = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using GeometrySettings = LormeNix.JobManSettings.GeometrySettings;
using LormeNix.Geometry.Utilities;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.JobManSettings;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public partial class TrussHelper : AlmedexTrussHelpers
  {
    #region interface
    /// <summary>
    /// Backing field for Instance; it is filled on the first read and then returned on every later
    /// read.
    /// </summary>
    private static TrussHelper _instance;
    /// <summary>
    /// Cache for the GeometrySettings property; null means it must be rebuilt on the next read.
    /// </summary>
    private LormeNix.JobManSettings.GeometrySettings _geometrySettings;

    private const int LEFT = 0;
    private const int RIGHT = 1;
    private const int EP_LEFTMOST = 0;
    private const int EP_RIGHTMOST = 1;
    private const int EP_HIGHEST = 2;
    private const int EP_LOWEST = 3;
    private const int SORT_LEFTRIGHT = 1;
    private const int SORT_RIGHTLEFT = 2;

    /// <summary>
    /// Win32 call that reads a value by section and key from an INI-style file, writes at most size
    /// characters into retVal, returns the count copied, and falls back to def when the key is
    /// absent.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
    
    public TrussHelper()
      : base()
    {
    }
    /// <summary>
    /// The constructor is public, so Instance only shares the object it creates itself; other code
    /// can still build separate helpers.
    /// </summary>
    public static TrussHelper Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new TrussHelper();
        }
        return _instance;
      }
    }

    public static IFacilitySettingsHelper CachedSettings { get; set; }

    /// <summary>
    /// Clearing the cache is all this does, so the reload is deferred until GeometrySettings is
    /// next read.
    /// </summary>
    public void FacilitySettingsUpdated()
    {
      _geometrySettings = null;
    }
    private GeometrySettings GeometrySettings
    {
      get
      {
        if (_geometrySettings == null)
        {
          // Only the first facility is used; if there are none, null is handed to the factory.
          var organization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, BusinessOrganizationConfiguration.Organization>().GetFacilities().FirstOrDefault();
          var facilitySettingsFactory = new LormeNix.Settings.FacilitySettingsFactory(organization);
          // The as-cast gives null when the stored setting is not a GeometrySettings, which leaves
          // the cache empty so the next read tries again.
          _geometrySettings = facilitySettingsFactory.GetFacilitySetting(LormeNix.JobManSettings.GeometrySettings.Id) as GeometrySettings;
        }

        return _geometrySettings;
      }
    }
    #endregion interface

    #region trussutils

    /// <summary>
    /// The Application overrides this method.
    /// This method would be used to return the proper part type to be used in costing calculations.
    /// The Application may place any special checks on a member, truss to determine the part type.
    /// The default Application for now ignores the truss that is passed in and returns the member's MemberType.
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="member"></param>
    /// <returns></returns>
    public override EntityTypes.EntityTypeMember GetCostingMemberType(ITruss truss, FabricatedItems.ITrussMember member)
    {
      EntityTypes.EntityTypeMember entityTypeMember = member.EntityMemberType;

      // A WallLetter member whose default type is SummaryWalls is costed as SummaryWalls only on
      // part 1; a WallLetter on another part number with a nonzero value keeps its own type,
      // because the next branch needs part 0.
      if (entityTypeMember == EntityTypes.EntityTypeMember.WallLetter
        && member.DefaultEntityTypeMember == EntityTypes.EntityTypeMember.SummaryWalls
        && member.PartNumber == 1)
      {
        entityTypeMember = EntityTypes.EntityTypeMember.SummaryWalls;
      }
      else if (member.PartNumber == 0)
      {
        // On part 0, a WallLetter or DiagG member is reclassified as SummaryVerticals only when it
        // is a Pieces.Member and IsMemberVertical agrees; all other members keep their
        // EntityMemberType.
        if (entityTypeMember == EntityTypes.EntityTypeMember.WallLetter || entityTypeMember == EntityTypes.EntityTypeMember.DiagG)
        {
          var piece = member as Pieces.Member;
          if (piece != null && IsMemberVertical(piece))
          {
            entityTypeMember = EntityTypes.EntityTypeMember.SummaryVerticals;
          }
        }
      }

      return entityTypeMember;
    }

    /// <summary>
    /// Gets the number of pitch breaks
    /// </summary>
    /// <returns></returns>
    public override int GetPitchBreaks(ITruss truss, bool top)
    {
      // The -1 quantity is passed through, but the counters read here come straight from the truss
      // information.
      IProductionInformation info = GetTrussProductionInformation(truss, -1);
      if (top)
      {
        return info.NumberOfTopPitchBreakSetup;
      }
      else
      {
        return info.NumberOfBottomPitchBreakSetup;
      }
    }

    /// <summary>
    /// Gathers the production information for a given truss
    /// </summary>
    /// <param name="truss"></param>
    /// <returns></returns>
    public override IProductionInformation GetTrussProductionInformation(ITruss truss, int selectedQuantity)
    {
      LormeNix.Truss.Truss t = (LormeNix.Truss.Truss)truss;
      // A fresh object is filled each call, so callers may change it without touching the truss's
      // own Information.
      var returnVal = new LormeNix.Truss.ProductionInformation();
      returnVal.NumberOfCuts = t.Information.NumberOfCuts;
      returnVal.NumberOfAngleSetups = t.Information.NumberOfAngleSetups;
      returnVal.NumberOfAngleChangeChords = t.Information.NumberOfAngleChangeChords;
      returnVal.NumberOfAngleChangeWebs = t.Information.NumberOfAngleChangeWebs;
      returnVal.NumberOfPitchBreakSetup = t.Information.NumberOfPitchBreakSetup;
      returnVal.NumberOfTopPitchBreakSetup = t.Information.NumberOfTopPitchBreakSetup;
      returnVal.NumberOfBottomPitchBreakSetup = t.Information.NumberOfBottomPitchBreakSetup;
      returnVal.NumberOfLengthChangeChords = t.Information.NumberOfLengthChangeChords;
      returnVal.NumberOfLengthChangeWebs = t.Information.NumberOfLengthChangeWebs;
      returnVal.NumberOfPlateSetup = t.Information.NumberOfPlateSetup;
      returnVal.NumberOfSetupJoints = t.Information.NumberOfSetupJoints;
      // Roof and Floor trusses take the roof setup count, while WallRows takes the floor setup
      // count; for any other application type NumberOfSetupQuantity keeps the object's default.
      if (t.Defaults.GeneralSettings.TrussApplicationType == LormeNix.Defaults.TrussApplicationType.Roof ||
          t.Defaults.GeneralSettings.TrussApplicationType == LormeNix.Defaults.TrussApplicationType.Floor)
      {
        returnVal.NumberOfSetupQuantity = t.Defaults.Basics.NumberOfRoofSetupTrusses;
      }
      else if (t.Defaults.GeneralSettings.TrussApplicationType == LormeNix.Defaults.TrussApplicationType.WallRows)
      {
        returnVal.NumberOfSetupQuantity = t.Defaults.Basics.NumberOfFloorSetupTrusses;
      }
      returnVal.NumberOfWidthChangeChords = t.Information.NumberOfWidthChangeChords;
      returnVal.NumberOfWidthChangeWebs = t.Information.NumberOfWidthChangeWebs;
      return returnVal;
    }

    public override IInformation GetTrussInformation(ITruss truss, int selectedQuantity)
    {
      var info = new LormeNix.Truss.Information();
      var t = (LormeNix.Truss.Truss)truss;
      // A selectedQuantity of -1 means use the truss's own Basics.Quantity; for example, -1 with a
      // default of 8 gives 8, and 3 gives 3.
      var quantity = (selectedQuantity != -1) ? selectedQuantity : t.Defaults.Basics.Quantity;
      info.CreationInfo = t.Information.CreationInfo;
      // Entity results are computed on demand, except in the viewer application, where they stay
      // null and GableType stays 0.
      if (t.EntityTypeResults == null && !ApplicationSettings.IsViewerApplication)
      {
        GetEntityTypeResults(t);
      }

      // The codes are tried in order: 3 when the hip-gable property is set or the infill area is a
      // louvered gable, then 2 for HIP, then 1 for FLAT, else 0.
      info.GableType = 0;
      if (t.EntityTypeResults != null)
      {
        if (t.EntityTypeResults.IsPropertySet(EntityTypes.EntityTypeProperty.HipGable) || IsInfillAreaLouveredGable(t))
        {
          info.GableType = 3;
        }
        else if (t.DesignDataBuilder?.TrussType == Defaults.TrussTypeEnum.HIP)
        {
          info.GableType = 2;
        }
        else if (t.DesignDataBuilder?.TrussType == Defaults.TrussTypeEnum.FLAT)
        {
          info.GableType = 1;
        }
      }

      info.JiggingOrigin = new Geometry.Point2D();

      var topChordCount = 0;
      var bottomChordCount = 0;

      var tchSeg = new List<Parts.WoodMember>();
      var bchSeg = new List<Parts.WoodMember>();

      
      //To get the top and bottom chords count.
      var piece = t.Pieces.FirstTrussMember;
      // Walks the truss's linked member list and counts only existing wood members whose polygon
      // has more than two points.
      while (piece != null)
      {
        if ((piece.Exist && piece.Polygon.Count > 2) && piece is LormeNix.Parts.WoodMember)
        {
          var wm = (LormeNix.Parts.WoodMember)piece;
          if (piece.MemberType == MemberType.TopChord)
          {
            bchSeg.Add(wm);
            topChordCount++;
          }
          if (piece.MemberType == MemberType.BottomChord)
          {
            tchSeg.Add(wm);
            bottomChordCount++;
          }
        }
        piece = piece.NextMember;
      }
      info.NumberOfTopChords = topChordCount;
      info.NumberOfBottomChords = bottomChordCount;


      // Braces are scaled by plies and by the truss's own Quantity, not by the quantity chosen
      // above.
      info.NumberOfBraces = TrussHelperTrussUtils.GetTotalBraces(t) * t.Plies * t.Quantity;
      int Singlebevel = 0;
      int Doublebevel = 0;
      // The bevel helper receives selectedQuantity as given, including -1.
      TrussHelperTrussUtils.GetBevelCount(t, ref Singlebevel, ref Doublebevel, selectedQuantity);
      info.NumberOfDoubleBevels = Doublebevel;
      info.NumberOfSingleBevels = Singlebevel;

      var topChordBreaks = 0;
      var bottomChordBreaks = 0;
      TrussHelperTrussUtils.GetChordBreaks(t, ref topChordBreaks, ref bottomChordBreaks);
      // Example: 2 top breaks plus 1 bottom break, with 2 plies and a quantity of 5, gives (2 + 1)
      // × 2 × 5 = 30.
      info.NumberOfPitchBreaks = (topChordBreaks + bottomChordBreaks) * t.Plies * quantity;
      var FrontSheathing = t.Pieces.Sheathings.Front;
      var BackSheathing = t.Pieces.Sheathings.Back;

      //   --- Sheathing ---
      if (FrontSheathing != null
        && FrontSheathing.Exist
          && LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(FrontSheathing.Area, 0.0))
      {
        // The area is only computed when the stored value is near zero, and it is written back
        // onto the sheathing so later calls reuse it; dividing by 144 (12 × 12) is the factor
        // between square inches and square feet.
        FrontSheathing.Area = Polygon2DUtils.CalcArea(FrontSheathing.SheathingPoints) / 144f;
      }

      if (BackSheathing != null
        && BackSheathing.Exist
        && LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(BackSheathing.Area, 0.0))
      {
        BackSheathing.Area = Polygon2DUtils.CalcArea(BackSheathing.SheathingPoints) / 144f;
      }

      // Sheathing that is null or not present leaves the matching info field at its default.
      if (FrontSheathing != null && FrontSheathing.Exist)
      {
        info.SheathingFront = t.Pieces.Sheathings.Front.Area;
      }
      if (BackSheathing != null && BackSheathing.Exist)
      {
        info.SheathingBack = t.Pieces.Sheathings.Back.Area;
      }

      info.SpanCarried = TrussHelperTrussUtils.GetSpanCarried(t);
      info.UnplatedJoints = TrussHelperTrussUtils.GetUnplatedJoints(t);
      return info;
    }

    #endregion trussutils

    /// <summary>
    /// Returns the truss pieces together with the truncated top chords
    /// </summary>
    /// <param name="truss"></param>
    /// <returns></returns>
    public override IEnumerable<FabricatedItems.ITrussMember> GetActualTrussMembers(ITruss truss)
    {
      var t = (LormeNix.Truss.Truss)truss;

      // Full pieces come first and the truncated top-chord copies are appended after them, so a
      // top chord can appear both whole and truncated in the result.
      var componenets = truss.Pieces.Members.AllPieces();
      var trussMembers = new List<FabricatedItems.ITrussMember>();

      // --- Existing truss pieces ---
      foreach (FabricatedItems.ITrussMember member in componenets)
      {
        trussMembers.Add(member);
      }

      // --- Existing truncated top chords ---
      var trunkatedTopChordMembers = GetTopChordsWithoutOverhang(truss);
      foreach (FabricatedItems.ITrussMember trunkatedTopChord in trunkatedTopChordMembers)
      {
        trussMembers.Add(trunkatedTopChord);
      }

      return trussMembers;
    }

    /// <summary>
    /// Returns all Top Chords duplicating the top chord pieces in components beign truncated
    /// </summary>
    /// <param name="truss"></param>
    /// <returns></returns>
    public override IEnumerable<FabricatedItems.ITrussMember> GetTruncatedTopChordMembers(ITruss truss)
    {
      // Same list that GetActualTrussMembers appends after the full pieces.
      return GetTopChordsWithoutOverhang(truss);
    }

    public override bool IsLeftMostTopChord(ITruss truss, FabricatedItems.IMember member)
    {
      var returnVal = false;
      var t = (LormeNix.Truss.Truss)truss;

      // A member that is not a top chord returns false without looking for the leftmost one; the
      // match that follows compares references.
      if (member.MemberType == MemberType.TopChord)
      {
        if (member == GetLeftMostTopChordMember(t))
        {
          returnVal = true;
        }
      }

      return returnVal;
    }

    public override bool IsRightMostTopChord(ITruss truss, FabricatedItems.IMember member)
    {
      var returnVal = false;
      var t = (LormeNix.Truss.Truss)truss;

      // Mirrors IsLeftMostTopChord, using the rightmost top chord instead.
      if (member.MemberType == MemberType.TopChord)
      {
        if (member == GetRightMostTopChordMember(t))
        {
          returnVal = true;
        }
      }

      return returnVal;
    }

    public override bool PlyWithOverhang(ITruss truss, int ply)
    {
      var t = (LormeNix.Truss.Truss)truss;

      // Casting a null truss gives null, so a null truss falls through and reports an overhang for
      // any ply.
      if (t != null)
      {
        // Single-ply trusses, and trusses set to overhang all plies, report true for every ply;
        // otherwise only one ply carries the overhang.
        if (!t.Defaults.SpecialQuantities.OverhangAllPlies && t.Defaults.Basics.Plies > 1)
        {
          // Index 0 in the below list claculation gives the ply having overhang from left side. 
          // Index 1 in the below list claculation gives the ply having overhang from Right side. 
          // Index 0 is taken here as the calculation is based on truss
          LormeNix.Defaults.ExtendedList<int> OverhangPlies = t.Defaults.SpecialQuantities.GetOverhangPlies(t.Defaults.Basics.Plies);
          // Falls back to ply 1 when no overhang list is returned; for example, with 3 plies and a
          // list starting with 2, only ply 2 returns true.
          int overhangPly = 1;
          if (OverhangPlies != null)
          {
              overhangPly = OverhangPlies[0];
          }
          if (ply != overhangPly)
          {
            return false;
          }
          else
          {
            return true;
          }
        }
      }

      // Overhang all plies
      return true;
    }

    /// <summary>
    /// Returns the total timber volume (for board footage purposes this
    /// is the nominal footage).
    /// </summary>
    /// <param name="truss"></param>
    /// <returns></returns>
    public override float GetTotalTrussTimberVolume(ITruss truss)
    {
        return CalculateFootage(truss);
    }


    #region Private Methods
    private float CalculateFootage(ITruss truss)
    {
      var memberLengthBoardFeet = 0F;
      var totalTrussLengthBoardFeet = 0F;
      var t = (LormeNix.Truss.Truss)truss;
      // Internal unit set 0 sums nominal board footage per member, and every other unit set uses
      // GetBoardFeetOrNominalVolume.
      if (MiUnits.UGetInternalUnitSet() == 0)
      {
        var piece = t.Pieces.FirstTrussMember;
        while (piece != null)
        {
          // Only existing members whose polygon has more than three points add to the total; for
          // example, members of 4.5 and 3.0 give 7.5.
          if (piece.Exist && piece.Polygon.Count > 3)
          {
            memberLengthBoardFeet = MemberNominalBoardFootage(t, piece);
            totalTrussLengthBoardFeet += memberLengthBoardFeet;
          }
          piece = piece.NextMember;
        }
      }
      else
      {
        var piece = t.Pieces.FirstTrussMember;
        while (piece != null)
        {
          if (piece.Exist && piece.Polygon.Count > 3)
          {
            memberLengthBoardFeet = GetBoardFeetOrNominalVolume(piece);
            totalTrussLengthBoardFeet += memberLengthBoardFeet;
          }
          piece = piece.NextMember;
        }
      }
      return totalTrussLengthBoardFeet;
    }
    #endregion
  }
}
