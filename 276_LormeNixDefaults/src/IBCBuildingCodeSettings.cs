/*
 * Holds North American building code settings on top of a generic base that carries the loading
 * options and an ASCELoadingStandardSettings loading standard. It adds chord and attic loads,
 * creep factors, 32 float values named PS…, deflection limit storage and top chord reaction
 * limits. Initialize applies defaults after the base's own; Copy takes the added values from
 * another IBCBuildingCodeSettings and then lets the base copy its part. Custom serialization
 * stores a version number: the serialization constructor applies defaults, reads stored fields and
 * patches older data, and the OnDeserialized callback finishes upgrading the Unique flag.
 */
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.Defaults
{
    using System;

    /// <summary>
    /// Implements ISerializable so SerializationHelper writes and reads the fields, which lets the
    /// serialization constructor react to data stored by older versions.
    /// </summary>
    [Serializable]
    public class IBCBuildingCodeSettings : AlmedexBuildingCodeSettings<CountryLoadingOptions, ASCELoadingStandardSettings>, IIBCBuildingCodeSettings, ISerializable
    {
        /// <summary>
        /// Data stored below uniqueVersion has this forced to true in OnDeserialized; Initialize
        /// sets it to false.
        /// </summary>
        public Boolean Unique
        {
            get
            {
                return this._unique;;
            }
            set
            {
                this._unique = value;
            }
        }
        private double _floorBottomChordLiveLoad;
        private double _floorBottomChordDeadLoad;
        private double _roofTopChordLiveLoad;
        private double _roofTopChordDeadLoad;
        // The bottom chord roof loads and top chord floor loads that part 168's truss defaults read.
        private double _roofBottomChordLiveLoad;
        private double _roofBottomChordDeadLoad;
        private double _floorTopChordLiveLoad;
        private double _floorTopChordDeadLoad;
        private double _atticCeilingDeadLoad;
        private double _atticFloorLiveLoad;
        private double _atticFloorDeadLoad;
        private double _atticWallDeadLoad;
        private OccupancyCategory _occupancyCategory;
        private CEILING_STATE _ceilingTypeRoof;
        private CEILING_STATE _ceilingTypeFloor;
        private float _seasonedLbrInDryServiceCreepFactor;
        private float _unseasonedLbrOrWetServiceCreepFactor;
        private float _minSeasonedLumberCreepFactor;
        private float _maxSeasonedLumberCreepFactor;
        private float _minUnseasonedLumberCreepFactor;
        private float _maxUnseasonedLumberCreepFactor;
        private float _ps10DF;
        private float _ps12DF;
        private float _ps12iDF;
        private float _ps13DF;
        private float _ps14DF;
        private float _ps14NDF;
        private float _ps16DF;
        private float _ps16NDF;
        private float _ps10HF;
        private float _ps12HF;
        private float _ps12iHF;
        private float _ps13HF;
        private float _ps14HF;
        private float _ps14NHF;
        private float _ps16HF;
        private float _ps16NHF;
        private float _ps10DF4;
        private float _ps12DF4;
        private float _ps12iDF4;
        private float _ps13DF4;
        private float _ps14DF4;
        private float _ps14NDF4;
        private float _ps16DF4;
        private float _ps16NDF4;
        private float _ps10HF4;
        private float _ps12HF4;
        private float _ps12iHF4;
        private float _ps13HF4;
        private float _ps14HF4;
        private float _ps14NHF4;
        private float _ps16HF4;
        private float _ps16NHF4;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;
        private ITopChordReacLimit _topChordReacLimit2;
        private float[] flatwiseLumberTCGapBasedDeflectionFactors;
        private Boolean _useWaneFactor;
        private AnalyticalDesignMethodEndChoice _analyticalDesignMethodEnd;
        private Boolean _unique;
        /// <summary>
        /// Stored format version. The default constructor sets it to currentVersion; after loading
        /// it holds whatever SetFields gave it, or 0 if nothing did, until OnDeserialized may raise
        /// it.
        /// </summary>
        private SByte version;
        /// <summary>
        /// Both thresholds are 1: data at version 1 or below gets the old-name deflection factor
        /// check, but only data below 1 gets the Unique upgrade.
        /// </summary>
        const SByte flatwiseLumberTCGapBasedDeflectionFactorOldNameVersion = 1;
        const SByte uniqueVersion = 1;
        private const SByte currentVersion = 2;
        /// <summary>
        /// Second dimension of DeflnLimits built in Initialize; with a first dimension of 2 that
        /// gives 2 × 38 = 76 entries.
        /// </summary>
        private readonly Int32 MaximumDeflectionLoadSets = 38;
        public float[] FlatwiseLumberTCGapBasedDeflectionFactors
        {
            get
            {
                // The getter never returns null: a null field, including one assigned through the
                // setter, becomes {0, 0} on the next read.
                if (flatwiseLumberTCGapBasedDeflectionFactors == null)
                {
                    flatwiseLumberTCGapBasedDeflectionFactors = new float[2];
                }
                return flatwiseLumberTCGapBasedDeflectionFactors;
            }
            set
            {
                flatwiseLumberTCGapBasedDeflectionFactors = value;
            }
        }

        public ITopChordReacLimit TopChordReacLimit
        {
            get
            {
                // With no explicit value the getter stores nothing; it chooses a shared instance
                // from the current BuildingCode on every call, so changing the building code
                // changes the answer. Example: a Canadian code yields
                // TopChordBearingReactionLimitsTPIC2014.Instance, any other code
                // TopChordBearingReactionLimitsASCE710.Instance.
                if (this._topChordReacLimit2 == null)
                {
                    if (BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(this.BuildingCode))
                    {
                        return TopChordBearingReactionLimitsTPIC2014.Instance;
                    }
                    else
                    {
                        return TopChordBearingReactionLimitsASCE710.Instance;
                    }
                }
                else
                {
                    return this._topChordReacLimit2;
                }
            }
            set
            {
                // Assigning null brings back the code-dependent fallback in the getter.
                this._topChordReacLimit2 = value;
            }
        }

        public Boolean UseWaneFactor
        {
            get
            {
                return this._useWaneFactor;
            }
            set
            {
                this._useWaneFactor = value;
            }
        }
        public AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd
        {
            get
            {
                return _analyticalDesignMethodEnd;
            }
            set
            {
                _analyticalDesignMethodEnd = value;
            }
        }

        /// <summary>
        /// Initialize zeroes this and UnseasonedLbrOrWetServiceCreepFactor, while the four min/max
        /// creep bounds below change only through their setters or Copy.
        /// </summary>
        public float SeasonedLbrInDryServiceCreepFactor
        {
            get
            {
                return _seasonedLbrInDryServiceCreepFactor;
            }
            set
            {
                _seasonedLbrInDryServiceCreepFactor = value;
            }
        }

        public float UnseasonedLbrOrWetServiceCreepFactor
        {
            get
            {
                return _unseasonedLbrOrWetServiceCreepFactor;
            }
            set
            {
                _unseasonedLbrOrWetServiceCreepFactor = value;
            }
        }

        public float MinSeasonedLumberCreepFactor
        {
            get { return _minSeasonedLumberCreepFactor; }
            set { _minSeasonedLumberCreepFactor = value; }
        }

        public float MaxSeasonedLumberCreepFactor
        {
            get { return _maxSeasonedLumberCreepFactor; }
            set { _maxSeasonedLumberCreepFactor = value; }
        }

        public float MinUnseasonedLumberCreepFactor
        {
            get { return _minUnseasonedLumberCreepFactor; }
            set { _minUnseasonedLumberCreepFactor = value; }
        }

        public float MaxUnseasonedLumberCreepFactor
        {
            get { return _maxUnseasonedLumberCreepFactor; }
            set { _maxUnseasonedLumberCreepFactor = value; }
        }

        /// <summary>
        /// First of 32 float pass-through values in four groups of eight (Df, Hf, Df4, Hf4). None
        /// has logic; Initialize does not set them, so a new object starts them at 0, and Copy
        /// transfers each one.
        /// </summary>
        public float PS10Df
        {
            get
            {
                return _ps10DF;
            }
            set
            {
                _ps10DF = value;
            }
        }

        public float PS12Df
        {
            get
            {
                return _ps12DF;
            }
            set
            {
                _ps12DF = value;
            }
        }

        public float PS12iDf
        {
            get
            {
                return _ps12iDF;
            }
            set
            {
                _ps12iDF = value;
            }
        }

        public float PS13Df
        {
            get
            {
                return _ps13DF;
            }
            set
            {
                _ps13DF = value;
            }
        }

        public float PS14Df
        {
            get
            {
                return _ps14DF;
            }
            set
            {
                _ps14DF = value;
            }
        }

        public float PS14NDf
        {
            get
            {
                return _ps14NDF;
            }
            set
            {
                _ps14NDF = value;
            }
        }

        public float PS16Df
        {
            get
            {
                return _ps16DF;
            }
            set
            {
                _ps16DF = value;
            }
        }

        public float PS16NDf
        {
            get
            {
                return _ps16NDF;
            }
            set
            {
                _ps16NDF = value;
            }
        }

        public float PS10Hf
        {
            get
            {
                return _ps10HF;
            }
            set
            {
                _ps10HF = value;
            }
        }

        public float PS12Hf
        {
            get
            {
                return _ps12HF;
            }
            set
            {
                _ps12HF = value;
            }
        }

        public float PS12iHf
        {
            get
            {
                return _ps12iHF;
            }
            set
            {
                _ps12iHF = value;
            }
        }

        public float PS13Hf
        {
            get
            {
                return _ps13HF;
            }
            set
            {
                _ps13HF = value;
            }
        }

        public float PS14Hf
        {
            get
            {
                return _ps14HF;
            }
            set
            {
                _ps14HF = value;
            }
        }

        public float PS14NHf
        {
            get
            {
                return _ps14NHF;
            }
            set
            {
                _ps14NHF = value;
            }
        }

        public float PS16Hf
        {
            get
            {
                return _ps16HF;
            }
            set
            {
                _ps16HF = value;
            }
        }

        public float PS16NHf
        {
            get
            {
                return _ps16NHF;
            }
            set
            {
                _ps16NHF = value;
            }
        }

        public float PS10Df4
        {
            get
            {
                return _ps10DF4;
            }
            set
            {
                _ps10DF4 = value;
            }
        }

        public float PS12Df4
        {
            get
            {
                return _ps12DF4;
            }
            set
            {
                _ps12DF4 = value;
            }
        }

        public float PS12iDf4
        {
            get
            {
                return _ps12iDF4;
            }
            set
            {
                _ps12iDF4 = value;
            }
        }

        public float PS13Df4
        {
            get
            {
                return _ps13DF4;
            }
            set
            {
                _ps13DF4 = value;
            }
        }

        public float PS14Df4
        {
            get
            {
                return _ps14DF4;
            }
            set
            {
                _ps14DF4 = value;
            }
        }

        public float PS14NDf4
        {
            get
            {
                return _ps14NDF4;
            }
            set
            {
                _ps14NDF4 = value;
            }
        }

        public float PS16Df4
        {
            get
            {
                return _ps16DF4;
            }
            set
            {
                _ps16DF4 = value;
            }
        }

        public float PS16NDf4
        {
            get
            {
                return _ps16NDF4;
            }
            set
            {
                _ps16NDF4 = value;
            }
        }

        public float PS10Hf4
        {
            get
            {
                return _ps10HF4;
            }
            set
            {
                _ps10HF4 = value;
            }
        }

        public float PS12Hf4
        {
            get
            {
                return _ps12HF4;
            }
            set
            {
                _ps12HF4 = value;
            }
        }

        public float PS12iHf4
        {
            get
            {
                return _ps12iHF4;
            }
            set
            {
                _ps12iHF4 = value;
            }
        }

        public float PS13Hf4
        {
            get
            {
                return _ps13HF4;
            }
            set
            {
                _ps13HF4 = value;
            }
        }

        public float PS14Hf4
        {
            get
            {
                return _ps14HF4;
            }
            set
            {
                _ps14HF4 = value;
            }
        }

        public float PS14NHf4
        {
            get
            {
                return _ps14NHF4;
            }
            set
            {
                _ps14NHF4 = value;
            }
        }

        public float PS16Hf4
        {
            get
            {
                return _ps16HF4;
            }
            set
            {
                _ps16HF4 = value;
            }
        }

        public float PS16NHf4
        {
            get
            {
                return _ps16NHF4;
            }
            set
            {
                _ps16NHF4 = value;
            }
        }

        /// <summary>
        /// Returns the exposure factor for an exposed roof: Canadian codes use the NBCC factor for
        /// LoadingOptions.ExposedToWind, all others the ASCE factor.
        /// </summary>
        public double GetCeExp(Boolean isCanadianCode)
        {
            if (isCanadianCode)
            {
                return LoadingStandardPropertiesNBCC.GetCeExpFactor(this.LoadingOptions.ExposedToWind);
            }
            else
            {
                // Combines the roof exposure category (passed as its Int32 value), the loading
                // standard's exposure category and the windswept area setting. GetCeNoExp makes
                // the identical call, so the two methods differ only for Canadian codes.
                return ASCEProperties.GetCeFactor((Int32)this.LoadingOptions.RoofExposureCategory, this.LoadingStandard.ExposureCategory, this.LoadingOptions.WindsweptArea);
            }
        }

        /// <summary>
        /// Counterpart of GetCeExp for a roof not exposed to wind; its Canadian branch takes no
        /// input from these settings.
        /// </summary>
        public double GetCeNoExp(Boolean isCanadianCode)
        {
            if (isCanadianCode)
            {
                return LoadingStandardPropertiesNBCC.GetCeNoExpFactor();
            }
            else
            {
                return ASCEProperties.GetCeFactor((Int32)this.LoadingOptions.RoofExposureCategory, this.LoadingStandard.ExposureCategory, this.LoadingOptions.WindsweptArea);
            }
        }

        public double FloorBottomChordLiveLoad { get { return _floorBottomChordLiveLoad; } set{_floorBottomChordLiveLoad = value;} }
        public double FloorBottomChordDeadLoad
        {
            get
            {
                return _floorBottomChordDeadLoad;
            }
            set
            {
                _floorBottomChordDeadLoad = value;
            }
        }


        public double RoofTopChordLiveLoad
        {
            get { return _roofTopChordLiveLoad; }
            set { _roofTopChordLiveLoad = value; }
        }

        public double RoofTopChordDeadLoad
        {
            get { return _roofTopChordDeadLoad; }
            set { _roofTopChordDeadLoad = value; }
        }

        public double RoofBottomChordLiveLoad { get { return _roofBottomChordLiveLoad; } set { _roofBottomChordLiveLoad = value; } }
        public double RoofBottomChordDeadLoad { get { return _roofBottomChordDeadLoad; } set { _roofBottomChordDeadLoad = value; } }
        public double FloorTopChordLiveLoad { get { return _floorTopChordLiveLoad; } set { _floorTopChordLiveLoad = value; } }
        public double FloorTopChordDeadLoad { get { return _floorTopChordDeadLoad; } set { _floorTopChordDeadLoad = value; } }


        public double AtticCeilingDeadLoad { get { return _atticCeilingDeadLoad; } set { _atticCeilingDeadLoad = value; } }
        public double AtticFloorLiveLoad { get { return _atticFloorLiveLoad; } set { _atticFloorLiveLoad = value; } }
        public double AtticFloorDeadLoad { get { return _atticFloorDeadLoad; } set { _atticFloorDeadLoad = value; } }
        public double AtticWallDeadLoad { get { return _atticWallDeadLoad; } set { _atticWallDeadLoad = value; } }

        /// <summary>
        /// Explicit interface implementations expose the same ASCELoadingStandardSettings instance,
        /// typed here as the general ILoadingStandardSettings and below as
        /// INALoadingStandardSettings; that class implements both.
        /// </summary>
        ILoadingStandardSettings IBuildingCodeSettings.LoadingStandard
        {
            get { return this.LoadingStandard; }
        }
        
        public OccupancyCategory OccupancyCategory
        {
            get
            {
                return _occupancyCategory;
            }
            set
            {
                _occupancyCategory = value;
            }
        }

        public CEILING_STATE CeilingTypeRoof
        {
            get
            {
                return _ceilingTypeRoof;
            }
            set
            {
                _ceilingTypeRoof = value;
            }
        }

        public CEILING_STATE CeilingTypeFloor
        {
            get
            {
                return _ceilingTypeFloor;
            }
            set
            {
                _ceilingTypeFloor = value;
            }
        }

        #region INABuildingCodeSettings Members

        /// <summary>
        /// Same object as the ILoadingStandardSettings view above, typed for the North American
        /// interface.
        /// </summary>
        INALoadingStandardSettings INABuildingCodeSettings.LoadingStandard
        {
            get { return this.LoadingStandard; }
        }

        #endregion

        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return this._settingFlags;
            }
            set
            {
                this._settingFlags = value;
            }
        }

        public string SettingName
        {
            get
            {
                return this._settingName;
            }
            set
            {
                this._settingName = value;
            }
        }

        #region Constructors

        /// <summary>
        /// Only this constructor stamps currentVersion; the serialization constructor leaves
        /// version to the stored data.
        /// </summary>
        public IBCBuildingCodeSettings()
        {
            this.version = IBCBuildingCodeSettings.currentVersion;
        }

        /// <summary>
        /// Called by the formatter for ISerializable types; it runs before the OnDeserialized
        /// callback below.
        /// </summary>
        public IBCBuildingCodeSettings(SerializationInfo info, StreamingContext context)
        {
            // Must come before SetFields: in the reverse order, defaults would overwrite the
            // values just read from the stream.
            this.Initialize();

            // Reads the stored field values that GetFieldData wrote in GetObjectData; the version
            // and BuildingCode checks below use what it leaves.
            SerializationHelper.SetFields(this, info, context);

            // Example: version-1 data with a Canadian building code and an entry named
            // flatwiseLumberTCGapBasedDeflectionFactorsCA gets the factors {1.125, 1.25}; any
            // other combination keeps what SetFields or Initialize left, {1, 1} from Initialize if
            // nothing was read.
            if (this.version <= flatwiseLumberTCGapBasedDeflectionFactorOldNameVersion)
            {
                if (BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(this.BuildingCode))
                {
                    if (SerializationHelper.ContainsName(info, "flatwiseLumberTCGapBasedDeflectionFactorsCA"))
                    {
                        // The old entry's values are not read; its presence alone selects these
                        // fixed factors.
                        this.FlatwiseLumberTCGapBasedDeflectionFactors = new Single[] { 1.125f, 1.25f };
                    }
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Calls the base first, so the assignments below override its defaults for the building
        /// code, design code and design standard.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.BuildingCode = BuildingCode.IBC2018;
            this.DesignCode = DesignCode.NDS_05;                       // Now always NDS-05
            this.DesignStandard = DesignStandard.ViewFromNodes;
            this.FloorBottomChordLiveLoad = 0.0;
            this.FloorBottomChordDeadLoad = 0.0;
            this.RoofTopChordLiveLoad = 0.0;
            this.RoofTopChordDeadLoad = 0.0;
            this.AtticCeilingDeadLoad = 0.0;
            this.AtticFloorLiveLoad = 0.0;
            this.AtticFloorDeadLoad = 0.0;
            this.AtticWallDeadLoad = 0.0;
            this.OccupancyCategory = OccupancyCategory.General;
            this.SeasonedLbrInDryServiceCreepFactor = 0;
            this.UnseasonedLbrOrWetServiceCreepFactor = 0;
            this.CeilingTypeRoof = CEILING_STATE.CS_NO_CEILING;
            this.CeilingTypeFloor = CEILING_STATE.CS_NO_CEILING;
            // Allocates a fresh 2 × MaximumDeflectionLoadSets array, replacing any earlier one,
            // and gives each slot its own DeflectionLimits, so no element is null and no two are
            // shared.
            this.DeflnLimits = new DeflectionLimits[2, MaximumDeflectionLoadSets];
            for (Int32 m = 0; m < this.DeflnLimits.GetLength(0); m++)
            {
                for (Int32 n=0; n< this.DeflnLimits.GetLength(1);n++)
                {
                this.DeflnLimits[m,n] = new DeflectionLimits();
                }
            }
            this.SettingFlags = PersistedPropertiesFlags.None;
            this.SettingName = String.Empty;
            this.Unique = false;
            // A fresh {1, 1} array replaces any existing one; the old-format check in the
            // serialization constructor may later swap it for the Canadian values.
            this.FlatwiseLumberTCGapBasedDeflectionFactors = new Single[] { 1, 1 };
            this.AnalyticalDesignMethodEnd = AnalyticalDesignMethodEndChoice.TypicalHangerSupport;

        }

        /// <summary>
        /// Takes values only from another IBCBuildingCodeSettings. For any other subclass of the
        /// base nothing is copied, not even the base part, because base.Copy sits inside the type
        /// check.
        /// </summary>
        public override void Copy(AlmedexBuildingCodeSettings<CountryLoadingOptions, ASCELoadingStandardSettings> from)
        {
            if (from == null || this == from)
            {
                return;
            }

            IBCBuildingCodeSettings ibccodereftoset = from as IBCBuildingCodeSettings;

            if (ibccodereftoset != null)
            {
                this.FloorBottomChordLiveLoad = ibccodereftoset.FloorBottomChordLiveLoad;
                this.FloorBottomChordDeadLoad = ibccodereftoset.FloorBottomChordDeadLoad;
                this.RoofTopChordLiveLoad = ibccodereftoset.RoofTopChordLiveLoad;
                this.RoofTopChordDeadLoad = ibccodereftoset.RoofTopChordDeadLoad;
                this.AtticCeilingDeadLoad = ibccodereftoset.AtticCeilingDeadLoad;
                this.AtticFloorLiveLoad = ibccodereftoset.AtticFloorLiveLoad;
                this.AtticFloorDeadLoad = ibccodereftoset.AtticFloorDeadLoad;
                this.AtticWallDeadLoad = ibccodereftoset.AtticWallDeadLoad;
                this.OccupancyCategory = ibccodereftoset.OccupancyCategory;
                this.SeasonedLbrInDryServiceCreepFactor = ibccodereftoset.SeasonedLbrInDryServiceCreepFactor;
                this.UnseasonedLbrOrWetServiceCreepFactor = ibccodereftoset.UnseasonedLbrOrWetServiceCreepFactor;
                this.MinSeasonedLumberCreepFactor = ibccodereftoset.MinSeasonedLumberCreepFactor;
                this.MaxSeasonedLumberCreepFactor = ibccodereftoset.MaxSeasonedLumberCreepFactor;
                this.MinUnseasonedLumberCreepFactor = ibccodereftoset.MinUnseasonedLumberCreepFactor;
                this.MaxUnseasonedLumberCreepFactor = ibccodereftoset.MaxUnseasonedLumberCreepFactor;
                this.PS10Df = ibccodereftoset.PS10Df;
                this.PS12Df = ibccodereftoset.PS12Df;
                this.PS12iDf = ibccodereftoset.PS12iDf;
                this.PS13Df = ibccodereftoset.PS13Df;
                this.PS14Df = ibccodereftoset.PS14Df;
                this.PS14NDf = ibccodereftoset.PS14NDf;
                this.PS16Df = ibccodereftoset.PS16Df;
                this.PS16NDf = ibccodereftoset.PS16NDf;

                this.PS10Hf = ibccodereftoset.PS10Hf;
                this.PS12Hf = ibccodereftoset.PS12Hf;
                this.PS12iHf = ibccodereftoset.PS12iHf;
                this.PS13Hf = ibccodereftoset.PS13Hf;
                this.PS14Hf = ibccodereftoset.PS14Hf;
                this.PS14NHf = ibccodereftoset.PS14NHf;
                this.PS16Hf = ibccodereftoset.PS16Hf;
                this.PS16NHf = ibccodereftoset.PS16NHf;

                this.PS10Df4 = ibccodereftoset.PS10Df4;
                this.PS12Df4 = ibccodereftoset.PS12Df4;
                this.PS12iDf4 = ibccodereftoset.PS12iDf4;
                this.PS13Df4 = ibccodereftoset.PS13Df4;
                this.PS14Df4 = ibccodereftoset.PS14Df4;
                this.PS14NDf4 = ibccodereftoset.PS14NDf4;
                this.PS16Df4 = ibccodereftoset.PS16Df4;
                this.PS16NDf4 = ibccodereftoset.PS16NDf4;

                this.PS10Hf4 = ibccodereftoset.PS10Hf4;
                this.PS12Hf4 = ibccodereftoset.PS12Hf4;
                this.PS12iHf4 = ibccodereftoset.PS12iHf4;
                this.PS13Hf4 = ibccodereftoset.PS13Hf4;
                this.PS14Hf4 = ibccodereftoset.PS14Hf4;
                this.PS14NHf4 = ibccodereftoset.PS14NHf4;
                this.PS16Hf4 = ibccodereftoset.PS16Hf4;
                this.PS16NHf4 = ibccodereftoset.PS16NHf4;
                this.CeilingTypeRoof = ibccodereftoset.CeilingTypeRoof;
                this.CeilingTypeFloor = ibccodereftoset.CeilingTypeFloor;

                this.SettingFlags = ibccodereftoset.SettingFlags;
                this.SettingName = ibccodereftoset.SettingName;
                this.Unique = ibccodereftoset.Unique;
                // Both calls copy values into this object's own loading instances rather than
                // sharing the source's; LoadingStandard.Copy is ASCELoadingStandardSettings.Copy.
                this.LoadingOptions.Copy(ibccodereftoset.LoadingOptions);
                this.LoadingStandard.Copy(ibccodereftoset.LoadingStandard);
                // When the source holds no explicit limit, its getter returns the code-based
                // fallback instance, so that instance is the one tested and, if cloneable, stored
                // here as an explicit value. A limit that is not cloneable is not copied, and this
                // object keeps its own.
                if (ibccodereftoset.TopChordReacLimit is ICloneable)
                {
                    this.TopChordReacLimit = (ITopChordReacLimit)((ICloneable)ibccodereftoset.TopChordReacLimit).Clone();
                }
                // Copies element by element into this object's array, which the getter creates if
                // null, instead of sharing the source's. Array.CopyTo throws if the source array
                // is longer than this one, and a shorter source leaves the remaining elements
                // unchanged.
                ibccodereftoset.FlatwiseLumberTCGapBasedDeflectionFactors.CopyTo(this.FlatwiseLumberTCGapBasedDeflectionFactors, 0);
                // The wane flag and end choice go through their fields; their properties hold no
                // logic, so the result is the same.
                this._useWaneFactor = ibccodereftoset._useWaneFactor;
                this._analyticalDesignMethodEnd = ibccodereftoset._analyticalDesignMethodEnd;
                base.Copy(ibccodereftoset); // copy the Building code settings.
            }
        }
        #endregion
        /// <summary>
        /// Explicit ISerializable member: GetFieldData writes the fields that the serialization
        /// constructor reads back with SetFields, so the two must stay in step.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        /// <summary>
        /// Runs after the serialization constructor has finished, so the version seen here is the
        /// stored one, already used by the deflection factor check.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Example: version 0, which is also what remains if nothing stored a version, makes
            // Unique true and raises version to 2. Version-1 data is not changed here and still
            // reads version 1 after loading.
            if (this.version < uniqueVersion)
            {
                this._unique = true;
                this.version = IBCBuildingCodeSettings.currentVersion;
            }
        }
    }
}
