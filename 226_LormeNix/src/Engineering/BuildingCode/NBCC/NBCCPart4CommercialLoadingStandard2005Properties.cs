/*
 * Supplies the 2005-edition commercial Part 4 loading settings on top of the shared commercial
 * base class. It reports the building code, the loading standard, the location data source and the
 * wind design methods offered, and it maps ImportanceLevel to importance factors for deflection
 * and strength. InitializeDefaultValues lets the base set its defaults first, then swaps a generic
 * MWFRS-type or C&C-type wind method for its 2005 value. Copy goes through the private copy
 * constructor, which leaves all field copying to the base. The importance factors are worked out
 * on each read, mostly from ImportanceLevel, so none is cached and a change of level shows at
 * once.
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
    /// Defines the <see cref="NBCCPart4CommercialLoadingStandard2005Properties" />.
    /// </summary>
    [Serializable]
    public class NBCCPart4CommercialLoadingStandard2005Properties : NBCCPart4CommercialLoadingStandardPropertiesBase
    {
        #region Properties

        /// <summary>
        /// Fixed edition tag that depends on no instance state, so every object of this class
        /// reports 2005.
        /// </summary>
        protected override BuildingCode BuildingCode
        {
            get
            {
                return BuildingCode.NBCC2005;
            }
        }

        public override LoadingStandardType LoadingStandard
        {
            get
            {
                // Identifier of the commercial 2005 loading standard, the same for all instances.
                return LoadingStandardType.NBCCCommercial2005;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandard2005Properties"/> class.
        /// </summary>
        public NBCCPart4CommercialLoadingStandard2005Properties()
            : base()
        {
        }

        /// <summary>
        /// Called by Copy. Field copying is left to the base copy constructor, which carries the
        /// slope reduction and wind options across and caps the wind dead loads at the chord dead
        /// loads.
        /// </summary>
        private NBCCPart4CommercialLoadingStandard2005Properties(NBCCPart4CommercialLoadingStandard2005Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandard2005Properties"/> class.
        /// Initialize a new instance based on a <see cref="LoadingStandardPropertiesNBCC" />
        /// </summary>
        /// <param name="source"> A <see cref="LoadingStandardPropertiesNBCC" /> to be used in creating this instance </param>
        public NBCCPart4CommercialLoadingStandard2005Properties(LoadingStandardPropertiesNBCC source)
            : base(source)
        {
        }

        /// <summary>
        /// Sets fields to their defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // The base defaults must run first so that the wind method tests below see the freshly
            // defaulted state rather than whatever was set before.
            base.InitializeDefaultValues();

            // An MWFRS-type method is replaced by the 2005 MWFRS value; failing that, a C&C-type
            // method becomes the 2005 C&C value. A method that passes neither test keeps its
            // current value, and because the MWFRS test runs first it wins if both would match.
            if (this.IsWindMethodMWFRS())
            {
                this.WindDesignMethod = WindDesignMethodCA.NBCC2005MWFRS;
            }
            else if (this.IsWindMethodCC())
            {
                this.WindDesignMethod = WindDesignMethodCA.NBCC2005CC;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandard2005Properties"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        private NBCCPart4CommercialLoadingStandard2005Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the allowed wind design methods for this <see cref="NBCCPart4CommercialLoadingStandard2005Properties"/> instance.
        /// </summary>
        public override WindDesignMethodCA[] AllowedWindDesignMethods
        {
            get
            {
                // A new array is built on every read, so a caller that changes it affects no one
                // else; the order is C&C, MWFRS, UserDefined.
                return new WindDesignMethodCA[] { WindDesignMethodCA.NBCC2005CC, WindDesignMethodCA.NBCC2005MWFRS, WindDesignMethodCA.UserDefined };
            }
        }

        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                // Location data for this edition comes from the shared 2005 provider instance.
                return LocationDataProviderNBCC2005.Instance;
            }
        }

        #endregion Constructors

        #region Methods

        public override LoadingStandardProperties Copy()
        {
            // Returns an independent instance of the same edition through the private copy
            // constructor, so the runtime type stays the 2005 class.
            return new NBCCPart4CommercialLoadingStandard2005Properties(this);
        }
        #endregion Methods

        public override double ImportanceWindDefl
        {
            get
            {
                // Each of the four commercial levels gives 0.75, and only a level outside that set
                // reaches the default of 1.0. For example, CommercialPostDisaster reads 0.75 here
                // even though its wind strength factor is 1.25.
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

        public override double ImportanceSnowDefl
        {
            get
            {
                // All four commercial levels give 0.9 for snow deflection; any other level gives
                // 1.0.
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

        public override float RoofBottomChordLiveLoadByCode
        {
            get
            {
                // 10 psf is converted into internal pressure units and narrowed to float; the
                // result does not depend on the importance level.
                return (float)UnitsAPI.ConvertToInternal(10D, PressureMeasurementUnit.PoundsPerSquareFeet);
            }
        }

        public override double ImportanceSeismicDefl
        {
            get
            {
                // Every branch, the default included, returns 1.0, so seismic deflection does not
                // change with the importance level.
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
                // Only CommercialLow reduces live-load deflection, to 0.8; every other level reads
                // 1.0.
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
                // The wind strength factor rises with level: CommercialLow 0.8, CommercialNormal
                // 1.0, CommercialEmergencyShelter 1.15 and CommercialPostDisaster 1.25. A level
                // outside these four falls to 1.0.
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
                // Snow strength uses the same values as wind strength, for example 1.15 for
                // CommercialEmergencyShelter and 0.8 for CommercialLow.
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
                // Seismic strength spreads wider than wind and snow: 0.8, 1.0, 1.3 and 1.5 running
                // from CommercialLow through CommercialNormal and CommercialEmergencyShelter to
                // CommercialPostDisaster, with 1.0 for any other level.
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
                // The live-load strength factor is a constant 1.0 and ignores ImportanceLevel
                // altogether.
                return 1.0;
            }
        }
    }
}
