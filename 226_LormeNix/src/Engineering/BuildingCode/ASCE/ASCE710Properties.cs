using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.PressureCalculations;
using LormeNix.Foundation.Units;
using System;
using System.Runtime.Serialization;

using LormeNix.Infrastructure.Resources.Strings;

using BCStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;


namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// This is container for the ASCE parameters. These values must be set so the rules for any ASCE standard
    /// have the flexibility to perform the correct calculations.
    /// </summary>
    [Serializable()]
    public sealed class ASCE710Properties : ASCEProperties
    {
        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the 7-10 edition for code that chooses rules by standard.
            get { return LoadingStandardType.ASCE710; }
        }

        #region Constructor(s)

        /// <summary>
        /// Constructs an ASCE 7-10 object with default values.
        /// </summary>
        public ASCE710Properties()
            : base()
        {
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_10;
            // 7-10 defaults to the wood wind option, where 7-02 and 7-05 default to steel.
            WindLoadingStandardType = WindLoadingStandardType.WIND_ASCE_MWFRS_10;
        }

        /// <summary>
        /// Constructs an ASCE 7-10 object as a copy of another.
        /// </summary>
        /// <param name="source">The props to copy.</param>
        private ASCE710Properties(ASCE710Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Converts properties from any ASCE edition into 7-10. Only the snow code type is forced;
        /// the wind standard type stays as copied from the source.
        /// </summary>
        public ASCE710Properties(ASCEProperties source)
            : base(source)
        {
            // This must follow the base copy so that it replaces the source edition's snow code
            // type.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_10;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ASCE710Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public override RoofZone[] AvailableMWFRSRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic }; }
        }

        /// <summary>
        /// This is the slope limit for unbalanced snow. It is a plain number and is not converted
        /// to internal units, unlike the lengths in this class.
        /// </summary>
        public override float MaxUnbalancedSlope
        {
            get
            {
                // The value is just over 30, so a slope of exactly 30 is still inside the limit.
                return 30.2f;
            }
        }

        /// <summary>
        /// This edition allows five thermal factors, and the picker shows them in this order.
        /// </summary>
        public override Enum[] ValidThermalFactors
        {
            get
            {
                return new Enum[] { ThermalFactor.ASCE_Other, ThermalFactor.ASCE_JustBelowFreezing, ThermalFactor.ASCE_JustAboveFreezing,
                    ThermalFactor.ASCE_KeptBelowFreezing, ThermalFactor.ASCE_ContinuouslyHeated };
            }
        }

        /// <summary>
        /// Unbalanced snow is needed for any slope up to and including 70; width is not used. For
        /// example, a slope of 70 returns true and 70.1 returns false.
        /// </summary>
        public override bool UnbalancedPressureCalculationRequired(float slope, float Width)
        {
            if (slope > 70f)
                return false;

            return true;
        }

        /// <summary>
        /// Below a slope of 15 the snow pressure is raised to at least the minimum pressure. At 15
        /// and above it passes through unchanged. Width is not used.
        /// </summary>
        public override float CalculateUniformSnowPressure(float slope, float pressureSnow, float minPressure, float width)
        {
            // For example, at slope 10 with pressure 12 and minimum 20 the result is 20. At slope
            // 15 with the same inputs the result stays 12.
            if (slope < 15f)
                pressureSnow = Math.Max(minPressure, pressureSnow);

            return pressureSnow;
        }

        public override float ImportanceFactorWind
        {
            get
            {
                // The wind importance factor is fixed at 1.0, so it has no effect on wind loads in
                // this edition.
                return 1.0f;
            }
        }

        /// <summary>
        /// This value provides the minimum length of a roof vertically downwind or upwind of a snow drift in feet.
        /// </summary>
        public override float MinLengthOfRoofUpwindOfDrift
        {
            get
            {
                // Twenty feet, down from the 25 feet used by 7-05 and earlier, converted to
                // internal units at each read.
                return UnitsAPI.ConvertToInternal(20.0f, LengthMeasurementUnit.Feet);
            }
        }

        public override string Name
        {
            get
            {
                return Strings.Text(BCStrings.ASCE710_Name);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
                // From 7-10 on, the help text describes a risk category ("Type") instead of an
                // importance factor.
                return Strings.Text(BCStrings.RiskOrImportanceType_HelpDesc);
            }
        }

        /// <summary>
        /// This value provides the display name for the I value.
        /// </summary>
        public override string RiskOrImportanceDisplayName
        {
            get
            {
                // The label now names risk, matching the help text above.
                return Strings.Text(BCStrings.Site_Importance_Factor_Risk);
            }
        }

        /// <summary>
        /// This value notes whether the MWFRS method should be browsable.
        /// </summary>
        public override bool IsMWFRSMethodBrowsable
        {
            get
            {
                // MWFRS and C and C are shown as separate choices, and the single wind method is
                // hidden. This is the reverse of the earlier editions.
                return true;
            }
        }

        /// <summary>
        /// This value notes whether the C & C method should be browsable.
        /// </summary>
        public override bool IsCAndCMethodBrowsable
        {
            get
            {
                // C and C is shown here for the same reason as MWFRS above.
                return true;
            }
        }

        /// <summary>
        /// This value notes whether the Wind Load method should be browsable.
        /// </summary>
        public override bool IsWindMethodBrowsable
        {
            get
            {
                // The single wind method is hidden because the two methods above replace it.
                return false;
            }
        }

        public override LoadingStandardProperties Copy()
        {
            // The private copy keeps the source's snow code type unchanged.
            return new ASCE710Properties(this);
        }

        #region Overrides from Snow Props

        public override Enum[] ValidSnowExposureCategories
        {
            get
            {
                // Snow exposure shares the wind exposure list.
                return ValidSnowAndWindExposureCategories;
            }
        }

        /// <summary>
        /// Returns true if the leeward snow drift surcharge should be applied.
        /// </summary>
        public override bool ShouldApplyLeewardSnowDriftSurcharge
        {
            // The leeward drift surcharge applies in this edition.
            get { return true; }
        }

        #endregion //Overrides from Snow Props
    }
}
