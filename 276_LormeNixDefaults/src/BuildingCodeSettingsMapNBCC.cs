/*
 * Translates loading settings between the NBCC building code properties and the generic
 * IBCBuildingCodeSettings, in both directions. The properties-to-settings overload first copies a
 * long run of loading options field by field. Then, only when the loading standard properties are
 * LoadingStandardPropertiesNBCC, it overwrites many of those options from the properties and
 * derives wind, snow, enclosure and exposure settings through enum switches, and it ends with a
 * farm-properties check on the bottom chord load check. The settings-to-properties overload
 * follows the same path in reverse: it resolves the province and normalises legacy wind standard
 * types, writing some of the resolved values back into its own source. Shared steps for DOLs,
 * sprinkler, AC and moving office loading go to BuildingCodeSettingsMapNA, and two small methods
 * map the top chord reaction limit each way.
 */
namespace LormeNix.Defaults
{
  using LormeNix.BuildingCode.NorthAmerica.Loading;
  using LormeNix.DisplayProperties;
  using LormeNix.Engineering;
  using LormeNix.Engineering.BuildingCode;
  using LormeNix.Engineering.BuildingCode.NBCC;
  using LormeNix.EngineeringInterfaces;
  using LormeNix.GeometryUtilities;
  using LormeNix.Infrastructure.Resources;

  /// <summary>
  /// Static mapper that keeps nothing between calls. Each result depends only on the two objects
  /// passed in, plus whatever the target already holds in fields that a switch leaves untouched for
  /// an unlisted enum value.
  /// </summary>
  internal static class BuildingCodeSettingsMapNBCC
  {
    /// <summary>
    /// Three ceiling types in the order Attic, None, Roof. The array is built once, when the class
    /// is first used, and is shared by every caller.
    /// </summary>
    private static CeilingType[] ceil_state = new CeilingType[]
    {
        CeilingType.Attic,
        CeilingType.None,
        CeilingType.Roof
    };

