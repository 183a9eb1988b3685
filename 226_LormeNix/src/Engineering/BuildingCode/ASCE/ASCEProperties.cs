/*
 * Holds one North American loading standard's wind, snow, rain and general settings in a single
 * serializable object, and leaves the standard-specific members abstract for subclasses. The
 * parameterless constructor fills defaults through Initialize, the copy constructor copies each
 * setting, and the deserialization constructor resets defaults for older data before SetFields
 * restores what was stored and PerformCustomDeserialization applies upgrades by version number.
 * Two upgrades are deferred. Old load duration factors wait in legacyLdfStorage until
 * CleanUpLdfFactorsAfterJobLoad pushes them into the loading options, and old ground heights are
 * rescaled the first time GroundHeights is read. Thermal, exposure and importance factors are
 * derived on demand from stored enums through switch tables.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE.Display;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Engineering.BuildingCode.ASCE {
    using LoadingStandardType = LormeNix.Defaults.LoadingStandardType;

    /// <summary>
    /// Saved data is read back by keys such as "ASCEProperties+serializationVersion" and
    /// "LoadingStandardProperties+ldfDead", while the oldest ASCE data is read by bare field names
    /// such as "windSpeed". Renaming a field therefore changes which stored values are found on
    /// load.
    /// </summary>
    [Serializable]
    public abstract class ASCEProperties : LoadingStandardPropertiesNA, ISerializable {
#region Constructors
        /// <summary>
        /// The implicit base constructor runs first, then Initialize overwrites the ASCE-specific
        /// settings with their defaults.
        /// </summary>
        protected ASCEProperties() {
            Initialize();
        }
        
        /// <summary>
        /// Copies the source setting by setting. The two directional containers are built as new
        /// DirectionalEnums and DirectionalFloats objects rather than sharing the source's
        /// references, so changing one direction on the copy goes through a separate object.
        /// </summary>
        protected ASCEProperties(ASCEProperties source) : base(source) {
            this._importanceFactor = source._importanceFactor;
            this.exposureCategories = new DirectionalEnums(source.exposureCategories);
            this.groundHeight = source.groundHeight;
            this.isConstructionLoadingEnabled = source.isConstructionLoadingEnabled;
            this.isSlipperyRoof = source.isSlipperyRoof;
            this.loadRemovalType = source.loadRemovalType;
            this.windHtAboveGrd = source.windHtAboveGrd;
            this.exposureCategoryEng = source.exposureCategoryEng;
            this.windLoadingStandardType = source.WindLoadingStandardType;
            this.snowDesignCodeType = source.snowDesignCodeType;
            this._mdsmLayoutLoadedTrussDesignMethod = source._mdsmLayoutLoadedTrussDesignMethod;
            this.windMaxBotDead = source.windMaxBotDead;
            this.windMaxTopDead = source.windMaxTopDead;

            this.buildingNaturalFrequency = source.buildingNaturalFrequency;
            this.buildingRigidity = source.buildingRigidity;
            this.considerWindLoading = source.considerWindLoading;
            this.windConsiderationOption = source.windConsiderationOption;
            this.dampingRatio = source.dampingRatio;
            this.enclosureClassification = source.enclosureClassification;
            // Goes through the source's GroundHeights getter, not its field, so any pending x12
            // rescale of old ground heights runs on the source before the values are copied. The
            // copy itself does not carry the pending-rescale flag.
            this.groundHeights = new DirectionalFloats(source.GroundHeights);
            this.numberOfWindDirections = source.numberOfWindDirections;
            this.topographicFactor = source.topographicFactor;
            this.windDirectionalityFactor = source.windDirectionalityFactor;
            this.windLoadingMethod = source.windLoadingMethod;
            this.mwfrsMethod = source.mwfrsMethod;
            this.cAndCMethod = source.cAndCMethod;
            this.windSpeed = source.windSpeed;

            this.considerSnowLoading = source.considerSnowLoading;
            this.eaveOverhangFactor = source.eaveOverhangFactor;
            this.groundSnowLoad = source.groundSnowLoad;
            this.rainOnSnowSurcharge = source.rainOnSnowSurcharge;
            this.roofExposure = source.roofExposure;
            this.roofRValue = source.roofRValue;
            this.roofSurface = source.roofSurface;
            this.roofVentilation = source.roofVentilation;
            this.snowDesignMethod = source.snowDesignMethod;
            this.thermalFactor = source.thermalFactor;
            this.winterWindParameterW2 = source.winterWindParameterW2;
            this.thermalCtFactorValue = source.thermalCtFactorValue;

            // Copying this reference means a copy made before CleanUpLdfFactorsAfterJobLoad runs
            // can still push the legacy factors into loading options on its own.
            this.legacyLdfStorage = source.legacyLdfStorage; // copies the ref to the immutable array
            this.allowGSLFactorLC1Edit = source.allowGSLFactorLC1Edit;
            this.useRoofRegularLoadAsMinimum = source.UseRoofRegularLoadAsMinimum;
            this.minimumRoofRegularLoad = source.MinimumRoofRegularLoad;
            this.considerRainLoading = source.considerRainLoading;
            this.rainConsiderationOption = source.rainConsiderationOption;
            this.rainLoadRoof = source.rainLoadRoof;
            this.rainIntensityRoof = source.rainIntensityRoof;

            this.csForFarmApplications = source.csForFarmApplications;
            this.useLoangSpanDesign = source.useLoangSpanDesign;
        }

        /// <summary>
        /// Sets the ASCE defaults. It is called from the parameterless constructor, from
        /// InitializeDefaultValues and, for data older than version 1003, from
        /// PerformCustomDeserialization. Physical defaults go through UnitsAPI.ConvertToInternal,
        /// so 90 mph and 30 psf are stored in the internal units that every getter and comparison
        /// here expects.
        /// </summary>
        private void Initialize() { // Not including Display Defaults found in DisplayDefaults.resx
            this._importanceFactor = ImportanceFactor.General_Construction;
            this.exposureCategories = new DirectionalEnums(ExposureCategory.ScatteredObstructions);
            this.WaterTankDist = UnitsAPI.ConvertToInternal(144d, LengthMeasurementUnit.Inches); // 12'
            this.buildingNaturalFrequency = 1f;
            this.buildingRigidity = BuildingRigidityClassification.Rigid;
            this.considerWindLoading = true;
            this.windConsiderationOption = WindConsiderationOptions.Yes;
            this.dampingRatio = 0.5f;
            this.enclosureClassification = EnclosureClassification.Enclosed;
            this.groundHeights = new DirectionalFloats(0.0f); // 0'
            this.numberOfWindDirections = NumberOfWindDirections.Four;
            this.topographicFactor = 1.0f;
            this.windDirectionalityFactor = 0.85f;
            this.windLoadingMethod = WindLoadingMethod.MethodTwo;
            this.mwfrsMethod = MWFRSMethodTypes.DirectionalProcedure;
            this.cAndCMethod = CAndCMethodTypes.Part1AndPart3;
            // ImportanceFactorWind compares against a 100 mph limit converted the same way. With
            // this 90 mph default, Farm_Buildings resolves to the 0.87 branch.
            this.windSpeed = UnitsAPI.ConvertToInternal(90f, SpeedMeasurementUnit.MilesPerHour); // 90 mph
            this._mdsmLayoutLoadedTrussDesignMethod = MDSMLayoutLoadedTrussDesignMethodsEnum.ConditionMaximum;
            this.windMaxBotDead = 0.0;
            this.windMaxTopDead = 0.0;

            this.considerSnowLoading = true;
            this.eaveOverhangFactor = 2.0f;
            this.groundSnowLoad = UnitsAPI.ConvertToInternal(30f, PressureMeasurementUnit.PoundsPerSquareFeet); // 30 psf
            this.rainOnSnowSurcharge = RainOnSnowSurcharge.No;
            this.roofExposure = RoofExposure.ASCE_Partial;
            this.roofRValue = 30; // [(ft * ft * F * hour)/BTUs]
            this.roofSurface = RoofSurface.Other;
            this.roofVentilation = RoofVentilation.Ventilated;
            this.snowDesignMethod = SnowDesignMethod.ASCE;
            // This value is used only when ThermalFactorValue takes its CRIB-or-later branch.
            // Otherwise the thermalFactor default below applies, and JustAboveFreezing maps to
            // 1.1.
            this.thermalCtFactorValue = 1.2f;
            this.thermalFactor = ThermalFactor.ASCE_JustAboveFreezing;
            this.winterWindParameterW2 = 0.55;
            
            this.allowGSLFactorLC1Edit = false;
            // Takes the first entry of the virtual ValidSnowAndWindExposureCategories, which is
            // SuburbanAreas here. A subclass override decides this default, and that override runs
            // before the subclass's own constructor body does.
            this.ExposureCategoryEng = (LormeNix.Defaults.ExposureCategory)this.ValidSnowAndWindExposureCategories.First();  
            this.useRoofRegularLoadAsMinimum = true;
            this.minimumRoofRegularLoad = 20d;
            this.considerRainLoading = false;
            this.rainConsiderationOption = RainConsiderationOptions.No;
            this.rainLoadRoof = 0f;
            this.rainIntensityRoof = 0f;

            this.csForFarmApplications = false;
        }
#endregion //Constructors

#region serialization
        /// <summary>
        /// The current number is stored with the object. On load, the restored value chooses which
        /// upgrade steps PerformCustomDeserialization runs, and the deserialization constructor
        /// then stamps the current number so the next save records 1010.
        /// </summary>
        private short serializationVersion = currentSerializationVersion;
        private static short currentSerializationVersion = 1010;

        [System.Diagnostics.Conditional("Debug")]
        private void ValidateSerializationVersion() {
        }

        /// <summary>
        /// Saving is done entirely by SerializationHelper.GetFieldData. The keys it writes are the
        /// ones the deserialization constructor later finds through ContainsName and SetFields.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializationHelper.GetFieldData(this, info, context);
        }
            
        /// <summary>
        /// The order matters: reset defaults, then restore stored fields, then upgrade. If defaults
        /// were not reset first, fields missing from older data would keep whatever the field
        /// initializers and base constructor left.
        /// </summary>
        protected ASCEProperties(SerializationInfo info, StreamingContext context) { // ASCE
            int savedVersion = 0;
            // When the key is absent, savedVersion stays 0, so data without a version key always
            // gets the defaults reset.
            if (SerializationHelper.ContainsName(info, "ASCEProperties+serializationVersion")) savedVersion = info.GetInt32("ASCEProperties+serializationVersion");

            // default values exist now from LoadingStandardProperties
            if (savedVersion < currentSerializationVersion) {
                // This is the virtual reset, which runs the base defaults and then Initialize.
                // Anything SetFields restores next overwrites these values.
                this.InitializeDefaultValues();
            }

            // This restores the stored serializationVersion as well, so
            // PerformCustomDeserialization sees the saved number and not the 1010 from the field
            // initializer.
            SerializationHelper.SetFields(this, info, context);

            // Runs after SetFields because the upgrade steps read and adjust the values just
            // restored.
            this.PerformCustomDeserialization(info);

            // Marks the object as up to date so a later save writes the current version and the
            // upgrade steps do not run again on the next load.
            this.serializationVersion = currentSerializationVersion;
        }
        
        /// <summary>
        /// Applies upgrades in ascending version order. For example, data saved at 1003 is read
        /// again by bare names in DeserializeVersion1003, has its wind speed and ground snow load
        /// converted, gets its ground heights flagged for rescaling, has its legacy load duration
        /// factors collected, and gets WindOnOverhang set to Top. Data saved at 1008 only gets the
        /// WindOnOverhang step and the 1010 wind-option step.
        /// </summary>
        private void PerformCustomDeserialization(SerializationInfo info) {
            // Without the ASCEProperties key, the version is taken from the older
            // loadingStandardFileVersion key, or set to 1000 when that is also missing, so the
            // oldest data falls into the full re-initialization below.
            if (!SerializationHelper.ContainsName(info, "ASCEProperties+serializationVersion")) {
                // This assignment was necessary because the ASCE Standard was used and the ASCE File version was 2.
                if (SerializationHelper.ContainsName(info, "loadingStandardFileVersion")) serializationVersion = info.GetInt16("loadingStandardFileVersion");
                else serializationVersion = 1000;
            }
            
            // For data older than 1003, Initialize replaces every ASCE setting that SetFields just
            // restored with the defaults, while base-class settings keep their restored values.
            if (serializationVersion < 1003) {
                this.Initialize();
            }
            else if (this.serializationVersion == 1003) { // ASCE Only
                // Must run before DeserializeUnitChanges, which converts the raw windSpeed and
                // groundSnowLoad values this step reads.
                this.DeserializeVersion1003(info);
                this.DeserializeUnitChanges();
            }
            else if (this.serializationVersion == 1004) { // ASCE Only
                // Version 1004 data already has its fields restored by SetFields, so it only needs
                // the unit conversion.
                this.DeserializeUnitChanges();
            }
            //old versions do not understand the new units, so we convert
            if (serializationVersion < 1007) {
                // Versions below 1007 take only this branch of the if/else. The WaterTankDist
                // reset below applies to version 1007 alone.
                SetupLegacyLoadDurationFactor(info, serializationVersion);
            } else if (serializationVersion < 1008) {
                // Resets the water tank distance to the 144-inch default for version 1007 data,
                // replacing whatever value was restored.
                this.WaterTankDist = UnitsAPI.ConvertToInternal(144.0, LengthMeasurementUnit.Inches); // 12'
            }
            if (serializationVersion < 1009) {
                // Versions before 1009 did not store this setting, so it is set to Location.Top.
                WindOnOverhang = Location.Top;
            }
            // 1010: version to store "consider wind loading" as WindConsiderationOption
            if (serializationVersion < 1010 && !DoesFieldExist("considerWindLoading", info)) {
                // this for cases that a Java-based serialization (where value did not get stored)
                windConsiderationOption = (considerWindLoading ? WindConsiderationOptions.Yes : WindConsiderationOptions.No);
            }
        }

        /// <summary> taking apart and re-assembling the pre-v7 array of floats </summary>
        private void SetupLegacyLoadDurationFactor(SerializationInfo info, int version) {
            //version 1006 and before had this structured differently
            this.legacyLdfStorage = new float[] { 0.9f, 1.0f, 1.25f, 1.15f, 1.6f, 1.6f }; //this is the exact format of the floats from the v6 serialization.  We will populate these with what we can could from various version serializations
            // Each slot keeps its starting value unless its key exists. Slots 0 to 5 hold dead,
            // live, roof live, snow, wind and seismic, which is the order
            // CleanUpLdfFactorsAfterJobLoad writes them into DeadOnlyDOL, FloorDOL, ConstrDOL,
            // SnowDOL, WindDOL and SeismicDOL. For example, a file with no ldfSnow key leaves slot
            // 3 at 1.15.
            if (DoesFieldExist("LoadingStandardProperties+ldfDead", info)) this.legacyLdfStorage[0] = info.GetSingle("LoadingStandardProperties+ldfDead");
            if (DoesFieldExist("LoadingStandardProperties+ldfLive", info)) this.legacyLdfStorage[1] = info.GetSingle("LoadingStandardProperties+ldfLive");
            if (DoesFieldExist("LoadingStandardProperties+ldfRoofLive", info)) this.legacyLdfStorage[2] = info.GetSingle("LoadingStandardProperties+ldfRoofLive");
            if (DoesFieldExist("LoadingStandardProperties+ldfSnow", info)) this.legacyLdfStorage[3] = info.GetSingle("LoadingStandardProperties+ldfSnow");
            if (DoesFieldExist("LoadingStandardProperties+ldfWind", info)) this.legacyLdfStorage[4] = info.GetSingle("LoadingStandardProperties+ldfWind");
            if (DoesFieldExist("LoadingStandardProperties+ldfSeismic", info)) this.legacyLdfStorage[5] = info.GetSingle("LoadingStandardProperties+ldfSeismic");
        }

        /// <summary>
        /// Updates the ldf table based on the ldf settings in the options.
        /// </summary>
        /// <returns>true iff the ldf table was updated.</returns>
        internal bool CleanUpLdfFactorsAfterJobLoad(EngineeringCountryLoadingOptions loadingOptions) {
            // legacyLdfStorage is non-null only after a pre-1007 load. The first call copies the
            // six factors into the WoodDry values and returns true. Clearing the array makes later
            // calls return false without overwriting WoodDry values that may have been edited
            // since.
            if (this.legacyLdfStorage != null) {
                loadingOptions.DeadOnlyDOL.WoodDry = this.legacyLdfStorage[0];
                loadingOptions.FloorDOL.WoodDry = this.legacyLdfStorage[1];
                loadingOptions.ConstrDOL.WoodDry = this.legacyLdfStorage[2];
                loadingOptions.SnowDOL.WoodDry = this.legacyLdfStorage[3];
                loadingOptions.WindDOL.WoodDry = this.legacyLdfStorage[4];
                loadingOptions.SeismicDOL.WoodDry = this.legacyLdfStorage[5];

                this.legacyLdfStorage = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called for versions 1003 and 1004. The speed and pressure are converted from mph and psf
        /// into internal units now, while the ground heights are only flagged and are rescaled on
        /// the first GroundHeights read.
        /// </summary>
        private void DeserializeUnitChanges() {
            this.windSpeed = UnitsAPI.ConvertToInternal(this.windSpeed, SpeedMeasurementUnit.MilesPerHour);
            this.groundSnowLoad = UnitsAPI.ConvertToInternal(this.groundSnowLoad, PressureMeasurementUnit.PoundsPerSquareFeet);
            this.cleanUpGroundHeightUnits = true;
        }

        /// <summary> this gets called to change units of the ground heights at a valid time </summary>
        private void CleanupOldGroundHeights() { // this looks really stupid, but there are 2 Heights: ASCE and HVHZ
            // Multiplies all eight directions by 12, so 5 becomes 60, and then clears the flag so
            // repeated reads do not scale again. If groundHeights is null, the flag stays set and
            // the scaling happens on the first read that finds a value.
            if (this.cleanUpGroundHeightUnits && (this.groundHeights != null)) {
                this.groundHeights.North *= 12f;
                this.groundHeights.South *= 12f;
                this.groundHeights.East *= 12f;
                this.groundHeights.West *= 12f;
                this.groundHeights.NorthEast *= 12f;
                this.groundHeights.NorthWest *= 12f;
                this.groundHeights.SouthEast *= 12f;
                this.groundHeights.SouthWest *= 12f;
                this.cleanUpGroundHeightUnits = false;
            }
        }

        /// <summary>
        /// Reads each stored value under its bare field name with an explicit type. A field is
        /// overwritten only when its key exists, so any missing key keeps the value set before this
        /// call.
        /// </summary>
        private void DeserializeVersion1003(SerializationInfo info) {
            if (DoesFieldExist("_importanceFactor", info)) _importanceFactor = (ImportanceFactor)info.GetValue("_importanceFactor", typeof(ImportanceFactor));
            if (DoesFieldExist("exposureCategories", info)) exposureCategories = (DirectionalEnums)info.GetValue("exposureCategories", typeof(DirectionalEnums));

            if (DoesFieldExist("buildingNaturalFrequency", info)) buildingNaturalFrequency = info.GetSingle("buildingNaturalFrequency");
            if (DoesFieldExist("buildingRigidity", info)) buildingRigidity = (BuildingRigidityClassification)info.GetValue("buildingRigidity", typeof(BuildingRigidityClassification));
            if (DoesFieldExist("considerWindLoading", info)) considerWindLoading = info.GetBoolean("considerWindLoading");
            if (DoesFieldExist("dampingRatio", info)) dampingRatio = info.GetSingle("dampingRatio");
            if (DoesFieldExist("enclosureClassification", info)) enclosureClassification = (EnclosureClassification)info.GetValue("enclosureClassification", typeof(EnclosureClassification));
            if (DoesFieldExist("groundHeights", info)) groundHeights = (DirectionalFloats)info.GetValue("groundHeights", typeof(DirectionalFloats));
            if (DoesFieldExist("numberOfWindDirections", info)) numberOfWindDirections = (NumberOfWindDirections)info.GetValue("numberOfWindDirections", typeof(NumberOfWindDirections));
            if (DoesFieldExist("topographicFactor", info)) topographicFactor = info.GetSingle("topographicFactor");
            if (DoesFieldExist("windDirectionalityFactor", info)) windDirectionalityFactor = info.GetSingle("windDirectionalityFactor");
            if (DoesFieldExist("windLoadingMethod", info)) windLoadingMethod = (WindLoadingMethod)info.GetValue("windLoadingMethod", typeof(WindLoadingMethod));
            if (DoesFieldExist("windSpeed", info)) windSpeed = info.GetSingle("windSpeed");

            if (DoesFieldExist("considerSnowLoading", info)) considerSnowLoading = info.GetBoolean("considerSnowLoading");
            if (DoesFieldExist("eaveOverhangFactor", info)) eaveOverhangFactor = info.GetSingle("eaveOverhangFactor");
            if (DoesFieldExist("groundSnowLoad", info)) groundSnowLoad = info.GetSingle("groundSnowLoad");
            if (DoesFieldExist("rainOnSnowSurcharge", info)) rainOnSnowSurcharge = (RainOnSnowSurcharge)info.GetValue("rainOnSnowSurcharge", typeof(RainOnSnowSurcharge));
            if (DoesFieldExist("roofExposure", info)) roofExposure = (RoofExposure)info.GetValue("roofExposure", typeof(RoofExposure));
            if (DoesFieldExist("roofRValue", info)) roofRValue = info.GetSingle("roofRValue");
            if (DoesFieldExist("roofSurface", info)) roofSurface = (RoofSurface)info.GetValue("roofSurface", typeof(RoofSurface));
            if (DoesFieldExist("roofVentilation", info)) roofVentilation = (RoofVentilation)info.GetValue("roofVentilation", typeof(RoofVentilation));
            if (DoesFieldExist("snowDesignMethod", info)) snowDesignMethod = (SnowDesignMethod)info.GetValue("snowDesignMethod", typeof(SnowDesignMethod));
            if (DoesFieldExist("thermalFactor", info)) thermalFactor = (ThermalFactor)info.GetValue("thermalFactor", typeof(ThermalFactor));
        }

        /// <summary>
        /// Returns whether the key is present in info. It is used as a guard so that Get* calls are
        /// made only for keys that exist.
        /// </summary>
        private bool DoesFieldExist(string fieldName, SerializationInfo info) {
            if (!SerializationHelper.ContainsName(info, fieldName) ) return (false);

            return (true);
        }
        #endregion //serialization

        #region Initialization

        /// <summary>
        /// The base defaults come first, then Initialize, so any setting both of them touch ends
        /// with the ASCE value.
        /// </summary>
        public override void InitializeDefaultValues() {
            base.InitializeDefaultValues();
            this.Initialize();
        }

        /// <summary>
        /// Wraps this instance in the ASCE display settings object used for the UI.
        /// </summary>
        public override DisplayPropertiesBase CreateDisplayProperties() {
            return new DisplayASCEJobSettings(this);
        }
        #endregion // Initialization

        #region Abstract Members

        /// <summary>
        /// Concrete standards supply these members. Name and the display strings are per-standard
        /// text, and the Is*Browsable flags report per standard which wind method choices are
        /// offered.
        /// </summary>
        public abstract float MinLengthOfRoofUpwindOfDrift { get; }

        public abstract string RiskOrImportanceDisplayName { get; }

        public abstract string RiskOrImportanceHelpDesc { get; }

        public abstract bool IsMWFRSMethodBrowsable { get; }

        public abstract bool IsCAndCMethodBrowsable { get; }

        public abstract bool IsWindMethodBrowsable { get; }

        public abstract string Name { get; }

        public abstract bool ShouldApplyLeewardSnowDriftSurcharge { get; }
        #endregion // Abstract Members

        #region wind

        /// <summary>
        /// Returns 0 whenever considerWindLoading is false. The WindConsiderationOption setter
        /// clears that flag only for No, so UserDefined still returns the stored speed.
        /// </summary>
        public override float GetWindSpeed() {
            if ( !this.IsWindLoadingEnabled ) return 0.0f;
            return this.WindSpeed;
        }

        public override float GetWindVelocityPressure() {
            // Always 0 for this class.
            return 0.0f;
        }
        #endregion //wind

        #region snow

        public override float GetGroundSnowLoad() {
            // Returns 0 when snow loading is off, otherwise the stored ground snow load in
            // internal units.
            if ( !this.IsSnowLoadingEnabled ) return 0.0f;
            return this.GroundSnowLoad;
        }
        #endregion //snow

        #region General

        public override bool AllowGSLFactorLC1Edit {
            get { return this.allowGSLFactorLC1Edit; }
            set { this.allowGSLFactorLC1Edit = value; }
        }

        /// <summary>
        /// The solar panel loading of the standard; the United States settings offer none, so it
        /// stays as it is set.
        /// </summary>
        public override SolarLoadCondition SolarLoadingCondition {
            get { return this.solarLoadingCondition; }
            set { this.solarLoadingCondition = value; }
        }
        #endregion //General

#region Variables

        /// <summary>
        /// Excluded from saving. The two values below exist only between a load and their one-time
        /// cleanup, so a fresh object or a copy starts with null and false.
        /// </summary>
        [NonSerialized]
        private float[] legacyLdfStorage = null;
        [NonSerialized]
        private bool cleanUpGroundHeightUnits = false;
        private bool allowGSLFactorLC1Edit = false;
        private SolarLoadCondition solarLoadingCondition;

        private ImportanceFactor _importanceFactor;
        private bool considerWindLoading;
        private NumberOfWindDirections numberOfWindDirections;
        private float windSpeed;
        private float topographicFactor;
        private float windDirectionalityFactor;
        private EnclosureClassification enclosureClassification;
        private BuildingRigidityClassification buildingRigidity;
        private float dampingRatio;
        private float buildingNaturalFrequency;
        private bool considerSnowLoading;
        private WindConsiderationOptions windConsiderationOption;
        private SnowDesignMethod snowDesignMethod;
        private float roofRValue;
        private RoofVentilation roofVentilation;
        private ThermalFactor thermalFactor;
        private double winterWindParameterW2;
        private float groundSnowLoad;
        private RoofExposure roofExposure;
        private RainOnSnowSurcharge rainOnSnowSurcharge;
        private RoofSurface roofSurface;
        private float eaveOverhangFactor;
        private bool considerRainLoading;
        private RainConsiderationOptions rainConsiderationOption;
        private float rainLoadRoof;
        private float rainIntensityRoof;
        private bool csForFarmApplications;
        private float useLoangSpanDesign;
        private float groundHeight;
        private bool isConstructionLoadingEnabled;
        private bool isSlipperyRoof;
        private int loadRemovalType;
        private LormeNix.Defaults.ExposureCategory exposureCategoryEng;
        private LoadingStandardType snowDesignCodeType;
        private double minimumRoofRegularLoad;
        private bool useRoofRegularLoadAsMinimum;
        private float thermalCtFactorValue = 1.2f;

        //the NA properties->UI connection needs the latter functions to work from a field and not the original backing field.
        //also allows us to eliminate the rest of the "02"/"03" circumlocutions
        private DirectionalEnums exposureCategories;  //values of the ASCE.ExposureCategory
        /// <summary>
        /// The setter replaces the container. The Directions setter later changes IsEight on
        /// whichever instance is current at that time.
        /// </summary>
        public DirectionalEnums ExposureCategories {
            get { return this.exposureCategories; }
            set { this.exposureCategories = value; }
        }

        /// <summary>
        /// Casts the stored value for the requested direction to this namespace's ExposureCategory.
        /// Any direction outside the eight listed returns FlatOpenTerrain.
        /// </summary>
        public ExposureCategory GetExposureCategory(Direction direction) {
            switch (direction) {
                case Direction.North: return (ExposureCategory)this.exposureCategories.North;
                case Direction.South: return (ExposureCategory)this.exposureCategories.South;
                case Direction.East: return (ExposureCategory)this.exposureCategories.East;
                case Direction.West: return (ExposureCategory)this.exposureCategories.West;
                case Direction.NorthEast: return (ExposureCategory)this.exposureCategories.NorthEast;
                case Direction.NorthWest: return (ExposureCategory)this.exposureCategories.NorthWest;
                case Direction.SouthEast: return (ExposureCategory)this.exposureCategories.SouthEast;
                case Direction.SouthWest: return (ExposureCategory)this.exposureCategories.SouthWest;

                //mistake
                default: return ExposureCategory.FlatOpenTerrain;
            }
        }
        #endregion // Variables

        public ImportanceFactor ImportanceFactor {
            get { return this._importanceFactor; }
            set { this._importanceFactor = value; }
        }

        private MDSMLayoutLoadedTrussDesignMethodsEnum _mdsmLayoutLoadedTrussDesignMethod;
        public override MDSMLayoutLoadedTrussDesignMethodsEnum MDSMLayoutLoadedTrussDesignMethod {
            get { return this._mdsmLayoutLoadedTrussDesignMethod; }
            set { this._mdsmLayoutLoadedTrussDesignMethod = value; }
        }

        #region Wind Properties
        
        // Required by IJobSettings
        public bool IsWindLoadingEnabled {
            // Writes the bool directly without changing windConsiderationOption, so the two can
            // differ. Only the WindConsiderationOption setter keeps them in step.
            get { return this.considerWindLoading; }
            set { this.considerWindLoading = value; }
        }
        
        // Required by IJobSettings
        public override bool IsUserWindLoadingEnabled {
            // True only for UserDefined. Both Yes and UserDefined leave wind loading enabled.
            get { return this.WindConsiderationOption == WindConsiderationOptions.UserDefined; }
        }

        public NumberOfWindDirections Directions {
            get { return this.numberOfWindDirections; }
            // Stores the count and tells both directional containers whether eight directions are
            // in use. GroundHeights is read through its getter, so a pending rescale runs here
            // too.
            set {
                this.numberOfWindDirections = value;
                bool isEight = this.numberOfWindDirections == NumberOfWindDirections.Eight;
                this.exposureCategories.IsEight = isEight;
                this.GroundHeights.IsEight = isEight;
            }
        }
        
        /// <summary>
        /// Reads through the GroundHeights getter so a pending rescale is applied first. A
        /// direction not listed returns 0.
        /// </summary>
        public float GetGroundHeight(Direction windDirection) {
            switch (windDirection) {
                case Direction.North: return this.GroundHeights.North;
                case Direction.South: return this.GroundHeights.South;
                case Direction.East: return this.GroundHeights.East;
                case Direction.West: return this.GroundHeights.West;
                case Direction.NorthEast: return this.GroundHeights.NorthEast;
                case Direction.NorthWest: return this.GroundHeights.NorthWest;
                case Direction.SouthEast: return this.GroundHeights.SouthEast;
                case Direction.SouthWest: return this.GroundHeights.SouthWest;
            }
            return 0.0f;
        }

        private WindLoadingMethod windLoadingMethod; //use an enum and tell the UI we're using an enum.

        public WindLoadingMethod Method {
            get { return this.windLoadingMethod; }
            set { this.windLoadingMethod = value; }
        }

        private CAndCMethodTypes cAndCMethod;

        public CAndCMethodTypes CAndCMethod {
            get { return this.cAndCMethod; }
            set { this.cAndCMethod = value; }
        }

        private MWFRSMethodTypes mwfrsMethod;

        public MWFRSMethodTypes MWFRSMethod {
            get { return this.mwfrsMethod; }
            set { this.mwfrsMethod = value; }
        }

        /// <summary>
        /// The value is in internal speed units. Old versions 1003 and 1004 stored mph and are
        /// converted on load.
        /// </summary>
        public float WindSpeed {
            get { return this.windSpeed; }
            set { this.windSpeed = value; }
        }

        private DirectionalFloats groundHeights;
        public DirectionalFloats GroundHeights {
            // Every read runs CleanupOldGroundHeights first. This is what applies the deferred x12
            // rescale to data loaded from versions 1003 and 1004.
            get {
                this.CleanupOldGroundHeights();
                return this.groundHeights;
            }
            set { 
                this.groundHeights = value;
            }
        }

        public float TopographicFactor {
            get { return this.topographicFactor; }
            set { this.topographicFactor = value; }
        }

        public float WindDirectionalityFactor {
            get { return this.windDirectionalityFactor; }
            set { this.windDirectionalityFactor = value; }
        }

        public EnclosureClassification EnclosureClassification {
            get { return this.enclosureClassification; }
            set { this.enclosureClassification = value; }
        }

        public BuildingRigidityClassification BuildingRigidity {
            get { return this.buildingRigidity; }
            set { this.buildingRigidity = value; }
        }

        public float DampingRatio {
            get { return this.dampingRatio; }
            set { this.dampingRatio = value; }
        }

        public float BuildingNaturalFrequency {
            get { return this.buildingNaturalFrequency; }
            set { this.buildingNaturalFrequency = value; }
        }

        public float InitialEffectiveArea {
            get { return UnitsAPI.ConvertToInternal(70f, PressureMeasurementUnit.PoundsPerSquareFeet); }
        }

        /// <summary>
        /// Farm_Buildings depends on wind speed. At or below 100 mph it is 0.87, and above that it
        /// is 0.77, so the default of 90 mph gives 0.87 and 110 mph gives 0.77.
        /// General_Construction is 1.0, and every other category, listed or not, is 1.15.
        /// </summary>
        public virtual float ImportanceFactorWind {
            get {
                switch (this.ImportanceFactor) {
                    case ImportanceFactor.Farm_Buildings: {
                            // this ends up being a redundant conversion, as .CheckWindLoads will create a string with what might be different units.  Therefore they're probably wrong.
                            const float message_windSpeedLimit = 100f; // 100 mph in UnitsAPI.InternalWindSpeedUnit
                            // Converting the limit puts it in the same internal units as WindSpeed
                            // before the comparison.
                            float windSpeedLimit = UnitsAPI.ConvertToInternal(message_windSpeedLimit, SpeedMeasurementUnit.MilesPerHour);
                            // if less than 100 then means no check in ASCE7.Loading
                            return (this.WindSpeed <= windSpeedLimit) ? (0.87f) : (0.77f);
                        }
                    case ImportanceFactor.General_Construction: return 1.0f;
                    case ImportanceFactor.Assembly_Halls:  case ImportanceFactor.Essential_Facilities: return 1.15f;
                    default: return 1.15f;
                }
            }
        }

        /// <summary>
        /// These min/max pairs are built from float's extreme values, so they put no practical
        /// bound on the values they check.
        /// </summary>
        public override double[] GetMinMaxBuildingLength {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }
        public override double[] GetMinMaxBuildingWidth {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }
        public override double[] GetMinMaxWindTrussDistFromRoofEnd {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }
        public override double[] GetMinMaxWindInternalPressure {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, PressureMeasurementUnit.PoundsPerSquareFeet), UnitsAPI.ConvertToInternal(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet) }; }
        }
        public override double[] GetMinMaxWindExternalPressure {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, PressureMeasurementUnit.PoundsPerSquareFeet), UnitsAPI.ConvertToInternal(Single.MaxValue, PressureMeasurementUnit.PoundsPerSquareFeet) }; }
        }
        #endregion wind

        #region snow
        public bool IsSnowLoadingEnabled {
            get { return this.considerSnowLoading; }
            set { this.considerSnowLoading = value; }
        } // required by JobSettings? no, but maybe by UI

        /// <summary>
        /// Keeps considerWindLoading consistent with the option: No turns wind loading off, and any
        /// other option turns it on.
        /// </summary>
        public WindConsiderationOptions WindConsiderationOption {
            get { return this.windConsiderationOption; }
            set {
                this.windConsiderationOption = value;
                if (this.windConsiderationOption == WindConsiderationOptions.No) {
                    this.considerWindLoading = false;
                } else this.considerWindLoading = true;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change the upper slope limit. The lower limit below is fixed.
        /// </summary>
        public virtual float MaxUnbalancedSlope { get { return 70.0f; } }
        public float MinUnbalancedSlope { get { return 2.38f; } }

        public SnowDesignMethod SnowDesignMethod {
            get { return this.snowDesignMethod; }
            set { this.snowDesignMethod = value; }
        }

        public float RoofRValue {
            get { return this.roofRValue; }
            set { this.roofRValue = value; }
        }

        public RoofVentilation RoofVentilation {
            get { return this.roofVentilation; }
            set { this.roofVentilation = value; }
        }

        public ThermalFactor ThermalFactor {
            get { return this.thermalFactor; }
            set { this.thermalFactor = value; }
        }

        public double WinterWindParameterW2 {
            get { return this.winterWindParameterW2; }
            set { this.winterWindParameterW2 = value; }
        }
        
        public float ThermalCtFactorValue {
            get { return this.thermalCtFactorValue; }
            set { this.thermalCtFactorValue = value; }
        }

        public float Cb { get { return 0.7f; } }

        /// <summary>
        /// ASCE_KeptBelowFreezing is not listed here, but ThermalFactorValue still maps it to 1.3
        /// if it is stored.
        /// </summary>
        public virtual Enum[] ValidThermalFactors {
            get {
                return new Enum[] { ThermalFactor.ASCE_Other, ThermalFactor.ASCE_JustBelowFreezing, ThermalFactor.ASCE_JustAboveFreezing, ThermalFactor.ASCE_ContinuouslyHeated };
            }
        }

        public float ThermalFactorValue {
            get {
                // Depends on the order of the BuildingCode.LoadingStandardType values. CRIB and
                // any later standard use the user-entered ThermalCtFactorValue instead of the
                // table.
                if (this.LoadingStandard >= BuildingCode.LoadingStandardType.CRIB) // MSC Thermal Factor 
                    return ThermalCtFactorValue;

                // Outside that branch, the stored enum picks a fixed value. The default
                // JustAboveFreezing gives 1.1, and any value not listed gives 1.0.
                switch (this.ThermalFactor) {
                    case ThermalFactor.ASCE_Other: // LH Zone
                        return 1.0f;
                    case ThermalFactor.ASCE_JustAboveFreezing: // MH Zone
                        return 1.1f;
                    case ThermalFactor.ASCE_JustBelowFreezing: // HH
                        return 1.2f;
                    case ThermalFactor.ASCE_KeptBelowFreezing: // VH Zone
                        return 1.3f;
                    case ThermalFactor.ASCE_ContinuouslyHeated: // Heated Structure
                        return 0.85f;
                    default: // If a zone is undefined
                        return 1.0f;
                }
            }
        }

        public float GroundSnowLoad {
            get { return this.groundSnowLoad; }
            set { this.groundSnowLoad = value; }
        }

        public RoofExposure RoofExposure {
            get { return this.roofExposure; }
            set { this.roofExposure = value; }
        }

        public RainOnSnowSurcharge RainOnSnowSurcharge {
            get { return this.rainOnSnowSurcharge; }
            set { this.rainOnSnowSurcharge = value; }
        }

        public RoofSurface RoofSurface {
            get { return this.roofSurface; }
            set { this.roofSurface = value; }
        }

        public float EaveOverhangFactor {
            get { return this.eaveOverhangFactor; }
            set { this.eaveOverhangFactor = value; }
        }
        
        /// <summary>
        /// Only Assembly_Halls and Essential_Facilities differ from the wind table. Any category
        /// not listed gives 1.2 here, compared with 1.15 for wind.
        /// </summary>
        public float ImportanceFactorSnow {
            get {
                switch (this.ImportanceFactor) {
                    case ImportanceFactor.Farm_Buildings: return 0.8f; // nobody uses this, but here for other reasons
                    case ImportanceFactor.General_Construction: return 1.0f;
                    case ImportanceFactor.Assembly_Halls: return 1.1f;
                    case ImportanceFactor.Essential_Facilities: return 1.2f;
                    default: return 1.2f;
                }
            }
        }

        /// <summary>
        /// Two-level lookup, roof exposure first and then exposure category. For example,
        /// ASCE_Partial with FlatOpenTerrain gives 0.9 and ASCE_Sheltered with SuburbanAreas gives
        /// 1.2. Any roof exposure or category not listed gives 1.0.
        /// </summary>
        public float GetExposureFactorValue(ExposureCategory exposureCategory, RoofExposure roofExposure) {
            switch (roofExposure) {
                case RoofExposure.ASCE_Full: // class 3
                    switch (exposureCategory) {
                        case ExposureCategory.SnowLoadingOnly: return 1.1f;
                        case ExposureCategory.SuburbanAreas:  case ExposureCategory.ScatteredObstructions: return 0.9f;
                        case ExposureCategory.FlatOpenTerrain: return 0.8f;
                        case ExposureCategory.AboveTreeline: case ExposureCategory.AlaskaOpenField: return 0.7f;
                        default: return 1.0f;
                    }
                case RoofExposure.ASCE_Partial: // class 2
                    switch (exposureCategory) {
                        case ExposureCategory.SnowLoadingOnly: return 1.1f;
                        case ExposureCategory.SuburbanAreas:  case ExposureCategory.ScatteredObstructions: return 1.0f;
                        case ExposureCategory.FlatOpenTerrain: return 0.9f;
                        case ExposureCategory.AboveTreeline: case ExposureCategory.AlaskaOpenField: return 0.8f;
                        default: return 1.0f;
                    }
                case RoofExposure.ASCE_Sheltered: // class 1
                    switch (exposureCategory) {
                        case ExposureCategory.SnowLoadingOnly: return 1.3f;
                        case ExposureCategory.SuburbanAreas: return 1.2f;
                        case ExposureCategory.ScatteredObstructions: return 1.1f;
                        case ExposureCategory.FlatOpenTerrain: return 1.0f;
                        case ExposureCategory.AboveTreeline:  case ExposureCategory.AlaskaOpenField: return 0.8f;
                        default: return 1.0f;
                    }
                default:
                    return 1.0f;
            }
        }

        /// <summary>
        /// Virtual, and its first entry sets the default ExposureCategoryEng in Initialize, so
        /// reordering the list changes that default.
        /// </summary>
        public virtual Enum[] ValidSnowAndWindExposureCategories {
            get { return new Enum[] { ExposureCategory.SuburbanAreas, ExposureCategory.ScatteredObstructions, ExposureCategory.FlatOpenTerrain }; }
        }

        public virtual Enum[] ValidSnowExposureCategories { // note: ICC ASCE allows users to input whatever they want for snow
            get {
                // Enum.GetValues returns a plain Array, so it is copied into an Enum[] to match
                // the property type. The result includes every member of ExposureCategory.
                Array tempArray = Enum.GetValues(typeof(ExposureCategory));
                Enum[] values = new Enum[tempArray.Length]; tempArray.CopyTo(values, 0);
                return values;
            }
        }
        #endregion snow

        public bool IsRainLoadingEnabled {
            get { return this.considerRainLoading; }
            // The loads are cleared only on a change from true to false. Setting false when rain
            // is already off leaves rainLoadRoof and rainIntensityRoof untouched.
            set {
                // Clear SPECIFIED/Calculated Rain Loads if Rain Load is turned off or no longer meets Simple Diaphragm minimum criteria
                if (this.considerRainLoading && !value) {
                    this.rainLoadRoof = 0.0f;
                    this.rainIntensityRoof = 0.0f;
                }
                this.considerRainLoading = value;
            }
        }

        public RainConsiderationOptions RainConsiderationOption {
            get { return this.rainConsiderationOption; }
            set { this.rainConsiderationOption = value; }
        }

        public float RainLoadRoof {
            get { return this.rainLoadRoof; }
            set { this.rainLoadRoof = value; }
        }

        public float RainIntensityRoof {
            get { return this.rainIntensityRoof; }
            set { this.rainIntensityRoof = value; }
        }

        public bool CsForFarmApplications{
            get { return this.csForFarmApplications; }
            set { this.csForFarmApplications  = value; }
        }

        public float UseLoangSpanDesign{
            get { return this.useLoangSpanDesign; }
            set { this.useLoangSpanDesign = value; }
        }

        public override float AllowedMinFloorTopChordLiveLoad {
            // All four floor chord minimums are 0 psf converted to internal units.
            get { return UnitsAPI.ConvertToInternal(0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
        }

        public override float AllowedMinFloorTopChordDeadLoad {
            get { return UnitsAPI.ConvertToInternal(0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
        }

        public override float AllowedMinFloorBottomChordLiveLoad {
            get { return UnitsAPI.ConvertToInternal(0f, PressureMeasurementUnit.PoundsPerSquareFeet); }
        }

        public override float AllowedMinFloorBottomChordDeadLoad {
            get { return UnitsAPI.ConvertToInternal(0f, PressureMeasurementUnit.PoundsPerSquareFeet); } // was 0 previously as well in ASCE
        }

        public override double[] GetMinMaxAllowedWaterTankDim {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }

        public override double[] GetMinMaxWaterTankDist {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }

        public override double[] GetMinMaxWaterTankWeightPerTruss {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, MassMeasurementUnit.Kilogram), UnitsAPI.ConvertToInternal(Single.MaxValue, MassMeasurementUnit.Kilogram) }; }
        }

		#region ICC Specific
        /// <summary>
        /// Above 70 this always returns false. Otherwise the slope must reach 70/Width + 0.5. For
        /// example, Width 40 gives a threshold of 2.25, so slope 3 returns true and slope 2 returns
        /// false. A Width of 0 makes the float division infinite, so it returns false.
        /// </summary>
        public virtual bool UnbalancedPressureCalculationRequired(float slope, float Width) {
            if (slope > 70.0f) return false;
            if (slope < (70.0f / Width + 0.5)) return false;
            return true;
        }

		/// <summary>
		/// Raises pressureSnow to at least minPressure when the slope is 0 or at most 70/width +
		/// 0.5. With width 40, slope 2 is raised and slope 3 is left as is. At exactly 2.25 the
		/// minimum is applied, and UnbalancedPressureCalculationRequired also returns true, because
		/// that method uses a strict comparison. Width 0 makes the threshold infinite, so the
		/// minimum is always applied.
		/// </summary>
		public virtual float CalculateUniformSnowPressure(float slope, float pressureSnow, float minPressure, float width) {
            if ((slope == 0.0f) || (slope <= (70.0f / width + 0.5f))) {
                pressureSnow = Math.Max(minPressure, pressureSnow);
            }
            return pressureSnow;
        }
        #endregion // ICC Specific

        #region General
        public LoadingStandardType SnowDesignCodeType {
            get { return this.snowDesignCodeType; }
            set { this.snowDesignCodeType = value; }
        }

        public LormeNix.Defaults.ExposureCategory ExposureCategoryEng { 
            get { return this.exposureCategoryEng; }
            set { this.exposureCategoryEng = value; } 
        }

        public float GroundHeight {
            get { return this.groundHeight; }
            set { this.groundHeight = value; }
        }

        public bool IsConstructionLoadingEnabled {
            get { return this.isConstructionLoadingEnabled; }
            set { this.isConstructionLoadingEnabled = value; }
        }

        public bool IsSlipperyRoof {
            get { return this.isSlipperyRoof; }
            set { this.isSlipperyRoof = value; }
        }

        public int LoadRemovalType {
            get { return this.loadRemovalType; }
            set { this.loadRemovalType = value; }
        }

        private float windHtAboveGrd = 0;
        public override float WindHtAboveGrd {
            get { return this.windHtAboveGrd; }
            set { this.windHtAboveGrd = value; }
        }

        private double windMaxTopDead = 0;
        /// <summary>
        /// The getter is protected, so callers outside the class hierarchy read this value through
        /// the clamped GetWindMaxTopDead.
        /// </summary>
        public double WindMaxTopDead {
            protected get { return this.windMaxTopDead; }
            set { this.windMaxTopDead = value; }
        }

        private double windMaxBotDead = 0;
        public double WindMaxBotDead {
            protected get { return this.windMaxBotDead; }
            set { this.windMaxBotDead = value; }
        }

        /// <summary>
        /// Clamps the stored value into the range from 0 to 0.6 times the roof top chord dead load,
        /// but only for a BuildingCodePropertiesNA whose RemoveWindLC is false; otherwise it
        /// returns the raw value. For example, with a dead load of 10 the cap is 6, so a stored 8
        /// returns 6 and a stored -1 returns 0.
        /// </summary>
        public virtual double GetWindMaxTopDead(IBuildingCode buildingCode) {
            var buildingCodeNa = buildingCode as BuildingCodePropertiesNA;
            if (buildingCodeNa != null && !buildingCodeNa.LoadingOptions.RemoveWindLC) {
                // Based on ASCE-7 1136.3.3 (A) and subject to ICC ASCE address on windMaxTopDead. Balanced and Unbalanced Loads.
                float topChordFactor130 = 0.6f * buildingCode.RoofTopChordDeadLoad;
                if (this.windMaxTopDead > topChordFactor130) return topChordFactor130;
                if (this.windMaxTopDead < 0.0) return 0.0f;
            }
            return this.windMaxTopDead;
        }

        /// <summary>
        /// Same clamp as GetWindMaxTopDead, applied to the bottom chord dead load.
        /// </summary>
        public virtual double GetWindMaxBotDead(IBuildingCode buildingCode) {
            var buildingCodeNa = buildingCode as BuildingCodePropertiesNA;
            if (buildingCodeNa != null && !buildingCodeNa.LoadingOptions.RemoveWindLC) {
                // Based on ASCE-7 1136.3.3 (B) and subject to ICC ASCE address on windMaxBotDead.
                float bottomChordFactor130 = 0.6f * buildingCode.RoofBottomChordDeadLoad;
                if (this.windMaxBotDead > bottomChordFactor130) return bottomChordFactor130;
                if (this.windMaxBotDead < 0.0) return 0.0f;
            }
            return this.windMaxBotDead;
        }

        /// <summary>
        /// Checks only the upper limit and does not consider RemoveWindLC. With a bottom chord dead
        /// load of 10, a stored 8 is invalid and a stored -1 is valid. Non-NA building codes are
        /// always valid.
        /// </summary>
        public bool IsWindBottomDeadValid(IBuildingCode buildingCode) {
            bool isValid = true;
            if (buildingCode is BuildingCodePropertiesNA) {
                float chordFactor130 = 0.6f * buildingCode.RoofBottomChordDeadLoad;
                if (this.WindMaxBotDead > chordFactor130) isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Top chord counterpart of IsWindBottomDeadValid, with the same upper-limit-only rule.
        /// </summary>
        public bool IsWindTopDeadValid(IBuildingCode buildingCode) {
            bool isValid = true;
            if (buildingCode is BuildingCodePropertiesNA) {
                float topChordFactor130 = 0.6f * buildingCode.RoofTopChordDeadLoad;
                if (this.WindMaxTopDead > topChordFactor130) isValid = false;
            }
            return isValid;
        }

        private WindLoadingStandardType windLoadingStandardType;
        public WindLoadingStandardType WindLoadingStandardType {
            get { return this.windLoadingStandardType; }
            set { this.windLoadingStandardType = value; }
        }

        public override double[] GetMinMaxStabilizerInstallationLoad {
            // Unlike most ranges here, this one is bounded, from 5 to 2000 pounds per foot
            // converted to internal units.
            get { return new double[2] { UnitsAPI.ConvertToInternal(5.0f, LineLoadMeasurementUnit.PoundsPerFoot), UnitsAPI.ConvertToInternal(2000.0f, LineLoadMeasurementUnit.PoundsPerFoot) }; }
        }

        public override double[] GetMinMaxSprinklerLiveLoad {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, ForceMeasurementUnit.PoundsForce), UnitsAPI.ConvertToInternal(Single.MaxValue, ForceMeasurementUnit.PoundsForce) }; }
        }

        public override double[] GetMinMaxSprinklerDeadLoad {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, ForceMeasurementUnit.PoundsForce), UnitsAPI.ConvertToInternal(Single.MaxValue, ForceMeasurementUnit.PoundsForce) }; }
        }

        public override double[] GetMinMaxOfficeMovingLoad {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, ForceMeasurementUnit.PoundsForce), UnitsAPI.ConvertToInternal(Single.MaxValue, ForceMeasurementUnit.PoundsForce) }; }
        }

        public override double[] GetMinMaxOfficeMovingLoadLength {
            get { return new double[2] { UnitsAPI.ConvertToInternal(Single.MinValue, LengthMeasurementUnit.Feet), UnitsAPI.ConvertToInternal(Single.MaxValue, LengthMeasurementUnit.Feet) }; }
        }

        /// <summary>
        /// The minimum roof regular load for ICC
        /// </summary>
        public double MinimumRoofRegularLoad {
            get { return this.minimumRoofRegularLoad; }
            set { this.minimumRoofRegularLoad = value; }
        }

        /// <summary>
        /// Returns whether the use roof regular load option is enabled for ICC
        /// </summary>
        public bool UseRoofRegularLoadAsMinimum {
            get { return this.useRoofRegularLoadAsMinimum; }
            set { this.useRoofRegularLoadAsMinimum = value; }
        }

        public double CeExp {
            // Uses the roof exposure's integer value as the table row and ExposureCategoryEng as
            // the column, with windsweptArea left at false.
            get { return GetCeFactor((int)this.RoofExposure, this.ExposureCategoryEng); }
        }

        public double CeNoExp {
            // Passes the same arguments as CeExp.
            get { return GetCeFactor((int)this.RoofExposure, this.ExposureCategoryEng); }
        }

        public virtual float GroundElevationFactor // NDS-2012: 1.0 CA,VA
        {
            get { return 1.0f; }
        }

        public virtual float WindHtLowRiseLimit {
            get {
                // NDS-2012: Mean roof height of buildings considered to be low rise = 60'
                return (float)UnitsAPI.ConvertToInternal(60.0, LengthMeasurementUnit.Feet);
            }
        }

        public virtual float FlatTrussSlopeLimit {
            get {
                // NDS-2012: A roof with a slope less than 10 degrees may be designed as a flat roof
                // Returns the internal value in radians so it can be compared to slw95deg, which is measured in radians.
                return (float)UnitsAPI.ConvertToInternal(10.0, AngleMeasurementUnit.Degree);
            }
        }

        /// <summary>
        /// The row is clamped to 0 through 2 and the column to 0 through 5, so an out-of-range row
        /// such as 7 reads row 2 and a negative value reads index 0. A windswept area forces column
        /// 4 for rows 0 and 1. For example, row 1 with column 2 gives 1.0, and with windsweptArea
        /// set it gives 0.8. The table is rebuilt on every call.
        /// </summary>
        public static double GetCeFactor(int roofExposureCategory, LormeNix.Defaults.ExposureCategory exposureCategory, bool windsweptArea = false) {
            double[,] ceTable = new double[,] {
                  //#: A     B     C     D     E     F
                /*A: Column is 'Exposure Category' */
                /*0*/ {1.0,   0.9,  0.9,  0.8,  0.7,  0.7 }, // FullyExp (class 3)
                /*1*/ {1.1,   1.0,  1.0,  0.9,  0.8,  0.8 }, // PartiallyExp (class 2)

                /*2*/ {1.3,   1.2,  1.1,  1.0,  double.MaxValue,  double.MaxValue }, // Sheltered Exp (class 1)
            };

            int maxOfEnum = Math.Max(0, Math.Min(roofExposureCategory, 2));
            int maxOfAtoF = Math.Max(0, Math.Min((int)exposureCategory, 5));
            
            if (windsweptArea) {
                if (maxOfEnum < 2) maxOfAtoF = 4;
            }

            return ceTable[ maxOfEnum, maxOfAtoF ];
        }
        #endregion general
    }
}
