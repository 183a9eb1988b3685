/*
 * Gathers building-code settings in one mutable object: the code, design code and standard, nested
 * deflection limits, loading options, default chord and attic loads, six creep factors, a block of
 * 32 Ps factors, roof and floor ceiling types, and a few design choices. The full constructor
 * takes 64 arguments and assigns each one to its property in declaration order with no checks. The
 * empty constructor leaves everything unset.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
  public sealed class IBCBuildingCodeSettings
  {
    public IBCBuildingCodeSettings () { }

    /// <summary>
    /// With 64 positional arguments, including 32 consecutive float? Ps values, a single shifted
    /// argument still compiles and silently misassigns every value after it. Named arguments keep
    /// each value tied to its parameter.
    /// </summary>
    public IBCBuildingCodeSettings (
      BuildingCode? buildingCode,
      DesignCode? designCode,
      DesignStandard? designStandard,
      List<List<DeflectionLimits>> deflectionLimits,
      string buildingCodeTitle,
      CountryLoadingOptions loadingOptions,
      ASCELoadingStandardSettings loadingStandardSettings,
      double? floorBottomChordLiveLoad,
      double? floorBottomChordDeadLoad,
      double? roofTopChordLiveLoad,
      double? roofTopChordDeadLoad,
      double? atticCeilingDeadLoad,
      double? atticFloorLiveLoad,
      double? atticFloorDeadLoad,
      double? atticWallDeadLoad,
      OccupancyCategory? occupancyCategory,
      float? seasonedLbrInDryServiceCreepFactor,
      float? unseasonedLbrOrWetServiceCreepFactor,
      float? minSeasonedLumberCreepFactor,
      float? maxSeasonedLumberCreepFactor,
      float? minUnseasonedLumberCreepFactor,
      float? maxUnseasonedLumberCreepFactor,
      float? ps10DF,
      float? ps12DF,
      float? ps12iDF,
      float? ps13DF,
      float? ps14DF,
      float? ps14NDF,
      float? ps16DF,
      float? ps16NDF,
      float? ps10HF,
      float? ps12HF,
      float? ps12iHF,
      float? ps13HF,
      float? ps14HF,
      float? ps14NHF,
      float? ps16HF,
      float? ps16NHF,
      float? ps10DF4,
      float? ps12DF4,
      float? ps12iDF4,
      float? ps13DF4,
      float? ps14DF4,
      float? ps14NDF4,
      float? ps16DF4,
      float? ps16NDF4,
      float? ps10HF4,
      float? ps12HF4,
      float? ps12iHF4,
      float? ps13HF4,
      float? ps14HF4,
      float? ps14NHF4,
      float? ps16HF4,
      float? ps16NHF4,
      CEILING_STATE? ceilingTypeRoof,
      CEILING_STATE? ceilingTypeFloor,
      PersistedPropertiesFlags? settingFlags,
      string settingName,
      BuildingCodeType buildingCodeType,
      List<float> flatwiseLumberTCGapBasedDeflectionFactors,
      bool? useWaneFactor,
      AnalyticalDesignMethodEndChoice? analyticalDesignMethodEnd,
      ConsiderMultiplyWidthForBeamStabilityFactor? considerMultiplyWidthForBeamStabilityFactor,
      bool? unique)
    {
      BuildingCode = buildingCode;
      DesignCode = designCode;
      DesignStandard = designStandard;
      // DeflectionLimits is a list of lists held by reference, and neither level is copied.
      // Nothing here checks its shape, so inner lists may differ in length or be null.
      DeflectionLimits = deflectionLimits;
      BuildingCodeTitle = buildingCodeTitle;
      // LoadingOptions and LoadingStandardSettings are stored exactly as passed; this class
      // neither builds nor checks them.
      LoadingOptions = loadingOptions;
      LoadingStandardSettings = loadingStandardSettings;
      // The eight load values are double?, while the creep and Ps factors are float?, so moving a
      // value from the load block into a factor needs an explicit conversion from double to float.
      FloorBottomChordLiveLoad = floorBottomChordLiveLoad;
      FloorBottomChordDeadLoad = floorBottomChordDeadLoad;
      RoofTopChordLiveLoad = roofTopChordLiveLoad;
      RoofTopChordDeadLoad = roofTopChordDeadLoad;
      AtticCeilingDeadLoad = atticCeilingDeadLoad;
      AtticFloorLiveLoad = atticFloorLiveLoad;
      AtticFloorDeadLoad = atticFloorDeadLoad;
      AtticWallDeadLoad = atticWallDeadLoad;
      OccupancyCategory = occupancyCategory;
      // The creep factors are two direct values followed by min and max pairs for seasoned and
      // unseasoned lumber. Nothing here checks that a min is not above its max, or that the direct
      // values fall between them.
      SeasonedLbrInDryServiceCreepFactor = seasonedLbrInDryServiceCreepFactor;
      UnseasonedLbrOrWetServiceCreepFactor = unseasonedLbrOrWetServiceCreepFactor;
      MinSeasonedLumberCreepFactor = minSeasonedLumberCreepFactor;
      MaxSeasonedLumberCreepFactor = maxSeasonedLumberCreepFactor;
      MinUnseasonedLumberCreepFactor = minUnseasonedLumberCreepFactor;
      MaxUnseasonedLumberCreepFactor = maxUnseasonedLumberCreepFactor;
      // The 32 Ps factors form four groups of eight with suffixes DF, HF, DF4 and then HF4. Each
      // group runs 10, 12, 12i, 13, 14, 14N, 16, 16N, so the ninth Ps argument, for example, is
      // ps10HF and goes to Ps10HF.
      Ps10DF = ps10DF;
      Ps12DF = ps12DF;
      Ps12iDF = ps12iDF;
      Ps13DF = ps13DF;
      Ps14DF = ps14DF;
      Ps14NDF = ps14NDF;
      Ps16DF = ps16DF;
      Ps16NDF = ps16NDF;
      Ps10HF = ps10HF;
      Ps12HF = ps12HF;
      Ps12iHF = ps12iHF;
      Ps13HF = ps13HF;
      Ps14HF = ps14HF;
      Ps14NHF = ps14NHF;
      Ps16HF = ps16HF;
      Ps16NHF = ps16NHF;
      Ps10DF4 = ps10DF4;
      Ps12DF4 = ps12DF4;
      Ps12iDF4 = ps12iDF4;
      Ps13DF4 = ps13DF4;
      Ps14DF4 = ps14DF4;
      Ps14NDF4 = ps14NDF4;
      Ps16DF4 = ps16DF4;
      Ps16NDF4 = ps16NDF4;
      Ps10HF4 = ps10HF4;
      Ps12HF4 = ps12HF4;
      Ps12iHF4 = ps12iHF4;
      Ps13HF4 = ps13HF4;
      Ps14HF4 = ps14HF4;
      Ps14NHF4 = ps14NHF4;
      Ps16HF4 = ps16HF4;
      Ps16NHF4 = ps16NHF4;
      // The roof and floor ceiling types share the CEILING_STATE type and are adjacent, so
      // swapping them compiles without error.
      CeilingTypeRoof = ceilingTypeRoof;
      CeilingTypeFloor = ceilingTypeFloor;
      SettingFlags = settingFlags;
      SettingName = settingName;
      // BuildingCodeType is declared without ?, unlike the enum-style settings around it, so
      // whether it can be left unset depends on that type itself rather than on a nullable
      // wrapper.
      BuildingCodeType = buildingCodeType;
      // FlatwiseLumberTCGapBasedDeflectionFactors is a flat float list kept by reference, and its
      // length is not checked here.
      FlatwiseLumberTCGapBasedDeflectionFactors = flatwiseLumberTCGapBasedDeflectionFactors;
      UseWaneFactor = useWaneFactor;
      AnalyticalDesignMethodEnd = analyticalDesignMethodEnd;
      ConsiderMultiplyWidthForBeamStabilityFactor = considerMultiplyWidthForBeamStabilityFactor;
      // Unique is the last argument and the last property. Like the other bool? flags, it has
      // three states: true, false, and null when unset.
      Unique = unique;
    }

    public BuildingCode? BuildingCode { get; set; }
    public DesignCode? DesignCode { get; set; }
    public DesignStandard? DesignStandard { get; set; }
    public List<List<DeflectionLimits>> DeflectionLimits { get; set; }
    public string BuildingCodeTitle { get; set; }
    public CountryLoadingOptions LoadingOptions { get; set; }
    public ASCELoadingStandardSettings LoadingStandardSettings { get; set; }
    public double? FloorBottomChordLiveLoad { get; set; }
    public double? FloorBottomChordDeadLoad { get; set; }
    public double? RoofTopChordLiveLoad { get; set; }
    public double? RoofTopChordDeadLoad { get; set; }
    public double? AtticCeilingDeadLoad { get; set; }
    public double? AtticFloorLiveLoad { get; set; }
    public double? AtticFloorDeadLoad { get; set; }
    public double? AtticWallDeadLoad { get; set; }
    public OccupancyCategory? OccupancyCategory { get; set; }
    public float? SeasonedLbrInDryServiceCreepFactor { get; set; }
    public float? UnseasonedLbrOrWetServiceCreepFactor { get; set; }
    public float? MinSeasonedLumberCreepFactor { get; set; }
    public float? MaxSeasonedLumberCreepFactor { get; set; }
    public float? MinUnseasonedLumberCreepFactor { get; set; }
    public float? MaxUnseasonedLumberCreepFactor { get; set; }
    public float? Ps10DF { get; set; }
    public float? Ps12DF { get; set; }
    public float? Ps12iDF { get; set; }
    public float? Ps13DF { get; set; }
    public float? Ps14DF { get; set; }
    public float? Ps14NDF { get; set; }
    public float? Ps16DF { get; set; }
    public float? Ps16NDF { get; set; }
    public float? Ps10HF { get; set; }
    public float? Ps12HF { get; set; }
    public float? Ps12iHF { get; set; }
    public float? Ps13HF { get; set; }
    public float? Ps14HF { get; set; }
    public float? Ps14NHF { get; set; }
    public float? Ps16HF { get; set; }
    public float? Ps16NHF { get; set; }
    public float? Ps10DF4 { get; set; }
    public float? Ps12DF4 { get; set; }
    public float? Ps12iDF4 { get; set; }
    public float? Ps13DF4 { get; set; }
    public float? Ps14DF4 { get; set; }
    public float? Ps14NDF4 { get; set; }
    public float? Ps16DF4 { get; set; }
    public float? Ps16NDF4 { get; set; }
    public float? Ps10HF4 { get; set; }
    public float? Ps12HF4 { get; set; }
    public float? Ps12iHF4 { get; set; }
    public float? Ps13HF4 { get; set; }
    public float? Ps14HF4 { get; set; }
    public float? Ps14NHF4 { get; set; }
    public float? Ps16HF4 { get; set; }
    public float? Ps16NHF4 { get; set; }
    public CEILING_STATE? CeilingTypeRoof { get; set; }
    public CEILING_STATE? CeilingTypeFloor { get; set; }
    public PersistedPropertiesFlags? SettingFlags { get; set; }
    public string SettingName { get; set; }
    public BuildingCodeType BuildingCodeType { get; set; }
    public List<float> FlatwiseLumberTCGapBasedDeflectionFactors { get; set; }
    public bool? UseWaneFactor { get; set; }
    public AnalyticalDesignMethodEndChoice? AnalyticalDesignMethodEnd { get; set; }
    public ConsiderMultiplyWidthForBeamStabilityFactor? ConsiderMultiplyWidthForBeamStabilityFactor { get; set; }
    public bool? Unique { get; set; }
  }
}
