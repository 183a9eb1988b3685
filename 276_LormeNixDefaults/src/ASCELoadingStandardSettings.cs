/*
 * Holds one loading standard's snow, wind, rain and tornado inputs as plain fields behind
 * properties, with defaults, a field-by-field Copy and a memberwise Clone. Snow and construction
 * loading have no flags of their own: both Boolean properties read and write one shared
 * LoadRemovalType field, so setting one can change the other. The constructor calls Initialize, so
 * every new instance starts from the defaults before Copy or Clone duplicates it. Every field the
 * class declares is an enum, double or Boolean, so neither Copy nor Clone leaves references shared
 * between two instances.
 */
using System;

using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.BuildingCode.NorthAmerica;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.Defaults {
    /// <summary>
    /// Marked Serializable so it can be written with the serializable settings objects that use it
    /// as their loading standard; one set of fields serves both the North American and the general
    /// loading standard interfaces.
    /// </summary>
    [Serializable]
    public class ASCELoadingStandardSettings : INALoadingStandardSettings, ILoadingStandardSettings, ICloneable {
        /// <summary>
        /// Declared apart from the field block at the end of the class; Initialize sets it to 1.0
        /// and Copy carries it over like the others.
        /// </summary>
        private double _eaveOverhangFactor;

        #region INALoadingStandardSettings Members

        public LoadingStandardType LoadingStandardType {
            get { return _loadingStandardType; }
            set { _loadingStandardType = value; }
        }

        public WindLoadingStandardType WindLoadingStandardType {
            get { return _windLoadingStandardType; }
            set { _windLoadingStandardType = value; }
        }

        /// <summary>
        /// Reads and writes the same _loadRemovalType as IsConstructionLoadingEnabled rather than a
        /// field of its own.
        /// </summary>
        public bool IsSnowLoadingEnabled {
            get { return _loadRemovalType != LoadRemovalType.REMOVE_SNOW; } // converted for backwards compatibility.
            // Setting true clears only a REMOVE_SNOW state, back to REMOVE_NONE; setting false
            // turns REMOVE_NONE or REMOVE_MAINTENANCE into REMOVE_SNOW. Example: from the default
            // REMOVE_MAINTENANCE, setting this false gives REMOVE_SNOW, which turns construction
            // loading back on. Since one field holds one value, at most one of the two loads is
            // off at a time.
            set { if (value) { if (_loadRemovalType == LoadRemovalType.REMOVE_SNOW) { _loadRemovalType = LoadRemovalType.REMOVE_NONE; } } else { if (_loadRemovalType == LoadRemovalType.REMOVE_NONE || _loadRemovalType == LoadRemovalType.REMOVE_MAINTENANCE) { _loadRemovalType = LoadRemovalType.REMOVE_SNOW; } }  }
        }

        public ImportanceFactor ImportanceFactor {
            get { return _importanceFactor; }
            set { _importanceFactor = value; }
        }

        public ExposureCategory ExposureCategory {
            get { return _exposureCategory; }
            set { _exposureCategory = value; }
        }

        public double GroundSnowLoad {
            get { return _groundSnowLoad; }
            set { _groundSnowLoad = value; }
        }

        public RoofSurface RoofSurfaceCondition {
            get { return _roofSurfaceCondition; }
            set { _roofSurfaceCondition = value; }
        }

        public double EaveOverhangFactor {
            get { return _eaveOverhangFactor; }
            set { _eaveOverhangFactor = value; }
        }

        public ThermalFactor ThermalFactor {
            get { return _thermalFactor; }
            set { _thermalFactor = value; }
        }

        public double ThermalCtFactorValue {
            get { return _thermalCtFactorValue; }
            set { _thermalCtFactorValue = value; }
        }

        public double WindVelocity {
            get { return _windVelocity; }
            set { _windVelocity = value; }
        }

        public double WindDirectionalityFactor {
            get { return _windDirectionalityFactor; }
            set { _windDirectionalityFactor = value; }
        }

        public EnclosureClassification EnclosureClassification {
            get { return _enclosureClassification; }
            set { _enclosureClassification = value; }
        }

        public double GroundHeight {
            get { return _groundHeight; }
            set { _groundHeight = value; }
        }

        public double TopographicFactor {
            get { return _topographicFactor; }
            set { _topographicFactor = value; }
        }

        public BuildingRigidityClassification BuildingRigidity {
            get { return _buildingRigidity; }
            set { _buildingRigidity = value; }
        }

        public NumberOfWindDirections Directions {
            get { return _directions; }
            set { _directions = value; }
        }

        public Boolean IsRainLoadingEnabled {
            get { return _isRainLoadingEnabled; }
            set { _isRainLoadingEnabled = value; }
        }

        public double RainLoadRoof {
            get { return _rainLoad; }
            set { _rainLoad = value; }
        }

        public double RainIntensityRoof {
            get { return _rainIntensity; }
            set { _rainIntensity = value; }
        }
        public Boolean CsForFarmApplications {
            get { return _csForFarmApplications; }
            set { _csForFarmApplications = value; }
        }
        #endregion

        #region ILoadingStandardSettings Members

        /// <summary>
        /// Shares the removal state with IsSnowLoadingEnabled, so reading this after changing snow
        /// loading can give a different answer.
        /// </summary>
        public bool IsConstructionLoadingEnabled {
            get { return _loadRemovalType != LoadRemovalType.REMOVE_MAINTENANCE; } // converted for backwards compatibility.
            // Mirrors the snow setter: true turns REMOVE_MAINTENANCE into REMOVE_NONE, false turns
            // REMOVE_NONE or REMOVE_SNOW into REMOVE_MAINTENANCE. Example: from REMOVE_SNOW,
            // setting this false gives REMOVE_MAINTENANCE, which re-enables snow loading.
            set { if (value) { if (_loadRemovalType == LoadRemovalType.REMOVE_MAINTENANCE) { _loadRemovalType = LoadRemovalType.REMOVE_NONE; } } else { if (_loadRemovalType == LoadRemovalType.REMOVE_NONE || _loadRemovalType == LoadRemovalType.REMOVE_SNOW) { _loadRemovalType = LoadRemovalType.REMOVE_MAINTENANCE; } }  }
        }

        /// <summary>
        /// Read-only view of the shared state; it changes only through the two Boolean setters,
        /// Initialize or Copy.
        /// </summary>
        public LoadRemovalType LoadRemovalType {
            get { return _loadRemovalType; }
        }

        /// <summary>
        /// Derived, not stored: true only while RoofSurfaceCondition is Unobstructed_Slippery,
        /// which is also the Initialize default.
        /// </summary>
        public bool IsSlipperyRoof {
            get { return this.RoofSurfaceCondition == RoofSurface.Unobstructed_Slippery; }
        }
        private double _windHtAboveGrd;
        public double WindHtAboveGrd {
            get { return _windHtAboveGrd; }
            set { _windHtAboveGrd = value; }
        }
        private Boolean _isTornadoLoadEnabled;
        public bool IsTornadoLoadEnabled {
            get { return _isTornadoLoadEnabled; }
            set { _isTornadoLoadEnabled = value; }
        }
        private double _tornadoVelocity;
        public double TornadoVelocity {
            get { return _tornadoVelocity; }
            set { _tornadoVelocity = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ASCELoadingStandardSettings() { this.Initialize(); }
        #endregion

        #region Functions

        /// <summary>
        /// Resets the loading inputs to their defaults. Because the constructor calls this virtual
        /// method, an override in a derived class runs before that class's own constructor body.
        /// </summary>
        public virtual void Initialize() {
            this.LoadingStandardType = LoadingStandardType.LST_GENERAL;
            this.WindLoadingStandardType = WindLoadingStandardType.ASCE_7_98;
            // Set through the field because the LoadRemovalType property has no setter;
            // REMOVE_MAINTENANCE means construction loading starts disabled while snow loading
            // starts enabled.
            this._loadRemovalType = LoadRemovalType.REMOVE_MAINTENANCE;
            this.ImportanceFactor = ImportanceFactor.IF_I_IV;
            this.ExposureCategory = ExposureCategory.SnowLoadingOnly;
            this.GroundSnowLoad = 0;
            this.RoofSurfaceCondition = RoofSurface.Unobstructed_Slippery;
            this.EaveOverhangFactor = 1.0;
            this.ThermalFactor = ThermalFactor.ASCE_Other;
            this.ThermalCtFactorValue = 1.2;
            this.WindVelocity = 0;
            this.WindDirectionalityFactor = 1.0;
            this.EnclosureClassification = EnclosureClassification.Enclosed;
            this._windHtAboveGrd = 0;
            this.TopographicFactor = 1.0;
            this.BuildingRigidity = BuildingRigidityClassification.Flexible;
            this.Directions = NumberOfWindDirections.Four;
            this.IsRainLoadingEnabled = false;
            this.RainLoadRoof = 0.0;
            this.RainIntensityRoof = 0.0;
            this.CsForFarmApplications = false;
            this.IsTornadoLoadEnabled = false;
            this.TornadoVelocity = 0.0;
        }

        /// <summary>
        /// Maps the three ASCE part loading standard types to a wind standard through the out
        /// parameter: PART_1 gives ASCE_7_10, PART_2 gives WLST_NBCC_2005, PART_3 gives
        /// WLST_NBCC_2010. It reads only LoadingStandardType and changes no field.
        /// </summary>
        private void SynchronizeWindDesignMethodWithSnow(out WindLoadingStandardType windDesignMethod) {
            if (this.LoadingStandardType == LoadingStandardType.LST_ASCE_PART_1) {
                windDesignMethod = WindLoadingStandardType.ASCE_7_10;
            } else if (this.LoadingStandardType == LoadingStandardType.LST_ASCE_PART_2) {
                windDesignMethod = WindLoadingStandardType.WLST_NBCC_2005;
            } else if (this.LoadingStandardType == LoadingStandardType.LST_ASCE_PART_3) {
                windDesignMethod = WindLoadingStandardType.WLST_NBCC_2010;
            } else {
                // Any other type, including the LST_GENERAL default set by Initialize, falls
                // through to this cast of -1.
                windDesignMethod = (WindLoadingStandardType)(-1);
            }
        }

        /// <summary>
        /// MemberwiseClone copies each field; since all of them are value types, the clone shares
        /// no state with this instance.
        /// </summary>
        public virtual object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Overwrites every field of this instance with the source's values; a null source, or
        /// copying an instance onto itself, returns without any change.
        /// </summary>
        public virtual void Copy(ASCELoadingStandardSettings from) {
            if (from == null || this == from) {
                return;
            }

            this.LoadingStandardType = from.LoadingStandardType;
            this.WindLoadingStandardType = from.WindLoadingStandardType;
            // Copied through the field because the LoadRemovalType property has no setter; this
            // keeps the exact removal state whatever its value.
            this._loadRemovalType = from._loadRemovalType;
            this.ImportanceFactor = from.ImportanceFactor;
            this.ExposureCategory = from.ExposureCategory;
            this.GroundSnowLoad = from.GroundSnowLoad;
            this.RoofSurfaceCondition = from.RoofSurfaceCondition;
            this.EaveOverhangFactor = from.EaveOverhangFactor;
            this.ThermalFactor = from.ThermalFactor;
            this.ThermalCtFactorValue = from.ThermalCtFactorValue;
            this.WindVelocity = from.WindVelocity;
            this.WindDirectionalityFactor = from.WindDirectionalityFactor;
            this.EnclosureClassification = from.EnclosureClassification;
            this.GroundHeight = from.GroundHeight;
            this._windHtAboveGrd = from._windHtAboveGrd;
            this.TopographicFactor = from.TopographicFactor;
            this.BuildingRigidity = from.BuildingRigidity;
            this.Directions = from.Directions;
            this.IsRainLoadingEnabled = from.IsRainLoadingEnabled;
            this.RainLoadRoof = from.RainLoadRoof;
            this.RainIntensityRoof = from.RainIntensityRoof;
            this.CsForFarmApplications = from.CsForFarmApplications;
            this.IsTornadoLoadEnabled = from.IsTornadoLoadEnabled;
            this.TornadoVelocity = from.TornadoVelocity;
        }

        #endregion
        /// <summary>
        /// Backing fields for the properties above; all are value types, and Copy transfers each
        /// one.
        /// </summary>
        private LoadingStandardType _loadingStandardType;
        private WindLoadingStandardType _windLoadingStandardType;
        private LoadRemovalType _loadRemovalType;
        private ImportanceFactor _importanceFactor;
        private ExposureCategory _exposureCategory;
        private double _groundSnowLoad;
        private RoofSurface _roofSurfaceCondition;
        private ThermalFactor _thermalFactor;
        private double _thermalCtFactorValue;
        private double _windVelocity;
        private double _windDirectionalityFactor;
        private EnclosureClassification _enclosureClassification;
        private double _groundHeight;
        private double _topographicFactor;
        private BuildingRigidityClassification _buildingRigidity;
        private NumberOfWindDirections _directions;
        private Boolean _isRainLoadingEnabled;
        private double _rainLoad;
        private double _rainIntensity;
        private Boolean _csForFarmApplications;
    }
}