    /// <summary>
    /// Fills the settings object from NBCC properties. projectDeadLoad and designMethod are applied
    /// only inside the LoadingStandardPropertiesNBCC block, so when the properties are another type
    /// the target keeps whatever Projected and LoadDistributionDesignMethod it already had.
    /// target.LoadingOptions, source.LoadingOptions and the source's DragLoadConditionArray must be
    /// non-null, or a NullReferenceException is thrown.
    /// </summary>
    internal static void MapCountryLoadingOptions(IBCBuildingCodeSettings target, BuildingCodePropertiesNBCC source, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod)
    {
      // The flat copy has to come first, because the NBCC block below overwrites many of these
      // same fields: snow location, rain, roof exposure, pitch reduction, unbalanced snow, bracing
      // install load, pattern floor live, minimum spec load and wind deflection pressure. Moving
      // the block earlier would let the raw copies win.
      target.LoadingOptions.Alfa = source.LoadingOptions.Alfa;
      target.LoadingOptions.AlfaCC = source.LoadingOptions.AlfaCC;
      target.LoadingOptions.AltLCFact = source.LoadingOptions.AltLCFact;
      target.LoadingOptions.AltUnbalSnowMethodID = source.LoadingOptions.AltUnbalSnowMethodID;

      // Runs after the plain copy of AltUnbalSnowMethodID. With the unbalanced snow method flag
      // on, the copied ID is replaced by NBCC_1995_ID; with it off, the source ID stands.
      if (source.LoadingOptions.UseUnbalanceSnowMethod)
      {
        target.LoadingOptions.AltUnbalSnowMethodID = BuildingCodeSettingsMapUtil.NBCC_1995_ID;
      }

      target.LoadingOptions.ApplyTrussToTrussLoadsFromLayout = source.LoadingOptions.ApplyTrussToTrussLoadsFromLayout;
      target.LoadingOptions.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
      target.LoadingOptions.BotMvPnt = source.LoadingOptions.BotMvPnt;
      target.LoadingOptions.BotSnow = source.LoadingOptions.BotSnow;
      target.LoadingOptions.BottomChordLiveLoadType = source.LoadingOptions.BottomChordLiveLoadType;
      target.LoadingOptions.BrInstallLoad = source.LoadingOptions.BrInstallLoad;
      target.LoadingOptions.CalcSeismicLoad = source.LoadingOptions.CalcSeismicLoad;
      target.LoadingOptions.CloseDistToOcean = source.LoadingOptions.CloseDistToOcean;
      // The target's DOL object is passed by value, so MapDOLs cannot swap it for another
      // instance. Whatever mapping it does lands on the object the target already holds, and the
      // same holds for each DOL group below.
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.ConstrDOL, source.LoadingOptions.ConstrDOL);
      // Cr and Ct are fixed at 1.0 whatever the source holds. The reverse overload copies Cr back
      // from the settings and does not map Ct at all.
      target.LoadingOptions.Cr = 1.0;
      target.LoadingOptions.Ct = 1.0;
      target.LoadingOptions.D0 = source.LoadingOptions.D0;
      target.LoadingOptions.D0CC = source.LoadingOptions.D0CC;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.DeadOnlyDOL, source.LoadingOptions.DeadOnlyDOL);
      target.LoadingOptions.Displacement = source.LoadingOptions.Displacement;
      // This reference is replaced further down by the result of cloning the same array, and only
      // that later assignment survives.
      target.LoadingOptions.DragLoadConditionArray = source.LoadingOptions.DragLoadConditionArray;
      target.LoadingOptions.Earthquake = source.LoadingOptions.Earthquake;
      target.LoadingOptions.FBCHiVelHurricaneZones = source.LoadingOptions.FBCHiVelHurricaneZones;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.FloorDOL, source.LoadingOptions.FloorDOL);
      target.LoadingOptions.FloridaExpCZone = source.LoadingOptions.FloridaExpCZone;
      target.LoadingOptions.SnowLoadLocation = source.LoadingOptions.SnowLoadLocation;
      target.LoadingOptions.I0 = source.LoadingOptions.I0;
      target.LoadingOptions.I100 = source.LoadingOptions.I100;
      target.LoadingOptions.IBCBCLLMagnitude = source.LoadingOptions.IBCBCLLMagnitude;
      target.LoadingOptions.IBCFollowBldCode = source.LoadingOptions.IBCFollowBldCode;
      // The attic companion live load flag is always true. The roof flag just below follows the
      // NBCC RoofChangeLoadFactorForCompanionLiveLoad setting instead.
      target.LoadingOptions.IsAtticCompanionLiveLoadFullLoad = true;
      target.LoadingOptions.IsRoofCompanionLiveLoadFullLoad = source.RoofChangeLoadFactorForCompanionLiveLoad;
      // The long-span and sheathing options sit on the NBCC properties object itself, not on its
      // LoadingOptions, so they are read one level higher.
      target.LoadingOptions.IsUseLongSpanDesign = source.UseLongSpanDesign;
      target.LoadingOptions.ApplySheathingLoad = source.ApplySheathingLoad;
      target.LoadingOptions.Ku = source.LoadingOptions.Ku;
      target.LoadingOptions.WindsweptArea = source.LoadingOptions.WindsweptArea;
      target.LoadingOptions.WinterWindParameterW2 = source.LoadingOptions.WinterWindParameterW2;
      target.LoadingOptions.LAL = source.LoadingOptions.LAL;
      target.LoadingOptions.LALFollowBldgCode = source.LoadingOptions.LALFollowBldgCode;
      target.LoadingOptions.LmtdAccessLoad = source.LoadingOptions.LmtdAccessLoad;
      // Sprinkler loading goes to BuildingCodeSettingsMapNA, which receives the whole target and
      // source rather than their LoadingOptions.
      BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(target, source);
      target.LoadingOptions.MDSMLoadCases = source.LoadingOptions.MDSMLoadCases;
      target.LoadingOptions.MinimumSpecLoad = source.LoadingOptions.MinimumSpecLoad;
      target.LoadingOptions.MinSnowUnbal = source.LoadingOptions.MinSnowUnbal;
      target.LoadingOptions.MvLength = source.LoadingOptions.MvLength;
      target.LoadingOptions.MvUniform = source.LoadingOptions.MvUniform;
      // The whole check object is taken over here. Its IsNBCCBotChdLoadCheck flag is then set
      // again at the end of the method from the farm-properties test, so the final value of that
      // flag comes from that test.
      target.LoadingOptions.NBCCBotChordLoadCheck = source.LoadingOptions.NBCCBotChordLoadCheck;
      target.LoadingOptions.NoMDSMLoadCasesToUse = source.LoadingOptions.NoMDSMLoadCasesToUse;
      target.LoadingOptions.PatternFloorLive = source.LoadingOptions.PatternFloorLive;
      target.LoadingOptions.PatternLoad = source.LoadingOptions.PatternLoad;
      target.LoadingOptions.ProfLevelOverride = source.LoadingOptions.ProfLevelOverride;
      target.LoadingOptions.Rain = source.LoadingOptions.Rain;
      target.LoadingOptions.ReduceByPitch = source.LoadingOptions.ReduceByPitch;
      target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
      // Replaces the plain reference assigned above with the object that Clone returns, cast back
      // to DragLoadCondArray. If the source array is null, this call throws.
      target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);
      target.LoadingOptions.RoofExposureCategory = source.LoadingOptions.RoofExposureCategory;
      target.LoadingOptions.SeismicPga = source.LoadingOptions.SeismicPga;
      target.LoadingOptions.SeismicS02 = source.LoadingOptions.SeismicS02;
      target.LoadingOptions.SeismicS05 = source.LoadingOptions.SeismicS05;
      target.LoadingOptions.SeismicS10 = source.LoadingOptions.SeismicS10;
      target.LoadingOptions.SeismicS20 = source.LoadingOptions.SeismicS20;
      target.LoadingOptions.SelfWeight = source.LoadingOptions.SelfWeight;
      target.LoadingOptions.SnowAltitude = source.LoadingOptions.SnowAltitude;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.SnowDOL, source.LoadingOptions.SnowDOL);
      // The snow location ID taken here is replaced by lsp_bc.LocationID when the NBCC block runs.
      target.LoadingOptions.SnowLocID = source.LoadingOptions.SnowLocID;
      target.LoadingOptions.SnowStartPos = source.LoadingOptions.SnowStartPos;
      target.LoadingOptions.SnowTerrainExposureCategory = source.LoadingOptions.SnowTerrainExposureCategory;
      target.LoadingOptions.SnowTransverseLu = source.LoadingOptions.SnowTransverseLu;
      target.LoadingOptions.SnowTransverseRoofPitch = source.LoadingOptions.SnowTransverseRoofPitch;
      target.LoadingOptions.TopCollar = source.LoadingOptions.TopCollar;
      target.LoadingOptions.TopMvPnt = source.LoadingOptions.TopMvPnt;
      target.LoadingOptions.TrennWand = source.LoadingOptions.TrennWand;
      target.LoadingOptions.TrussApp = source.LoadingOptions.TrussApp;
      target.LoadingOptions.UBCBCLLDesignCode = source.LoadingOptions.UBCBCLLDesignCode;
      target.LoadingOptions.UBCFollowBldgCode = source.LoadingOptions.UBCFollowBldgCode;
      target.LoadingOptions.UnbalanceSnow = source.LoadingOptions.UnbalanceSnow;
      target.LoadingOptions.UnbalRoofLiveLoads = source.LoadingOptions.UnbalRoofLiveLoads;
      target.LoadingOptions.UseLCombDOL = source.LoadingOptions.UseLCombDOL;
      target.LoadingOptions.UseUnbalanceSnowMethod = source.LoadingOptions.UseUnbalanceSnowMethod;
      target.LoadingOptions.WindAutoDefaultSet = source.LoadingOptions.WindAutoDefaultSet;
      // The roof-zone lists and their edited flags are assigned as they are, with no Clone, unlike
      // the drag load array.
      target.LoadingOptions.WindCC2ndAutoRoofZoneList = source.LoadingOptions.WindCC2ndAutoRoofZoneList;
      target.LoadingOptions.WindCC2ndRoofZoneEdited = source.LoadingOptions.WindCC2ndRoofZoneEdited;
      target.LoadingOptions.WindCC2ndUsedRoofZoneList = source.LoadingOptions.WindCC2ndUsedRoofZoneList;
      target.LoadingOptions.WindCCAutoRoofZoneList = source.LoadingOptions.WindCCAutoRoofZoneList;
      target.LoadingOptions.WindCCRoofZoneEdited = source.LoadingOptions.WindCCRoofZoneEdited;
      target.LoadingOptions.WindCCUsedRoofZoneList = source.LoadingOptions.WindCCUsedRoofZoneList;
      target.LoadingOptions.WindDeadLoadFactor = source.LoadingOptions.WindDeadLoadFactor;
      target.LoadingOptions.WindDistFromOcean = source.LoadingOptions.WindDistFromOcean;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.WindDOL, source.LoadingOptions.WindDOL);
      target.LoadingOptions.WindExtFromBCOnTC = source.LoadingOptions.WindExtFromBCOnTC;
      target.LoadingOptions.WindGCpiNegative = source.LoadingOptions.WindGCpiNegative;
      target.LoadingOptions.WindGCpiPositive = source.LoadingOptions.WindGCpiPositive;
      target.LoadingOptions.WindInterOnBotChord = source.LoadingOptions.WindInterOnBotChord;
      target.LoadingOptions.WindMWFRS1stParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS1stParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS1stParaRoofZoneEdited = source.LoadingOptions.WindMWFRS1stParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS1stParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS1stParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS1stPerpAutoRoofZoneList = source.LoadingOptions.WindMWFRS1stPerpAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS1stPerpRoofZoneEdited = source.LoadingOptions.WindMWFRS1stPerpRoofZoneEdited;
      target.LoadingOptions.WindMWFRS1stPerpUsedRoofZoneList = source.LoadingOptions.WindMWFRS1stPerpUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS2ndParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndParaRoofZoneEdited = source.LoadingOptions.WindMWFRS2ndParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS2ndParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS2ndParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndPerpAutoRoofZoneList = source.LoadingOptions.WindMWFRS2ndPerpAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndPerpRoofZoneEdited = source.LoadingOptions.WindMWFRS2ndPerpRoofZoneEdited;
      target.LoadingOptions.WindMWFRS2ndPerpUsedRoofZoneList = source.LoadingOptions.WindMWFRS2ndPerpUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS3rdParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS3rdParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS3rdParaRoofZoneEdited = source.LoadingOptions.WindMWFRS3rdParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS3rdParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS3rdParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS4thParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS4thParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS4thParaRoofZoneEdited = source.LoadingOptions.WindMWFRS4thParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS4thParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS4thParaUsedRoofZoneList;
      target.LoadingOptions.WindNumCCLdCases = source.LoadingOptions.WindNumCCLdCases;
      target.LoadingOptions.WindOpening = source.LoadingOptions.WindOpening;
      target.LoadingOptions.WindPostDisastBld = source.LoadingOptions.WindPostDisastBld;
      target.LoadingOptions.WindRoofZone = source.LoadingOptions.WindRoofZone;
      target.LoadingOptions.WindVelocityDefl = source.LoadingOptions.WindVelocityDefl;
      target.LoadingOptions.Zg = source.LoadingOptions.Zg;
      target.LoadingOptions.ZgCC = source.LoadingOptions.ZgCC;

      // The cast yields null when LoadingStandardProperties is null or of another type. In that
      // case the whole block is skipped, and the target keeps the flat copies above together with
      // its own earlier LoadingStandard values (wind standard, enclosure, exposure, ground snow),
      // none of which the flat copy touches.
      var lsp_bc = source.LoadingStandardProperties as LoadingStandardPropertiesNBCC;

      if (lsp_bc != null)
      {
        // From here the NBCC loading standard properties take precedence. Their values are copied
        // onto the target options and, where the settings use a different vocabulary, translated
        // through the switches below.
        target.LoadingOptions.WindOnCantilever = lsp_bc.WindOnCantilever;
        target.LoadingOptions.WindOnPorch = lsp_bc.WindOnPorch;
        target.LoadingOptions.WindOnEndVert = lsp_bc.WindOnEndVert;
        target.LoadingOptions.WindOnOverhang = lsp_bc.WindOnOverhang;
        target.LoadingOptions.WindTrussCategory = lsp_bc.WindTrussCategory;
        target.LoadingOptions.WindTrussDistFromRoofEnd = lsp_bc.WindTrussDistFromRoofEnd;
        target.LoadingOptions.ImportanceWindDefl = lsp_bc.ImportanceWindDefl;
        target.LoadingOptions.ImportanceLiveDefl = lsp_bc.ImportanceLiveDefl;
        target.LoadingOptions.ImportanceSeismicDefl = lsp_bc.ImportanceSeismicDefl;
        target.LoadingOptions.ImportanceSnowDefl = lsp_bc.ImportanceSnowDefl;
        target.LoadingOptions.ImportanceLiveStr = lsp_bc.ImportanceLiveStr;
        target.LoadingOptions.ImportanceSeismicStr = lsp_bc.ImportanceSeismicStr;
        target.LoadingOptions.ImportanceSnowStr = lsp_bc.ImportanceSnowStr;
        target.LoadingOptions.ImportanceWindStr = lsp_bc.ImportanceWindStr;

        // AC loading is mapped between the importance factors and the wind pressures. It receives
        // the outer objects rather than lsp_bc.
        BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(target, source);

        target.LoadingOptions.WindExtPressure = lsp_bc.WindExtPressure;
        target.LoadingOptions.WindIntPressure = lsp_bc.WindIntPressure;
        target.LoadingOptions.MDSMLayoutLoadedTrussDesignMethod = lsp_bc.MDSMLayoutLoadedTrussDesignMethod;
        target.LoadingOptions.WindMaxBotDead = lsp_bc.WindMaxBotDead;
        target.LoadingOptions.WindMaxTopDead = lsp_bc.WindMaxTopDead;
        target.LoadingOptions.DistanceToOpenTerrain = lsp_bc.DistanceToOpenTerrain;
        // The long-term live flags read differently named properties: ConsiderFloorLiveLongTerm
        // feeds IsFloorLiveLongTermLive, and ConsiderAtticFloorLiveLongTerm feeds the attic
        // variant.
        target.LoadingOptions.IsFloorLiveLongTermLive = lsp_bc.ConsiderFloorLiveLongTerm;
        target.LoadingOptions.IsAtticFloorLiveLongTermLive = lsp_bc.ConsiderAtticFloorLiveLongTerm;
        target.LoadingOptions.DepthOfSoil = lsp_bc.DepthOfSoil;

        // The province comes from the NBCC properties object itself. The snow location ID is then
        // replaced with the location held on the loading standard properties.
        target.LoadingOptions.ProvinceEnum = source.ProvinceEnum;
        target.LoadingOptions.SnowLocID = lsp_bc.LocationID;

        // Ground snow load, and the roof surface below, go to target.LoadingStandard rather than
        // LoadingOptions. InputCbIsFinalCb mirrors AllowGSLFactorLC1Edit, and Cb takes the ground
        // snow load factor.
        target.LoadingStandard.GroundSnowLoad = lsp_bc.GroundSnowLoad;
        target.LoadingOptions.InputCbIsFinalCb = lsp_bc.AllowGSLFactorLC1Edit;
        target.LoadingOptions.MinSnow = lsp_bc.MinSnowLoad;
        target.LoadingOptions.Cb = lsp_bc.GroundSnowLoadFactor;
        target.LoadingOptions.Ci = lsp_bc.Ci;
        // Overrides the rain value copied from the options in the flat section.
        target.LoadingOptions.Rain = lsp_bc.RainLoad;
        // Only UnobstructedSlippery keeps its meaning; any other roof surface value becomes
        // RoofSurface.Other.
        target.LoadingStandard.RoofSurfaceCondition = lsp_bc.RoofSurface == RoofSurfaceType.UnobstructedSlippery ? RoofSurface.Unobstructed_Slippery : RoofSurface.Other;
        target.LoadingOptions.HipEndSlope = lsp_bc.HipEndSlope;
        target.LoadingOptions.PiggyBackLeftHeelHgt = lsp_bc.PiggyBackLeftHeelHgt;
        target.LoadingOptions.PiggyBackLeftSlope = lsp_bc.PiggyBackLeftSlope;
        target.LoadingOptions.PiggyBackRightHeelHgt = lsp_bc.PiggyBackRightHeelHgt;
        target.LoadingOptions.PiggyBackRightSlope = lsp_bc.PiggyBackRightSlope;
        target.LoadingOptions.PiggyBackTCDead = lsp_bc.PiggyBackTCDead;
        target.LoadingOptions.PiggyBackTruss = lsp_bc.PiggyBackTruss;
        // UseEndSlope is the negation of the piggyback flag: a piggyback truss turns end slope use
        // off, and a non-piggyback truss turns it on.
        target.LoadingOptions.UseEndSlope = !lsp_bc.PiggyBackTruss;
        target.LoadingOptions.GeneratePartialSnowLoadcases = lsp_bc.GeneratePartialSnowLoadcases;
        target.LoadingOptions.GeneratePatternSnowLoadcases = lsp_bc.GeneratePatternSnowLoadcases;
        target.LoadingOptions.CsForFarmApplications = lsp_bc.CsForFarmApplications;
        target.LoadingOptions.SolarLoadingCondition = lsp_bc.SolarLoadingCondition;

        // Replaces the copied RoofExposureCategory only for the three listed values. Any other
        // RoofExposure leaves the category from the flat copy in place.
        switch (lsp_bc.RoofExposure)
        {
          case RoofExposureType.Yes:
            target.LoadingOptions.RoofExposureCategory = RoofExposureCategory.FullyExposed;
            break;

          case RoofExposureType.Partially:
            target.LoadingOptions.RoofExposureCategory = RoofExposureCategory.PartiallyExposed;
            break;

          case RoofExposureType.No:
            target.LoadingOptions.RoofExposureCategory = RoofExposureCategory.Sheltered;
            break;
        }

        // Computed apart from the switch. Yes and Partially give true, No gives false, and any
        // unlisted value also gives true.
        target.LoadingOptions.ExposedToWind = lsp_bc.RoofExposure != RoofExposureType.No;
        // Overrides ReduceByPitch from the flat copy.
        target.LoadingOptions.ReduceByPitch = lsp_bc.SlopeReduction;

        // Turns the boolean into an enum: considering unbalanced snow selects the 1995 method,
        // otherwise the 2005 method. The reverse overload turns only UseNBCC1995Method back into
        // true.
        target.LoadingOptions.UnbalanceSnow = lsp_bc.ConsiderUnbalancedSnow ? UnbalancedSnowLoadMethod.UseNBCC1995Method : UnbalancedSnowLoadMethod.UseNBCC2005Method;

        // Part 4 properties force RemoveWindLC to false, whatever ConsiderWindLoading says.
        // Otherwise it is true only for YesAll: Ignore on a non-Part 4 job gives false, and YesAll
        // gives true.
        if (lsp_bc.IsPart4)
        {
          target.LoadingOptions.RemoveWindLC = false;
        }
        else
        {
          target.LoadingOptions.RemoveWindLC = lsp_bc.ConsiderWindLoading == WindConsiderationOptions.YesAll;
        }

        // Each Canadian wind design method selects one wind loading standard type, and the reverse
        // overload maps each of these types back to the same method. A value not listed leaves the
        // target's WindLoadingStandardType as it was, since nothing earlier in this method assigns
        // it.
        switch (lsp_bc.WindDesignMethod)
        {
          case WindDesignMethodCA.Interior:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_H;
            break;

          case WindDesignMethodCA.Exterior:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_B;
            break;

          case WindDesignMethodCA.Passive:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_A;
            break;

          case WindDesignMethodCA.ElementDesign:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_C1;
            break;

          case WindDesignMethodCA.Directional:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_Q;
            break;

          case WindDesignMethodCA.Enhanced:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.EWA;
            break;

          case WindDesignMethodCA.EnhancedAlt:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.EWA_ALT;
            break;

          case WindDesignMethodCA.ElementDesignAlt:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_C1_ALT;
            break;

          case WindDesignMethodCA.FarmInterior:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2005_E;
            break;

          case WindDesignMethodCA.FarmExterior:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2005_D;
            break;

          // Wind0 sets WIND_NOT_DEFINED explicitly rather than leaving the previous type in place.
          case WindDesignMethodCA.Wind0:
            target.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.WIND_NOT_DEFINED;

            break;
        }

        // The internal pressure coefficients come from the opening category and overwrite the GCpi
        // pair copied from the options, but only for the three categories. Any other value keeps
        // the copied pair and the previous enclosure classification. Farm values are exactly twice
        // the others: Category 2 gives -0.9 and 0.6 here, against -0.45 and 0.3 in the non-farm
        // branch.
        if (lsp_bc.IsPart4Farm)
        {
          switch (lsp_bc.OpeningCategory)
          {
            case OpeningConditions.Category1:
              // Category 1 on a farm building: negative coefficient -0.3, positive 0, classified
              // as enclosed.
              target.LoadingOptions.WindGCpiNegative = -0.3f;
              target.LoadingOptions.WindGCpiPositive = 0.0f;
              target.LoadingStandard.EnclosureClassification = EnclosureClassification.Enclosed;
              break;

            case OpeningConditions.Category2:
              target.LoadingOptions.WindGCpiNegative = -0.9f;
              target.LoadingOptions.WindGCpiPositive = 0.6f;
              target.LoadingStandard.EnclosureClassification =
                  EnclosureClassification.PartiallyEnclosed;
              break;

            case OpeningConditions.Category3:
              target.LoadingOptions.WindGCpiNegative = -1.4f;
              target.LoadingOptions.WindGCpiPositive = 1.4;
              target.LoadingStandard.EnclosureClassification = EnclosureClassification.Open;
              break;
          }
        }
        else
        {
          // Non-farm coefficients: Category 1 is -0.15 and 0, Category 2 is -0.45 and 0.3,
          // Category 3 is -0.7 and 0.7, each with the matching enclosure classification.
          switch (lsp_bc.OpeningCategory)
          {
            case OpeningConditions.Category1:
              target.LoadingOptions.WindGCpiNegative = -0.15f;
              target.LoadingOptions.WindGCpiPositive = 0.0f;
              target.LoadingStandard.EnclosureClassification = EnclosureClassification.Enclosed;
              break;

            case OpeningConditions.Category2:
              target.LoadingOptions.WindGCpiNegative = -0.45f;
              target.LoadingOptions.WindGCpiPositive = 0.3f;
              target.LoadingStandard.EnclosureClassification =
                  EnclosureClassification.PartiallyEnclosed;
              break;

            case OpeningConditions.Category3:
              target.LoadingOptions.WindGCpiNegative = -0.7f;
              target.LoadingOptions.WindGCpiPositive = 0.7;
              target.LoadingStandard.EnclosureClassification = EnclosureClassification.Open;
              break;
          }
        }

        // Only Open and Rough are translated; another terrain value leaves the target's
        // ExposureCategory unchanged. The reverse overload maps ScatteredObstructions and
        // SuburbanAreas back to Open and Rough.
        switch (lsp_bc.Terrain)
        {
          case TerrainType.Open:
            target.LoadingStandard.ExposureCategory = ExposureCategory.ScatteredObstructions;
            break;

          case TerrainType.Rough:
            target.LoadingStandard.ExposureCategory = ExposureCategory.SuburbanAreas;
            break;
        }

        target.LoadingOptions.WindMWFRSRoofZone = lsp_bc.MWFRSRoofZone;
        target.LoadingOptions.WindCCRoofZone = lsp_bc.CCRoofZone;
        target.LoadingStandard.WindHtAboveGrd = lsp_bc.WindHtAboveGrd;
        // Only the Up entry of GroundHeights is read into the single GroundHeight value.
        target.LoadingStandard.GroundHeight = lsp_bc.GroundHeights[Direction.Up];
        // The standard's WindVelocity takes the velocity pressure. WindVelocityDefl takes the
        // deflection pressure, replacing the value copied in the flat section.
        target.LoadingStandard.WindVelocity = lsp_bc.WindVelocityPressure;
        target.LoadingOptions.WindVelocityDefl = lsp_bc.WindPressureDeflection;
        target.LoadingOptions.WindWidth = lsp_bc.BuildingWidth;
        target.LoadingOptions.WindLength = lsp_bc.BuildingLength;

        // Moving office loading is mapped through the shared North American helper, with the outer
        // objects passed in.
        BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(target, source);

        // The minimum roof regular load is set to 0 and flagged as the minimum to use, regardless
        // of any source value.
        target.LoadingOptions.MinimumRoofRegularLoad = 0;
        target.LoadingOptions.UseRoofRegularLoadAsMinimum = true;
        // Overrides the bracing install load copied earlier with the stabilizer installation load.
        target.LoadingOptions.BrInstallLoad = lsp_bc.StabilizerInstallationLoad;
        // The floor top chord loads are widened to double. The floor bottom chord loads go onto
        // the settings object itself rather than its LoadingOptions.
        target.LoadingOptions.TopDead = (double)lsp_bc.FloorTopChordDeadLoad;
        target.LoadingOptions.TopLive = (double)lsp_bc.FloorTopChordLiveLoad;
        target.FloorBottomChordLiveLoad = lsp_bc.FloorBottomChordLiveLoad;
        target.FloorBottomChordDeadLoad = lsp_bc.FloorBottomChordDeadLoad;
        target.LoadingOptions.RoofBottomChordLiveLoadByCode = lsp_bc.RoofBottomChordLiveLoadByCode;
        target.LoadingOptions.FloorBottomChordLiveLoadByCode = lsp_bc.FloorBottomChordLiveLoadByCode;
        target.LoadingOptions.TopographicFactorWind = lsp_bc.TopographicFactorWind;
        target.LoadingOptions.HillWidth = lsp_bc.HillWidth;
        target.LoadingOptions.DistanceFromHillPeak = lsp_bc.DistanceFromHillPeak;
        target.LoadingOptions.HeightOfHillorEscarpment = lsp_bc.HeightOfHillorEscarpment;
        target.LoadingOptions.IsOnHillSlopeSide = lsp_bc.IsOnHillSlopeSide;
        target.LoadingOptions.IsTopolgraphicFactorWindUserDefined = lsp_bc.IsTopographicFactorWindUserDefined;
        target.LoadingOptions.TopologyShapeType = lsp_bc.TopologyShapeType;
        target.LoadingOptions.ConsiderHillsOrEscarpments = lsp_bc.ConsiderHillsAndEscarpments;

        // The roof bottom chord loads and the unbalanced floor live flag come from the NBCC
        // properties object, not lsp_bc. PatternFloorLive and MinimumSpecLoad here replace their
        // flat copies.
        target.LoadingOptions.BotDead = (double)source.RoofBottomChordDeadLoad;
        target.LoadingOptions.BotLive = (double)source.RoofBottomChordLiveLoad;
        target.LoadingOptions.PatternFloorLive = source.ConsiderUnbalancedFloorLiveLoad;
        target.LoadingOptions.MinimumSpecLoad = 0;
        // The two method arguments are applied only here, inside the NBCC block. ProjectedLive is
        // always true.
        target.LoadingOptions.Projected = projectDeadLoad;
        target.LoadingOptions.ProjectedLive = true;
        target.LoadingOptions.LoadDistributionDesignMethod = designMethod;
        // DoVibrationCheck follows the properties, while IsVibrationCheck is always true.
        // SelVibrationLoad is read back from the target after CodeVibrationLoad is set, so the two
        // end up equal; swapping these lines would copy the previous code load instead.
        target.LoadingOptions.VibCheck.DoVibrationCheck = lsp_bc.IsVibrationCheck;
        target.LoadingOptions.VibCheck.IsVibrationCheck = true;
        target.LoadingOptions.VibCheck.CodeVibrationLoad = lsp_bc.CodeVibrationLoad;
        target.LoadingOptions.VibCheck.SelVibrationLoad = target.LoadingOptions.VibCheck.CodeVibrationLoad;
      }

      // Runs whether or not the NBCC block ran. Farm properties switch the bottom chord load check
      // on and supply its live load. Any other type, or null, switches the check off and leaves
      // the live load as copied from the options.
      var lsp_farm = source.LoadingStandardProperties as NBCCPart4FarmLoadingStandardProperties;

      if (lsp_farm != null)
      {
        target.LoadingOptions.NBCCBotChordLoadCheck.NBCCBotChdLive = lsp_farm.NBCCBotChdLive;
        target.LoadingOptions.NBCCBotChordLoadCheck.IsNBCCBotChdLoadCheck = true;
      }
      else
      {
        target.LoadingOptions.NBCCBotChordLoadCheck.IsNBCCBotChdLoadCheck = false;
      }
    }

    /// <summary>
    /// Maps settings back into NBCC properties. Besides writing target, it can change source: a
    /// None province on source.LoadingOptions is replaced with the resolved province, and legacy or
    /// Alberta wind standard types on source.LoadingStandard are rewritten to their current
    /// equivalents. Code that reuses source after the call sees those changes.
    /// </summary>
    internal static void MapCountryLoadingOptions(
              BuildingCodePropertiesNBCC target,
              IBCBuildingCodeSettings source)
    {
      target.LoadingOptions.Alfa = source.LoadingOptions.Alfa;
      target.LoadingOptions.AlfaCC = source.LoadingOptions.AlfaCC;
      target.LoadingOptions.AltLCFact = source.LoadingOptions.AltLCFact;
      target.LoadingOptions.AltUnbalSnowMethodID = source.LoadingOptions.AltUnbalSnowMethodID;

      // Same override as in the forward overload: with the unbalanced snow method flag on, the
      // copied ID becomes NBCC_1995_ID.
      if (source.LoadingOptions.UseUnbalanceSnowMethod)
      {
        target.LoadingOptions.AltUnbalSnowMethodID = BuildingCodeSettingsMapUtil.NBCC_1995_ID;
      }

      target.LoadingOptions.ApplyTrussToTrussLoadsFromLayout = source.LoadingOptions.ApplyTrussToTrussLoadsFromLayout;
      target.LoadingOptions.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
      target.LoadingOptions.BotMvPnt = source.LoadingOptions.BotMvPnt;
      target.LoadingOptions.BotSnow = source.LoadingOptions.BotSnow;
      target.LoadingOptions.BottomChordLiveLoadType = source.LoadingOptions.BottomChordLiveLoadType;
      target.LoadingOptions.BrInstallLoad = source.LoadingOptions.BrInstallLoad;
      target.LoadingOptions.CalcSeismicLoad = source.LoadingOptions.CalcSeismicLoad;
      target.LoadingOptions.CloseDistToOcean = source.LoadingOptions.CloseDistToOcean;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.ConstrDOL, source.LoadingOptions.ConstrDOL);
      // Cr is copied here, whereas the forward overload fixes it at 1.0; Ct is not mapped in this
      // direction.
      target.LoadingOptions.Cr = source.LoadingOptions.Cr;
      target.LoadingOptions.D0 = source.LoadingOptions.D0;
      target.LoadingOptions.D0CC = source.LoadingOptions.D0CC;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.DeadOnlyDOL, source.LoadingOptions.DeadOnlyDOL);
      target.LoadingOptions.Displacement = source.LoadingOptions.Displacement;
      target.LoadingOptions.DragLoadConditionArray = source.LoadingOptions.DragLoadConditionArray;
      target.LoadingOptions.Earthquake = source.LoadingOptions.Earthquake;
      // ExposedToWind is always true at this point. The forward overload derives it from the roof
      // exposure instead.
      target.LoadingOptions.ExposedToWind = true;
      target.LoadingOptions.FBCHiVelHurricaneZones = source.LoadingOptions.FBCHiVelHurricaneZones;
      // RunComponentsAndCladdingOnGirders is mapped only in this direction.
      target.LoadingOptions.RunComponentsAndCladdingOnGirders = source.LoadingOptions.RunComponentsAndCladdingOnGirders;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.FloorDOL, source.LoadingOptions.FloorDOL);
      target.LoadingOptions.FloridaExpCZone = source.LoadingOptions.FloridaExpCZone;
      target.LoadingOptions.SnowLoadLocation = source.LoadingOptions.SnowLoadLocation;
      target.LoadingOptions.I0 = source.LoadingOptions.I0;
      target.LoadingOptions.I100 = source.LoadingOptions.I100;
      target.LoadingOptions.IBCBCLLMagnitude = source.LoadingOptions.IBCBCLLMagnitude;
      target.LoadingOptions.IBCFollowBldCode = source.LoadingOptions.IBCFollowBldCode;
      // All eight importance factors are set to double.NaN rather than copied. Any code reading
      // them from these options gets NaN, and every comparison with NaN is false.
      target.LoadingOptions.ImportanceLiveDefl = double.NaN;
      target.LoadingOptions.ImportanceLiveStr = double.NaN;
      target.LoadingOptions.ImportanceSeismicDefl = double.NaN;
      target.LoadingOptions.ImportanceSeismicStr = double.NaN;
      target.LoadingOptions.ImportanceSnowDefl = double.NaN;
      target.LoadingOptions.ImportanceSnowStr = double.NaN;
      target.LoadingOptions.ImportanceWindDefl = double.NaN;
      target.LoadingOptions.ImportanceWindStr = double.NaN;
      target.LoadingOptions.IsAtticCompanionLiveLoadFullLoad = true;
      // The companion live load, long-span and sheathing flags land on the NBCC properties object
      // itself, which is where the forward overload reads them.
      target.RoofChangeLoadFactorForCompanionLiveLoad = source.LoadingOptions.IsRoofCompanionLiveLoadFullLoad;
      target.UseLongSpanDesign = source.LoadingOptions.IsUseLongSpanDesign;
      target.ApplySheathingLoad = source.LoadingOptions.ApplySheathingLoad;
      target.LoadingOptions.Ku = source.LoadingOptions.Ku;
      target.LoadingOptions.WindsweptArea = source.LoadingOptions.WindsweptArea;
      target.LoadingOptions.WinterWindParameterW2 = source.LoadingOptions.WinterWindParameterW2;
      target.LoadingOptions.LAL = source.LoadingOptions.LAL;
      target.LoadingOptions.LALFollowBldgCode = source.LoadingOptions.LALFollowBldgCode;
      target.LoadingOptions.LmtdAccessLoad = source.LoadingOptions.LmtdAccessLoad;
      // The design method is copied from the options here. In the forward direction it comes from
      // a method argument instead.
      target.LoadingOptions.LoadDistributionDesignMethod = source.LoadingOptions.LoadDistributionDesignMethod;
      BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(target, source);
      target.LoadingOptions.MDSMLoadCases = source.LoadingOptions.MDSMLoadCases;
      target.LoadingOptions.MinimumSpecLoad = source.LoadingOptions.MinimumSpecLoad;
      // MinSnow is set to double.NaN rather than copied from the settings.
      target.LoadingOptions.MinSnow = double.NaN;
      target.LoadingOptions.MinSnowUnbal = source.LoadingOptions.MinSnowUnbal;
      target.LoadingOptions.MvLength = source.LoadingOptions.MvLength;
      target.LoadingOptions.MvUniform = source.LoadingOptions.MvUniform;
      target.LoadingOptions.NBCCBotChordLoadCheck = source.LoadingOptions.NBCCBotChordLoadCheck;
      target.LoadingOptions.NoMDSMLoadCasesToUse = source.LoadingOptions.NoMDSMLoadCasesToUse;
      target.LoadingOptions.PatternFloorLive = source.LoadingOptions.PatternFloorLive;
      target.LoadingOptions.PatternLoad = source.LoadingOptions.PatternLoad;
      target.LoadingOptions.ProfLevelOverride = source.LoadingOptions.ProfLevelOverride;
      target.LoadingOptions.Rain = source.LoadingOptions.Rain;
      target.LoadingOptions.ReduceByPitch = source.LoadingOptions.ReduceByPitch;
      target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
      // As in the forward overload, the earlier plain reference is replaced by the object Clone
      // returns, and a null array throws.
      target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);
      target.LoadingOptions.RoofExposureCategory = source.LoadingOptions.RoofExposureCategory;
      target.LoadingOptions.SeismicPga = source.LoadingOptions.SeismicPga;
      target.LoadingOptions.SeismicS02 = source.LoadingOptions.SeismicS02;
      target.LoadingOptions.SeismicS05 = source.LoadingOptions.SeismicS05;
      target.LoadingOptions.SeismicS10 = source.LoadingOptions.SeismicS10;
      target.LoadingOptions.SeismicS20 = source.LoadingOptions.SeismicS20;
      target.LoadingOptions.SelfWeight = source.LoadingOptions.SelfWeight;
      target.LoadingOptions.SnowAltitude = source.LoadingOptions.SnowAltitude;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.SnowDOL, source.LoadingOptions.SnowDOL);
      target.LoadingOptions.SnowLocID = source.LoadingOptions.SnowLocID;
      target.LoadingOptions.SnowStartPos = source.LoadingOptions.SnowStartPos;
      target.LoadingOptions.SnowTerrainExposureCategory = source.LoadingOptions.SnowTerrainExposureCategory;
      target.LoadingOptions.SnowTransverseLu = source.LoadingOptions.SnowTransverseLu;
      target.LoadingOptions.SnowTransverseRoofPitch = source.LoadingOptions.SnowTransverseRoofPitch;
      target.LoadingOptions.TopCollar = source.LoadingOptions.TopCollar;
      target.LoadingOptions.TopMvPnt = source.LoadingOptions.TopMvPnt;
      target.LoadingOptions.TrennWand = source.LoadingOptions.TrennWand;
      target.LoadingOptions.TrussApp = source.LoadingOptions.TrussApp;
      target.LoadingOptions.UBCBCLLDesignCode = source.LoadingOptions.UBCBCLLDesignCode;
      target.LoadingOptions.UBCFollowBldgCode = source.LoadingOptions.UBCFollowBldgCode;
      target.LoadingOptions.UnbalanceSnow = source.LoadingOptions.UnbalanceSnow;
      target.LoadingOptions.UnbalRoofLiveLoads = source.LoadingOptions.UnbalRoofLiveLoads;
      target.LoadingOptions.UseLCombDOL = source.LoadingOptions.UseLCombDOL;
      target.LoadingOptions.UseUnbalanceSnowMethod = source.LoadingOptions.UseUnbalanceSnowMethod;
      target.LoadingOptions.WindAutoDefaultSet = source.LoadingOptions.WindAutoDefaultSet;
      target.LoadingOptions.WindCC2ndAutoRoofZoneList = source.LoadingOptions.WindCC2ndAutoRoofZoneList;
      target.LoadingOptions.WindCC2ndRoofZoneEdited = source.LoadingOptions.WindCC2ndRoofZoneEdited;
      target.LoadingOptions.WindCC2ndUsedRoofZoneList = source.LoadingOptions.WindCC2ndUsedRoofZoneList;
      target.LoadingOptions.WindCCAutoRoofZoneList = source.LoadingOptions.WindCCAutoRoofZoneList;
      target.LoadingOptions.WindCCRoofZoneEdited = source.LoadingOptions.WindCCRoofZoneEdited;
      target.LoadingOptions.WindCCUsedRoofZoneList = source.LoadingOptions.WindCCUsedRoofZoneList;
      target.LoadingOptions.WindDeadLoadFactor = source.LoadingOptions.WindDeadLoadFactor;
      target.LoadingOptions.WindDistFromOcean = source.LoadingOptions.WindDistFromOcean;
      BuildingCodeSettingsMapNA.MapDOLs(target.LoadingOptions.WindDOL, source.LoadingOptions.WindDOL);
      target.LoadingOptions.WindExtFromBCOnTC = source.LoadingOptions.WindExtFromBCOnTC;
      target.LoadingOptions.WindGCpiNegative = source.LoadingOptions.WindGCpiNegative;
      target.LoadingOptions.WindGCpiPositive = source.LoadingOptions.WindGCpiPositive;
      target.LoadingOptions.WindInterOnBotChord = source.LoadingOptions.WindInterOnBotChord;
      target.LoadingOptions.WindMWFRS1stParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS1stParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS1stParaRoofZoneEdited = source.LoadingOptions.WindMWFRS1stParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS1stParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS1stParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS1stPerpAutoRoofZoneList = source.LoadingOptions.WindMWFRS1stPerpAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS1stPerpRoofZoneEdited = source.LoadingOptions.WindMWFRS1stPerpRoofZoneEdited;
      target.LoadingOptions.WindMWFRS1stPerpUsedRoofZoneList = source.LoadingOptions.WindMWFRS1stPerpUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS2ndParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndParaRoofZoneEdited = source.LoadingOptions.WindMWFRS2ndParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS2ndParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS2ndParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndPerpAutoRoofZoneList = source.LoadingOptions.WindMWFRS2ndPerpAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS2ndPerpRoofZoneEdited = source.LoadingOptions.WindMWFRS2ndPerpRoofZoneEdited;
      target.LoadingOptions.WindMWFRS2ndPerpUsedRoofZoneList = source.LoadingOptions.WindMWFRS2ndPerpUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS3rdParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS3rdParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS3rdParaRoofZoneEdited = source.LoadingOptions.WindMWFRS3rdParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS3rdParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS3rdParaUsedRoofZoneList;
      target.LoadingOptions.WindMWFRS4thParaAutoRoofZoneList = source.LoadingOptions.WindMWFRS4thParaAutoRoofZoneList;
      target.LoadingOptions.WindMWFRS4thParaRoofZoneEdited = source.LoadingOptions.WindMWFRS4thParaRoofZoneEdited;
      target.LoadingOptions.WindMWFRS4thParaUsedRoofZoneList = source.LoadingOptions.WindMWFRS4thParaUsedRoofZoneList;
      target.LoadingOptions.WindNumCCLdCases = source.LoadingOptions.WindNumCCLdCases;
      target.LoadingOptions.WindOpening = source.LoadingOptions.WindOpening;
      target.LoadingOptions.WindPostDisastBld = source.LoadingOptions.WindPostDisastBld;
      target.LoadingOptions.WindRoofZone = source.LoadingOptions.WindRoofZone;
      target.LoadingOptions.WindVelocityDefl = source.LoadingOptions.WindVelocityDefl;
      target.LoadingOptions.Zg = source.LoadingOptions.Zg;
      target.LoadingOptions.ZgCC = source.LoadingOptions.ZgCC;
      // The vibration check object is assigned from the source, and then its IsVibrationCheck flag
      // is set to true, as in the forward direction.
      target.LoadingOptions.VibCheck = source.LoadingOptions.VibCheck;
      target.LoadingOptions.VibCheck.IsVibrationCheck = true;

      // Unlike the forward overload, the cast is on the target's loading standard properties. When
      // it yields null, everything up to the roof bottom chord loads is skipped, including the
      // province resolution and all enum translations.
      var lsp_bc = target.LoadingStandardProperties as LoadingStandardPropertiesNBCC;

      if (lsp_bc != null)
      {
        // DoVibrationCheck on the settings feeds IsVibrationCheck on the properties, the reverse
        // of the forward pairing.
        lsp_bc.IsVibrationCheck = source.LoadingOptions.VibCheck.DoVibrationCheck;
        lsp_bc.WindOnCantilever = source.LoadingOptions.WindOnCantilever;
        lsp_bc.WindOnPorch = source.LoadingOptions.WindOnPorch;
        lsp_bc.WindOnEndVert = source.LoadingOptions.WindOnEndVert;
        lsp_bc.WindOnOverhang = source.LoadingOptions.WindOnOverhang;
        lsp_bc.WindTrussCategory = source.LoadingOptions.WindTrussCategory;
        lsp_bc.WindTrussDistFromRoofEnd = source.LoadingOptions.WindTrussDistFromRoofEnd;

        BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(target, source);

        lsp_bc.WindExtPressure = source.LoadingOptions.WindExtPressure;
        lsp_bc.WindIntPressure = source.LoadingOptions.WindIntPressure;
        lsp_bc.MDSMLayoutLoadedTrussDesignMethod = source.LoadingOptions.MDSMLayoutLoadedTrussDesignMethod;
        lsp_bc.WindMaxBotDead = source.LoadingOptions.WindMaxBotDead;
        lsp_bc.WindMaxTopDead = source.LoadingOptions.WindMaxTopDead;
        lsp_bc.DistanceToOpenTerrain = source.LoadingOptions.DistanceToOpenTerrain;
        lsp_bc.ConsiderFloorLiveLongTerm = source.LoadingOptions.IsFloorLiveLongTermLive;
        lsp_bc.ConsiderAtticFloorLiveLongTerm = source.LoadingOptions.IsAtticFloorLiveLongTermLive;
        // The explicit float casts narrow the settings values to the float fields of the
        // properties. GroundSnowLoad is read from LoadingStandard and Cb from LoadingOptions, the
        // same places the forward overload writes them.
        lsp_bc.DepthOfSoil = (float)source.LoadingOptions.DepthOfSoil;
        lsp_bc.GroundSnowLoad = (float)source.LoadingStandard.GroundSnowLoad;
        lsp_bc.GroundSnowLoadFactor = (float)source.LoadingOptions.Cb;
        lsp_bc.AllowGSLFactorLC1Edit = source.LoadingOptions.InputCbIsFinalCb;
        lsp_bc.RainLoad = (float)source.LoadingOptions.Rain;
        lsp_bc.HipEndSlope = source.LoadingOptions.HipEndSlope;
        lsp_bc.PiggyBackLeftHeelHgt = source.LoadingOptions.PiggyBackLeftHeelHgt;
        lsp_bc.PiggyBackLeftSlope = source.LoadingOptions.PiggyBackLeftSlope;
        lsp_bc.PiggyBackRightHeelHgt = source.LoadingOptions.PiggyBackRightHeelHgt;
        lsp_bc.PiggyBackRightSlope = source.LoadingOptions.PiggyBackRightSlope;
        lsp_bc.PiggyBackTCDead = source.LoadingOptions.PiggyBackTCDead;
        lsp_bc.PiggyBackTruss = source.LoadingOptions.PiggyBackTruss;
        lsp_bc.GeneratePartialSnowLoadcases = source.LoadingOptions.GeneratePartialSnowLoadcases;
        lsp_bc.GeneratePatternSnowLoadcases = source.LoadingOptions.GeneratePatternSnowLoadcases;
        lsp_bc.CsForFarmApplications = source.LoadingOptions.CsForFarmApplications;
        lsp_bc.SolarLoadingCondition = source.LoadingOptions.SolarLoadingCondition;

        // Province and location names are both looked up from the snow location ID, so they follow
        // the location rather than ProvinceEnum.
        var location = lsp_bc.GetProvinceNameByEngineeringLocationID(source.LoadingOptions.SnowLocID);
        var locationName = lsp_bc.GetLocationNameByEngineeringLocationID(source.LoadingOptions.SnowLocID);

        // The previous province is saved before the next line overwrites it, so it can be restored
        // below. Worked through: if the source has None and the target had some province P, the
        // next line writes None, the check below sees None and restores P, and P is then written
        // back into the source. If both were None, Manitoba is chosen.
        var selectedProvinceType = target.ProvinceEnum;
        target.ProvinceEnum = source.LoadingOptions.ProvinceEnum;
        target.Province = location;
        target.Location = locationName;

        // Entered only when the copied province is None. The saved province is restored, or
        // Manitoba is used when the saved one was None too.
        if (target.ProvinceEnum == ProvinceType.None)
        {
          if (selectedProvinceType == ProvinceType.None)
          {
            if (source.LoadingOptions.ProvinceEnum == ProvinceType.None)
            {
              target.ProvinceEnum = ProvinceType.Manitoba;
            }
            else
            {
              target.ProvinceEnum = source.LoadingOptions.ProvinceEnum;
            }
          }
          else
          {
            if (source.LoadingOptions.ProvinceEnum == ProvinceType.None)
            {
              target.ProvinceEnum = selectedProvinceType;
            }
            else
            {
              target.ProvinceEnum = source.LoadingOptions.ProvinceEnum;
            }
          }
        }

        // Writes the resolved province back into the source settings when they had none, so both
        // sides hold the same province after the call.
        if (source.LoadingOptions.ProvinceEnum == ProvinceType.None)
        {
          source.LoadingOptions.ProvinceEnum = target.ProvinceEnum;
        }

        // RoofSurface is set only for the two listed conditions. Other also clears
        // CsForFarmApplications, overriding the value copied above, so this switch must stay after
        // that copy.
        switch (source.LoadingStandard.RoofSurfaceCondition)
        {
          case RoofSurface.Unobstructed_Slippery:
            lsp_bc.RoofSurface = RoofSurfaceType.UnobstructedSlippery;
            break;

          case RoofSurface.Other:
            lsp_bc.RoofSurface = RoofSurfaceType.Other;
            lsp_bc.CsForFarmApplications = false;
            break;
        }

        // Inverse of the forward exposure switch. An unlisted category leaves lsp_bc.RoofExposure
        // unchanged.
        switch (source.LoadingOptions.RoofExposureCategory)
        {
          case RoofExposureCategory.Sheltered:
            lsp_bc.RoofExposure = RoofExposureType.No;
            break;

          case RoofExposureCategory.PartiallyExposed:
            lsp_bc.RoofExposure = RoofExposureType.Partially;
            break;

          case RoofExposureCategory.FullyExposed:
            lsp_bc.RoofExposure = RoofExposureType.Yes;
            break;
        }

        lsp_bc.SlopeReduction = source.LoadingOptions.ReduceByPitch;
        // Only UseNBCC1995Method maps to true; UseNBCC2005Method or any other value gives false.
        lsp_bc.ConsiderUnbalancedSnow = source.LoadingOptions.UnbalanceSnow == UnbalancedSnowLoadMethod.UseNBCC1995Method;
        // RemoveWindLC true becomes YesAll, and false becomes Ignore. Sent through the forward
        // overload again, a non-Part 4 YesAll comes back as true and Ignore as false.
        lsp_bc.ConsiderWindLoading = source.LoadingOptions.RemoveWindLC ? WindConsiderationOptions.YesAll : WindConsiderationOptions.Ignore;

        // Each current wind standard type maps to one design method. Legacy and Alberta-specific
        // types are also rewritten in the source to the type the forward overload would produce
        // for the chosen method, so both objects agree afterwards.
        switch (source.LoadingStandard.WindLoadingStandardType)
        {
          case WindLoadingStandardType.WIND_NOT_DEFINED:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Wind0;
            break;

          // NBCC_OB2005 becomes FarmExterior, and the source type becomes NBCC_OB2005_D, the type
          // that FarmExterior maps to going forward.
          case WindLoadingStandardType.NBCC_OB2005:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.FarmExterior;
            source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2005_D;
            break;

          // NBCC2000_2005 becomes FarmInterior, and the source type becomes NBCC_OB2005_E.
          case WindLoadingStandardType.NBCC2000_2005:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.FarmInterior;
            source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2005_E;
            break;

          case WindLoadingStandardType.NBCC_OB2005_D:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.FarmExterior;
            break;

          case WindLoadingStandardType.NBCC_OB2005_E:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.FarmInterior;
            break;

          case WindLoadingStandardType.NBCC_OB2010_H:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Interior;
            break;

          case WindLoadingStandardType.NBCC_OB2010_B:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Exterior;
            break;

          case WindLoadingStandardType.NBCC_OB2010_A:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Passive;
            break;

          case WindLoadingStandardType.EWA:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Enhanced;
            break;

          case WindLoadingStandardType.NBCC_OB2010_C1:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.ElementDesign;
            break;

          case WindLoadingStandardType.NBCC_OB2010_Q:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.Directional;
            break;

          case WindLoadingStandardType.EWA_ALT:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.EnhancedAlt;
            break;

          case WindLoadingStandardType.NBCC_OB2010_C1_ALT:
            lsp_bc.WindDesignMethod = WindDesignMethodCA.ElementDesignAlt;
            break;

          // The result depends on the building code. BuildingCode_TwoThousandTenAlberta gives
          // Interior with NBCC_OB2010_H; any other code gives Passive with NBCC_OB2010_A.
          case WindLoadingStandardType.NBCC_OB2010_H_AL:
            if (source.BuildingCode == BuildingCode.BuildingCode_TwoThousandTenAlberta)
            {
              lsp_bc.WindDesignMethod = WindDesignMethodCA.Interior;
              source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_H;
            }
            else
            {
              lsp_bc.WindDesignMethod = WindDesignMethodCA.Passive;
              source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_A;
            }

            break;

          // Same pattern: Alberta 2010 gives Exterior with NBCC_OB2010_B, and any other code gives
          // Enhanced with EWA.
          case WindLoadingStandardType.NBCC_OB2010_BL_AL:
            if (source.BuildingCode == BuildingCode.BuildingCode_TwoThousandTenAlberta)
            {
              lsp_bc.WindDesignMethod = WindDesignMethodCA.Exterior;
              source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.NBCC_OB2010_B;
            }
            else
            {
              lsp_bc.WindDesignMethod = WindDesignMethodCA.Enhanced;
              source.LoadingStandard.WindLoadingStandardType = WindLoadingStandardType.EWA;
            }

            break;

          // Any other type leaves both WindDesignMethod and the source type as they were.
          default:
            break;
        }

        // Only the opening category is derived from the enclosure here. The GCpi values were
        // copied directly from the options earlier, not recomputed from the category as the
        // forward overload does.
        switch (source.LoadingStandard.EnclosureClassification)
        {
          case EnclosureClassification.Enclosed:
            lsp_bc.OpeningCategory = OpeningConditions.Category1;
            break;

          case EnclosureClassification.PartiallyEnclosed:
            lsp_bc.OpeningCategory = OpeningConditions.Category2;
            break;

          case EnclosureClassification.Open:
            lsp_bc.OpeningCategory = OpeningConditions.Category3;
            break;
        }

        // The inverse of the forward terrain switch; any other exposure category leaves Terrain
        // unchanged.
        switch (source.LoadingStandard.ExposureCategory)
        {
          case ExposureCategory.ScatteredObstructions:
            lsp_bc.Terrain = TerrainType.Open;
            break;

          case ExposureCategory.SuburbanAreas:
            lsp_bc.Terrain = TerrainType.Rough;
            break;
        }

        lsp_bc.MWFRSRoofZone = source.LoadingOptions.WindMWFRSRoofZone;
        lsp_bc.CCRoofZone = source.LoadingOptions.WindCCRoofZone;
        lsp_bc.WindHtAboveGrd = (float)source.LoadingStandard.WindHtAboveGrd;
        // Writes the single ground height into the Up entry only; entries for other directions are
        // not touched.
        lsp_bc.GroundHeights[Direction.Up] = (float)source.LoadingStandard.GroundHeight;
        lsp_bc.WindVelocityPressure = (float)source.LoadingStandard.WindVelocity;
        lsp_bc.WindPressureDeflection = (float)source.LoadingOptions.WindVelocityDefl;
        lsp_bc.BuildingWidth = source.LoadingOptions.WindWidth;
        lsp_bc.BuildingLength = source.LoadingOptions.WindLength;

        // Moving office loading is mapped through the shared helper, with the outer objects passed
        // in, as in the forward direction.
        BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(target, source);

        lsp_bc.StabilizerInstallationLoad = source.LoadingOptions.BrInstallLoad;
        lsp_bc.FloorTopChordDeadLoad = (float)source.LoadingOptions.TopDead;
        lsp_bc.FloorTopChordLiveLoad = (float)source.LoadingOptions.TopLive;
        lsp_bc.FloorBottomChordLiveLoad = (float)source.FloorBottomChordLiveLoad;
        lsp_bc.FloorBottomChordDeadLoad = (float)source.FloorBottomChordDeadLoad;
        lsp_bc.TopographicFactorWind = source.LoadingOptions.TopographicFactorWind;
        lsp_bc.HillWidth = source.LoadingOptions.HillWidth;
        lsp_bc.DistanceFromHillPeak = source.LoadingOptions.DistanceFromHillPeak;
        lsp_bc.HeightOfHillorEscarpment = source.LoadingOptions.HeightOfHillorEscarpment;
        lsp_bc.IsOnHillSlopeSide = source.LoadingOptions.IsOnHillSlopeSide;
        lsp_bc.IsTopographicFactorWindUserDefined = source.LoadingOptions.IsTopolgraphicFactorWindUserDefined;
        lsp_bc.TopologyShapeType = source.LoadingOptions.TopologyShapeType;
        lsp_bc.ConsiderHillsAndEscarpments = source.LoadingOptions.ConsiderHillsOrEscarpments;
      }

      // These run even when the cast above yielded null, since they sit on the NBCC properties
      // object itself.
      target.RoofBottomChordDeadLoad = (float)source.LoadingOptions.BotDead;
      target.RoofBottomChordLiveLoad = (float)source.LoadingOptions.BotLive;
      target.ConsiderUnbalancedFloorLiveLoad = source.LoadingOptions.PatternFloorLive;

      // Only the bottom chord live load is written back. The check object as a whole was already
      // assigned from the source near the top of the method.
      var lsp_farm = target.LoadingStandardProperties as NBCCPart4FarmLoadingStandardProperties;

      if (lsp_farm != null)
      {
        lsp_farm.NBCCBotChdLive = source.LoadingOptions.NBCCBotChordLoadCheck.NBCCBotChdLive;
      }
    }

    /// <summary>
    /// The Canadian codes' own settings, after the common fields and loading options: the top
    /// chord bearing reaction limits (which the Canadian codes keep fixed).
    /// </summary>
    internal static void InitializeBuildingCodeProperties(BuildingCodePropertiesNBCC target, IBCBuildingCodeSettings source)
    {
      // Copies the single reaction-limit value from the settings into the NBCC properties; no
      // other field is mapped here.
      target.TopChordReacLimit = source.TopChordReacLimit;
    }

    /// <summary>
    /// The reverse of the method above.
    /// </summary>
    internal static void MapBuildingCode(BuildingCodePropertiesNBCC source, IBCBuildingCodeSettings target)
    {
      // Copies the reaction limit from the properties into the settings, again the only field this
      // method maps.
      target.TopChordReacLimit = source.TopChordReacLimit;
    }
  }
}
