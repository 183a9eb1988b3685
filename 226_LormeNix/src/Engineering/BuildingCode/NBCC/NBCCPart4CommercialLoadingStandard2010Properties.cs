/*
 * Supplies the 2010-edition commercial Part 4 loading settings over the shared commercial base.
 * These are the building code and loading standard tags, the 2010 location data provider, the wind
 * design methods offered, and importance factors chosen mostly from ImportanceLevel. Setting
 * ImportanceLevel to CommercialPostDisaster also forces OpeningCategory to Category3, and this
 * setter never resets it when another level is chosen. InitializeDefaultValues applies the base
 * defaults first and then maps a generic MWFRS-type or C&C-type wind method to its 2010 value.
 * Copy and the conversion constructor both leave field copying to the base, and the importance
 * factors are worked out on each read rather than stored.
 */
namespace LormeNix.Engineering.BuildingCode.NBCC
{
    using System;
    using System.Runtime.Serialization;

    using LormeNix.BuildingCode.NorthAmerica.Display;
    using LormeNix.BuildingCode.NorthAmerica.Loading;
    using LormeNix.Defaults;
    using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
    using LormeNix.Engineering.BuildingCode.Display;
    using LormeNix.Foundation.Units;
    using LormeNix.ValueReference;

    /// <summary>
    /// Defines the <see cref="NBCCPart4CommercialLoadingStandard2010Properties" />.
    /// </summary>
    [Serializable]
    public class NBCCPart4CommercialLoadingStandard2010Properties : NBCCPart4CommercialLoadingStandardPropertiesBase
    {
        #region Properties

        protected override BuildingCode BuildingCode
        {
            get
            {
                // Constant 2010 edition tag, the same for every instance.
                return BuildingCode.NBCC2010;
            }
        }

        public override LoadingStandardType LoadingStandard
        {
            get
            {
                // Constant identifier of the commercial 2010 loading standard.
                return LoadingStandardType.NBCCCommercial2010;
            }
        }

        /// <summary>
        /// Gets the allowed wind design methods for this <see cref="NBCCPart4CommercialLoadingStandard2010Properties"/> instance.
        /// </summary>
        public override WindDesignMethodCA[] AllowedWindDesignMethods
        {
            get
            {
                // Built fresh on each read, so callers can change the returned array freely. It
                // holds the 2010 C&C and MWFRS methods, followed by UserDefined.
                return new WindDesignMethodCA[] { WindDesignMethodCA.NBCC2010CC, WindDesignMethodCA.NBCC2010MWFRS, WindDesignMethodCA.UserDefined };
            }
        }

        public override NBCCImportanceCategory ImportanceLevel
        {
            get
            {
                // Reads through to the base, which keeps the value in ImportanceLevelCommercial.
                return base.ImportanceLevel;
            }

            set
            {
                // The new level is stored first, so it is already in place before OpeningCategory
                // is touched.
                base.ImportanceLevel = value;

                // Only CommercialPostDisaster triggers the change; for any other level this setter
                // leaves OpeningCategory as it was.
                if (value == NBCCImportanceCategory.CommercialPostDisaster)
                {
                    this.OpeningCategory = OpeningConditions.Category3;
                }
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandard2010Properties"/> class.
        /// </summary>
        public NBCCPart4CommercialLoadingStandard2010Properties()
        {
        }

        /// <summary>
        /// Called by Copy. The base copy constructor carries over all the state, including the wind
        /// dead-load values capped at the chord dead loads.
        /// </summary>
        private NBCCPart4CommercialLoadingStandard2010Properties(NBCCPart4CommercialLoadingStandard2010Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Initialize a new instance based on a <see cref="LoadingStandardPropertiesNBCC" />
        /// </summary>
        /// <param name="source"> A <see cref="LoadingStandardPropertiesNBCC" /> to be used in creating this instance </param>
        public NBCCPart4CommercialLoadingStandard2010Properties(LoadingStandardPropertiesNBCC source)
            : base(source)
        {
        }

        /// <summary>
        /// Sets fields to their defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Runs first so that the wind method tests below examine the method as the base
            // defaults left it.
            base.InitializeDefaultValues();


            // MWFRS is tested before C&C, and a match sets the 2010 value of that family. A method
            // matching neither test is left unchanged.
            if (this.IsWindMethodMWFRS())
            {
                this.WindDesignMethod = WindDesignMethodCA.NBCC2010MWFRS;
            }
            else if (this.IsWindMethodCC())
            {
                this.WindDesignMethod = WindDesignMethodCA.NBCC2010CC;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandard2010Properties"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        private NBCCPart4CommercialLoadingStandard2010Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                // The shared 2010 provider instance supplies the location data.
                return LocationDataProviderNBCC2010.Instance;
            }
        }
        #endregion Constructors

        #region Methods

        public override LoadingStandardProperties Copy()
        {
            // Produces a separate instance of the 2010 class through the private copy constructor.
            return new NBCCPart4CommercialLoadingStandard2010Properties(this);
        }

        public override double ImportanceWindDefl
        {
            get
            {
                // All four commercial levels return 0.75 for wind deflection; the default of 1.0
                // applies only to a level outside them.
                switch (ImportanceLevel)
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

        public override float RoofBottomChordLiveLoadByCode
        {
            get
            {
                // 10 psf in internal pressure units, cast to float, the same for every importance
                // level.
                return (float)UnitsAPI.ConvertToInternal(10D, PressureMeasurementUnit.PoundsPerSquareFeet);
            }
        }

        public override double ImportanceSnowDefl
        {
            get
            {
                // 0.9 for every commercial level and 1.0 for anything else. For example,
                // CommercialLow reads 0.9 here even though its snow strength factor is 0.8.
                switch (ImportanceLevel)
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

        public override double ImportanceSeismicDefl
        {
            get
            {
                // All branches return 1.0, so seismic deflection does not vary with level.
                switch (ImportanceLevel)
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

        public override double ImportanceLiveDefl
        {
            get
            {
                // CommercialLow alone lowers this to 0.8; the other levels read 1.0.
                switch (ImportanceLevel)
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

        public override double ImportanceWindStr
        {
            get
            {
                // Wind strength scales by level: 0.8 for CommercialLow, 1.0 for CommercialNormal,
                // 1.15 for CommercialEmergencyShelter, 1.25 for CommercialPostDisaster, and 1.0
                // for any other value.
                switch (ImportanceLevel)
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

        public override double ImportanceSnowStr
        {
            get
            {
                // Snow strength follows the same values as wind strength, so
                // CommercialPostDisaster reads 1.25 here too.
                switch (ImportanceLevel)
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

        public override double ImportanceSeismicStr
        {
            get
            {
                // Seismic strength has the widest spread of the strength factors: 1.5 for
                // CommercialPostDisaster and 1.3 for CommercialEmergencyShelter, down to 0.8 for
                // CommercialLow, with 1.0 otherwise.
                switch (ImportanceLevel)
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

        public override double ImportanceLiveStr
        {
            get
            {
                // Fixed at 1.0 whatever the ImportanceLevel.
                return 1.0;
            }
        }
        #endregion Methods
    }
}
