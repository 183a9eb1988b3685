/*
 * Holds the Canadian (NBCC) building-code settings for a project. Most roof and floor loads,
 * deflection tables, the occupancy category and location data are not stored here; they are read
 * and written through a code-specific LoadingStandardProperties object that this class creates,
 * replaces and keeps up to date with the current province and location. New instances get their
 * defaults from the default constructor. Copies come from the copy constructor. Saved instances
 * come back through the serialization constructor, which reads fields and upgrades older formats
 * by version number; OnDeserialized then finishes the work that needs the loading standard in
 * place. When the code edition changes, AdjustValuesFromCodeChange rebuilds the loading standard
 * and pulls loads below the new minimums up to per-standard defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;

using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.EngineeringInterfaces;
using LormeNix.Ensemble;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Plates;
using LormeNix.Settings;
using LormeNix.TrussBase.Interfaces.Material;
using LormeNix.Utilities;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	/// <summary>
	/// Summary description for BuildingCodeProperties.
	/// </summary>
	[Serializable]
  public abstract class BuildingCodePropertiesNBCC : BuildingCodePropertiesNA, IBuildingCodeNBCC
  {
    #region Serialization

    // data storage for Seriazation
    [NonSerialized]
    private SerializationInfo _storedSerializationInfo;
    
    // Data that needs serialization
    private string province;

    // Data that does not needs Serialization
    [NonSerialized]
    private bool isOutdated;

    // Current serialized version
    private enum SerializedVersion
    {
      /// <summary>
      /// Each member marks a change in the stored format. The deserialization constructor compares
      /// the stored number with these values to decide which upgrade steps to run, so existing
      /// values must never be renumbered and new ones must be larger.
      /// </summary>
      AddedPart4LoadingStandard = 1,
      InternalUnitsChange = 2,
      MergeDataWithNAEngineering = 3,
      ChangeRenamedLocationQC = 4,
      ChangedFloorRoofDeflection = 5,

      // Hopefully, this will always point to last entry
      Current = ChangedFloorRoofDeflection
    }

    // incremented whenever the current serialization versions of the structure.
    private int FileSerializedVersion;
    
    #endregion

    /// <summary>
    /// The order of this array matters: AdjustValuesFromCodeChange falls back to element 0 when the
    /// previous occupancy has no match here.
    /// </summary>
    public abstract OccupancyCategory[] AllowedOccupancyCategorys { get; }

    /// <summary>
    /// Supplies province and location names and converts between them and ProvinceType. Province,
    /// Location, GetProvinces, GetLocationNames and UpdateProvinceAndLocation all go through it.
    /// </summary>
    internal abstract LocationDataProvider LocationDataProvider { get; }

    /// <summary>
    /// Updates the occupancy category.
    /// </summary>
    /// <param name="category">The new occupancy category.</param>
    public abstract void UpdateOccupancyCategory(OccupancyCategory category);

    /// <inheritdoc />
    public override DesignStandard DesignStandard => DesignStandard.Canada;

    ///<inheritdoc />
    public override int CeilingTypeRoof
    {
      // When the NBCC loading standard says the roof ceiling type should be disabled, the stored
      // value is hidden and UnVented is reported instead. Any other loading standard type,
      // including null, falls through to the stored value.
      get
      {
        // Uses a safe cast so a loading standard that is not the NBCC type reads the base value
        // instead of throwing.
        LoadingStandardPropertiesNBCC nbccProps = LoadingStandardProperties as LoadingStandardPropertiesNBCC;
        if (nbccProps != null)
        {
          if (nbccProps.ShouldCeilingTypeRoofBeDisabled == false)
          {
            // The ceiling type is enabled, so the value the user stored is returned unchanged.
            return base.CeilingTypeRoof;
          }
          
          // ignore whatever was there
          return (int)CeilingType.UnVented;
        }

        // Same base value as the enabled case; reached when there is no NBCC loading standard.
        return base.CeilingTypeRoof;
      }
      
      // Writes the base value even while the getter is forcing UnVented, so the stored choice
      // comes back once the loading standard allows it again.
      set => base.CeilingTypeRoof = value;
    }

    /// <summary>
    /// Gets the input ranges.
    /// </summary>
    /// <returns></returns>
    public override BuildingCodeSettingRanges InputRanges => BuildingCodeSettingRangesNBCC.GetNBCCRanges(LoadingStandardType);

    /// <summary>
    /// Return the ranges for editing dimensions 
    /// </summary>
    public static BuildingCodeSettingRangesNBCC BuildingCodeRanges => _buildingCodeSettingRangesNBCC;
    /// <summary>
    /// One static instance shared by every object of this class and returned by BuildingCodeRanges.
    /// It is separate from InputRanges, which is rebuilt from the current LoadingStandardType.
    /// </summary>
    private static BuildingCodeSettingRangesNBCC _buildingCodeSettingRangesNBCC = new BuildingCodeSettingRangesNBCC();

    /// <summary>
    /// Starts from a resource-string lookup. Field initializers run before every constructor body,
    /// including the deserialization one, so location is not null until something assigns null.
    /// </summary>
    private string location = Strings.Text(BuildingCodeStrings.DayCooling2Degree);

    #region Constructor

    ///<summary>
    /// Construct a new BuildingCodeProperties Instance
    ///</summary>
    protected BuildingCodePropertiesNBCC()
    {
      // This should NOT be set during deserialization
      FileSerializedVersion = (int)SerializedVersion.Current;

      // Initialize the values;
      InitializeDefaultValues();
      // Runs after InitializeDefaultValues so the duration factors below are set on the
      // LoadingOptions as they stand after base defaults are applied.
      InitializedLoadDurationFactors();
      // The minimum specified load is given in psf and converted to internal units, like every
      // hard-coded pressure in this class.
      LoadingOptions.MinimumSpecLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(20.9f, PressureMeasurementUnit.PoundsPerSquareFeet);
      // Sets the moving-load, man-load, vibration and drag defaults last, after the duration
      // factors.
      ResetLoadingOptionsDefault();
    }

    /// <summary>
    /// non-default constructor
    /// </summary>
    /// <param name="source">The source object from which to copy</param>
    protected BuildingCodePropertiesNBCC(BuildingCodePropertiesNBCC source) : base(source)
    {
      // This should NOT be set during contructing new object
      FileSerializedVersion = (int)SerializedVersion.Current;

      // Initialize the values;
      province = source.province;
      // Province and location are copied as plain fields, so neither property setter runs and the
      // location data on the loading standard is not refreshed here.
      location = source.location;

      // These properties write straight into LoadingStandardProperties, so they depend on the base
      // copy constructor having left this object with a LoadingStandardPropertiesNBCC; otherwise
      // the cast in the setter fails.
      RoofBottomChordLiveLoad = source.RoofBottomChordLiveLoad;
      RoofTopChordDeadLoad = source.RoofTopChordDeadLoad;
      RoofBottomChordDeadLoad = source.RoofBottomChordDeadLoad;

      // Goes through CeilingTypeRoof. Its getter may return UnVented instead of the stored value,
      // so the copy can end up holding the forced value.
      RoofCeilingSupportType = source.RoofCeilingSupportType;

      // A new BearingPlateStressProperties is built from the source, so the two objects do not
      // share the same instance.
      bearingPlateStress = new BearingPlateStressProperties(source.bearingPlateStress);

      // Copies the pending-upgrade flag, so a copy made before CleanUpAfterJobLoad still asks for
      // invalidation.
      this.isOutdated = source.isOutdated;
    }
    #endregion Constructor

    ///<summary>
    /// Initialize the default values for the properties
    ///</summary>
    public override void InitializeDefaultValues()
    {
      // Base defaults first, so the NBCC-specific values below overwrite anything the base sets
      // for the same members.
      base.InitializeDefaultValues();

      // Picks the first allowed loading standard. Every load property in this class reads through
      // LoadingStandardProperties, so it has to exist before anything else is set.
      UpdateLoadingStandard(AllowedLoadingStandardTypes[0]);
      // Resets the roof ceiling type through the property, which stores it in the base
      // CeilingTypeRoof.
      RoofCeilingSupportType = default(CeilingType);

      // Two bearing-plate default sets, chosen by the IsMiveLor application setting. Each passes
      // eight stresses given in psi and converted to internal units, then the material type and
      // two flags.
      if (ApplicationSettings.IsMiveLor)
      {
        // IsMiveLor set: the first stress is 1525 psi, the sixth and eighth are 1305 psi, and the
        // rest are 769 psi.
        bearingPlateStress = new BearingPlateStressProperties(
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1525, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1305, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1305, PressureMeasurementUnit.PoundPerSquareInch),
            BearingStressMaterialType.NoDesignSupporting, true, true);
      }
      else
      {
        // Otherwise the first five stresses are 615 psi, the sixth and eighth are 1044 psi, and
        // the seventh is 769 psi.
        bearingPlateStress = new BearingPlateStressProperties(
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1044, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
            UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1044, PressureMeasurementUnit.PoundPerSquareInch),
            BearingStressMaterialType.NoDesignSupporting, true, true);
      }
    }


    /// <summary>
    /// Initializes the roof loading.
    /// </summary>
    protected override void InitializeRoofLoading()
    {
      // Each roof plane gets a default direct material of 28 psf; only the property type differs
      // between the three.
      RoofPlaneMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.RoofLoading);
      // The overhang uses the soffit property type and the same 28 psf default.
      RoofOverhangMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.SoffitLoading);     
      // The ceiling plane uses the ceiling property type. Floor material is not created, because
      // FloorPlaneMaterial always returns null here.
      CeilingPlaneMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.CeilingLoading);
    }

    /// <summary>
    /// Initializes the floor loading.
    /// </summary>
    protected override void InitializeFloorLoading()
    { 
      
    }

    /// <summary>
    /// Initializes the attic floor loading.
    /// </summary>
    protected override void InitializeAtticLoading()
    {
      // Attic defaults in psf: 40 live on the floor, 10 dead on the floor, 5 dead on the ceiling
      // and 5 dead on the walls, each converted to internal units.
      AtticFloorLiveLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(40, PressureMeasurementUnit.PoundsPerSquareFeet);
      // Attic floor dead load: 10 psf.
      AtticFloorDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10, PressureMeasurementUnit.PoundsPerSquareFeet);
      // Attic ceiling dead load: 5 psf.
      AtticCeilingDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5, PressureMeasurementUnit.PoundsPerSquareFeet);
      // Attic wall dead load: 5 psf.
      AtticWallDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5, PressureMeasurementUnit.PoundsPerSquareFeet);
    }

    /// <summary>
    /// Initializes the deflection.
    /// </summary>
    protected override void InitializeDeflection()
    {
      // Adds nothing to the base behaviour.
      base.InitializeDeflection();
    }

    /// <summary>
    /// Sets one duration-of-load group per load type. Each group has factors for wet wood, dry
    /// wood, nails and plates, and a flag to use the load combination. Plate factors are 1 in every
    /// group; the groups differ only in the wood and nail factors.
    /// </summary>
    private void InitializedLoadDurationFactors()
    {
      // Initialize the values;
      LoadingOptions.UseLCombDOL = true;

      // Dead load alone: wood and nails are reduced to 0.65.
      LoadingOptions.DeadOnlyDOL.WoodWet = 0.65f;
      LoadingOptions.DeadOnlyDOL.WoodDry = 0.65f;
      LoadingOptions.DeadOnlyDOL.Nail = 0.65f;
      LoadingOptions.DeadOnlyDOL.Plate = 1;
      LoadingOptions.DeadOnlyDOL.UseLComb = true;

      // Turns on pattern floor live loading.
      LoadingOptions.PatternFloorLive = true;

      // Floor live load: every factor is 1, so floor loads are not adjusted.
      LoadingOptions.FloorDOL.WoodWet = 1;
      LoadingOptions.FloorDOL.WoodDry = 1;
      LoadingOptions.FloorDOL.Nail = 1;
      LoadingOptions.FloorDOL.Plate = 1;
      LoadingOptions.FloorDOL.UseLComb = true;

      // Construction load: wood and nails are raised to 1.15.
      LoadingOptions.ConstrDOL.WoodWet = 1.15f;
      LoadingOptions.ConstrDOL.WoodDry = 1.15f;
      LoadingOptions.ConstrDOL.Nail = 1.15f;
      LoadingOptions.ConstrDOL.Plate = 1;
      LoadingOptions.ConstrDOL.UseLComb = true;

      // Snow: every factor is 1.
      LoadingOptions.SnowDOL.WoodWet = 1;
      LoadingOptions.SnowDOL.WoodDry = 1;
      LoadingOptions.SnowDOL.Nail = 1;
      LoadingOptions.SnowDOL.Plate = 1;
      LoadingOptions.SnowDOL.UseLComb = true;

      // Wind: wood and nails are raised to 1.15, the same as construction.
      LoadingOptions.WindDOL.WoodWet = 1.15f;
      LoadingOptions.WindDOL.WoodDry = 1.15f;
      LoadingOptions.WindDOL.Nail = 1.15f;
      LoadingOptions.WindDOL.Plate = 1;
      LoadingOptions.WindDOL.UseLComb = true;

      // Seismic: every factor is 1.
      LoadingOptions.SeismicDOL.WoodWet = 1;
      LoadingOptions.SeismicDOL.WoodDry = 1;
      LoadingOptions.SeismicDOL.Nail = 1;
      LoadingOptions.SeismicDOL.Plate = 1;
      LoadingOptions.SeismicDOL.UseLComb = true;

      // Man load: every factor is 1.
      LoadingOptions.ManDOL.WoodWet = 1;
      LoadingOptions.ManDOL.WoodDry = 1;
      LoadingOptions.ManDOL.Nail = 1;
      LoadingOptions.ManDOL.Plate = 1;
      LoadingOptions.ManDOL.UseLComb = true;
    }

    /// <summary>
    /// These values are assigned without unit conversion, except the man load, which is given in
    /// pounds-force and converted.
    /// </summary>
    private void ResetLoadingOptionsDefault()
    {
      // Moving-load length of 2.5, taken as uniform.
      LoadingOptions.MvLength = 2.5;
      LoadingOptions.MvUniform = true;

      // The code man load covers a 2.5 by 2.5 area on both top and bottom chords, at mid-panel and
      // at nodes.
      LoadingOptions.ManLengthByCode = 2.5;
      LoadingOptions.ManWidthByCode = 2.5;
      LoadingOptions.ManApplyToBotChdByCode = true;
      LoadingOptions.ManApplyToTopChdByCode = true;
      // 250 lbf converted to internal force units.
      LoadingOptions.ManLoadByCode = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(250.0f, ForceMeasurementUnit.PoundForce);
      LoadingOptions.ManMidPnlByCode = true;
      LoadingOptions.ManNodeByCode = true;
      LoadingOptions.ManShearCheckByCode = true;
      // The shear check is enabled with a distance of 0.5, which is stored without conversion.
      LoadingOptions.ManShearCheckDistByCode = 0.5;

      // Template names are plain strings, presumably matched against load case templates
      // elsewhere.
      LoadingOptions.ManCTemplateRoof = "Snow";
      LoadingOptions.ManCTemplateFloor = "Floor";

      // The code vibration load is stored as the raw number 225, with no unit conversion.
      LoadingOptions.VibCheck.CodeVibrationLoad = 225;

      // Drag loads are removed by default.
      LoadingOptions.RemoveDragLoads = true;
    } 
    #region Custom Serialization Support

    /// <summary>
    /// Deserialization ctor
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"></see> for serialization</param>
    /// <param name="context">the <see cref="StreamingContext"></see> for serialization</param>
    protected BuildingCodePropertiesNBCC(SerializationInfo info, StreamingContext context)
    {
      // Kept until OnDeserialized. Some fields can only be applied after the whole object graph
      // exists, and the OnDeserialized callback does not receive the SerializationInfo.
      _storedSerializationInfo = info;
      
        // Keys follow the form TypeName+fieldName. A stream with no version key, or one older than
        // MergeDataWithNAEngineering, gets full defaults first; SetFields then overwrites whatever
        // the stream does hold, and missing fields keep their defaults.
        bool hasSerializedVersion = SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+FileSerializedVersion");
        if (!hasSerializedVersion || info.GetInt32($"{nameof(BuildingCodePropertiesNBCC)}+FileSerializedVersion") < (int)SerializedVersion.MergeDataWithNAEngineering)
        {
          // Make sure everything has a value and deserialized values supercend
          InitializeDefaultValues();
        }

      // Streams without this key get a default cantilever deflection of 0.375 in for both floor
      // joists and floor beams. It is set before SetFields, so if SetFields later writes these
      // members, the stored values win.
      if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+fbAllowableCantileverDeflection") == false)
      {
        // Not in serialize information, we can't copy the old value, we need a default.
        FJAllowableCantileverDeflection = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inch);
        // Floor beam cantilever deflection: the same 0.375 in default as the floor joist.
        FBAllowableCantileverDeflection = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inch);
      }

      // Serialize all the fields
      SerializationHelper.SetFields(this, info, context);

      if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+_loadingStandardProperties"))
      {
          // Assigned explicitly. The upgrade steps below write loads and deflections through
          // properties that cast LoadingStandardProperties to the NBCC type. The explicit cast
          // here throws if the stored object is some other LoadingStandardProperties.
          LoadingStandardProperties = (LoadingStandardPropertiesNBCC)info.GetValue($"{nameof(BuildingCodePropertiesNBCC)}+_loadingStandardProperties", typeof(LoadingStandardProperties));
        // HACK: because of the way XML properties get deserialized with the abomination that is the 
        // xml properties file, this needs to be set explicitly.
      }

      // added RoofCeilingSupport
      if (FileSerializedVersion < (int)SerializedVersion.MergeDataWithNAEngineering
        && SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+roofCeilingSupportType"))
      {
        // Need to serialize this one manually as it used to be stored in this object but is now part of the material.
        RoofCeilingSupportType = (CeilingType)info.GetValue($"{nameof(BuildingCodePropertiesNBCC)}+roofCeilingSupportType", typeof(CeilingType));
      }

      // deserialize older version
      if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+roofTopChordDeadLoad") == false)
      {
        // Files whose roof loads were stored under the NBCC type name are treated as version 1,
        // and files with bare field names as version 0. The two versions differ only in the key
        // prefix DeserializeOlderVersion uses.
        if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+roofTopChordDeadLoad"))
        {
          // Version 1 serialized in PSF
          DeserializeOlderVersion(info, 1);
        }
        else
        {
          // Anything older serialized in KSF
          DeserializeOlderVersion(info, 0);
        }
      }

      // Check if the data is outdated and need pmexport file to update the calculation
      if (FileSerializedVersion < (int)SerializedVersion.AddedPart4LoadingStandard)
      {
        // The version checks from here on read FileSerializedVersion as SetFields left it. This
        // constructor never assigns it earlier, so a field that was not restored reads 0, and
        // every step with a threshold above 0 runs. A file at version 0 is marked outdated, so
        // CleanUpAfterJobLoad reports that the job needs invalidation.
        this.isOutdated = true;
      }

      // Update location names if any changed
      if(FileSerializedVersion < (int)SerializedVersion.ChangeRenamedLocationQC)
      {
        // Runs for files older than ChangeRenamedLocationQC, after SetFields has restored
        // location, because the rename works on the loaded name.
        UpdateRenamedQCLocations();
      }

      //  Deserialize old FJ and FB deflections for version older than SerializedVersion.ChangedFloorRoofDeflection
      if (FileSerializedVersion < (int)SerializedVersion.ChangedFloorRoofDeflection)
      {
        // Before ChangedFloorRoofDeflection, the deflection arrays were stored on the base type.
        // They are moved into the loading standard through the property setters, keyed by the
        // current floor or roof ceiling type.
        if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNA)}+floorDeflectionParameters"))
        {
          // The safe cast leaves the setter with null if the stored value is not a
          // DeflectionParameter array.
          this.FloorDeflectionParameters = info.GetValue($"{nameof(BuildingCodePropertiesNA)}+floorDeflectionParameters", typeof(DeflectionParameter[])) as DeflectionParameter[];
        }

        if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNA)}+roofDeflectionParameters"))
        {
          // The roof array goes into the loading standard under the current roof ceiling type,
          // which may be the forced UnVented one.
          this.RoofDeflectionParameters = info.GetValue($"{nameof(BuildingCodePropertiesNA)}+roofDeflectionParameters", typeof(DeflectionParameter[])) as DeflectionParameter[];
        }
      }

      // Once the upgrades are done the object counts as current, so saving it again writes the
      // latest version number.
      FileSerializedVersion = (int)SerializedVersion.ChangedFloorRoofDeflection;
    }

    /// <summary>
    /// This requires the .location value to be prepopulated with the loaded  pme value.
    /// Checks if the values of .location is within sets of 
    /// QC location that has renamed to match NBCC 2020 and 
    /// replaces the .location value with the new name
    /// IMPORTANT : This function needs to be called before deserializing afect by 
    /// .location values. For example : UpdateLoadingStandardProps();
    /// </summary>
    protected void UpdateRenamedQCLocations()
    {
      // Requires location to be non-null. A null value throws from Contains. Any name containing
      // Chicoutimi is mapped to a Saguenay name: one that also contains Bagotville becomes
      // Saguenay-Bagotville, one that also contains Kenogami becomes Saguenay-Kenogami, and any
      // other becomes Saguenay.
      if  (this.location.Contains("Chicoutimi"))
      {
        if (this.location.Contains("Bagotville"))
        {
          this.location = "Saguenay-Bagotville";
        }
        else if (this.location.Contains("Kenogami"))
        {
          this.location = "Saguenay-Kenogami";
        }
        else
        {
          this.location = "Saguenay";
        }
        // Each rename sets isOutdated, so a renamed location forces job invalidation on the next
        // CleanUpAfterJobLoad.
        this.isOutdated = true;
      }
      else if (this.location == "Jonquière")
      {
        // The remaining checks need an exact, case-sensitive match. A name that matches none of
        // them is left unchanged and does not mark the object outdated.
        this.location = "Saguenay-Jonquière";
        this.isOutdated = true;
      }
      else if (this.location == "Lasarre")
      {
        this.location = "La Sarre";
        this.isOutdated = true;
      }
      else if (this.location == "La-Malbaie")
      {
        this.location = "La Malbaie";
        this.isOutdated = true;
      }
      else if (this.location == "La-Tuque")
      {
        this.location = "La Tuque";
        this.isOutdated = true;
      }
      else if (this.location == "Mont-Tremblant (Village)")
      {
        this.location = "Mont-Tremblant (Village 230m)";
        this.isOutdated = true;
      }
      else if (this.location == "Petite Rivière St-François")
      {
        this.location = "Petite Rivière St-François (village)";
        this.isOutdated = true;
      }
      else if (this.location == "Saint-Pie")
      {
        this.location = "St-Pie";
        this.isOutdated = true;
      }
      else if (this.location == "Saint-Tite")
      {
        this.location = "St-Tite";
        this.isOutdated = true;
      }
      else if (this.location == "St-Cassien-des-Caps")
      {
        this.location = "St-Cassien-des-Caps (440m)";
        this.isOutdated = true;
      }
      else if (this.location == "Povungnituk")
      {
        this.location = "Puvirnituq";
        this.isOutdated = true;
      }
      else if (this.location == "Gravenhurst")
      {
        this.location = "Gravenhurst (Muskoka Airport)";
        this.isOutdated = true;
      }
      else if (this.location == "Timmins (South Porcupine)")
      {
        this.location = "Timmins (Porcupine)";
        this.isOutdated = true;
      }
    }

    /// <summary>
    /// Post-Deserialization function.  Done in a separate function so that a call does not
    /// need to be done from the block in the serialization ctor.  This function is done last
    /// so that all properties are in a valid state.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      // The stored info is taken and cleared at once, so a second call returns early and the info
      // object is not kept alive.
      SerializationInfo info = _storedSerializationInfo;
      _storedSerializationInfo = null;

      // Null when the object was not built by the serialization constructor, or when this has
      // already run.
      if (info == null)
      {
        return;
      }

      // Only an NBCC loading standard can receive the legacy floor and roof values below.
      LoadingStandardPropertiesNBCC olderLoadingStandardProperties = LoadingStandardProperties as LoadingStandardPropertiesNBCC;
      if(olderLoadingStandardProperties != null )
      {
        // Runs when the loading standard's loaded version differs from the version it was stored
        // as, and it was stored as a version below 2. Those older files kept floor and roof loads
        // on this object, so they are copied onto the loading standard.
        if (olderLoadingStandardProperties.FileSerializedVersion != olderLoadingStandardProperties.StoredAsVersion 
          //if loadingPropertiesStored is a PART 9     
          && (olderLoadingStandardProperties.StoredAsVersion < 2))
        {
          #region Deserialize values that are needed by the part 4
          // Two legacy keys can supply the floor bottom chord live load. The base type key is read
          // second, so it wins when both are present.
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+_floorBottomChordLiveLoad"))
          {
            olderLoadingStandardProperties.FloorBottomChordLiveLoad = info.GetSingle($"{nameof(BuildingCodePropertiesNBCC)}+_floorBottomChordLiveLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNA)}+floorBottomLiveLoad"))
          {
            olderLoadingStandardProperties.FloorBottomChordLiveLoad = info.GetSingle($"{nameof(BuildingCodePropertiesNA)}+floorBottomLiveLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+floorBottomChordDeadLoad"))
          {
            olderLoadingStandardProperties.FloorBottomChordDeadLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+floorBottomChordDeadLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+floorLiveLoad"))
          {
                olderLoadingStandardProperties.FloorTopChordLiveLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+floorLiveLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+floorTopChordDeadLoad"))
          {
                olderLoadingStandardProperties.FloorTopChordDeadLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+floorTopChordDeadLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+roofTopChordLiveLoad"))
          {
            // The roof values go through this class's properties, which write into the same
            // loading standard.
            RoofTopChordLiveLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+roofTopChordLiveLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+roofTopChordDeadLoad"))
          {
            RoofTopChordDeadLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+roofTopChordDeadLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+roofBottomChordLiveLoad"))
          {
            RoofBottomChordLiveLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+roofBottomChordLiveLoad");
          }
          if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodeProperties)}+roofBottomChordDeadLoad"))
          {
            RoofBottomChordDeadLoad = info.GetSingle($"{nameof(BuildingCodeProperties)}+roofBottomChordDeadLoad");
          }
          #endregion
        }
      }

      // Filled later, by GetAndClearSerializationInfo.
      SerializationInfo storedSerializationInfo;
      // A legacy dictionary of floor deflections keyed by ceiling type. Each entry is copied into
      // the loading standard, so every ceiling type keeps its own array.
      if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+_floorDeflectionParameters"))
      {
        var deflectionValues = info.GetValue($"{nameof(BuildingCodePropertiesNBCC)}+_floorDeflectionParameters", typeof(Dictionary<CeilingType, DeflectionParameter[]>)) as Dictionary<CeilingType, DeflectionParameter[]>;
        if (deflectionValues != null)
        {
          foreach (KeyValuePair<CeilingType, DeflectionParameter[]> keyValuePair in deflectionValues)
          {
            ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetFloorDeflectionParameters(keyValuePair.Key, keyValuePair.Value);
          }
        }
      }

      // Needs both the legacy occupancy table and a stored occupancy category. OccupancyCategory
      // is derived from the loading standard's importance level, so the entry chosen depends on
      // the loading standard already deserialized.
      if (SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNBCC)}+_occProperties") && SerializationHelper.ContainsName(info, $"{nameof(BuildingCodePropertiesNA)}+occupancyCategory"))
      {
        var occupancyValues = info.GetValue($"{nameof(BuildingCodePropertiesNBCC)}+_occProperties", typeof(Dictionary<OccupancyCategory, OccupancyProperties>)) as Dictionary<OccupancyCategory, OccupancyProperties>;
        // Nothing is applied when the table is missing, empty or has no entry for the current
        // category.
        if (occupancyValues != null && occupancyValues.Count != 0 && occupancyValues.ContainsKey(OccupancyCategory))
        {
          //Setting the snow Load
          ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GroundSnowLoadFactor = occupancyValues[OccupancyCategory].GroundSnowLoadFactor;

          //Deserialising the deflections values
          foreach (KeyValuePair<CeilingType, DeflectionParameter[]> keyValuePair in occupancyValues[OccupancyCategory].DeflectionParameters)
          {
            ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetRoofDeflectionParameters(keyValuePair.Key, keyValuePair.Value);
          }

          // Deserialise the deflections values if the occupancy is category 1 or 2, because those two has the same deflections values
          if (OccupancyCategory == OccupancyCategory.Residential && occupancyValues.ContainsKey(OccupancyCategory.Commercial))
          {
            // For a Residential project with a Commercial entry, the Commercial roof deflections
            // become the alternate roof deflections for each ceiling type.
            foreach (KeyValuePair<CeilingType, DeflectionParameter[]> keyValuePair in occupancyValues[OccupancyCategory.Commercial].DeflectionParameters)
            {
              ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetAltRoofDeflectionParameters(keyValuePair.Key, keyValuePair.Value);
            }
          }
        }
      }

      // LoadingOptions may have held back its own serialization info. If so, it is taken, cleared
      // and applied here, once the loading standard is in place.
      if (LoadingOptions.GetAndClearSerializationInfo(out storedSerializationInfo))
      {
        // Goes through the override below, which writes the NBCC-only option fields onto the
        // loading standard.
        DeserializeLoadingOptionFields(storedSerializationInfo);
      }
    }

    /// <summary>
    /// Deserialize stored instance of <see cref="ProjectLoadingOptions"/> and assigns values
    /// </summary>
    /// <param name="serializationInfoLoadingOptions">The serialized info as an instance of <see cref="ProjectLoadingOptions"/></param>
    protected override void DeserializeLoadingOptionFields(SerializationInfo serializationInfoLoadingOptions)
    {
      // Returns without reading anything when there is no info and the loading standard is not the
      // NBCC type.
      if (serializationInfoLoadingOptions == null && !(LoadingStandardProperties is LoadingStandardPropertiesNBCC))
      {
        return;
      }

      // Base fields first. The fields below are read by bare name, with no type prefix, and
      // written onto the NBCC loading standard.
      base.DeserializeLoadingOptionFields(serializationInfoLoadingOptions);
      // Each value is applied only when its key exists. Missing keys leave the loading standard's
      // current value as it is.
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "distanceToOpenTerrain"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).DistanceToOpenTerrain = (double)serializationInfoLoadingOptions.GetValue("distanceToOpenTerrain", typeof(double));
      }
      // The piggyback slopes, truss flag, hip end slope, top chord dead load and heel heights are
      // read the same way.
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackLeftSlope"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackLeftSlope = (double)serializationInfoLoadingOptions.GetValue("piggyBackLeftSlope", typeof(double));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackRightSlope"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackRightSlope = (double)serializationInfoLoadingOptions.GetValue("piggyBackRightSlope", typeof(double));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackTruss"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackTruss = (bool)serializationInfoLoadingOptions.GetValue("piggyBackTruss", typeof(bool));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "hipEndSlope"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).HipEndSlope = (double)serializationInfoLoadingOptions.GetValue("hipEndSlope", typeof(double));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackTCDead"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackTCDead = (double)serializationInfoLoadingOptions.GetValue("piggyBackTCDead", typeof(double));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackLeftHeelHgt"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackLeftHeelHgt = (double)serializationInfoLoadingOptions.GetValue("piggyBackLeftHeelHgt", typeof(double));
      }
      if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "piggyBackRightHeelHgt"))
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).PiggyBackRightHeelHgt = (double)serializationInfoLoadingOptions.GetValue("piggyBackRightHeelHgt", typeof(double));
      }
    }
    
    /// <summary>
    /// Reads loads and deflection settings that older files stored directly on this object.
    /// </summary>
    private void DeserializeOlderVersion(SerializationInfo info, int version)
    {
      // Version 1 keys carry the NBCC type prefix; version 0 keys are bare field names.
      string prefix = version == 1 ? "BuildingCodePropertiesNBCC+" : string.Empty;
      // Versions 0 and 1 both get the factor 125/18000 for loads. For example, a stored 1440
      // becomes 1440 × 125 / 18000 = 10. Deflection ratios and limits below are read without
      // scaling.
      float conversion = version <= 1 ? 125 / 18000.0f : 1.0f;

      // Each load is applied only when present, so a missing key keeps the value set by defaults
      // or by SetFields.
      if (DoesFieldExist(prefix + "roofTopChordDeadLoad", info))
      {
        RoofTopChordDeadLoad = conversion * info.GetSingle(prefix + "roofTopChordDeadLoad");
      }
      if (DoesFieldExist(prefix + "roofBottomChordLiveLoad", info))
      {
        RoofBottomChordLiveLoad = conversion * info.GetSingle(prefix + "roofBottomChordLiveLoad");
      }
      if (DoesFieldExist(prefix + "roofBottomChordDeadLoad", info))
      {
        RoofBottomChordDeadLoad = conversion * info.GetSingle(prefix + "roofBottomChordDeadLoad");
      }

      // deserialize direct material
      if (SerializationHelper.ContainsName(info, prefix + "roofPlaneMaterial"))
      {
        // Stored materials replace the defaults created in InitializeRoofLoading.
        this.RoofPlaneMaterial = (Loading.MaterialLoadingProperties)info.GetValue(prefix + "roofPlaneMaterial", typeof(Loading.MaterialLoadingProperties));
      }
      if (SerializationHelper.ContainsName(info, prefix + "roofOverhangMaterial"))
      {
        this.RoofOverhangMaterial = (Loading.MaterialLoadingProperties)info.GetValue(prefix + "roofOverhangMaterial", typeof(Loading.MaterialLoadingProperties));
      } 
      if (SerializationHelper.ContainsName(info, prefix + "ceilingPlaneMaterial"))
      {
        this.CeilingPlaneMaterial = (Loading.MaterialLoadingProperties)info.GetValue(prefix + "ceilingPlaneMaterial", typeof(Loading.MaterialLoadingProperties));
      }

      // Floor loads live only on the NBCC loading standard. With any other loading standard, the
      // legacy floor values are skipped.
      if (LoadingStandardProperties is LoadingStandardPropertiesNBCC loadingProps)
      {
        if (DoesFieldExist(prefix + "floorTopChordDeadLoad", info))
        {
          loadingProps.FloorTopChordDeadLoad = conversion * info.GetSingle(prefix + "floorTopChordDeadLoad");
        }
        if (DoesFieldExist(prefix + "floorLiveLoad", info))
        {
          loadingProps.FloorTopChordLiveLoad = conversion * info.GetSingle(prefix + "floorLiveLoad");
        }
        if (DoesFieldExist(prefix + "floorBottomChordDeadLoad", info))
        {
          loadingProps.FloorBottomChordDeadLoad = conversion * info.GetSingle(prefix + "floorBottomChordDeadLoad");
        }
      }

      // Floor Joist REC values
      if (DoesFieldExist(prefix + "fjLiveLoad", info))
      {
        // Deflection ratios and limits are copied as stored.
        FJLiveDeflectionRatio = info.GetSingle(prefix + "fjLiveLoad");
      }
      if (DoesFieldExist(prefix + "fjLiveLoadLimit", info))
      {
        FJLiveDeflectionLimit = info.GetSingle(prefix + "fjLiveLoadLimit");
      }
      if (DoesFieldExist(prefix + "fjTotalLoad", info))
      {
        FJTotalDeflectionRatio = info.GetSingle(prefix + "fjTotalLoad");
      }
      if (DoesFieldExist(prefix + "fjTotalLoadLimit", info))
      {
        FJTotalDeflectionLimit = info.GetSingle(prefix + "fjTotalLoadLimit");
      }
      if (SerializationHelper.ContainsName(info, prefix + "fjCantileverLoad"))
      {
        // A cantilever ratio is read when present. If it is still 0 afterwards, whether missing or
        // stored as 0, it becomes half the matching span ratio. For example, a live ratio of 360
        // gives 180.
        FJLiveCantileverDeflectionRatio = info.GetSingle(prefix + "fjCantileverLoad");
      }
      if (FJLiveCantileverDeflectionRatio == 0)
      {
        FJLiveCantileverDeflectionRatio = FJLiveDeflectionRatio / 2;
      }
      if (SerializationHelper.ContainsName(info, prefix + "fjTotalCantileverLoad"))
      {
        FJTotalCantileverDeflectionRatio = info.GetSingle(prefix + "fjTotalCantileverLoad");
      }
      if (FJTotalCantileverDeflectionRatio == 0)
      {
        FJTotalCantileverDeflectionRatio = FJTotalDeflectionRatio / 2;
      }

      // Floor Beam REC values
      if (DoesFieldExist(prefix + "fbLiveLoad", info))
      {
        // Floor beams follow the same pattern as floor joists: read when present, with cantilever
        // ratios falling back to half the span ratio.
        FBLiveDeflectionRatio = info.GetSingle(prefix + "fbLiveLoad");
      }
      if (DoesFieldExist(prefix + "fbLiveLoadLimit", info))
      {
        FBLiveDeflectionLimit = info.GetSingle(prefix + "fbLiveLoadLimit");
      }
      if (DoesFieldExist(prefix + "fbTotalLoad", info))
      {
        FBTotalDeflectionRatio = info.GetSingle(prefix + "fbTotalLoad");
      }
      if (DoesFieldExist(prefix + "fbTotalLoadLimit", info))
      {
        FBTotalDeflectionLimit = info.GetSingle(prefix + "fbTotalLoadLimit");
      }
      if (SerializationHelper.ContainsName(info, prefix + "fbCantileverLoad"))
      {
        FBLiveCantileverDeflectionRatio = info.GetSingle(prefix + "fbCantileverLoad");
      }
      if (FBLiveCantileverDeflectionRatio == 0)
      {
        FBLiveCantileverDeflectionRatio = FBLiveDeflectionRatio / 2;
      }
      if (SerializationHelper.ContainsName(info, prefix + "fbTotalCantileverLoad"))
      {
        FBTotalCantileverDeflectionRatio = info.GetSingle(prefix + "fbTotalCantileverLoad");
      }
      if (FBTotalCantileverDeflectionRatio == 0)
      {
        FBTotalCantileverDeflectionRatio = FBTotalDeflectionRatio / 2;
      }

      // Header REC values
      if (DoesFieldExist(prefix + "headerLiveLoad", info))
      {
        // Headers follow the same pattern.
        HeaderLiveDeflectionRatio = info.GetSingle(prefix + "headerLiveLoad");
      }
      if (DoesFieldExist(prefix + "headerLiveLoadLimit", info))
      {
        HeaderLiveDeflectionLimit = info.GetSingle(prefix + "headerLiveLoadLimit");
      }
      if (DoesFieldExist(prefix + "headerTotalLoad", info))
      {
        HeaderTotalDeflectionRatio = info.GetSingle(prefix + "headerTotalLoad");
      }
      if (DoesFieldExist(prefix + "headerTotalLoadLimit", info))
      {
        HeaderTotalDeflectionLimit = info.GetSingle(prefix + "headerTotalLoadLimit");
      }
      if (SerializationHelper.ContainsName(info, prefix + "headerCantileverLoad"))
      {
        HeaderLiveCantileverDeflectionRatio = info.GetSingle(prefix + "headerCantileverLoad");
      }
      if (HeaderLiveCantileverDeflectionRatio == 0)
      {
        HeaderLiveCantileverDeflectionRatio = HeaderLiveDeflectionRatio / 2;
      }
      if (SerializationHelper.ContainsName(info, prefix + "headerTotalCantileverLoad"))
      {
        HeaderTotalCantileverDeflectionRatio = info.GetSingle(prefix + "headerTotalCantileverLoad");
      }
      if (HeaderTotalCantileverDeflectionRatio == 0)
      {
        HeaderTotalCantileverDeflectionRatio = HeaderTotalDeflectionRatio / 2;
      }

      // Roof REC values
      if (DoesFieldExist(prefix + "roofLiveLoad", info))
      {
        // Roofs follow the same pattern.
        RoofLiveDeflectionRatio = info.GetSingle(prefix + "roofLiveLoad");
      }
      if (DoesFieldExist(prefix + "roofLiveLoadLimit", info))
      {
        RoofLiveDeflectionLimit = info.GetSingle(prefix + "roofLiveLoadLimit");
      }
      if (DoesFieldExist(prefix + "roofTotalLoad", info))
      {
        RoofTotalDeflectionRatio = info.GetSingle(prefix + "roofTotalLoad");
      }
      if (DoesFieldExist(prefix + "roofTotalLoadLimit", info))
      {
        RoofTotalDeflectionLimit = info.GetSingle(prefix + "roofTotalLoadLimit");
      }
      if (SerializationHelper.ContainsName(info, prefix + "roofCantileverLoad"))
      {
        RoofLiveCantileverDeflectionRatio = info.GetSingle(prefix + "roofCantileverLoad");
      }
      if (RoofLiveCantileverDeflectionRatio == 0)
      {
        RoofLiveCantileverDeflectionRatio = RoofLiveDeflectionRatio / 2;
      }
      if (SerializationHelper.ContainsName(info, prefix + "roofTotalCantileverLoad"))
      {
        RoofTotalCantileverDeflectionRatio = info.GetSingle(prefix + "roofTotalCantileverLoad");
      }
      if (RoofTotalCantileverDeflectionRatio == 0)
      {
        RoofTotalCantileverDeflectionRatio = RoofTotalDeflectionRatio / 2;
      }

      // deserialize bearing stress
      if (SerializationHelper.ContainsName(info, "bearingPlateStress"))
      {
        // Bearing stress is read by its bare name in both versions, with no prefix.
        this.bearingPlateStress = (BearingPlateStressProperties)info.GetValue("bearingPlateStress", typeof(BearingPlateStressProperties));
      }
    }

    /// <summary>
    /// Adjusts the values from code change.
    /// </summary>
    /// <param name="oldProperties">The old properties.</param>
    public override void AdjustValuesFromCodeChange(BuildingCodePropertiesNA oldProperties)
    {
      // Everything except the farm-option reset at the end needs the previous settings to be NBCC
      // too.
      BuildingCodePropertiesNBCC oldPropNBCC = oldProperties as BuildingCodePropertiesNBCC;
      if (oldPropNBCC != null)
      {
        bool found = false;
        // The previous occupancy is searched for among the allowed categories. Agricultural and
        // LowOccupancy stand in for each other when only one of them is allowed here. Nothing
        // matching means the first allowed category is used.
        foreach (OccupancyCategory occ in AllowedOccupancyCategorys)
        {
          if (occ == oldPropNBCC.OccupancyCategory)
          {
            // An exact match needs no update; the category is left as it is.
            found = true;
            break;
          }
          if (occ == OccupancyCategory.Agricultural && oldPropNBCC.OccupancyCategory == OccupancyCategory.LowOccupancy)
          {
            found = true;
            UpdateOccupancyCategory(OccupancyCategory.Agricultural);
            break;
          }
          if (occ == OccupancyCategory.LowOccupancy && oldPropNBCC.OccupancyCategory == OccupancyCategory.Agricultural)
          {
            found = true;
            UpdateOccupancyCategory(OccupancyCategory.LowOccupancy);
            break;
          }
        }

        if (!found)
        {
          // Fallback. For example, if the previous category was PostDisaster and it is not in the
          // allowed list, element 0 is chosen.
          UpdateOccupancyCategory(AllowedOccupancyCategorys[0]);
        }

        // Disable J & T by default if NBCC code is different
        if (Code != oldPropNBCC.Code)
        {
          // A different code edition resets the floor joist CVC calculation method to Joists.
          FJCVCCalculationMethod = CVCCalculationMethod.Joists;
        }

        // Always set new loading standard when there is code change
        CreateNewLoadingStandard();

        // The new loading standard can raise minimum loads. A roof top chord dead load below the
        // new minimum is replaced by a default in psf: 3 for Part 9 residential, 5 for Part 4
        // commercial, 4 for farm, 3 for anything else.
        if (RoofTopChordDeadLoad < InputRanges.RoofTopChordDeadLoadMin)
        {
          // NBCCLoadingStandardProps refreshes location data on every read, so each type check
          // here also refreshes it.
          if (NBCCLoadingStandardProps is NBCCPart9ResidentialLoadingStandardPropertiesBase)
          {
            RoofTopChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (NBCCLoadingStandardProps is NBCCPart4CommercialLoadingStandardPropertiesBase)
          {
            RoofTopChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(5.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (NBCCLoadingStandardProps is NBCCPart4FarmLoadingStandardProperties)
          {
            RoofTopChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else
          {
            RoofTopChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
        }
        // Roof bottom chord dead loads below the minimum become 7 psf for residential, commercial
        // and farm, and 0 for any other standard.
        if (RoofBottomChordDeadLoad < InputRanges.RoofBottomChordDeadLoadMin)
        {
          if (NBCCLoadingStandardProps is NBCCPart9ResidentialLoadingStandardPropertiesBase)
          {
            RoofBottomChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(7.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (NBCCLoadingStandardProps is NBCCPart4CommercialLoadingStandardPropertiesBase)
          {
            RoofBottomChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(7.0, PressureMeasurementUnit.PoundsPerSquareFeet);

          }
          else if (NBCCLoadingStandardProps is NBCCPart4FarmLoadingStandardProperties)
          {
            RoofBottomChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(7.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else
          {
            RoofBottomChordDeadLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
        }
        // Floor live loads below the standard's own minimum become 40 psf for residential, 50 for
        // commercial, 30 for farm and 0 otherwise.
        if (FloorLiveLoad < NBCCLoadingStandardProps.AllowedMinFloorTopChordLiveLoad)
        {
          if (NBCCLoadingStandardProps is NBCCPart9ResidentialLoadingStandardPropertiesBase)
          {
            FloorLiveLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(40.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (NBCCLoadingStandardProps is NBCCPart4CommercialLoadingStandardPropertiesBase)
          {
            FloorLiveLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(50.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else if (NBCCLoadingStandardProps is NBCCPart4FarmLoadingStandardProperties)
          {
            FloorLiveLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(30.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
          else
          {
            FloorLiveLoad = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(0.0, PressureMeasurementUnit.PoundsPerSquareFeet);
          }
        }

        // The wind method keeps its family, components-and-cladding or main wind force, and moves
        // to the edition that matches the new code. A code outside the five listed leaves the
        // method unchanged.
        if (IsWindMethodCC())
        {
          switch (Code)
          {
            case BuildingCodeType.NBCC1995:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC95CC;
              break;
            case BuildingCodeType.NBCC2005:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2005CC;
              break;
            case BuildingCodeType.NBCC2010:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2010CC;
              break;
            case BuildingCodeType.NBCC2015:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2015CC;
              break;
            case BuildingCodeType.NBCC2020:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2020CC;
              break;
            default:
              break;
            
          }
              
        }
        // The same remapping for main wind force methods. At most one of the two checks can match.
        if (IsWindMethodMWFRS())
        {
          switch (Code)
          {
            case BuildingCodeType.NBCC1995:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC95MWFRS;
              break;
            case BuildingCodeType.NBCC2005:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2005MWFRS;
              break;
            case BuildingCodeType.NBCC2010:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2010MWFRS;
              break;
            case BuildingCodeType.NBCC2015:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2015MWFRS;
              break;
            case BuildingCodeType.NBCC2020:
              NBCCLoadingStandardProps.WindDesignMethod = WindDesignMethodCA.NBCC2020MWFRS;
              break;
            default:
              break;
          }
        }
      }

      //Remove CsForFarmApplications if NBCC2020 is not selected
      if (Code != BuildingCodeType.NBCC2020)
      {
        // Runs for any previous settings, NBCC or not. Only NBCC2020 keeps the farm option.
        NBCCLoadingStandardProps.CsForFarmApplications = false;
      }
    }

    /// <summary>
    /// Picks the loading standard for the current code. NBCC1995 always uses Farm. The later
    /// editions choose Residential or Commercial from OccupancyCategory, which is read from the
    /// loading standard still in place. Any other code leaves the loading standard as it is.
    /// </summary>
    private void CreateNewLoadingStandard()
    {
      // Make the new code match any possible new conditions
      switch (Code)
      {
        case BuildingCodeType.NBCC1995:
          SetNewLoadingStandardProperties(LoadingStandardType.NBCCFarm);
          break;

        case BuildingCodeType.NBCC2005:
          if (OccupancyCategory == OccupancyCategory.Residential) SetNewLoadingStandardProperties(LoadingStandardType.NBCCResidential2005);
          else SetNewLoadingStandardProperties(LoadingStandardType.NBCCCommercial2005);
          break;
        
        case BuildingCodeType.NBCC2010:
          if (OccupancyCategory == OccupancyCategory.Residential) SetNewLoadingStandardProperties(LoadingStandardType.NBCCResidential2010);
          else SetNewLoadingStandardProperties(LoadingStandardType.NBCCCommercial2010); 
          break;

        case BuildingCodeType.NBCC2015:
          if (OccupancyCategory == OccupancyCategory.Residential) SetNewLoadingStandardProperties(LoadingStandardType.NBCCResidential2015);
          else SetNewLoadingStandardProperties(LoadingStandardType.NBCCCommercial2015);
          break;
        
        case BuildingCodeType.NBCC2020:
          if (OccupancyCategory == OccupancyCategory.Residential)
          {
            // NBCC2020 residential also switches on pattern snow load cases, after the new
            // standard is created so the flag lands on it.
            SetNewLoadingStandardProperties(LoadingStandardType.NBCCResidential2020);
            ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GeneratePatternSnowLoadcases = true;
          }
          else
          {
            SetNewLoadingStandardProperties(LoadingStandardType.NBCCCommercial2020);
          }
          break;
      }
    }

    private void SetNewLoadingStandardProperties(LoadingStandardType loadingType)
    {
      // With an existing NBCC loading standard, the new one is built from it, carrying its values
      // over to the new type. Without one, a fresh default instance is created through
      // UpdateLoadingStandard.
      LoadingStandardPropertiesNBCC oldLoadingStandard = LoadingStandardProperties as LoadingStandardPropertiesNBCC;
      switch (loadingType)
      {
        case LoadingStandardType.NBCCCommercial2005:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2005Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2005);
          }
          break;

        case LoadingStandardType.NBCCCommercial2010:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2010Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2010);
          }
          break;

        case LoadingStandardType.NBCCCommercial2015:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2015Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2015);
          }
          break;

        case LoadingStandardType.NBCCCommercial2020:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2020Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2020);
          }
          break;

        case LoadingStandardType.NBCCFarm:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart4FarmLoadingStandardProperties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
          }
          break;

        case LoadingStandardType.NBCCResidential2005:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2005Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2005);
          }
          break;

        case LoadingStandardType.NBCCResidential2010:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2010Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2010);
          }
          break;

        case LoadingStandardType.NBCCResidential2015:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2015Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2015);
          }
          break;

        case LoadingStandardType.NBCCResidential2020:
          if (oldLoadingStandard != null)
          {
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2020Properties(oldLoadingStandard);
          }
          else
          {
            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2020);
          }
          break;
      }

      // Applied to whichever standard ends up assigned, including the unchanged one when
      // loadingType matches no case.
      LoadingStandardProperties?.InitializeLoadingStandardSpecificDefaults();
    }

    /// <summary>
    /// True for the components-and-cladding method of any of the five NBCC editions.
    /// </summary>
    private bool IsWindMethodCC()
    {
      return NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2005CC
            || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2010CC
            || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2015CC
            || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2020CC
            || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC95CC;
    }

    /// <summary>
    /// True for the main wind force method of any of the five NBCC editions.
    /// </summary>
    private bool IsWindMethodMWFRS()
    {
      return NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2005MWFRS
          || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2010MWFRS
          || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2015MWFRS
          || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC2020MWFRS
          || NBCCLoadingStandardProps.WindDesignMethod == WindDesignMethodCA.NBCC95MWFRS;
    }

    /// <summary>
    /// Reports whether info contains the name, exactly as ContainsName does.
    /// </summary>
    private bool DoesFieldExist(string fieldName, SerializationInfo info)
    {
      if (!SerializationHelper.ContainsName(info, fieldName))
      {
        return false;
      }

      return true;
    }

    #endregion Custom Serialization Support
    #region Overrides

    /// <summary>
    /// Return the name of the object
    /// </summary>
    public override string ToString() => Name;

    /// <summary>
    /// Returns the OccupancyCategory enumeration.
    /// </summary>
    public override OccupancyCategory OccupancyCategory
    {
      get
      {
        // The occupancy is derived from the loading standard's importance level. An importance
        // level not listed maps to Commercial. Like every direct cast of LoadingStandardProperties
        // in this class, this throws InvalidCastException for a non-NBCC object and
        // NullReferenceException for null.
        switch (((LoadingStandardPropertiesNBCC)LoadingStandardProperties).ImportanceLevel)
        {
          case NBCCImportanceCategory.Residential:
            return OccupancyCategory.Residential;
          case NBCCImportanceCategory.CommercialPostDisaster:
            return OccupancyCategory.PostDisaster;
          case NBCCImportanceCategory.CommercialNormal:
            return OccupancyCategory.Commercial;
          case NBCCImportanceCategory.CommercialLow:
            return OccupancyCategory.LowOccupancy;
          case NBCCImportanceCategory.Farm:
            return OccupancyCategory.Agricultural;
          case NBCCImportanceCategory.CommercialEmergencyShelter:
            return OccupancyCategory.EmergencyShelter;
          default: 
            return OccupancyCategory.Commercial;
        }
      }
    }

    public override ITopChordReacLimit TopChordReacLimit
    {
      // The same shared instance is returned whatever the settings.
      get { return TopChordBearingReactionLimitsTPIC2014.Instance; }
      // Assignments are ignored, so the limit cannot be replaced.
      set { }

    }
    #endregion Overrides

    #region NBCC Publics

    /// <summary>
    /// Gets or sets the province enum.
    /// to the string property <see cref="Province"/>
    /// </summary>
    /// <value>The province enum.</value>
    public ProvinceType ProvinceEnum
    {
      // Converts the Province string, so a null province first becomes the provider's default
      // name.
      get
      {
        return LocationDataProvider.StringToProvince(this.Province);
      }
      // Goes through the Province setter, which also resets Location.
      set
      {
        this.Province = LocationDataProvider.ProvinceToString(value);
      }
    }

    /// <summary>
    /// Return the collection of provinces as provincetype collection 
    /// </summary>
    /// <returns></returns>
    public IList<ProvinceType> GetProvinces()
    {
      // Each name the provider returns is converted in order, so the list follows the provider's
      // order.
      IList<string> provinceNames = LocationDataProvider.GetProvinceNames();
      List<ProvinceType> provinceTypes = new List<ProvinceType>();

      foreach (string s in provinceNames)
      {
        provinceTypes.Add(LocationDataProvider.StringToProvince(s));     
      }

      return provinceTypes;
    }


    /// <summary>
    /// Gets or sets the province as a string
    /// </summary>
    /// <value>The province.</value>
    /// <see cref="ProvinceEnum"/>
    public string Province
    {
      get
      {
        // Filled lazily with the provider's default the first time it is read while null.
        if (province == null)
        {
          province = LocationDataProvider.DefaultProvinceName;
        }
        return province;
      }
      set
      {
        // Setting the same province does nothing. A new province sets Location to the first name
        // for that province, which also refreshes the loading standard's location data. First
        // throws when the province has no locations.
        if (province != value)
        {
          province = value;
          this.Location = GetLocationNames().First();
        }
      }
    }

    /// <summary>
    /// Gets or sets the location.
    /// </summary>
    /// <value>The location.</value>
    public string Location
    {
      get
      {
        // A null location is replaced with the first name for the current province, through the
        // setter, so the loading standard is updated too.
        if (location == null)
        {
          this.Location = GetLocationNames().First();
        }
        return location;
      }
      set
      {
        // Every assignment, even of the same value, pushes Province and Location to the loading
        // standard.
        location = value;
        UpdateLoadingStandardProps();
      }
    }

    /// <summary>
    /// Gets a value indicating whether [is location defined].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [is location defined]; otherwise, <c>false</c>.
    /// </value>
    public bool IsLocationDefined
    {
      get
      {
        // Reports the loading standard's location data; this class does not check it separately.
        return ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).LocData.IsLocationDefined;
      }
    }

    /// <summary>
    /// The roof and floor loads are not stored here. Each property reads from and writes to the
    /// NBCC loading standard, with reads cast to float, so replacing the loading standard changes
    /// what these return.
    /// </summary>
    public override float RoofBottomChordLiveLoad
    {
      get => (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofBottomChordLiveLoad;

      set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofBottomChordLiveLoad = value;

    }

    public override float RoofBottomChordDeadLoad
    {
      get => (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofBottomChordDeadLoad;

      set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofBottomChordDeadLoad = value;
    }

    public override float RoofTopChordDeadLoad
    {
      get => (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofTopChordDeadLoad;

      set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofTopChordDeadLoad = value;

    }
    public override float RoofTopChordLiveLoad
    {
      get => (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofTopChordLiveLoad;

      set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).RoofTopChordLiveLoad = value;

    }
    public override Loading.MaterialLoadingProperties RoofPlaneMaterial
    {
      get
      {
        // A null material is replaced by the 28 psf default on first read, so this getter never
        // returns null.
        if (base.RoofPlaneMaterial == null)
        {
          base.RoofPlaneMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.RoofLoading);
        }
        return base.RoofPlaneMaterial;
      }
      set { base.RoofPlaneMaterial = value; }
    }

    public override Loading.MaterialLoadingProperties RoofOverhangMaterial
    {
      get
      {
        // Same lazy default, using the soffit property type.
        if (base.RoofOverhangMaterial == null)
        {
          base.RoofOverhangMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.SoffitLoading);
        }
        return base.RoofOverhangMaterial;
      }
      set { base.RoofOverhangMaterial = value; }
    }

    public override Loading.MaterialLoadingProperties CeilingPlaneMaterial
    {
      get
      {
        // Same lazy default, using the ceiling property type.
        if (base.CeilingPlaneMaterial == null)
        {
          base.CeilingPlaneMaterial = CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType.CeilingLoading);
        }
        return base.CeilingPlaneMaterial;
      }
      set { base.CeilingPlaneMaterial = value; }
    }

    public override Loading.MaterialLoadingProperties FloorPlaneMaterial
    {
      // There is no floor plane material here; reads give null and writes are ignored.
      get { return null; }
      set { }
    }
    
    public override float FloorBottomChordDeadLoad
    {
      get
      {
        return (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorBottomChordDeadLoad;
      }
      set
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorBottomChordDeadLoad = value;
      }
    }

    public override float FloorTopChordDeadLoad
    {
      get
      {
        return (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorTopChordDeadLoad;
      }
      set
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorTopChordDeadLoad = value;
      }
    }

    public override float FloorLiveLoad
    {
      get
      {
        // The floor live load is the loading standard's top chord live load.
        return (float)((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorTopChordLiveLoad;
      }

      set
      {
        ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).FloorTopChordLiveLoad = value;
      }
    }

    /// <summary>
    /// Gets or sets the Roof Ceiling Support Type. Ventilated/unventilated. 
    /// </summary>
    /// <value>The roof ceiling support type.</value>
    public CeilingType RoofCeilingSupportType
    {
      // Reads through CeilingTypeRoof, so this reports UnVented whenever the loading standard
      // disables the roof ceiling type.
      get => (CeilingType)this.CeilingTypeRoof;

      set
      {
        CeilingTypeRoof = (int)value;
      }
    }

    /// <summary>
    /// Gets or sets the floor deflection parameters.
    /// </summary>
    /// <value>The floor deflection parameters.</value>
    public override DeflectionParameter[] FloorDeflectionParameters
    {
	    // The loading standard keeps one array per ceiling type. Reads and writes use the current
	    // floor ceiling type, so changing that type switches which array is seen.
	    get => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GetFloorDeflectionParameters((CeilingType)this.CeilingTypeFloor);

	    set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetFloorDeflectionParameters((CeilingType)this.CeilingTypeFloor, value);
    }

    /// <summary>
    /// Gets or sets the roof deflection parameters.
    /// </summary>
    /// <value>The roof deflection parameters.</value>
    public override DeflectionParameter[] RoofDeflectionParameters
    {
	    // Keyed by the roof ceiling type as CeilingTypeRoof reports it, so a forced UnVented
	    // selects the UnVented array.
	    get => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GetRoofDeflectionParameters((CeilingType)this.CeilingTypeRoof); 
	    set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetRoofDeflectionParameters((CeilingType)this.CeilingTypeRoof, value);
    }

    /// <summary>
    /// Gets or sets the roof deflection parameters.
    /// </summary>
    /// <value>The roof deflection parameters.</value>
    public DeflectionParameter[] RoofAltDeflectionParameters
    {
      // The alternate roof array, keyed the same way; OnDeserialized fills it from legacy
      // Commercial data.
      get => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GetAltRoofDeflectionParameters((CeilingType)this.CeilingTypeRoof);
      set => ((LoadingStandardPropertiesNBCC)LoadingStandardProperties).SetAltRoofDeflectionParameters((CeilingType)this.CeilingTypeRoof, value);
    }
    #endregion NBCC Publics

    #region Bearing stress plate

    /// <summary>
    /// Gets a value indicating whether [bearing stress use material].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [bearing stress use material]; otherwise, <c>false</c>.
    /// </value>
    public bool BearingStressUseMaterial
    {
      // The bearing stress properties below read and write BearingPlateStress without keeping any
      // state of their own.
      get { return BearingPlateStress.BearingPlateUseMaterial; }
    }

    /// <summary>
    /// Gets the bearing stress use material enum.
    /// </summary>
    /// <value>The bearing stress use material enum.</value>
    public BearingStressMaterialType BearingStressUseMaterialEnum
    {
      get { return BearingPlateStress.BearingPlateUseMaterialEnum; }
    }

    public BearingStressValueType BearingStressValueCategory
    {
      get { return BearingPlateStress.BearingStressValueCategory; }
      set { BearingPlateStress.BearingStressValueCategory = value; }
    }

    public float BearingStressBeamSCL
    {
      get { return BearingPlateStress.BearingPlateBeamSCL; }
    }

    public float BearingStressBeamDimension
    {
      get { return BearingPlateStress.BearingPlateBeamDimension; }
    }

    public float BearingStressBeamUDM
    {
      get { return BearingPlateStress.BearingPlateBeamUDM; }
    }

    public float BearingStressOther
    {
      get { return BearingPlateStress.BearingPlateOther; }
    }

    public float BearingStressPlate
    {
      get { return BearingPlateStress.BearingPlatePlate; }
    }

    public float BearingStressSolidWallPocket
    {
      get { return BearingPlateStress.BearingPlateSolidWallPocket; }
    }

    public float BearingStressVerticalMember
    {
      get { return BearingPlateStress.BearingPlateVerticalMember; }
    }

    /// <summary>
    /// Gets a value indicating whether [consider beam secondary loading joist].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [consider beam secondary loading joist]; otherwise, <c>false</c>.
    /// </value>
    public bool ConsiderBeamSecondaryLoadingJoist
    {
      get { return BearingPlateStress.ConsiderBeamSecondaryLoadingJoist; }
    }

    /// <summary>
    /// Gets a value indicating whether [consider beam secondary loading truss].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [consider beam secondary loading truss]; otherwise, <c>false</c>.
    /// </value>
    public bool ConsiderBeamSecondaryLoadingTruss
    {
      get { return BearingPlateStress.ConsiderBeamSecondaryLoadingTruss; }
    }

    public void SetBearingStressValuesForCategory(BearingStressValueType newType)
    {
      // Nothing changes when the category is already newType.
      if (BearingStressValueCategory != newType)
      {
        if (newType == BearingStressValueType.Specified)
        {
          // Switching to Specified scales all seven stresses by 0.8. For example, 615 psi becomes
          // 492 psi.
          BearingPlateStress.BearingPlateBeamSCL *= (float)0.8;
          BearingPlateStress.BearingPlateBeamDimension *= (float)0.8;
          BearingPlateStress.BearingPlateBeamUDM *= (float)0.8;
          BearingPlateStress.BearingPlateOther *= (float)0.8;
          BearingPlateStress.BearingPlatePlate *= (float)0.8;
          BearingPlateStress.BearingPlateSolidWallPocket *= (float)0.8;
          BearingPlateStress.BearingPlateVerticalMember *= (float)0.8;
        }
        else if (newType == BearingStressValueType.Specified)
        {
          BearingPlateStress.BearingPlateBeamSCL /= (float)0.8;
          BearingPlateStress.BearingPlateBeamDimension /= (float)0.8;
          BearingPlateStress.BearingPlateBeamUDM /= (float)0.8;
          BearingPlateStress.BearingPlateOther /= (float)0.8;
          BearingPlateStress.BearingPlatePlate /= (float)0.8;
          BearingPlateStress.BearingPlateSolidWallPocket /= (float)0.8;
          BearingPlateStress.BearingPlateVerticalMember /= (float)0.8;
        }

        // The new category is stored after the values are scaled.
        this.BearingStressValueCategory = newType;
      }
    }
    #endregion Bearing stress plate

    #region Protected methods
    /// <summary>
    /// Creates the default direct material.
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    protected Loading.MaterialLoadingProperties CreateDefaultDirectMaterial(Loading.MaterialLoadingProperties.PropertyType propertyType)
    {
      // The default direct material is named Default, with 28 psf converted to internal units, 0
      // for the second value, and both flags false.
      return CreateDirectMaterial("Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28.0F, PressureMeasurementUnit.PoundsPerSquareFeet), 0.0F, false, propertyType, false);
    }
    #endregion Protected methods

    /// <summary>
    /// Updates the province and location.
    /// </summary>
    /// <param name="locationID">The location ID.</param>
    public void UpdateProvinceAndLocation(string locationID)
    {
      // Both names come from the same engineering location ID, then go through the name-based
      // overload.
      string newProvince = LocationDataProvider.GetProvinceNameByEngineeringLocationID(locationID);
      string newLocation = LocationDataProvider.GetLocationNameByEngineeringLocationID(locationID);
      UpdateProvinceAndLocation(newProvince, newLocation);
    }
    /// <summary>
    /// Updates the province and location.
    /// </summary>
    /// <param name="province">The province.</param>
    /// <param name="location">The location.</param>
    public void UpdateProvinceAndLocation(string province, string location)
    {
      // Province must be set first: changing it resets Location to the province's first name, and
      // the next line then replaces that name. Each step also pushes location data to the loading
      // standard.
      this.Province = province;
      // Setting Location already pushes location data once; the explicit call below pushes it
      // again.
      this.Location = location;

      ((LoadingStandardPropertiesNBCC) this.LoadingStandardProperties).UpdateLocationData(province, location);
    }


    /// <summary>
    /// Updates the loading standard.
    /// </summary>
    /// <param name="loadingStandard">The loading standard.</param>
    protected override void UpdateLoadingStandard(LoadingStandardType loadingStandard)
    {      
      // A new loading standard is created only when none is initialized yet or the type differs.
      // Asking for the current type keeps the existing object and its values.
      if (!this.IsLoadingStandardInitialized || loadingStandard != this.LoadingStandardProperties.LoadingStandard)
      {
        switch (loadingStandard)
        {
          case LoadingStandardType.NBCCCommercial2005:
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2005Properties();
            break;

          case LoadingStandardType.NBCCCommercial2010:
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2010Properties();
            break;

          case LoadingStandardType.NBCCCommercial2015:
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2015Properties();
            break;

          case LoadingStandardType.NBCCCommercial2020:
            LoadingStandardProperties = new NBCCPart4CommercialLoadingStandard2020Properties();
            break;

          case LoadingStandardType.NBCCFarm:
            LoadingStandardProperties = new NBCCPart4FarmLoadingStandardProperties();
            break;

          case LoadingStandardType.NBCCResidential2005:
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2005Properties();
            break;

          case LoadingStandardType.NBCCResidential2010:
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2010Properties();
            break;

          case LoadingStandardType.NBCCResidential2015:
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2015Properties();
            break;

          case LoadingStandardType.NBCCResidential2020:
            LoadingStandardProperties = new NBCCPart9ResidentialLoadingStandard2020Properties();
            break;

          default:
            // Only the nine NBCC loading standard types are accepted; any other throws.
            throw new System.ComponentModel.InvalidEnumArgumentException();
        }
      }

      // Location data is refreshed even when the loading standard was kept.
      var nbccProps = LoadingStandardProperties as LoadingStandardPropertiesNBCC;
      nbccProps?.UpdateLocationData(Province, Location);
    }

    /// <summary>
    /// Gets the NBCC loading standard props.
    /// </summary>
    /// <value>The NBCC loading standard props.</value>
    private LoadingStandardPropertiesNBCC NBCCLoadingStandardProps
    {
      // Every read first pushes Province and Location to the loading standard, then returns it
      // through a safe cast. The result is null when it is not the NBCC type.
      get
      {
        UpdateLoadingStandardProps();
        LoadingStandardPropertiesNBCC props = this.LoadingStandardProperties as LoadingStandardPropertiesNBCC;
        return props;
      }
    }

    private void UpdateLoadingStandardProps()
    {
      // Does nothing when the loading standard is not the NBCC type. Reading Province and Location
      // here can fill in their lazy defaults.
      var nbccProps = LoadingStandardProperties as LoadingStandardPropertiesNBCC;
      nbccProps?.UpdateLocationData(Province, Location);
    }


    /// <summary>
    /// Cleans up after job load.
    /// </summary>
    /// <param name="dataUpdated">if set to <c>true</c> [data updated].</param>
    /// <param name="jobInvalidationRequired">if set to <c>true</c> [job invalidation required].</param>
    public override void CleanUpAfterJobLoad(out bool dataUpdated, out bool jobInvalidationRequired)
    {
      // The assignment inside the condition sets jobInvalidationRequired. If the object was marked
      // outdated, or the loading standard needs cleanup, both flags are cleared and the job is
      // reported as updated and needing invalidation. Otherwise the base class decides.
      if(jobInvalidationRequired = (isOutdated || NBCCLoadingStandardProps.JobNeedsCleanup))
      {
        dataUpdated = true;
        isOutdated = false;
        NBCCLoadingStandardProps.JobNeedsCleanup = false;
      }
      else
      {
        base.CleanUpAfterJobLoad(out dataUpdated, out jobInvalidationRequired);
      }

      // Filled by CleanupOldLocationData.
      bool instrObjUpdated;
      LoadingStandardPropertiesNBCC props = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;
      // Old location data is always checked, whichever branch ran above.
      props.CleanupOldLocationData(Province, Location, out instrObjUpdated);

      // A location-data change also forces invalidation. Invalidation implies an update, so after
      // a call where isOutdated was true both outputs are true and the flags are clear for the
      // next load.
      jobInvalidationRequired |= instrObjUpdated;

      dataUpdated |= jobInvalidationRequired;
    }

    public ICollection<string> GetLocationNames()
    {
      // Location names for the current province, which becomes the default province if none is
      // set.
      return LocationDataProvider.GetLocationNames(this.Province);
    }

    public ICollection<string> GetLocationNames(ProvinceType province)
    {
      // Looks up by ProvinceType without touching this object's province.
      return LocationDataProvider.GetLocationNames(province);
    }

    public bool IsPart4
    {
      // Read through NBCCLoadingStandardProps, so location data is refreshed first.
      get { return NBCCLoadingStandardProps.IsPart4; }
    }

    
    /// <summary>
    /// Gets the base height above grade for each direction.
    /// </summary>
    /// <value>The ground heights.</value>
    public Dictionary<Direction, float> GroundHeights
    {
      get
      {
        // A new dictionary is built on each read. With two wind directions, every cardinal and
        // ordinal direction is included; otherwise only the cardinals. For example, four cardinals
        // plus four ordinals gives eight entries in the two-direction case.
        Dictionary<Direction, float> ret = new Dictionary<Direction, float>();
        foreach (Direction d in DirectionUtils.GetCardinalsAndOrdinals())
        {
          if (NBCCLoadingStandardProps.WindDirectionCount == NumberOfWindDirections.Two || DirectionUtils.IsCardinal(d))
          {
            ret.Add(d, NBCCLoadingStandardProps.GroundHeights[d]);
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Gets the reference velocity pressure. Note: This value is not seriliaed.
    /// </summary>
    /// <value>The reference velocity pressure.</value>
    public string ReferenceVelocityPressure
    {
      get
      {

        // The loading standard's wind velocity pressure is wrapped in an AreaLoad bounded from 0
        // to 1000 psf so it can be formatted in display units. The value is not stored on this
        // object.
        AreaLoad pressureLoad = new AreaLoad(((LoadingStandardPropertiesNBCC)LoadingStandardProperties).WindVelocityPressure, 0, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0F, PressureMeasurementUnit.PoundsPerSquareFeet));
        return pressureLoad.ConvertFromInternalToDisplay(pressureLoad.Value);
      }
    }
    /// <summary>
    /// True only for Commercial 2010 or 2015 with post-disaster importance, and only when the
    /// IsSystemTrace setting is off. The non-short-circuit &amp; evaluates every operand.
    /// </summary>
    private bool IsOnlyOpeningCategoryThreeSettable()
    {
      LoadingStandardPropertiesNBCC loadingStandard = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;

      return (loadingStandard.LoadingStandard == LoadingStandardType.NBCCCommercial2010 ||
            (loadingStandard.LoadingStandard == LoadingStandardType.NBCCCommercial2015)) &
            loadingStandard.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster &
            !ApplicationSettings.IsSystemTrace;
    }
    /// <summary>
    /// Gets the opening condition.
    /// </summary>
    /// <value>The opening condition.</value>
    public string OpeningCondition
    {
      get
      {
        LoadingStandardPropertiesNBCC loadingStandard = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;
        EnumPicker picker;
        // In that case the picker offers only Category3; otherwise every opening category is
        // allowed.
        if (IsOnlyOpeningCategoryThreeSettable())
        {
          picker = new EnumPicker(loadingStandard.OpeningCategory, new Enum[] { OpeningConditions.Category3 });
        }
        else
        {
          picker = new EnumPicker(loadingStandard.OpeningCategory);
        }
        return picker.ToString();
      }
    }

    /// <summary>
    /// Gets the type of terrain.
    /// </summary>
    /// <value>The type of terrain.</value>
    public string TypeOfTerrain
    {
      get
      {
        LoadingStandardPropertiesNBCC loadingStandard = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;
        // Terrain is shown as an enum picker string with every value allowed.
        EnumPicker picker = new EnumPicker(loadingStandard.Terrain);
        return picker.ToString();
      }
    }

    /// <summary>
    /// Gets the height of ground.
    /// </summary>
    /// <value>The height of ground.</value>
    public string HeightOfGround
    {
      get
      {
        LoadingStandardPropertiesNBCC loadingStandard = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;
        // One bounded distance per shown direction, using the same direction filter as
        // GroundHeights. Each value is limited to -30 m to 30 m, converted to internal length
        // units.
        var enumPicker = new StringInputExpandablePicker<Distance>();
        float minValue = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(-30.0f, Foundation.Units.LengthMeasurementUnit.Meter);
        float maxValue = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(30.0f, Foundation.Units.LengthMeasurementUnit.Meter);
        foreach (Direction d in DirectionUtils.GetCardinalsAndOrdinals())
        {
          if (loadingStandard.WindDirectionCount == NumberOfWindDirections.Two || DirectionUtils.IsCardinal(d))
          {
            Distance child = new Distance(loadingStandard.GroundHeights[d], minValue, maxValue);
            // The direction's display name is used as both the child's name and its label.
            string displayName = EnumDataExtractor.ExtractDisplayName(d);
            enumPicker.AddChildProperty(child, displayName, displayName);
          }
        }
        return enumPicker.ToString();
      }
    }

    /// <summary>
    /// Gets the importance category.
    /// </summary>
    /// <value>The importance category.</value>
    public string ImportanceCategory
    {
      get
      {
        LoadingStandardPropertiesNBCC loadingStandard = (LoadingStandardPropertiesNBCC)LoadingStandardProperties;
        // The typed array is copied into an Enum array because the picker takes the allowed
        // options in that form. The picker is limited to the importance levels the loading
        // standard allows.
        NBCCImportanceCategory[] values = loadingStandard.AllowableImportanceLevels;
        var allowableOpt = new Enum[values.Length];
        values.CopyTo(allowableOpt, 0);
        EnumPicker picker = new EnumPicker(loadingStandard.ImportanceLevel, allowableOpt);
        return picker.ToString();
      }
    }

  }
}
