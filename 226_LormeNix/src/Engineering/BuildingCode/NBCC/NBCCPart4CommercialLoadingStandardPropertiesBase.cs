/*
 * Holds the settings shared by the commercial Part 4 loading classes. These are the wind
 * consideration choice, snow slope reduction, default chord loads, wind dead-load limits, the
 * commercial importance levels and the roof deflection table. The edition classes call its
 * constructors and InitializeDefaultValues before applying their own values. The copy constructor
 * carries the two private fields and caps the wind dead loads at the chord dead loads, while
 * conversion from a non-commercial NBCC standard falls back to 5 psf. The deflection table is one
 * static nine-by-nine array shared by all instances, and InitializeRoofDeflection reads it row by
 * row for each ceiling type.
 */
namespace LormeNix.Engineering.BuildingCode.NBCC
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using LormeNix.BuildingCode.NorthAmerica.Display;
    using LormeNix.BuildingCode.NorthAmerica.Loading;
    using LormeNix.Defaults;
    using LormeNix.Engineering.BuildingCode.Display;
    using LormeNix.Foundation.Units;
    using LormeNix.Globalization;
    using LormeNix.Infrastructure.Resources.Strings;
    using LormeNix.TrussPerformance.Contracts.Entities;
    using LormeNix.ValueReference;

    /// <summary>
    /// Defines the <see cref="NBCCPart4CommercialLoadingStandardPropertiesBase" />.
    /// </summary>
    [Serializable]
    public abstract class NBCCPart4CommercialLoadingStandardPropertiesBase : LoadingStandardPropertiesNBCC, ISerializable
    {
        /// <summary>
        /// Defines action to consider wind load.
        /// </summary>
        private WindConsiderationOptions considerWindLoading;

        /// <summary>
        /// Defines whether or not to reduce snow load by slope.
        /// </summary>
        private bool snowSlopeReduction;

        /// <summary>
        /// Array containing the default values for pitch, span, spacing sets.
        /// </summary>
        private static readonly int[][] RoofDeflectionSetValues = new int[][]
        {
            new int[] { 360, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 240, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 240, 180, 360, 120, 120, 120, 240, 120, 120 },
            new int[] { 180, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 180, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 180, 180, 360, 120, 120, 120, 240, 120, 120 },
            new int[] { 360, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 240, 180, 360, 120, 120, 120, 360, 120, 120 },
            new int[] { 240, 180, 360, 120, 120, 120, 240, 120, 120 }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandardPropertiesBase"/> class.
        /// </summary>
        public NBCCPart4CommercialLoadingStandardPropertiesBase()
            : base()
        {
        }

        /// <summary>
        /// Copies from another commercial instance. The base copies the shared NBCC state first,
        /// and then the two private fields are copied straight across.
        /// </summary>
        protected NBCCPart4CommercialLoadingStandardPropertiesBase(NBCCPart4CommercialLoadingStandardPropertiesBase source)
            : base(source)
        {
            this.snowSlopeReduction = source.snowSlopeReduction;
            this.considerWindLoading = source.considerWindLoading;

            // Each wind dead-load limit is capped at the matching chord dead load that this copy
            // already holds from the base constructor. For example, a source WindMaxBotDead of 8
            // psf with a bottom chord dead load of 7 psf becomes 7 psf. PiggyBackTCDead is copied
            // without a cap.
            this.WindMaxBotDead = Math.Min(source.WindMaxBotDead, this.RoofBottomChordDeadLoad);
            this.WindMaxTopDead = Math.Min(source.WindMaxTopDead, this.RoofTopChordDeadLoad);
            this.PiggyBackTCDead = source.PiggyBackTCDead;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandardPropertiesBase"/> class.
        /// </summary>
        /// <param name="source"><see cref="LoadingStandardPropertiesNBCC"/> object to be used in creating this instance.</param>
        protected NBCCPart4CommercialLoadingStandardPropertiesBase(LoadingStandardPropertiesNBCC source)
            : base(source)
        {
            // Slope reduction and wind consideration are read through the source's public
            // properties, so a non-commercial source contributes whatever its own overrides
            // return.
            this.snowSlopeReduction = source.SlopeReduction;
            this.ConsiderWindLoading = source.ConsiderWindLoading;

            // A commercial source's wind dead-load limits are carried over, capped as in the copy
            // constructor. Any other source gets 5 psf for both limits and for the piggyback top
            // chord dead load.
            if (source is NBCCPart4CommercialLoadingStandardPropertiesBase)
            {
                this.WindMaxBotDead = Math.Min(source.WindMaxBotDead, this.RoofBottomChordDeadLoad);
                this.WindMaxTopDead = Math.Min(source.WindMaxTopDead, this.RoofTopChordDeadLoad);
                this.PiggyBackTCDead = source.PiggyBackTCDead;
            }
            else
            {
                this.WindMaxBotDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
                this.WindMaxTopDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
                this.PiggyBackTCDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
            }
        }

        /// <summary>
        /// Sets fields to their defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults run first and are then overridden by the commercial values below.
            base.InitializeDefaultValues();

            // The floor top chord live load defaults to 50 psf, the same value
            // AllowedMinFloorTopChordLiveLoad reports.
            this.FloorTopChordLiveLoad = UnitsAPI.ConvertToInternal(50F, PressureMeasurementUnit.PoundsPerSquareFeet);
            // The roof chord dead loads, 7 psf bottom and 5 psf top, are set before the wind
            // limits, so the 5 psf limits below sit at or under them.
            this.RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal(7D, PressureMeasurementUnit.PoundsPerSquareFeet);
            this.RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
            // Slope reduction on and wind considered only under Part 4 are written to the fields
            // directly.
            this.snowSlopeReduction = true;
            this.considerWindLoading = WindConsiderationOptions.OnlyPart4;

            // All three wind and piggyback dead loads start at 5 psf, the same fallback used when
            // converting from a non-commercial source.
            this.WindMaxBotDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
            this.WindMaxTopDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
            this.PiggyBackTCDead = UnitsAPI.ConvertToInternal(5D, PressureMeasurementUnit.PoundsPerSquareFeet);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NBCCPart4CommercialLoadingStandardPropertiesBase"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected NBCCPart4CommercialLoadingStandardPropertiesBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the minimum allowed value for roof deflection set
        /// </summary>
        public override int[][] AllowedMinRoofDeflectionSetValues
        {
            // Returns the static table itself, not a copy, so it is the same array that
            // InitializeRoofDeflection reads for every instance.
            get { return RoofDeflectionSetValues; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to handle wind load.
        /// </summary>
        public override WindConsiderationOptions ConsiderWindLoading
        {
            get { return this.considerWindLoading; }
            // The setter writes the field directly; the conversion constructor assigns through
            // this property, while the copy constructor writes the field.
            set { this.considerWindLoading = value; }
        }

        /// <summary>
        /// Gets whether user-defined wind loading is enabled
        /// True if <see cref="ConsiderWindLoading"/> is UserDefined.
        /// </summary>
        public override bool IsUserWindLoadingEnabled
        {
            get
            {
                // True only for UserDefined; the default, OnlyPart4, gives false.
                return this.considerWindLoading == WindConsiderationOptions.UserDefined;
            }
        }

        /// <summary>
        /// Gets loading standard name.
        /// </summary>
        public override string LoadingStandardName
        {
            // Fetched from the string resources on every read rather than stored.
            get { return Strings.Text(BuildingCodeStrings.Part4SupplementStandardName); }
        }

        /// <summary>
        /// Gets the allowed importance levels for this <see cref="LoadingStandardPropertiesNBCC"/> instance.
        /// </summary>
        public override NBCCImportanceCategory[] AllowableImportanceLevels
        {
            get
            {
                // A new array on each call, listing the four commercial levels as Low, Normal,
                // EmergencyShelter, PostDisaster; these are the levels the derived importance
                // factor switches handle by name.
                return new NBCCImportanceCategory[]
                {
                    NBCCImportanceCategory.CommercialLow,
                    NBCCImportanceCategory.CommercialNormal,
                    NBCCImportanceCategory.CommercialEmergencyShelter,
                    NBCCImportanceCategory.CommercialPostDisaster,
                };
            }
        }

        public override NBCCImportanceCategory ImportanceLevel
        {
            get
            {
                // Backed by ImportanceLevelCommercial, so derived overrides that call
                // base.ImportanceLevel read and write that property.
                return this.ImportanceLevelCommercial;
            }

            set
            {
                this.ImportanceLevelCommercial = value;
            }
        }

        /// <summary>
        /// Initializes the deflection parameter dictionary for roofs.
        /// </summary>
        protected override void InitializeRoofDeflection()
        {
            // Replaces any existing dictionary with one holding three ceiling types, each with
            // three fresh DeflectionParameter objects.
            this._roofDeflectionParameters = new Dictionary<CeilingType, DeflectionParameter[]>();

            this._roofDeflectionParameters[CeilingType.All] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
            this._roofDeflectionParameters[CeilingType.Attached4] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
            this._roofDeflectionParameters[CeilingType.Attached8] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };

            // One index walks the nine table rows in order while i picks the parameter slot. At i
            // = 0, rows 0, 1 and 2 go to All, Attached4 and Attached8; i = 1 takes rows 3, 4 and
            // 5; i = 2 takes rows 6, 7 and 8. Reordering the three calls would change which row
            // each ceiling type gets.
            int index = 0;

            for (int i = 0; i < 3; i++)
            {
                this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.All][i], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
                this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.Attached4][i], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
                this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.Attached8][i], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
            }
        }

        public override bool SlopeReduction
        {
            get
            {
                // Backs the snow slope reduction flag, which the conversion constructor reads from
                // a source's SlopeReduction.
                return this.snowSlopeReduction;
            }

            set
            {
                this.snowSlopeReduction = value;
            }
        }

        public override float AllowedMinFloorTopChordLiveLoad
        {
            get
            {
                // The minimum floor top chord live load is fixed at 50 psf and converted to
                // internal units on every read.
                return UnitsAPI.ConvertToInternal(50F, PressureMeasurementUnit.PoundsPerSquareFeet);
            }
        }

        /// <summary>
        /// Initializes loading standard specific defaults.
        /// </summary>
        public override void InitializeLoadingStandardSpecificDefaults()
        {
            // Adds nothing beyond the base behaviour.
            base.InitializeLoadingStandardSpecificDefaults();
        }
    }
}
