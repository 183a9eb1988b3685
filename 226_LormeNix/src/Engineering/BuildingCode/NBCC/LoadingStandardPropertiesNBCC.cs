/*
 * Holds the inputs shared by the NBCC loading standards, all in the program's internal units:
 * snow, rain, wind and topography, piggyback geometry, solar, roof and floor chord loads, and
 * per-ceiling deflection limits. A new object gets its values from InitializeDefaultValues, the
 * copy constructor duplicates an existing one, and the ISerializable constructor restores a saved
 * job, applying defaults first for older stream versions and upgrading old layouts afterwards.
 * Once the lazily loaded LocationData reports a defined location, several load getters read from
 * it instead of from the stored fields. The deflection dictionaries are filled from the static
 * floor table and the abstract roof initializer, and the get and set methods rebuild them whenever
 * they are null, empty or lack the requested ceiling type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC.Display;
using LormeNix.Foundation.Units;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
  [Serializable]
  public abstract partial class LoadingStandardPropertiesNBCC : LoadingStandardPropertiesNA, ISerializable
  {
      /// <summary>
      /// Version stamp that is saved with the object. Every constructor ends with it set to
      /// Current. During deserialization, the value read from the stream decides which upgrade
      /// steps run before it is overwritten.
      /// </summary>
      internal int FileSerializedVersion;
      /// <summary>
      /// Version found in the stream by the deserialization constructor, or AllPriorVersions when
      /// the stream has no version entry. It is never written out, and it stays zero on objects
      /// built any other way.
      /// </summary>
      [NonSerialized]
      internal int StoredAsVersion;
      //Determines if JobIO should cleanup the job after loading. (Necessary for loading old Job).  If this is never stored on a new file, there shouldn't be a problem.
      [NonSerialized]
      private bool jobNeedsCleanup = false;

      /// <summary>
      /// Maps each ceiling type to one DeflectionParameter per load set, three when built by
      /// InitializeFloorDeflection. The copy constructor copies the dictionary but not the arrays,
      /// so a copy and its source share the same DeflectionParameter arrays until a setter replaces
      /// one.
      /// </summary>
      protected Dictionary<CeilingType, DeflectionParameter[]> _floorDeflectionParameters;
      /// <summary>
      /// Roof limits per ceiling type, filled by the subclass's InitializeRoofDeflection and read
      /// through GetRoofDeflectionParameters.
      /// </summary>
      protected Dictionary<CeilingType, DeflectionParameter[]> _roofDeflectionParameters;
      /// <summary>
      /// Alternate roof limits, reached only through the Alt get and set methods. Filling this
      /// dictionary is left to the subclass's InitializeRoofDeflection.
      /// </summary>
      protected Dictionary<CeilingType, DeflectionParameter[]> _roofAltDeflectionParameters;

      /// <summary>
      /// Piggyback inputs. The default for piggyBackTCDead depends on the concrete standard (3, 4
      /// or 5 psf). When an older stream is loaded and piggyBackTruss is false, that value is
      /// chosen again.
      /// </summary>
      private bool piggyBackTruss;
      private double piggyBackTCDead;
      private double piggyBackLeftHeelHgt;
      private double piggyBackRightHeelHgt;
      private double hipEndSlope;
      private double piggyBackLeftSlope;
      private double piggyBackRightSlope;
      /// <summary>
      /// Snow load case generation flags. They default to false and are copied by the copy
      /// constructor.
      /// </summary>
      private bool generatePatternSnowLoadcases;
      private bool generatePartialSnowLoadcases;
      private bool csForFarmApplications;
      /// <summary>
      /// Shared solar settings object. The copy constructor copies the source's settings into this
      /// instance instead of taking the source's reference.
      /// </summary>
      private SolarLoadCondition solarLoadingCondition;
      /// <summary>
      /// Set only while an old-format stream is being read. The GroundHeights getter then
      /// multiplies the stored heights by 12 once and clears this flag. It is non-serialized, so it
      /// is never written out.
      /// </summary>
      [NonSerialized]
      private bool cleanUpGroundHeightUnits;
      /// <summary>
      /// Cached location lookup. While its IsLocationDefined is true, GroundSnowLoad, RainLoad and
      /// WindVelocityPressure return its values instead of the stored fields. Read through LocData,
      /// which loads a default location when this is null.
      /// </summary>
      private LocationData locData;

      /// <summary>
      /// Inputs for CalculateWindTopographicFactor. distanceFromHillPeak holds a magnitude, and
      /// isOnHillSlopeSide carries the sign that VectorFromHillPeak reports.
      /// </summary>
      private double topographicFactorWindUserDefined;
      private double hillWidth;
      private double distanceFromHillPeak;
      private double heightOfHillOrEscarpment;
      private bool isOnHillSlopeSide;
      private bool isTopographicFactorWindUserDefined;
      private TopologyShapeType topologyShapeType;
      /// <summary>
      /// Wind maximum dead loads. InitializeDefaultValues seeds them from the roof dead loads.
      /// </summary>
      private double windMaxTopDead;
      private double windMaxBotDead;
      private NumberOfWindDirections windDirectionCount;
      /// <summary>
      /// Ground heights per direction. On the first read through GroundHeights, values restored
      /// from an old-layout stream are multiplied by 12.
      /// </summary>
      private DirectionDictionary<float> groundHeights;
      private float windHtAboveGrd;
      private float windVelocityPressure;
      private float windPressureDeflection;
      private OpeningConditions openingCategory;
      private double distanceToOpenTerrain;
      private bool considerHillsAndEscarpments;
      private float modifiedExposureFactor;
      private TerrainType terrain;
      private float roughTerrainUpwardExtent;
      /// <summary>
      /// Selected wind method. It picks the 2 or 2.5 divisor in CalculateWindTopographicFactor and
      /// answers IsWindMethodCC, IsWindMethodMWFRS and IsWindMethodHybrid.
      /// </summary>
      private WindDesignMethodCA windDesignMethod;
      private bool considerFloorLiveLongTerm;
      private bool considerAtticFloorLiveLongTerm;
      private float depthOfSoil;
      private bool isVibrationCheck;

      /// <summary>
      /// Stream format versions that the deserialization constructor compares against. Current
      /// aliases the newest member, 5. An upgrade step added later needs a new member with Current
      /// moved to it; otherwise upgraded files get the old number and the step cannot tell them
      /// apart.
      /// </summary>
      internal enum SerializedVersion
      {
          AllPriorVersions = 0,
          MergeDataWithNAEngineering = 1,
          LoadingAdded = 2,
          LongTermLoadOptionsAdded = 3,
          WindMaxDeadLoadInitialized = 4,
          ResetPiggybackDead = 5,
          Current = ResetPiggybackDead
      }

      /// <summary>
      /// The copy constructor carries this flag over, but no stream restores it, so a freshly
      /// deserialized object holds false until something sets it.
      /// </summary>
      internal bool JobNeedsCleanup
      {
          get { return jobNeedsCleanup; }
          set { jobNeedsCleanup = value; }
      }

      #region AllowedMinDeflectionValues (DATA)
      /// <summary>
      /// Maps a load set and a ceiling to a table row as MaxLoadSets * loadset + ceiling value, the
      /// same load-set-major order that InitializeFloorDeflection walks. Example: load set 2 with a
      /// ceiling whose value is 1 gives 3 * 2 + 1 = 7. A load set outside 0..2 returns -1.
      /// </summary>
      private int GetRowIndexFromDeflectionSet(int loadset, CeilingType ceil)
      {
          if (loadset < 0 || loadset >= MaxLoadSets)
          {
              return -1;
          }
          return MaxLoadSets * loadset + (int)ceil;
      }
      #endregion
      #region AllowedMinDef enumerations
      /// <summary>
      /// the Max number of loading condition sets
      /// </summary>
      public int MaxLoadSets
      {
          // Fixed at 3. The floor table has 3 * 3 = 9 rows, one per load set and ceiling pair, and
          // both row indexing and InitializeFloorDeflection depend on that shape.
          get { return 3; }
      }

      /// <summary>
      /// Nine rows ordered by load set, then by ceiling. The nine integers in each row feed, in
      /// order, the truss, top chord panel, bottom chord panel, cantilever, overhang, web, collar,
      /// wall and horizontal constants in InitialParameterSets. Load set 1 (rows 3 to 5) differs
      /// from the other sets only in its first column.
      /// </summary>
      private static int[][] FloorDeflectionSetValues =
      {
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {180, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {180, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {180, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120},
                                                                  new int[] {360, 180, 360, 120, 120, 120, 360, 120, 120}
                                                                };
      /// <summary>
      /// Floor Deflection Properties
      /// </summary>
      public int[][] AllowedMinFloorDeflectionSetValues
      {
          get
          {
              return FloorDeflectionSetValues;
          }
      }

      /// <summary>
      /// Roof Deflection Properties
      /// </summary>
      public abstract int[][] AllowedMinRoofDeflectionSetValues { get; }

      /// <summary>
      /// Determines if roof ceiling type should be disabled.
      /// </summary>
      public bool ShouldCeilingTypeRoofBeDisabled
      {
          get
          {
              // The threshold is 6.99 psf, so the 7 psf bottom chord dead default keeps the roof
              // ceiling type enabled. Any lower value, such as 5 psf, disables it.
              return this.RoofBottomChordDeadLoad < UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(6.99f, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
      }

      /// <summary>
      /// Gets the array of min allowed deflections if the load set and ceiling (and application type)
      /// are valid, else returns null
      /// </summary>
      public int[] GetMinAllowedLoverRSet(TrussApplicationType tat, int loadset, CeilingType ceil)
      {
          // The load set is checked before a table is chosen. Roof rows come from the subclass's
          // table and floor rows from the static one, both indexed by
          // GetRowIndexFromDeflectionSet. Example: Roof, load set 1 and a ceiling of value 2
          // returns roof row 5. Callers get null both for a bad load set and for any application
          // type other than Roof or Floor.
          if (loadset < 0 || loadset >= MaxLoadSets ||
              GetRowIndexFromDeflectionSet(loadset, ceil) < 0)
          {
              return null;
          }

          if (tat == TrussApplicationType.Roof)
          {
              return AllowedMinRoofDeflectionSetValues[GetRowIndexFromDeflectionSet(loadset, ceil)];
          }
          else if (tat == TrussApplicationType.Floor)
          {
              return AllowedMinFloorDeflectionSetValues[GetRowIndexFromDeflectionSet(loadset, ceil)];
          }
          else
          {
              return null;
          }
      }
      #endregion

      /// <summary>
      /// Stamps the current version, then applies the defaults. InitializeDefaultValues is virtual,
      /// so a subclass override runs here, before that subclass's own constructor body.
      /// </summary>
      public LoadingStandardPropertiesNBCC() : base()
      {
          FileSerializedVersion = (int)SerializedVersion.Current;
          InitializeDefaultValues();
      }

      /// <summary>
      /// Duplicates every NBCC field after the base copy. Value fields are assigned directly.
      /// groundHeights and locData are rebuilt through their own copy constructors. The three
      /// deflection dictionaries become new dictionaries that still point at the source's arrays.
      /// </summary>
      protected LoadingStandardPropertiesNBCC(LoadingStandardPropertiesNBCC src)
          : base((LoadingStandardPropertiesNA)src)
      {
          FileSerializedVersion = (int)SerializedVersion.Current;
          this.importanceLevelCommercial = src.importanceLevelCommercial;
          this.groundSnowLoad = src.groundSnowLoad;
          this.rainLoad = src.rainLoad;
          this.roofSurface = src.roofSurface;
          this.roofExposure = src.roofExposure;
          this.windDirectionCount = src.windDirectionCount;
          this.groundHeights = (src.groundHeights != null) ?
              new DirectionDictionary<float>(src.groundHeights) : null;
          this.cleanUpGroundHeightUnits = src.cleanUpGroundHeightUnits;
          this.openingCategory = src.openingCategory;
          this.considerHillsAndEscarpments = src.considerHillsAndEscarpments;
          this.modifiedExposureFactor = src.modifiedExposureFactor;
          this.terrain = src.terrain;
          this.roughTerrainUpwardExtent = src.roughTerrainUpwardExtent;
          this.windHtAboveGrd = src.windHtAboveGrd;
          this.basicSnowLoadFactor = src.basicSnowLoadFactor;
          this.characteristicLength = src.characteristicLength;
          this.shortRoofDim = src.shortRoofDim;
          this.longRoofDim = src.longRoofDim;
          this.windExposureFactor = src.windExposureFactor;
          this.windVelocityPressure = src.windVelocityPressure;
          this.windPressureDeflection = src.windPressureDeflection;
          this.locData = (src.locData != null) ?
              new LocationData(src.locData) : null;
          this.windDesignMethod = src.windDesignMethod;

          this.distanceToOpenTerrain = src.distanceToOpenTerrain;
          this.topographicFactorWindUserDefined = src.topographicFactorWindUserDefined;
          this.hillWidth = src.hillWidth;
          this.distanceFromHillPeak = src.distanceFromHillPeak;
          this.heightOfHillOrEscarpment = src.heightOfHillOrEscarpment;
          this.isOnHillSlopeSide = src.isOnHillSlopeSide;
          this.isTopographicFactorWindUserDefined = src.isTopographicFactorWindUserDefined;
          this.topologyShapeType = src.topologyShapeType;

          // The chord loads are assigned through their properties rather than their fields, so any
          // subclass override of the virtual roof setters runs during the copy.
          this.RoofTopChordDeadLoad = src.RoofTopChordDeadLoad;
          this.RoofTopChordLiveLoad = src.RoofTopChordLiveLoad;
          this.RoofBottomChordDeadLoad = src.RoofBottomChordDeadLoad;
          this.RoofBottomChordLiveLoad = src.RoofBottomChordLiveLoad;
          this.FloorTopChordDeadLoad = src.FloorTopChordDeadLoad;
          this.FloorTopChordLiveLoad = src.FloorTopChordLiveLoad;
          this.FloorBottomChordDeadLoad = src.FloorBottomChordDeadLoad;
          this.FloorBottomChordLiveLoad = src.FloorBottomChordLiveLoad;
          this.groundSnowLoadFactor = src.groundSnowLoadFactor;
          this.allowGSLFactorLC1Edit = src.allowGSLFactorLC1Edit;

          // Copying the dictionary copies its keys and array references only; the
          // DeflectionParameter arrays stay shared with the source.
          this._floorDeflectionParameters = src._floorDeflectionParameters != null
              ? new Dictionary<CeilingType, DeflectionParameter[]>(src._floorDeflectionParameters) : null;
          this._roofDeflectionParameters = src._roofDeflectionParameters != null
              ? new Dictionary<CeilingType, DeflectionParameter[]>(src._roofDeflectionParameters) : null;
          this._roofAltDeflectionParameters = src._roofAltDeflectionParameters != null
              ? new Dictionary<CeilingType, DeflectionParameter[]>(src._roofAltDeflectionParameters) : null;

          this.jobNeedsCleanup = src.jobNeedsCleanup;
          this.considerAtticFloorLiveLongTerm = src.considerAtticFloorLiveLongTerm;
          this.considerFloorLiveLongTerm = src.considerFloorLiveLongTerm;
          this.depthOfSoil = src.depthOfSoil;

          this.piggyBackTruss = src.piggyBackTruss;
          this.piggyBackTCDead = src.piggyBackTCDead;
          this.piggyBackLeftHeelHgt = src.piggyBackLeftHeelHgt;
          this.piggyBackRightHeelHgt = src.piggyBackRightHeelHgt;
          this.hipEndSlope = src.hipEndSlope;
          this.piggyBackLeftSlope = src.piggyBackLeftSlope;
          this.piggyBackRightSlope = src.piggyBackRightSlope;
          this.generatePatternSnowLoadcases = src.generatePatternSnowLoadcases;
          this.generatePartialSnowLoadcases = src.generatePartialSnowLoadcases;

          this.windMaxBotDead = src.windMaxBotDead;
          this.windMaxTopDead = src.windMaxTopDead;

          this.IsVibrationCheck = src.IsVibrationCheck;

          this.csForFarmApplications = src.csForFarmApplications;
          // A SolarLoadCondition is created if none exists yet. The source's settings are then
          // copied into it with Copy, so the two objects do not share one instance.
          if (this.solarLoadingCondition == null)
          {
              this.solarLoadingCondition = new SolarLoadCondition();
          }
          this.solarLoadingCondition.Copy(src.solarLoadingCondition);
      }

      /// <summary>
      /// Sets every NBCC default, converting from psf, feet, inches or degrees into internal units.
      /// Order matters: the roof dead loads must be assigned before windMaxBotDead and
      /// windMaxTopDead copy them near the end. The deserialization constructor also calls this for
      /// older streams, so a field added later gets a value on old files only if it has a default
      /// here.
      /// </summary>
      public override void InitializeDefaultValues()
      {
          base.InitializeDefaultValues();

          this.importanceLevelCommercial = NBCCImportanceCategory.CommercialNormal;

          this.groundSnowLoad = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
          this.rainLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10, PressureMeasurementUnit.PoundsPerSquareFeet);
          this.roofSurface = RoofSurfaceType.Other;
          this.roofExposure = RoofExposureType.No;

          this.windDirectionCount = NumberOfWindDirections.Four;
          // Every direction starts at 0, with the standard set of directions considered.
          this.groundHeights = new DirectionDictionary<float>(0.0f, DirectionDictionaryConsideration.Standard);

          windVelocityPressure = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, float>(10, PressureMeasurementUnit.PoundsPerSquareFeet);
          windPressureDeflection = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, float>(10, PressureMeasurementUnit.PoundsPerSquareFeet);

          openingCategory = OpeningConditions.Category2;

          considerHillsAndEscarpments = false;
          modifiedExposureFactor = 1.0F;
          terrain = TerrainType.Open;
          roughTerrainUpwardExtent = 0.0F;
          windDesignMethod = WindDesignMethodCA.UserDefined;
          windHtAboveGrd = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, float>(40.0F, LengthMeasurementUnit.Foot);
          topographicFactorWindUserDefined = 1;
          hillWidth = 0;
          distanceFromHillPeak = 0;
          heightOfHillOrEscarpment = 0;
          isOnHillSlopeSide = false;
          isTopographicFactorWindUserDefined = false;
          topologyShapeType = TopologyShapeType.Plain;

          WindExtPressure = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, double>(10.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          WindIntPressure = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, double>(5.0, PressureMeasurementUnit.PoundsPerSquareFeet);

          WindOnCantilever = Location.ExteriorRoof;
          WindOnEndVert = Location.ExteriorRoof;

          BuildingLength = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(45, LengthMeasurementUnit.Foot);
          BuildingWidth = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(24, LengthMeasurementUnit.Foot);
          distanceToOpenTerrain = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(1, LengthMeasurementUnit.Meter);
          WindTrussCategory = WindTrussCategory.CommonTruss;
          WindTrussDistFromRoofEnd = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(4, LengthMeasurementUnit.Foot);

          RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, double>(7, PressureMeasurementUnit.PoundsPerSquareFeet);
          // Seeded from the virtual code value, which is 0 psf in this class, so a subclass
          // changes this default by overriding RoofBottomChordLiveLoadByCode.
          RoofBottomChordLiveLoad = RoofBottomChordLiveLoadByCode;
          RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(5, PressureMeasurementUnit.PoundsPerSquareFeet);
          RoofTopChordLiveLoad = UnitsAPI.ConvertToInternal
              <PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet);

          groundSnowLoadFactor = 0.8F;
          allowGSLFactorLC1Edit = false;

          ConsiderFloorLiveLongTerm = false;
          ConsiderAtticFloorLiveLongTerm = false;

          DepthOfSoil = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, float>(2f, LengthMeasurementUnit.Foot);

          StabilizerInstallationLoad = UnitsAPI.ConvertToInternal
              <LineLoadMeasurementUnit, double>(5.0, LineLoadMeasurementUnit.PoundsPerFoot);
          OfficeMovingLoad = UnitsAPI.ConvertToInternal
              <ForceMeasurementUnit, double>(2000.0, ForceMeasurementUnit.Pound);
          // Both footprint sides default to 30 inches. That equals the 2.5 ft lower bound in
          // GetMinMaxOfficeMovingLoadLength, so the default sits exactly on the minimum.
          OfficeMovingLoadLength = OfficeMovingLoadWidth = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(30.0, LengthMeasurementUnit.Inch);
          IsOfficeMovingLoadUniform = true;
          IsOfficeMovingLoadMidPnl = true;
          IsOfficeMovingLoadAtPanelPoints = true;
          ShouldPerformOfficeMovingLoadShearCheck = true;
          OfficeMovingLoadShearCheckDist = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(0.5, LengthMeasurementUnit.Inch);
          OfficeMovingLoadLCTemplateFloor = "Floor";
          OfficeMovingLoadLCTemplateAttic = "Snow";

          // 12 * 12 = 144 inches, that is 12 ft, given in inches.
          WaterTankDist = UnitsAPI.ConvertToInternal
              <LengthMeasurementUnit, double>(12.0 * 12.0, LengthMeasurementUnit.Inch);

          piggyBackTruss = false;

          // The piggyback top chord dead default depends on the concrete type: 3 psf for Part 9
          // residential subclasses, 4 psf for the Part 4 farm standard, and 5 psf for any other.
          // The deserialization constructor repeats this three-way choice, so the two places have
          // to change together.
          if (this is NBCCPart9ResidentialLoadingStandardPropertiesBase)
          {
              piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (this is NBCCPart4FarmLoadingStandardProperties)
          {
              piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else
          {
              piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(5.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          piggyBackLeftHeelHgt = 0;
          piggyBackRightHeelHgt = 0;
          hipEndSlope = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(6.0f, AngleMeasurementUnit.Degree);
          piggyBackLeftSlope = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(6.0f, AngleMeasurementUnit.Degree);
          piggyBackRightSlope = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(6.0f, AngleMeasurementUnit.Degree);
          generatePatternSnowLoadcases = false;
          generatePartialSnowLoadcases = false;

          // These start equal to the roof dead loads assigned above: 7 psf for the bottom chord
          // and 5 psf for the top chord.
          windMaxBotDead = RoofBottomChordDeadLoad;
          windMaxTopDead = RoofTopChordDeadLoad;

          IsVibrationCheck = true;

          csForFarmApplications = false;
          solarLoadingCondition = new SolarLoadCondition();

          // The deflection dictionaries are built here only when truss integration is supported.
          // Otherwise they stay unset on a new object, and the Get and Set deflection methods
          // build them on first use.
          if (ApplicationSettings.ApplicationSupportsTrussIntegration)
          {
              InitializeRoofDeflection();
              this.InitializeFloorDeflection();
          }
      }

      /// <summary>
      /// Restores a saved object through ISerializable. Stored names carry this class's name as a
      /// prefix, so the version entry is looked up with that prefix. A stream without it counts as
      /// AllPriorVersions. The steps run in a fixed order: defaults, SetFields, piggyback reset,
      /// old-layout upgrades, then the version stamp.
      /// </summary>
      protected LoadingStandardPropertiesNBCC(SerializationInfo info, StreamingContext context)
      {
          //Determine if the value exists in the serialization info, the ContainsName method of serialization info
          //seems to break with this class, identifying the fields are now in the on target assembly, but not stored
          //that way.
          if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+FileSerializedVersion"))
          {
              // The entry is read as an integer into StoredAsVersion, which only decides whether
              // defaults are applied before the stream values.
              StoredAsVersion = info.GetInt32("LoadingStandardPropertiesNBCC+FileSerializedVersion");
          }
          else
          {
              StoredAsVersion = (int)SerializedVersion.AllPriorVersions;
          }

          //Fix broken v2 files on load
          if (StoredAsVersion < (int)SerializedVersion.ResetPiggybackDead)
          {
              //Initialize any new values, like (importanceLevelCommercial)  Should be done before SetFields to deserialize
              //over these defaults
              InitializeDefaultValues();
          }

          // Fills the fields from the stream. Because it runs after the optional defaults, stored
          // values take precedence. Streams at version 5 or later skip the defaults, so any field
          // missing from them keeps the value it held before this call.
          SerializationHelper.SetFields(this, info, context);

          //This is a fix for a recently changed bug with storing pre-defaults, previously getting LocData will initialize it 
          //with initial values using the calculated pigggyBackTCDead;  If it has bad values, it will be recalculated
          //upon data load.
          if (this.FileSerializedVersion < (int)SerializedVersion.ResetPiggybackDead
              && !this.piggyBackTruss)
          {
              // Only non-piggyback jobs are reset. The version check reads FileSerializedVersion
              // as it stands after SetFields, not StoredAsVersion. The per-type values are 3, 4
              // and 5 psf, as in InitializeDefaultValues.
              if (this is NBCCPart9ResidentialLoadingStandardPropertiesBase)
              {
                  piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
              }
              else if (this is NBCCPart4FarmLoadingStandardProperties)
              {
                  piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4.0, PressureMeasurementUnit.PoundsPerSquareFeet);
              }
              else
              {
                  piggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(5.0, PressureMeasurementUnit.PoundsPerSquareFeet);
              }
          }


          // Old-layout conversions run after SetFields so they act on the restored values. The
          // version is stamped Current last, so the next save records the upgraded format.
          DeserializeOlderVersions(info);
          // The stamp only counts on the next save: a second load of an object saved from here
          // skips every version-dependent step above.
          FileSerializedVersion = (int)SerializedVersion.Current;
      }

      /// <summary>
      /// Converts data from older stream layouts. Each step is triggered by a stored field name or
      /// by the stored version, so steps run independently and more than one can apply to the same
      /// stream.
      /// </summary>
      private void DeserializeOlderVersions(SerializationInfo info)
      {
          //Import loads to current units
          if (SerializationHelper.ContainsName(info, "snowLoadingCase")
              || SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+snowLoadingCase")
              )
          {
              // A snowLoadingCase entry, with or without the class prefix, marks the oldest
              // layout, whose pressures were held in psf. Each of them is multiplied by the
              // internal value of 1 psf, so a stored 40 becomes 40 psf in internal units.
              // roughTerrainUpwardExtent is read as feet, and the ground heights are flagged for
              // the deferred times-12 conversion.
              float psfFactorToConvertedUnits = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
              this.groundSnowLoad *= psfFactorToConvertedUnits;
              this.rainLoad *= psfFactorToConvertedUnits;
              this.windVelocityPressure *= psfFactorToConvertedUnits;
              this.roughTerrainUpwardExtent = UnitsAPI.ConvertToInternal
                  <LengthMeasurementUnit, float>(this.roughTerrainUpwardExtent, LengthMeasurementUnit.Foot);
              this.cleanUpGroundHeightUnits = true;
          }
          // A slope reduction value stored under the old snow field name is routed through the
          // abstract SlopeReduction property, so the concrete standard decides where it is kept.
          if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+snowSlopeReduction"))
          {
              this.SlopeReduction = (bool)info.GetValue("LoadingStandardPropertiesNBCC+snowSlopeReduction", typeof(bool));
          }

          // Only version 2 streams are checked. They may hold the four floor chord loads under
          // backing-field names of this class. Each is read as a single and assigned through the
          // current property, and an absent entry leaves the existing value in place.
          if (FileSerializedVersion == (int)SerializedVersion.LoadingAdded)
          {
              if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+<FloorTopChordLiveLoad>k__BackingField"))
              {
                  this.FloorTopChordLiveLoad = info.GetSingle("LoadingStandardPropertiesNBCC+<FloorTopChordLiveLoad>k__BackingField");
              }
              if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+<FloorTopChordDeadLoad>k__BackingField"))
              {
                  this.FloorTopChordDeadLoad = info.GetSingle("LoadingStandardPropertiesNBCC+<FloorTopChordDeadLoad>k__BackingField");
              }
              if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+<FloorBottomChordLiveLoad>k__BackingField"))
              {
                  this.FloorBottomChordLiveLoad = info.GetSingle("LoadingStandardPropertiesNBCC+<FloorBottomChordLiveLoad>k__BackingField");
              }
              if (SerializationHelper.ContainsName(info, "LoadingStandardPropertiesNBCC+<FloorBottomChordDeadLoad>k__BackingField"))
              {
                  this.FloorBottomChordDeadLoad = info.GetSingle("LoadingStandardPropertiesNBCC+<FloorBottomChordDeadLoad>k__BackingField");
              }
          }
      }

      /// <summary>
      /// Called from the GroundHeights getter, and does nothing unless an old stream set
      /// cleanUpGroundHeightUnits. Reading the field directly, as the copy constructor does, skips
      /// this step, which is why the copy also carries the flag.
      /// </summary>
      private void CleanupOldGroundHeights()
      {
          if (cleanUpGroundHeightUnits && groundHeights != null)
          {
              if (groundHeights.DirectionsToConsider == DirectionDictionaryConsideration.None)
              {
                  // A dictionary that considers no directions is rebuilt as Standard first, so
                  // that every cardinal and ordinal direction written below is considered.
                  groundHeights = new DirectionDictionary<float>(groundHeights, DirectionDictionaryConsideration.Standard);
              }

              foreach (Enum item in LormeNix.DisplayProperties.DirectionUtils.GetCardinalsAndOrdinals())
              {
                  Direction thisDirection = (Direction)item;
                  // Each cardinal and ordinal height is scaled by 12; for example, a stored 3.0
                  // becomes 36.0.
                  groundHeights[thisDirection] = groundHeights[thisDirection] * 12.0f;
              }
              // Clearing the flag makes the scaling happen once per object, so later reads return
              // the converted values unchanged.
              cleanUpGroundHeightUnits = false;
          }
      }

      /// <summary>
      /// Writes the fields through SerializationHelper. It is paired with SetFields in the
      /// deserialization constructor, which reads the same stream back.
      /// </summary>
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
          SerializationHelper.GetFieldData(this, info, context);
      }

      /// <summary>
      /// The display wrapper receives this object itself, so edits made through it act on these
      /// properties.
      /// </summary>
      public override DisplayPropertiesBase CreateDisplayProperties()
      {
          return new DisplayNBCCLoadingStandardProperties(this);
      }

      /// <summary>
      /// The code value for the roof bottom chord live load, 0 psf in this class.
      /// InitializeDefaultValues copies it into RoofBottomChordLiveLoad.
      /// </summary>
      public virtual float RoofBottomChordLiveLoadByCode
      {
          get
          {
              return (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.000, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
      }

      #region Actual Wind Speed and Load Conversion Methods
      /// <summary>
      /// Wind Speed in mph
      /// </summary>
      public override float GetWindSpeed()
      {
          // Returns 0. In this class, wind input is carried by WindVelocityPressure instead.
          return 0;
      }

      /// <summary>
      /// Wind Velocity pressure in unit set
      /// </summary>
      public override float GetWindVelocityPressure()
      {
          // Reads through WindVelocityPressure, so a defined location's value takes precedence
          // over the entered one.
          return this.WindVelocityPressure; //We can assume the user entered the wind load as desired 
      }

      /// <summary>
      /// Ground Snow Load in unit set
      /// </summary>
      public override float GetGroundSnowLoad()
      {
          // Reads through GroundSnowLoad, so a defined location's value takes precedence over the
          // entered one.
          return this.GroundSnowLoad; //We can assume the user entered the snow load as desired 
      }
      #endregion

      /// <summary>
      /// Gets the allowable Wind Design Methods (MWFRS, CC, User Defined)
      /// </summary>
      public virtual WindDesignMethodCA[] AllowedWindDesignMethods
      {
          // Lists only UserDefined. The property is virtual, so a standard can offer code methods
          // by overriding it.
          get { return new WindDesignMethodCA[] { WindDesignMethodCA.UserDefined }; }
      }

      /// <summary>
      /// For MWFRS, restrict RoofZone options to these two.  Not quite the same as AllowedRoofZones, which is used to 
      /// show what's possible for the GUI roof zone combo box
      /// </summary>
      public virtual RoofZone[] AllowedMWFRSRoofZones
      {
          get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof }; }
      }

      /// <summary>
      /// For CC, restrict RoofZone options to these two.  Not quite the same as AllowedRoofZones, which is used to 
      /// show what's possible for the GUI roof zone combo box
      /// </summary>
      public virtual RoofZone[] AllowedCCRoofZones
      {
          get { return new RoofZone[] { RoofZone.CornerRoof, RoofZone.ExteriorRoof, 
                                        RoofZone.ExteriorRoofPrime, RoofZone.Automatic}; }
      }

      
      /// <summary>
      /// Solar design procedures offered to the user: not applicable, or a loaded truss.
      /// </summary>
      public virtual SolarDesignProcedures[] AllowedSolarDesignProcedures
      {
          get { return new SolarDesignProcedures[] {SolarDesignProcedures.NotApplicable, 
                                                    SolarDesignProcedures.LoadedTruss};}
      }

      /// <summary>
      /// Solar installation methods when both sides are chosen together. The left and right lists
      /// below each drop one entry from this set.
      /// </summary>
      public virtual SolarPanelInstallationMethod[] AllowedSolarDesignInstallMethods
      {
          get { return new SolarPanelInstallationMethod[] { SolarPanelInstallationMethod.None, 
                                                            SolarPanelInstallationMethod.BothSideMono, SolarPanelInstallationMethod.Duo };}
      }

      /// <summary>
      /// Left side choices: the general list without BothSideMono.
      /// </summary>
      public virtual SolarPanelInstallationMethod[] AllowedSolarDesignInstallMethodsLeftMono
      {
          get { return new SolarPanelInstallationMethod[] { SolarPanelInstallationMethod.None, 
                                                            SolarPanelInstallationMethod.Duo };}
      }

      /// <summary>
      /// Where wind may act on a cantilever, porch, end vertical or overhang: nowhere, on the
      /// exterior roof zone, on the outward face or on the top chord.
      /// </summary>
      public virtual Location[] AllowedWindLocationValues
      {
          get { return new Location[] { Location.None, Location.ExteriorRoof, Location.OutwardFacing, Location.Top }; }
      }

      /// <summary>
      /// Four perpendicular solar connection spacing options, X1 to X4.
      /// </summary>
      public virtual SolarConnectionPerpendicularSpacings[] AllowedSolarPerpendicularSpacings
      {
          get { return new SolarConnectionPerpendicularSpacings[] { SolarConnectionPerpendicularSpacings.X1, SolarConnectionPerpendicularSpacings.X2,
                                                                    SolarConnectionPerpendicularSpacings.X3, SolarConnectionPerpendicularSpacings.X4 }; }
      }

      /// <summary>
      /// Right side choices: the general list without None, so the right side always needs a
      /// method.
      /// </summary>
      public virtual SolarPanelInstallationMethod[] AllowedSolarDesignInstallMethodsRightMono
      {
          get { return new SolarPanelInstallationMethod[] {
                                                            SolarPanelInstallationMethod.BothSideMono, SolarPanelInstallationMethod.Duo };}
      }

      /// <summary>
      /// 999.9 inches in internal units, the same number used for the first eight absolute
      /// deflection defaults.
      /// </summary>
      public override float DeflectionAbsoluteMax
      {
          get
          {
              return UnitsAPI.ConvertToInternal
                  <LengthMeasurementUnit, float>(
                  999.9f, LengthMeasurementUnit.Inch);
          }
      }

      /// <summary>
      /// Replaces the cached location with the provider's lookup. From then on, the location-backed
      /// getters read from the new object.
      /// </summary>
      public void UpdateLocationData(string prov, string loc)
      {
          locData = this.LocationDataProvider.GetLocationData(prov, loc);
      }

      /// <summary>
      /// Relative comparison: |x - y| / x must stay below epsilon, and when x is zero, |y| alone is
      /// compared. Example: x = 10 and y = 10.0005 give 0.00005, which is below 0.0001, so the
      /// values count as equal.
      /// </summary>
      private static bool NearEqual(float x, float y, float epsilon)
      {
          if (x == 0) { return Math.Abs(y) < epsilon; }
          return Math.Abs(x - y) / x < epsilon;
      }

      /// <summary>
      /// Reloads the location and reports whether it differs from the cached one. A missing
      /// previous location counts as changed. Otherwise, ground snow load, wind velocity pressure
      /// and rain-on-snow surcharge are compared with a 0.0001 relative tolerance, using the newly
      /// loaded value as the reference. The new data replaces the cache in every case.
      /// </summary>
      public void CleanupOldLocationData(string prov, string loc, out bool locationDataChanged)
      {
          locationDataChanged = false;
          LocationData oldData = locData;
          locData = this.LocationDataProvider.GetLocationData(prov, loc);
          if (oldData == null)
          {
              locationDataChanged = true;
          }
          else
          {
              if (!NearEqual(locData.GroundSnowLoad, oldData.GroundSnowLoad, 0.0001f)
                  || !NearEqual(locData.WindVelocityPressure, oldData.WindVelocityPressure, 0.0001f)
                  || !NearEqual(locData.RainOnSnowSurcharge, oldData.RainOnSnowSurcharge, 0.0001f)
                  )
              {
                  locationDataChanged = true;
              }
          }
      }


      /// <summary>
      /// On the first read while the field is null, it loads the provider's default province with
      /// the location named by the Ontario province string, then caches the result. This lets the
      /// location-backed getters dereference it without their own null check.
      /// </summary>
      internal LocationData LocData
      {
          get
          {
              if (locData == null)
              {
                  locData = this.LocationDataProvider.GetLocationData(this.LocationDataProvider.DefaultProvinceName,
                                                                      Strings.Text(BuildingCodeStrings.ProvinceType_Ontario));
              }
              return locData;
          }
          set
          {
              locData = value;
          }
      }


      /// <summary>
      /// Roof chord loads in internal pressure units. They are virtual so a subclass can attach
      /// behaviour, which is why the copy constructor assigns through them.
      /// </summary>
      public virtual double RoofTopChordLiveLoad { get; set; }

      public virtual double RoofTopChordDeadLoad { get; set; }

      public virtual double RoofBottomChordLiveLoad { get; set; }

      public virtual double RoofBottomChordDeadLoad { get; set; }

      /// <summary>
      /// Rebuilds the floor dictionary from scratch: three ceiling types, each holding one
      /// DeflectionParameter per load set. The running index walks FloorDeflectionSetValues load
      /// set by load set, so load set j uses rows 3j, 3j+1 and 3j+2 for None, PlasterOrGypsum and
      /// Drywall; load set 1 uses rows 3, 4 and 5. The absolute limits come from
      /// DeflectionAbsoluteDefaults, already converted from inches.
      /// </summary>
      protected void InitializeFloorDeflection()
      {
          _floorDeflectionParameters = new Dictionary<CeilingType, DeflectionParameter[]>();
          _floorDeflectionParameters[CeilingType.None] = new DeflectionParameter[3] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
          _floorDeflectionParameters[CeilingType.PlasterOrGypsum] = new DeflectionParameter[3] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
          _floorDeflectionParameters[CeilingType.Drywall] = new DeflectionParameter[3] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };

          int index = 0;
          for (int j = 0; j < 3; j++)
          {

              InitialParameterSets(_floorDeflectionParameters[CeilingType.None][j], FloorDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
              InitialParameterSets(_floorDeflectionParameters[CeilingType.PlasterOrGypsum][j], FloorDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
              InitialParameterSets(_floorDeflectionParameters[CeilingType.Drywall][j], FloorDeflectionSetValues[index++], DeflectionAbsoluteDefaults);

          }
      }

      /// <summary>
      /// Fills the nine constants of one DeflectionParameter. The i-th constant is built from the
      /// i-th integer of deflArray and the i-th float of ratioArray, so both arrays need at least
      /// nine entries. Each DeflectionConstant.New call also receives the constant currently held
      /// in that slot.
      /// </summary>
      public void InitialParameterSets(DeflectionParameter deflObj, int[] deflArray, float[] ratioArray)
      {
          deflObj.TrussDeflectionConstant = DeflectionConstant.New(deflArray[0], ratioArray[0], deflObj.TrussDeflectionConstant);
          deflObj.TopChordPanelDeflectionConstant = DeflectionConstant.New(deflArray[1], ratioArray[1], deflObj.TopChordPanelDeflectionConstant);
          deflObj.BottomChordPanelDeflectionConstant = DeflectionConstant.New(deflArray[2], ratioArray[2], deflObj.BottomChordPanelDeflectionConstant);
          deflObj.CantileverDeflectionConstant = DeflectionConstant.New(deflArray[3], ratioArray[3], deflObj.CantileverDeflectionConstant);
          deflObj.OverhangDeflectionConstant = DeflectionConstant.New(deflArray[4], ratioArray[4], deflObj.OverhangDeflectionConstant);
          deflObj.WebDeflectionConstant = DeflectionConstant.New(deflArray[5], ratioArray[5], deflObj.WebDeflectionConstant);
          deflObj.CollarDeflectionConstant = DeflectionConstant.New(deflArray[6], ratioArray[6], deflObj.CollarDeflectionConstant);
          deflObj.WallDeflectionConstant = DeflectionConstant.New(deflArray[7], ratioArray[7], deflObj.WallDeflectionConstant);
          deflObj.HorizontalDeflectionConstant = DeflectionConstant.New(deflArray[8], ratioArray[8], deflObj.HorizontalDeflectionConstant);
      }

      /// <summary>
      /// Builds the dictionary on demand when it is null, empty or lacks the ceiling. A rebuild
      /// replaces the whole dictionary, so arrays stored earlier for the other ceilings revert to
      /// the defaults. A ceiling outside the three initialized types still throws
      /// KeyNotFoundException after the rebuild.
      /// </summary>
      public DeflectionParameter[] GetFloorDeflectionParameters(CeilingType ceil)
      {
          if (_floorDeflectionParameters == null || _floorDeflectionParameters.Count == 0 || !_floorDeflectionParameters.ContainsKey(ceil))
          {
              InitializeFloorDeflection();
          }
          return _floorDeflectionParameters[ceil];
      }

      /// <summary>
      /// Same on-demand pattern as the floor getter. Here the subclass's InitializeRoofDeflection
      /// must populate the dictionary before the lookup runs.
      /// </summary>
      public DeflectionParameter[] GetRoofDeflectionParameters(CeilingType ceil)
      {
          if (_roofDeflectionParameters == null || _roofDeflectionParameters.Count == 0 || !_roofDeflectionParameters.ContainsKey(ceil))
          {
              InitializeRoofDeflection();
          }
          return _roofDeflectionParameters[ceil];
      }
      /// <summary>
      /// Tests the alternate dictionary but rebuilds through InitializeRoofDeflection, so the
      /// lookup afterwards depends on that method filling the alternate dictionary as well.
      /// </summary>
      public DeflectionParameter[] GetAltRoofDeflectionParameters(CeilingType ceil)
      {
          if (_roofAltDeflectionParameters == null || _roofAltDeflectionParameters.Count == 0 || !_roofAltDeflectionParameters.ContainsKey(ceil))
          {
              InitializeRoofDeflection();
          }
          return _roofAltDeflectionParameters[ceil];
      }

      /// <summary>
      /// Initial Load Values set during InitializeDefaultValues and reapplied by user for important load settings like location
      /// </summary>
      public override void InitializeLoadingStandardSpecificDefaults()
      {
          // Resets four dead loads to 3, 7, 10 and 5 psf. The roof top chord value of 3 psf
          // differs from the 5 psf that InitializeDefaultValues sets, so the value a job holds
          // depends on whether this runs afterwards. The two floor values equal the allowed
          // minimums further down.
          RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(3.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
          RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
          FloorTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
          FloorBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
      }

      /// <summary>
      /// DEFLECTION CALCULATION DEFAULTS
      /// </summary>
      #region Deflection Attributes
      private static float[] deflectionAbsoluteDefaults = { 999.9F, 999.9F, 999.9F, 999.9F, 999.9F, 999.9F, 999.9F, 999.9F, 1.0F};

      /// <summary>
      /// Two gap-based deflection factors for flatwise lumber top chords, 1.125 and 1.25, exposed
      /// through the property below.
      /// </summary>
      private static float[] flatwiseLumberTCGapBasedDeflectionFactors = { 1.125F, 1.25F };

      public float[] FlatwiseLumberTCGapBasedDeflectionFactors
      {
          get { return flatwiseLumberTCGapBasedDeflectionFactors; }
      }
      /// <summary>
      /// Converts each inch value to internal length on every read and returns a new array, so a
      /// caller can modify the result without touching the static table.
      /// </summary>
      public float[] DeflectionAbsoluteDefaults
      {
          get
          {
              return
                    (deflectionAbsoluteDefaults.Select<float, float>(
                        value => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(value, LengthMeasurementUnit.Inch))
                        .ToArray<float>());
          }
      }
      #endregion

      /// <summary>
      /// Floor Deflection Methods
      /// </summary>
      public void SetFloorDeflectionParameters(CeilingType ceil, DeflectionParameter[] deflectionParameterArray)
      {
          // Stores the caller's array itself, not a copy. When the dictionary is missing or lacks
          // the ceiling it is rebuilt first, so setting one ceiling on an uninitialized object
          // leaves defaults in the other two.
          if (_floorDeflectionParameters == null || _floorDeflectionParameters.Count == 0 || !_floorDeflectionParameters.ContainsKey(ceil))
          {
              InitializeFloorDeflection();
          }
          _floorDeflectionParameters[ceil] = deflectionParameterArray;
      }

      /// <summary>
      /// Roof Deflection Methods
      /// </summary>
      public void SetRoofDeflectionParameters(CeilingType ceil, DeflectionParameter[] deflectionParameterArray)
      {
          // Same pattern for the roof dictionary; a rebuild comes from the subclass's
          // InitializeRoofDeflection.
          if (_roofDeflectionParameters == null || _roofDeflectionParameters.Count == 0 || !_roofDeflectionParameters.ContainsKey(ceil))
          {
              InitializeRoofDeflection();
          }
          _roofDeflectionParameters[ceil] = deflectionParameterArray;
      }
      /// <summary>
      /// Same pattern for the alternate roof dictionary. It relies on InitializeRoofDeflection to
      /// create that dictionary before the assignment.
      /// </summary>
      public void SetAltRoofDeflectionParameters(CeilingType ceil, DeflectionParameter[] deflectionParameterArray)
      {
          if (_roofAltDeflectionParameters == null || _roofAltDeflectionParameters.Count == 0 || !_roofAltDeflectionParameters.ContainsKey(ceil))
          {
              InitializeRoofDeflection();
          }
          _roofAltDeflectionParameters[ceil] = deflectionParameterArray;
      }

      /// <summary>
      /// Implemented by each standard. InitializeDefaultValues calls it when truss integration is
      /// supported, and the roof Get and Set methods call it when a dictionary is missing or lacks
      /// the ceiling.
      /// </summary>
      protected abstract void InitializeRoofDeflection();

      #region Abstract Loading Standard Members
      public abstract override LoadingStandardProperties Copy();

      public abstract NBCCImportanceCategory[] AllowableImportanceLevels { get; }

      public abstract NBCCImportanceCategory ImportanceLevel { get; set; }

      public abstract string LoadingStandardName { get; }

      public abstract bool SlopeReduction { get; set; }

      /// <summary>
      /// Passed to CalculateWindTopographicFactor, which returns 1 for any code other than
      /// NBCC_MWFRS and NBCC_CCMC.
      /// </summary>
      protected abstract LormeNix.Defaults.BuildingCode BuildingCode { get; }

      /// <summary>
      /// Importance factors split by load type and by deflection versus strength checks; each
      /// concrete standard supplies the values.
      /// </summary>
      public abstract double ImportanceWindDefl { get; }

      public abstract double ImportanceSnowDefl { get; }

      public abstract double ImportanceSeismicDefl { get; }

      public abstract double ImportanceLiveDefl { get; }

      public abstract double ImportanceWindStr { get; }

      public abstract double ImportanceSnowStr { get; }

      public abstract double ImportanceSeismicStr { get; }

      public abstract double ImportanceLiveStr { get; }
      #endregion

      #region Uniform Requirements
      /// <summary>
      /// Indicates a nbcc part 4 standard.  In this case Importance category is always normal.
      /// </summary>
      public bool IsPart4
      {
          get
          {
              return NBCCLoadingPropertyUtilities.IsLoadingStandardPart4(this);
          }
      }

      /// <summary>
      /// Indicates a nbcc part 4 commercial standard.  In this case Importance category is controlled by importance commercial property
      /// </summary>
      public bool IsPart4Commercial
      {
          get
          {
              return NBCCLoadingPropertyUtilities.IsLoadingStandardPart4Commercial(this);
          }
      }

      /// <summary>
      /// Indicates a nbcc part 4 commercial standard.  In this case Importance category is controlled by importance commercial property
      /// </summary>
      public bool IsPart4Commercial2015
      {
          get
          {
              return NBCCLoadingPropertyUtilities.IsLoadingStandardPart4Commercial2015(this);
          }
      }

      /// <summary>
      /// Indicates a nbcc part 4 farm standard.  In this case Importance category is controlled by importance commercial property
      /// </summary>
      public bool IsPart4Farm
      {
          get
          {
              return NBCCLoadingPropertyUtilities.IsLoadingStandardPart4Farm(this);
          }
      }

      /// <summary>
      /// Kept separately from the abstract ImportanceLevel. It defaults to CommercialNormal and is
      /// carried over by the copy constructor.
      /// </summary>
      public NBCCImportanceCategory ImportanceLevelCommercial
      {
          get { return importanceLevelCommercial; }
          set { importanceLevelCommercial = value; }
      }
      private NBCCImportanceCategory importanceLevelCommercial;
      /// <summary>
      /// Fixed at ConditionMaximum. Assignments are discarded.
      /// </summary>
      public override MDSMLayoutLoadedTrussDesignMethodsEnum MDSMLayoutLoadedTrussDesignMethod
      {
          get
          {
              return MDSMLayoutLoadedTrussDesignMethodsEnum.ConditionMaximum;
          }
          set
          {
              //ignored
          }
      }

      /// <summary>
      /// Reports true and discards assignments, unless a subclass overrides the property.
      /// </summary>
      public virtual bool ConsiderUnbalancedSnow
      {
          get
          {
              return true;
          }
          set
          {
              //ignored
          }
      }

      #endregion

      /// <summary>
      /// Snow Load Properties
      /// </summary>
      /// 
      #region Snow Load Data and Properties
      public bool IsLocationDefined
      {
          // Goes through LocData, so reading this flag may load the default location as a side
          // effect.
          get { return LocData.IsLocationDefined; }
      }

      /// <summary>
      /// A defined location's value takes precedence. The setter always writes the stored field, so
      /// an entered value shows through only while the location is undefined.
      /// </summary>
      public float GroundSnowLoad
      {
          get { return (LocData.IsLocationDefined ? LocData.GroundSnowLoad : groundSnowLoad); }
          set { groundSnowLoad = value; }
      }
      private float groundSnowLoad;

      /// <summary>
      /// Returns [min, max] as 0 and the largest float, both converted from psf.
      /// </summary>
      public double[] GetMinMaxGroundSnowLoad
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(0.0f, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }

      public double[] GetMinMaxRainLoad
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }

      /// <summary>
      /// 20.9 psf converted to internal pressure units.
      /// </summary>
      public double MinSnowLoad
      {
          get
          {
              return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(20.9, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
      }

      /// <summary>
      /// Defaults to 0.8, the same value that AllowedMinGroundSnowLoadFactor returns.
      /// </summary>
      public virtual float GroundSnowLoadFactor
      {
          get { return groundSnowLoadFactor; }
          set { groundSnowLoadFactor = value; }
      }
      private float groundSnowLoadFactor;

      /// <summary>
      /// Like GroundSnowLoad, the location's rain-on-snow surcharge takes precedence once a
      /// location is defined.
      /// </summary>
      public float RainLoad
      {
          get { return (LocData.IsLocationDefined ? LocData.RainOnSnowSurcharge : rainLoad); }
          set { rainLoad = value; }
      }
      private float rainLoad;

      /// <summary>
      /// Choosing Other clears csForFarmApplications. Any other surface leaves that flag unchanged.
      /// </summary>
      public RoofSurfaceType RoofSurface
      {
          get { return roofSurface; }
          set
          {
              roofSurface = value;
              if (roofSurface == RoofSurfaceType.Other)
              {
                  csForFarmApplications = false;
              }
          }
      }
      private RoofSurfaceType roofSurface;

      /// <summary>
      /// The CommercialPostDisaster and CommercialEmergencyShelter categories always report No,
      /// whatever was stored. The stored value comes back if the importance level changes.
      /// </summary>
      public RoofExposureType RoofExposure
      {
          get
          {
              if (this.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster || this.ImportanceLevel == NBCCImportanceCategory.CommercialEmergencyShelter)
                  return RoofExposureType.No;
              else
                  return roofExposure;
          }
          set { roofExposure = value; }
      }
      private RoofExposureType roofExposure;

      /// <summary>
      /// Uses the RoofExposure getter. Example: a roof marked exposed gets 0.75, but under the
      /// post-disaster category RoofExposure reports No, so the factor is 1.00.
      /// </summary>
      public double CeExp
      {
          get { return GetCeExpFactor(RoofExposure != RoofExposureType.No); }
      }

      public double CeNoExp
      {
          get { return GetCeNoExpFactor(); }
      }

      #region Ce Fixed Functions
      /// <summary>
      /// 0.75 for a roof exposed to wind, 1.00 otherwise. GetCeNoExpFactor always gives 1.00.
      /// </summary>
      public static double GetCeExpFactor(bool isExposedToWind)
      {
          return isExposedToWind ? 0.75 : 1.00;
      }

      public static double GetCeNoExpFactor()
      {
          return 1.00;
      }
      #endregion

      /// <summary>
      /// Load Case 1 editability
      /// </summary>
      public override bool AllowGSLFactorLC1Edit
      {
          get { return this.allowGSLFactorLC1Edit; }
          set { allowGSLFactorLC1Edit = value; }
      }
      private bool allowGSLFactorLC1Edit;

      /// <summary>
      /// Lower bound for the ground snow load factor, equal to its 0.8 default.
      /// </summary>
      public virtual float AllowedMinGroundSnowLoadFactor
      {
          get { return 0.8f; }
      }
      #endregion

      /// <summary>
      /// Floor Truss Properties
      /// </summary>
      #region Floor Load Cases Live and Dead
      public override float AllowedMinFloorTopChordDeadLoad
      {
          // 10 psf, the same value InitializeLoadingStandardSpecificDefaults assigns to
          // FloorTopChordDeadLoad. The bottom chord dead minimum below likewise matches its 5 psf
          // reset.
          get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
      }

      public override float AllowedMinFloorBottomChordLiveLoad
      {
          get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(0.0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
      }

      public override float AllowedMinFloorBottomChordDeadLoad
      {
          get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
      }
      #endregion

      #region PiggyBack Load Case Properties
      /// <summary>
      /// Minimum and Maximum for PiggyBackTCDead
      /// </summary>
      public float[] MinMaxPiggyBackTCDead
      {
          // Range of 3 to 1000 psf. The 3 psf lower bound equals the Part 9 residential default
          // and AllowedPigyBackTCDead.
          get { return new float[] {   
                        UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(3.0f, PressureMeasurementUnit.PoundsPerSquareFeet),
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000, PressureMeasurementUnit.PoundsPerSquareFeet)
                        }; }
      }
      #endregion

      #region Solar Load
      public override SolarLoadCondition SolarLoadingCondition
      {
          get { return solarLoadingCondition; }
          set { solarLoadingCondition = value; }
      }
      #endregion

      #region Snow Load Functions

      /// <summary>
      /// Constant importance-style snow factor of 1.00 in this class.
      /// </summary>
      public float Ci
      {
          get { return 1.00f; }
      }


      /// <summary>
      /// The snow values in this region get no default in this class's InitializeDefaultValues, so
      /// they hold zero on a new object until assigned. The copy constructor carries them over.
      /// </summary>
      public float BasicSnowLoadFactor
      {
          get { return this.basicSnowLoadFactor; }
          set { basicSnowLoadFactor = value; }
      }
      private float basicSnowLoadFactor;

      public float CharacteristicLength
      {
          get { return this.characteristicLength; }
          set { characteristicLength = value; }
      }
      private float characteristicLength;

      public float ShortRoofDim
      {
          get { return this.shortRoofDim; }
          set { shortRoofDim = value; }
      }
      private float shortRoofDim;

      public float LongRoofDim
      {
          get { return this.longRoofDim; }
          set { longRoofDim = value; }
      }
      private float longRoofDim;

      public float WindExposureFactor
      {
          get { return this.windExposureFactor; }
          set { windExposureFactor = value; }
      }
      private float windExposureFactor;
      #endregion

      #region Wind Load properties
      /// <summary>
      /// Always false in this class, which keeps GetTopographicFactorWind at 1 until a standard
      /// overrides it.
      /// </summary>
      public virtual bool IsBuildingCodeNewerThan2010
      {
          get { return false; }
      }


      /// <summary>
      /// A user-defined factor is returned as entered; otherwise the factor is computed. The setter
      /// always writes the user-defined field, so a value set while the flag is off only shows once
      /// the flag is turned on.
      /// </summary>
      public double TopographicFactorWind
      {
          get
          {
              if (IsTopographicFactorWindUserDefined)
                  return topographicFactorWindUserDefined;
              else
                  return GetTopographicFactorWind();
          }
          set { topographicFactorWindUserDefined = value; }
      }

      /// <summary>
      /// Both conditions must hold: a standard newer than 2010 and hills considered. Otherwise the
      /// computed factor is 1.
      /// </summary>
      public bool AreTopographicFactorWindRelatedPropertiesValid
      {
          get
          {
              return IsBuildingCodeNewerThan2010 && ConsiderHillsAndEscarpments;
          }
      }

      /// <summary>
      /// Signed distance from the peak. Setting -20 stores 20 and marks the hill slope side, so
      /// reading it back gives -20. Any value that is not positive, zero included, marks the slope
      /// side.
      /// </summary>
      public double VectorFromHillPeak
      {
          get { return GetVectorFromHillPeak(IsOnHillSlopeSide, DistanceFromHillPeak); }
          set
          {
              distanceFromHillPeak = Math.Abs(value);
              if (value > 0)
              {
                  isOnHillSlopeSide = false;
              }
              else
              {
                  isOnHillSlopeSide = true;
              }
          }
      }
      /// <summary>
      /// Rebuilds the sign from the flag: positive off the slope side, negative on it. The stored
      /// distance is treated as a magnitude either way.
      /// </summary>
      private static double GetVectorFromHillPeak(bool isOnHillSlopeSide, double distanceFromHillPeak)
      {
          if (!isOnHillSlopeSide)
          {
              return Math.Abs(distanceFromHillPeak);
          }
          else
          {
              return -Math.Abs(distanceFromHillPeak);
          }
      }

      /// <summary>
      /// The shapes offered once hills are considered. Plain is left out, matching the
      /// TopologyShapeType getter, which reports Plain as TwoDimensionalHill.
      /// </summary>
      public Enum[] AllowedHillShapeTypes
      {
          get
          {
              return new Enum[]
                 {
                    TopologyShapeType.TwoDimensionalHill,
                    TopologyShapeType.TwoDimensionalEscarpment,
                    TopologyShapeType.ThreeDimenasionalAxiSymmetricalHill
                 };
          }
      }


      /// <summary>
      /// Returns 1 unless the topography inputs apply. It passes the TopologyShapeType property
      /// rather than the field, so a stored Plain is computed as a two-dimensional hill.
      /// </summary>
      private double GetTopographicFactorWind()
      {
          if (!AreTopographicFactorWindRelatedPropertiesValid) return 1d;
          return CalculateWindTopographicFactor(
              this.BuildingCode,
              this.WindDesignMethod,
              this.TopologyShapeType,
              this.HeightOfHillorEscarpment,
              this.HillWidth,
              this.DistanceFromHillPeak,
              this.WindHtAboveGrd,
              this.IsOnHillSlopeSide,
              this.ConsiderHillsAndEscarpments);
      }

      /// <summary>
      /// Example: NBCC_MWFRS with NBCC2010MWFRS gives divisor 2. Take height 10 and width 40, so L
      /// = 40. A two-dimensional hill gives K1 = 2.2 * 10 / 40 = 0.55. At the peak, with a wind
      /// height of 10, K1T = 0.55 * e^(-3 * 10 / 40) ≈ 0.26. The result is (1 + 0.26 / 2) * (1 +
      /// 0.26) ≈ 1.42.
      /// </summary>
      public static double CalculateWindTopographicFactor(LormeNix.Defaults.BuildingCode bCode, WindDesignMethodCA windDesignMethod, TopologyShapeType topologyShapeType, double heightOfHillorEscarpment, double hillWidth, double distanceFromHillPeak, double windHeightAboveGround, bool isOnHillSlopeSide, bool considerHillAndEscarpment)
      {
          if ((bCode != LormeNix.Defaults.BuildingCode.NBCC_MWFRS && bCode != LormeNix.Defaults.BuildingCode.NBCC_CCMC) ||
              !considerHillAndEscarpment)
              return 1d;
          // The divisor applied to K1T in the first bracket of the result. Any method not listed,
          // including NBCC2025Hybrid, returns 1.0 at once.
          float elevationToHillEscarpmentFactor = float.NaN;
          switch (windDesignMethod)
          {
              case WindDesignMethodCA.NBCC2010MWFRS:
              case WindDesignMethodCA.NBCC2005MWFRS:
              case WindDesignMethodCA.NBCC95MWFRS:
              case WindDesignMethodCA.NBCC2015MWFRS:
              case WindDesignMethodCA.NBCC2020MWFRS:
                  elevationToHillEscarpmentFactor = 2f;
                  break;
              case WindDesignMethodCA.NBCC2010CC:
              case WindDesignMethodCA.NBCC2005CC:
              case WindDesignMethodCA.NBCC95CC:
              case WindDesignMethodCA.UserDefined:
              case WindDesignMethodCA.NBCC2015CC:
              case WindDesignMethodCA.NBCC2020CC:
                  elevationToHillEscarpmentFactor = 2.5f;
                  break;
              default:
                  return 1.0;
          }

          // A steep feature, with a height-to-width ratio above 0.5, uses twice its height as L.
          // Example: height 30 and width 40 give 0.75, so L = 60; height 10 and width 40 keep L =
          // 40.
          double L = heightOfHillorEscarpment / hillWidth > 0.5 ? 2.0 * heightOfHillorEscarpment : hillWidth;

          double K1 = 0.0;
          double decreasingRateFunction = 0.0;
          double Lh = 0.0;
          // Each shape sets its K1 coefficient (2.2, 1.3 or 1.6), a height decay rate and the
          // horizontal reach multiplier Lh. Any other shape returns 1.0.
          switch (topologyShapeType)
          {
              case TopologyShapeType.TwoDimensionalHill:
                  K1 = 2.2 * heightOfHillorEscarpment / L;
                  decreasingRateFunction = 3.0;
                  Lh = 1.5;
                  break;
              case TopologyShapeType.TwoDimensionalEscarpment:
                  K1 = 1.3 * heightOfHillorEscarpment / L;
                  decreasingRateFunction = 2.5;
                  // For an escarpment, the reach depends on the side: 1.5 L when the signed
                  // distance is negative, on the slope side, and 4.0 L on the other side.
                  Lh = GetVectorFromHillPeak(isOnHillSlopeSide, distanceFromHillPeak) < 0 ? 1.5 : 4.0;
                  break;
              case TopologyShapeType.ThreeDimenasionalAxiSymmetricalHill:
                  K1 = 1.6 * heightOfHillorEscarpment / L;
                  decreasingRateFunction = 4.0;
                  Lh = 1.5;
                  break;
              default:
                  return 1.0;
          }

          // K1T falls linearly with distance from the peak, reaching zero at Lh * L, and
          // exponentially with height above ground over L.
          double K1T = K1 * (1 - distanceFromHillPeak / (Lh * L)) * Math.Pow(Math.E, -decreasingRateFunction * windHeightAboveGround / L);
          // A feature whose half-height times width is 0.1 or less returns 1, whatever K1T came
          // to.
          if ((heightOfHillorEscarpment / 2d) * hillWidth <= 0.1f) return 1d;

          // The two brackets combine: the first divides K1T by 2 or 2.5, the second adds it in
          // full. K1T = 0 therefore gives exactly 1.
          return (1 + K1T / elevationToHillEscarpmentFactor) * (1 + K1T);
      }


      public double HillWidth
      {
          get { return hillWidth; }
          set { hillWidth = value; }
      }

      public double DistanceFromHillPeak
      {
          get { return distanceFromHillPeak; }
          set { distanceFromHillPeak = value; }
      }

      public double HeightOfHillorEscarpment
      { 
          get { return heightOfHillOrEscarpment; }
          set { heightOfHillOrEscarpment = value; }
      }
      
      public bool IsOnHillSlopeSide
      {
          get { return isOnHillSlopeSide; }
          set { isOnHillSlopeSide = value; }
      }
      public bool IsTopographicFactorWindUserDefined
      {
          get
          {
              return isTopographicFactorWindUserDefined;
          }
          set
          {
              isTopographicFactorWindUserDefined = value;
          }
      }

      /// <summary>
      /// Lower bound for the factor: 1 when user-defined, otherwise the smallest float.
      /// </summary>
      public float TopographicFactorWindMinVal
      {
          get
          {
              return IsTopographicFactorWindUserDefined ? 1f : float.MinValue;
          }
      }

      /// <summary>
      /// With hills considered, a stored Plain is reported as TwoDimensionalHill, so the
      /// computation always has a hill shape to work with. The setter stores the value unchanged.
      /// </summary>
      public TopologyShapeType TopologyShapeType
      {
          get
          {
              if (ConsiderHillsAndEscarpments && topologyShapeType == TopologyShapeType.Plain)
              {
                  return TopologyShapeType.TwoDimensionalHill;
              }
              else
              {
                  return topologyShapeType;
              }

          }
          set { topologyShapeType = value; }
      }

      /// <summary>
      /// Start equal to the roof dead loads in InitializeDefaultValues. On old streams they get
      /// values through those defaults, since the defaults run before the stored fields are
      /// applied.
      /// </summary>
      public double WindMaxTopDead
      {
          get { return this.windMaxTopDead; }
          set { this.windMaxTopDead = value; }
      }
      public double WindMaxBotDead
      {
          get { return this.windMaxBotDead; }
          set { this.windMaxBotDead = value; }
      }

      /// <summary>
      /// Reports YesAll and discards assignments, unless a subclass overrides it.
      /// </summary>
      public virtual WindConsiderationOptions ConsiderWindLoading
      {
          get
          {
              return WindConsiderationOptions.YesAll;
          }
          set
          {
              //ignored
          }
      }

      public NumberOfWindDirections WindDirectionCount
      {
          get
          {
              return windDirectionCount;
          }
          set
          {
              windDirectionCount = value;
          }
      }

      /// <summary>
      /// The getter first applies the pending times-12 conversion for old streams. The setter
      /// stores the caller's dictionary itself, without copying it.
      /// </summary>
      public DirectionDictionary<float> GroundHeights
      {
          get
          {
              CleanupOldGroundHeights();
              return groundHeights;
          }
          set
          {
              groundHeights = value;
          }
      }

      public override float WindHtAboveGrd
      {
          get
          {
              return windHtAboveGrd;
          }
          set
          {
              windHtAboveGrd = value;
          }
      }

      /// <summary>
      /// A defined location's value takes precedence. The setter only affects the stored field used
      /// while no location is defined.
      /// </summary>
      public float WindVelocityPressure
      {
          get
          {
              return (LocData.IsLocationDefined)
                  ? LocData.WindVelocityPressure : windVelocityPressure;
          }
          set
          {
              windVelocityPressure = value;
          }
      }

      public double[] GetMinMaxWindVelocityPressure
      {
          get
          {
              return new double[]  {  
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }

      /// <summary>
      /// While no location is defined, this returns the stored deflection pressure, 10 psf by
      /// default.
      /// </summary>
      public float WindPressureDeflection
      {
          get
          {
              return (LocData.IsLocationDefined)
                  ? LocData.WindVelocityPressure : windPressureDeflection;
          }
          set
          {
              windPressureDeflection = value;
          }
      }

      public double[] GetMinMaxWindPressureDeflection
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }


      public override double[] GetMinMaxWindExternalPressure
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }

      public override double[] GetMinMaxWindInternalPressure
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet),
                                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet)
                          };
          }
      }

      public override double[] GetMinMaxBuildingWidth
      {
          get
          {
              return new double[]  {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.0, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }

      public override double[] GetMinMaxBuildingLength
      {
          get
          {
              return new double[]  {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.0f, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }

      public override double[] GetMinMaxWindTrussDistFromRoofEnd
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.0, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }

      public OpeningConditions OpeningCategory
      {
          get { return this.openingCategory; }
          set { openingCategory = value; }
      }

      public double DistanceToOpenTerrain
      {
          get { return distanceToOpenTerrain; }
          set { distanceToOpenTerrain = value; }
      }

      /// <summary>
      /// Unlike the neighbouring ranges, these bounds are plain numbers with no unit conversion.
      /// </summary>
      public double[] GetMinMaxDistanceToOpenTerrain
      {
          get
          {
              return new double[] { 0,  
                                    (double)Single.MaxValue };
          }
      }

      public bool ConsiderHillsAndEscarpments
      {
          get
          {
              return considerHillsAndEscarpments;
          }
          set
          {
              considerHillsAndEscarpments = value;
          }
      }

      public float ModifiedExposureFactor
      {
          get
          {
              return modifiedExposureFactor;
          }
          set
          {
              modifiedExposureFactor = value;
          }
      }

      public TerrainType Terrain
      {
          get
          {
              return terrain;
          }
          set
          {
              terrain = value;
          }
      }

      public float RoughTerrainUpwardExtent
      {
          get { return roughTerrainUpwardExtent; }
          set { roughTerrainUpwardExtent = value; }
      }

      public WindDesignMethodCA WindDesignMethod
      {
          set { windDesignMethod = value; }
          get { return windDesignMethod; }
      }

      /// <summary>
      /// Translates a wind loading standard into the matching design method by year and method
      /// family. Any value without a case, for example a hybrid or an unknown standard, maps to
      /// UserDefined.
      /// </summary>
      public static WindDesignMethodCA MapWindLoadingStandardTypeToWindDesignMethodCAEnum(WindLoadingStandardType toConvertEnum)
      {
          switch (toConvertEnum)
          {
              case WindLoadingStandardType.WIND_NBCC_CC_05:
                  return WindDesignMethodCA.NBCC2005CC;
              case WindLoadingStandardType.WIND_NBCC_CC_10:
                  return WindDesignMethodCA.NBCC2010CC;
              case WindLoadingStandardType.WIND_NBCC_CC_15:
                  return WindDesignMethodCA.NBCC2015CC;
              case WindLoadingStandardType.WIND_NBCC_CC_20:
                  return WindDesignMethodCA.NBCC2020CC;
              case WindLoadingStandardType.WIND_NBCC_MWFRS_05:
                  return WindDesignMethodCA.NBCC2005MWFRS;
              case WindLoadingStandardType.WIND_NBCC_MWFRS_10:
                  return WindDesignMethodCA.NBCC2010MWFRS;
              case WindLoadingStandardType.WIND_NBCC_MWFRS_15:
                  return WindDesignMethodCA.NBCC2015MWFRS;
              case WindLoadingStandardType.WIND_NBCC_MWFRS_20:
                  return WindDesignMethodCA.NBCC2020MWFRS;
              case WindLoadingStandardType.WIND_NBCC_CC_95:
                  return WindDesignMethodCA.NBCC95CC;
              case WindLoadingStandardType.WIND_NBCC_MWFRS_95:
                  return WindDesignMethodCA.NBCC95MWFRS;
              default:
                  return WindDesignMethodCA.UserDefined;
          }
      }

      /// <summary>
      /// True only for the five C&amp;C code methods. UserDefined and the hybrid method count as
      /// neither C&amp;C nor MWFRS.
      /// </summary>
      public bool IsWindMethodCC()
      {
          return WindDesignMethod == WindDesignMethodCA.NBCC2005CC
              || WindDesignMethod == WindDesignMethodCA.NBCC2010CC
              || WindDesignMethod == WindDesignMethodCA.NBCC2015CC
              || WindDesignMethod == WindDesignMethodCA.NBCC2020CC
              || WindDesignMethod == WindDesignMethodCA.NBCC95CC;
      }

      /// <summary>
      /// True only for the five MWFRS code methods.
      /// </summary>
      public bool IsWindMethodMWFRS()
      {
          return WindDesignMethod == WindDesignMethodCA.NBCC2005MWFRS
              || WindDesignMethod == WindDesignMethodCA.NBCC2010MWFRS
              || WindDesignMethod == WindDesignMethodCA.NBCC2015MWFRS
              || WindDesignMethod == WindDesignMethodCA.NBCC2020MWFRS
              || WindDesignMethod == WindDesignMethodCA.NBCC95MWFRS;
      }

      /// <summary>
      /// The hybrid method (MWFRS and C&amp;C together); only the 2025 standard offers one.
      /// </summary>
      public bool IsWindMethodHybrid()
      {
          // Hybrid is checked separately and is not in CalculateWindTopographicFactor's method
          // list, so it gives a topographic factor of 1.
          return WindDesignMethod == WindDesignMethodCA.NBCC2025Hybrid;
      }

      public bool ConsiderFloorLiveLongTerm
      {
          get { return considerFloorLiveLongTerm; }
          set { considerFloorLiveLongTerm = value; }
      }

      public bool ConsiderAtticFloorLiveLongTerm
      {
          get { return considerAtticFloorLiveLongTerm; }
          set { considerAtticFloorLiveLongTerm = value; }
      }

      public float DepthOfSoil
      {
          get { return depthOfSoil; }
          set { depthOfSoil = value; }
      }
      #endregion

      #region Loading Standard definitions of LocationData, LocationID, and LocationDataProvider
      /// <summary>
      /// Reads the field directly, so an unset location gives "UNKNOWN" instead of triggering the
      /// default load that LocData performs.
      /// </summary>
      public string LocationID
      {
          get
          {
              return locData == null ? "UNKNOWN" : locData.LocationID;
          }
      }

      public string GetProvinceNameByEngineeringLocationID(string locationID)
      {
          return LocationDataProvider.GetProvinceNameByEngineeringLocationID(locationID);
      }

      public string GetLocationNameByEngineeringLocationID(string locationID)
      {
          return LocationDataProvider.GetLocationNameByEngineeringLocationID(locationID);
      }
      /// <summary>
      /// Converts a string lacking in spaces to the province enum
      /// </summary>
      public ProvinceType GetProvinceType(string province)
      {
          return LocationDataProvider.StringToProvince(province);
      }

      //This is a read only accessible type
      internal abstract LocationDataProvider LocationDataProvider { get; }

      #endregion

      #region Vibration Check Properties
      /// <summary>
      /// A fixed value of 225.0 with no unit conversion. The property is virtual so a standard can
      /// override it.
      /// </summary>
      public virtual double CodeVibrationLoad
      {
          get { return 225.0; }
      }

      /// <summary>
      /// Vibration check flag, true by default. The copy constructor assigns it through this
      /// property.
      /// </summary>
      public bool IsVibrationCheck
      {
          get { return this.isVibrationCheck; }
          set { this.isVibrationCheck = value; }
      }
      #endregion


      /// <summary>
      /// WaterTank Properties
      /// </summary>
      ///
      #region Loads
      public override double[] GetMinMaxAllowedWaterTankDim
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.0, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }

      public override double[] GetMinMaxWaterTankDist
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.0, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }

      public override double[] GetMinMaxWaterTankWeightPerTruss
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<MassMeasurementUnit, double>(0.0, MassMeasurementUnit.Pound),
                                UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(Single.MaxValue, MassMeasurementUnit.Pound)
                          };
          }
      }

      /// <summary>
      /// Returns [weight, length] in internal units: 120, 150 or 200 lb, each with a 5 ft length.
      /// Any other size returns two zeros.
      /// </summary>
      public float[] GetTankDimAndTankWeightTable(ACUnitSize size)
      {
          switch (size)
          {
              case ACUnitSize.Unit120lb5ft:
                  return new float[] { UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(120, MassMeasurementUnit.Pound),
                      UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5, LengthMeasurementUnit.Foot) };
              case ACUnitSize.Unit150lb5ft:
                  return new float[] { UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(150, MassMeasurementUnit.Pound),
                      UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5, LengthMeasurementUnit.Foot) };
              case ACUnitSize.Unit200lb5ft:
                  return new float[] { UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(200, MassMeasurementUnit.Pound),
                      UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5, LengthMeasurementUnit.Foot) };
              default:
                  return new float[] { 0.0f, 0.0f };
          }
      }
      #endregion

      /// <summary>
      /// Sprinkler Load Attributes
      /// </summary>
      #region Loads
      public override double[] GetMinMaxSprinklerLiveLoad
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(0, ForceMeasurementUnit.Pound),
                                UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(Single.MaxValue, ForceMeasurementUnit.Pound)
                          };
          }
      }

      public override double[] GetMinMaxSprinklerDeadLoad
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(0, ForceMeasurementUnit.Pound),
                                UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(Single.MaxValue, ForceMeasurementUnit.Pound)
                          };
          }
      }
      #endregion

      /// <summary>
      /// Office Moving Load Attributes
      /// </summary>
      #region Loads
      public override double[] GetMinMaxOfficeMovingLoad
      {
          // The 2000 lb lower bound equals the OfficeMovingLoad default.
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(2000, ForceMeasurementUnit.Pound),
                                UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(Single.MaxValue, ForceMeasurementUnit.Pound)
                          };
          }
      }

      /// <summary>
      /// The 2.5 ft lower bound equals the 30 inch length and width defaults.
      /// </summary>
      public override double[] GetMinMaxOfficeMovingLoadLength
      {
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(2.5, LengthMeasurementUnit.Foot),
                                UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(Single.MaxValue, LengthMeasurementUnit.Foot)
                          };
          }
      }
      #endregion

      /// <summary>
      /// Stabilizer Installation Attributes
      /// </summary>
      #region Loads
      public override double[] GetMinMaxStabilizerInstallationLoad
      {
          // The 5 plf lower bound equals the StabilizerInstallationLoad default.
          get
          {
              return new double[] {
                            UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, double>(5.0, LineLoadMeasurementUnit.PoundsPerFoot),
                                UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, float>(Single.MaxValue, LineLoadMeasurementUnit.PoundsPerFoot)
                          };
          }
      }
      #endregion

      #region PiggyBack Load Case Properties
      /// <summary>
      /// The Piggyback flag indicates that this truss is a piggyback truss and will be the base truss
      /// upon which snow loads are based.
      /// </summary>
      public bool PiggyBackTruss
      {
          // When false, loading an older stream resets PiggyBackTCDead to the default for this
          // type. When true, the stored value is kept.
          get { return piggyBackTruss; }
          set { piggyBackTruss = value; }
      }

      /// <summary>
      /// Hip End Slope - Programmatically set
      /// </summary>
      public double HipEndSlope
      {
          get { return hipEndSlope; }
          set { hipEndSlope = value; }
      }

      /// <summary>
      /// Piggy Back Left Slope - Programmatically set
      /// </summary>
      public double PiggyBackLeftSlope
      {
          get { return piggyBackLeftSlope; }
          set { piggyBackLeftSlope = value; }
      }

      /// <summary>
      /// Piggy Back Right Slope  - Programmatically set
      /// </summary>
      public double PiggyBackRightSlope
      {
          get { return piggyBackRightSlope; }
          set { piggyBackRightSlope = value; }
      }

      /// <summary>
      /// Piggy Back Left Heel Height  - Programmatically set
      /// </summary>
      public double PiggyBackLeftHeelHgt
      {
          get { return piggyBackLeftHeelHgt; }
          set { piggyBackLeftHeelHgt = value; }
      }

      /// <summary>
      /// Piggy Back Right Heel Height  - Programmatically set
      /// </summary>
      public double PiggyBackRightHeelHgt
      {
          get { return piggyBackRightHeelHgt; }
          set { piggyBackRightHeelHgt = value; }
      }

      /// <summary>
      /// PiggyBackTCDead - TC Dead Load for the upper truss of a Piggy Back configuration.  Range is from 0 - 1000.  0 implies there will
      /// be no drift between the two trusses and performs simple 3 plr loading.  Values higher than 0 will generate unbalanced point loads
      /// and is capped at 1000 PSF.
      /// </summary>
      public double PiggyBackTCDead
      {
          // Stored without a range check. MinMaxPiggyBackTCDead supplies the 3 to 1000 psf limits
          // for callers that enforce them.
          get { return piggyBackTCDead; }
          set
          {
              piggyBackTCDead = value;
          }
      }

      /// <summary>
      /// Returns the 3 psf value set by the field initializer below.
      /// </summary>
      public double AllowedPigyBackTCDead
      {
          get { return this.allowedPiggyBackTCDead; }
      }
      #endregion

      #region Snow Load Case Properties
      public bool GeneratePatternSnowLoadcases
      {
          get { return generatePatternSnowLoadcases; }
          set { generatePatternSnowLoadcases = value; }
      }

      public bool GeneratePartialSnowLoadcases
      {
          get { return generatePartialSnowLoadcases; }
          set { generatePartialSnowLoadcases = value; }
      }

      /// <summary>
      /// Loading Standard Property for Canada loading
      /// </summary>
      public bool CsForFarmApplications
      {
          get { return csForFarmApplications; }
          set { csForFarmApplications = value; }
      }
      #endregion


      /// <summary>
      /// A field initializer, so it runs before every constructor body, the deserialization
      /// constructor included.
      /// </summary>
      private double allowedPiggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
  }
}
