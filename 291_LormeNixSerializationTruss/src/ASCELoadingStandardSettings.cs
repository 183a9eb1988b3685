/*
 * Holds the ASCE loading-standard inputs for a truss design as separate nullable values, so a
 * field that was never set (null) can be told apart from one set to zero or false. The
 * parameterless constructor leaves every property null, ready to be filled one setter at a time.
 * The second constructor takes all 24 values by position and assigns each to its property, with no
 * checks and no defaults. The properties are plain auto-properties with no links between them, so
 * they can be set in any order.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class ASCELoadingStandardSettings {
    public double? EaveOverhangFactor { get; set; }

    public LoadingStandardType? LoadingStandardType { get; set; }

    public WindLoadingStandardType? WindLoadingStandardType { get; set; }

    public LoadRemovalType? LoadRemovalType { get; set; }

    public ImportanceFactor? ImportanceFactor { get; set; }

    public ExposureCategory? ExposureCategory { get; set; }

    public double? GroundSnowLoad { get; set; }

    /// <summary>
    /// The property is named RoofSurfaceCondition but its type is RoofSurface; the constructor
    /// fills it from the roofSurfaceCondition argument.
    /// </summary>
    public RoofSurface? RoofSurfaceCondition { get; set; }

    public ThermalFactor? ThermalFactor { get; set; }

    public double? ThermalCtFactorValue { get; set; }

    public double? WindVelocity { get; set; }

    public double? WindDirectionalityFactor { get; set; }

    public EnclosureClassification? EnclosureClassification { get; set; }

    public double? GroundHeight { get; set; }

    public double? TopographicFactor { get; set; }

    public BuildingRigidityClassification? BuildingRigidity { get; set; }

    public NumberOfWindDirections? Directions { get; set; }

    /// <summary>
    /// The rain flag is stored apart from RainLoad and RainIntensity; a false or null flag does not
    /// clear or check those two values.
    /// </summary>
    public bool? IsRainLoadingEnabled { get; set; }

    public double? RainLoad { get; set; }

    public double? RainIntensity { get; set; }

    public bool? CsForFarmApplications { get; set; }

    public double? WindHtAboveGrd { get; set; }

    /// <summary>
    /// The same holds for tornado data: TornadoVelocity keeps its value whatever
    /// IsTornadoLoadEnabled holds.
    /// </summary>
    public bool? IsTornadoLoadEnabled { get; set; }

    public double? TornadoVelocity { get; set; }

    public ASCELoadingStandardSettings() { }
    /// <summary>
    /// Arguments map one to one, in declaration order, onto the properties. A null argument leaves
    /// its property null, and nothing is range-checked, so a negative windVelocity is stored
    /// exactly as given.
    /// </summary>
    public ASCELoadingStandardSettings(double? eaveOverhangFactor, LoadingStandardType? loadingStandardType, WindLoadingStandardType? windLoadingStandardType, LoadRemovalType? loadRemovalType, ImportanceFactor? importanceFactor, ExposureCategory? exposureCategory, double? groundSnowLoad, RoofSurface? roofSurfaceCondition, ThermalFactor? thermalFactor, double? thermalCtFactorValue, double? windVelocity, double? windDirectionalityFactor, EnclosureClassification? enclosureClassification, double? groundHeight, double? topographicFactor, BuildingRigidityClassification? buildingRigidity, NumberOfWindDirections? directions, bool? isRainLoadingEnabled, double? rainLoad, double? rainIntensity, bool? csForFarmApplications, double? windHtAboveGrd, bool? isTornadoLoadEnabled, double? tornadoVelocity) {
      EaveOverhangFactor = eaveOverhangFactor;
      LoadingStandardType = loadingStandardType;
      WindLoadingStandardType = windLoadingStandardType;
      LoadRemovalType = loadRemovalType;
      ImportanceFactor = importanceFactor;
      ExposureCategory = exposureCategory;
      GroundSnowLoad = groundSnowLoad;
      RoofSurfaceCondition = roofSurfaceCondition;
      ThermalFactor = thermalFactor;
      ThermalCtFactorValue = thermalCtFactorValue;
      WindVelocity = windVelocity;
      WindDirectionalityFactor = windDirectionalityFactor;
      EnclosureClassification = enclosureClassification;
      GroundHeight = groundHeight;
      TopographicFactor = topographicFactor;
      BuildingRigidity = buildingRigidity;
      Directions = directions;
      IsRainLoadingEnabled = isRainLoadingEnabled;
      RainLoad = rainLoad;
      RainIntensity = rainIntensity;
      CsForFarmApplications = csForFarmApplications;
      WindHtAboveGrd = windHtAboveGrd;
      IsTornadoLoadEnabled = isTornadoLoadEnabled;
      TornadoVelocity = tornadoVelocity;
    }
  }
}
