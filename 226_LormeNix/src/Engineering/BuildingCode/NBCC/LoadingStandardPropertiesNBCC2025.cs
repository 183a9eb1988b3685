/*
 * Supplies NBCC 2025 loading-standard properties for two building categories, Part 9 residential
 * and Part 4 commercial, each built on its own base class. Both classes tie themselves to NBCC2025
 * through their building-code, loading-standard and location-data overrides. In each,
 * InitializeDefaultValues runs the base defaults first, then the 2025-specific dead loads and
 * moving-load switches, and finally maps the wind method family the base reports onto its NBCC
 * 2025 member. Residential importance factors are fixed values, while the commercial ones are
 * chosen from ImportanceLevel. Copy goes through a non-public constructor taking the same type,
 * and each class keeps the two roof chord dead loads in fields of its own.
 */
using System;
using LormeNix.Engineering.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.Foundation.IO;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Exceptions;
using System.Xml.Serialization;
using LormeNix.Foundation.SchemaVersioning;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// Residential (Part 9) properties; importance factors here do not depend on any importance
    /// level, and roof moving loads are switched off by the specific defaults.
    /// </summary>
    [Serializable]
    public class NBCCPart9ResidentialLoadingStandard2025Properties : NBCCPart9ResidentialLoadingStandardPropertiesBase
    {

        #region Properties

        protected override LormeNix.Defaults.BuildingCode BuildingCode
        {
            get
            {
                return LormeNix.Defaults.BuildingCode.NBCC2025;
            }
        }

        /// <summary>
        /// Fixed to true for this 2025 standard, with no dependence on any stored value.
        /// </summary>
        public override bool IsBuildingCodeNewerThan2010
        {
            get
            {
                return true;
            }
        }
        public override LoadingStandardType LoadingStandard => LoadingStandardType.NBCCResidential2025;

        #endregion Properties

        #region Constructors and Initialization Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart9ResidentialLoadingStandard2025Properties"/> class.
        /// </summary>
        public NBCCPart9ResidentialLoadingStandard2025Properties()
        {
        }

        /// <summary>        
        /// Do not use this for copy constructor. Use Copy() if you need to create a duplicate of this instance.
        /// </summary>        
        /// <param name="src"></param>
        protected NBCCPart9ResidentialLoadingStandard2025Properties(NBCCPart9ResidentialLoadingStandard2025Properties src)
            : base(src)
        {
        }

        /// <summary>
        /// Converts from any NBCC loading-standard properties object; Copy uses the protected
        /// same-type constructor instead.
        /// </summary>
        public NBCCPart9ResidentialLoadingStandard2025Properties(LoadingStandardPropertiesNBCC src)
            : base(src)
        {
        }

        /// <summary>
        /// Order matters: the base defaults run first so the 2025-specific values written next
        /// replace them, and the wind checks run last on whatever method is then set.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            InitializeLoadingStandardSpecificDefaults();

            // The else-if chain stops at the first family that matches; if none of the three
            // checks is true, WindDesignMethod keeps its current value.
            if (IsWindMethodMWFRS())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025MWFRS;
            }
            else if (IsWindMethodCC())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025CC;
            }
            else if (IsWindMethodHybrid())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025Hybrid;
            }
        }

        /// <summary>
        /// Deserialization constructor; all restoring is delegated to the base.
        /// </summary>
        protected NBCCPart9ResidentialLoadingStandard2025Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Lists the three NBCC 2025 wind methods plus UserDefined; a new four-element array is
        /// returned on each read.
        /// </summary>
        public override WindDesignMethodCA[] AllowedWindDesignMethods
        {
            get
            {
                return new WindDesignMethodCA[4]
                {
                    WindDesignMethodCA.NBCC2025CC,
                    WindDesignMethodCA.NBCC2025MWFRS,
                    WindDesignMethodCA.NBCC2025Hybrid,
                    WindDesignMethodCA.UserDefined
                };
            }
        }

        /// <summary>
        /// Location lookups for this standard go to the shared NBCC 2025 provider instance.
        /// </summary>
        internal override LocationDataProvider LocationDataProvider => LocationDataProviderNBCC2025.Instance;

        /// <summary>
        /// Returns a new object of this exact type through the protected copy constructor.
        /// </summary>
        public override LoadingStandardProperties Copy()
        {
            return new NBCCPart9ResidentialLoadingStandard2025Properties(this);
        }

        #endregion Constructors and Initialization Methods

        #region ASCEProperties
        /// <summary>
        /// Wind deflection uses 0.75, while every other residential factor, strength or deflection,
        /// is fixed at 1.0.
        /// </summary>
        public override double ImportanceWindDefl => 0.75;

        public override double ImportanceSnowDefl => 1.0;

        public override double ImportanceSeismicDefl => 1.0;

        public override double ImportanceLiveDefl => 1.0;

        public override double ImportanceWindStr => 1.0;

        public override double ImportanceSnowStr => 1.0;

        public override double ImportanceSeismicStr => 1.0;

        public override double ImportanceLiveStr => 1.0;

        #endregion

        /// <summary>
        /// Backing field for the override below; the property reads and writes only this field.
        /// </summary>
        private double _roofTopChordDeadLoad;
        public override double RoofTopChordDeadLoad
        {
            get
            {
                return this._roofTopChordDeadLoad;
            }
            set
            {
                this._roofTopChordDeadLoad = value;
            }
        }

        private double _roofBottomChordDeadLoad;
        public override double RoofBottomChordDeadLoad
        {
            get
            {
                return this._roofBottomChordDeadLoad;
            }
            set
            {
                this._roofBottomChordDeadLoad = value;
            }
        }
        /// <summary>
        /// Each load is given in pounds per square foot and converted to internal units: roof top
        /// chord 5.2, roof bottom chord 7.3, floor top chord 10.4, floor bottom chord 5.2; both
        /// roof moving-load checks are then turned off.
        /// </summary>
        public override void InitializeLoadingStandardSpecificDefaults()
        {
            RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
            RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.PoundsPerSquareFeet);
            FloorTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.PoundsPerSquareFeet);
            FloorBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
            ConsiderRoofTrussMovingLoad = false;
            ConsiderRoofBeamMovingLoad = false;
        }
    }

    /// <summary>
    /// Commercial (Part 4) properties; it also implements IRoofMovingLoad, and its importance
    /// factors are picked by ImportanceLevel.
    /// </summary>
    [Serializable]
    public class NBCCPart4CommercialLoadingStandard2025Properties : NBCCPart4CommercialLoadingStandardPropertiesBase, IRoofMovingLoad
    {
        #region Properties

        protected override LormeNix.Defaults.BuildingCode BuildingCode
        {
            get
            {
                return LormeNix.Defaults.BuildingCode.NBCC2025;
            }
        }

        public override bool IsBuildingCodeNewerThan2010
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Identifies this object as the NBCC 2025 commercial standard.
        /// </summary>
        public override LoadingStandardType LoadingStandard => LoadingStandardType.NBCCCommercial2025;

        /// <summary>
        /// Same four choices as the residential class, with a new array built on each read.
        /// </summary>
        public override WindDesignMethodCA[] AllowedWindDesignMethods
        {
            get
            {
                return new WindDesignMethodCA[4]
                {
                    WindDesignMethodCA.NBCC2025CC,
                    WindDesignMethodCA.NBCC2025MWFRS,
                    WindDesignMethodCA.NBCC2025Hybrid,
                    WindDesignMethodCA.UserDefined
                };
            }
        }

        /// <summary>
        /// Setting CommercialPostDisaster also forces OpeningCategory to Category3; every other
        /// level leaves OpeningCategory alone, so moving off post-disaster later does not restore
        /// the earlier category.
        /// </summary>
        public override NBCCImportanceCategory ImportanceLevel
        {
            get
            {
                return base.ImportanceLevel;
            }
            set
            {
                // The base stores the level first, so the importance-factor getters below already
                // see the new value once the setter returns.
                base.ImportanceLevel = value;
                if (value == NBCCImportanceCategory.CommercialPostDisaster)
                {
                    OpeningCategory = OpeningConditions.Category3;
                }
            }
        }
        #endregion Properties

        #region Constructors and Initialization Methods

        /// <summary>
        /// Turns both roof moving-load checks on at construction;
        /// InitializeLoadingStandardSpecificDefaults sets them to true again.
        /// </summary>
        public NBCCPart4CommercialLoadingStandard2025Properties()
        {
            ConsiderRoofBeamMovingLoad = true;
            ConsiderRoofTrussMovingLoad = true;

        }

        /// <summary>
        /// Same-type constructor that Copy uses; being private, it can only be reached through
        /// Copy.
        /// </summary>
        private NBCCPart4CommercialLoadingStandard2025Properties(NBCCPart4CommercialLoadingStandard2025Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Converts from any NBCC loading-standard properties object by passing it to the base.
        /// </summary>
        public NBCCPart4CommercialLoadingStandard2025Properties(LoadingStandardPropertiesNBCC source)
            : base(source)
        {
        }

        /// <summary>
        /// Same order as the residential class: base defaults, then the 2025-specific values, then
        /// mapping the wind method family to its 2025 member, or leaving it unchanged if no check
        /// matches.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            InitializeLoadingStandardSpecificDefaults();

            if (IsWindMethodMWFRS())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025MWFRS;
            }
            else if (IsWindMethodCC())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025CC;
            }
            else if (IsWindMethodHybrid())
            {
                WindDesignMethod = WindDesignMethodCA.NBCC2025Hybrid;
            }
        }

        /// <summary>
        /// Private deserialization constructor that only forwards to the base.
        /// </summary>
        private NBCCPart4CommercialLoadingStandard2025Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Constructors and Initialization Methods
        /// <summary>
        /// Uses the same shared NBCC 2025 location provider as the residential class.
        /// </summary>
        internal override LocationDataProvider LocationDataProvider => LocationDataProviderNBCC2025.Instance;

        #region Methods

        public override LoadingStandardProperties Copy()
        {
            return new NBCCPart4CommercialLoadingStandard2025Properties(this);
        }

        /// <summary>
        /// Code value for roof bottom chord live load: 10 psf converted to internal units, then
        /// narrowed to float.
        /// </summary>
        public override float RoofBottomChordLiveLoadByCode => (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(10.0, PressureMeasurementUnit.PoundsPerSquareFeet);

        /// <summary>
        /// Transforms inherited abstract loading requirements based on 2025 NBCC standard
        /// </summary>
        public override void InitializeLoadingStandardSpecificDefaults()
        {
            // Dead loads match the residential defaults: roof 5.2 and 7.3 psf, floor 10.4 and 5.2
            // psf, each converted to internal units.
            RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
            RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.PoundsPerSquareFeet);
            FloorTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.PoundsPerSquareFeet);
            FloorBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);

            // The roof moving load is 300 lb spread over a 200 mm by 200 mm patch; force and
            // lengths are each converted from their own unit to internal units.
            MovingLoadRoof = (float)UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(300, ForceMeasurementUnit.Pounds);
            MovingLoadLengthRoof = (float)UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(200, LengthMeasurementUnit.Millimeter);
            MovingLoadWidthRoof = (float)UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(200, LengthMeasurementUnit.Millimeter);

            ConsiderRoofTrussMovingLoad = true;
            ConsiderRoofBeamMovingLoad = true;
        }

        #endregion

        /// <summary>
        /// Every listed commercial category gives 0.75; any other level falls to the default of
        /// 1.0.
        /// </summary>
        public override double ImportanceWindDefl
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 0.75;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.75;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 0.75;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 0.75;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Every listed commercial category gives 0.9; any other level gives 1.0.
        /// </summary>
        public override double ImportanceSnowDefl
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 0.9;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.9;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 0.9;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 0.9;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Every branch returns 1.0, so seismic deflection importance never changes with the level.
        /// </summary>
        public override double ImportanceSeismicDefl
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialLow:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 1.0;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Only CommercialLow lowers live deflection importance, to 0.8; every other level gives
        /// 1.0.
        /// </summary>
        public override double ImportanceLiveDefl
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.8;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 1.0;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Rises with the category: Low 0.8, Normal 1.0, EmergencyShelter 1.15, PostDisaster 1.25,
        /// and 1.0 for any unlisted level.
        /// </summary>
        public override double ImportanceWindStr
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 1.15;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.8;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 1.25;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Uses the same values as wind strength: Low 0.8, Normal 1.0, EmergencyShelter 1.15,
        /// PostDisaster 1.25, and 1.0 otherwise.
        /// </summary>
        public override double ImportanceSnowStr
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 1.15;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.8;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 1.25;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Has a wider spread than wind or snow: Low 0.8, Normal 1.0, EmergencyShelter 1.3,
        /// PostDisaster 1.5, and 1.0 otherwise.
        /// </summary>
        public override double ImportanceSeismicStr
        {
            get
            {
                switch (this.ImportanceLevel)
                {
                    case NBCCImportanceCategory.CommercialEmergencyShelter:
                        return 1.3;
                    case NBCCImportanceCategory.CommercialLow:
                        return 0.8;
                    case NBCCImportanceCategory.CommercialNormal:
                        return 1.0;
                    case NBCCImportanceCategory.CommercialPostDisaster:
                        return 1.5;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Live-load strength importance is 1.0 for every level.
        /// </summary>
        public override double ImportanceLiveStr => 1.0;

        /// <summary>
        /// Backing field for the override below; the property reads and writes only this field.
        /// </summary>
        private double _roofTopChordDeadLoad;
        public override double RoofTopChordDeadLoad
        {
            get
            {
                return this._roofTopChordDeadLoad;
            }
            set
            {
                this._roofTopChordDeadLoad = value;
            }
        }

        /// <summary>
        /// Backing field for the override below; the property reads and writes only this field.
        /// </summary>
        private double _roofBottomChordDeadLoad;
        public override double RoofBottomChordDeadLoad
        {
            get
            {
                return this._roofBottomChordDeadLoad;
            }
            set
            {
                this._roofBottomChordDeadLoad = value;
            }
        }
    }
}
