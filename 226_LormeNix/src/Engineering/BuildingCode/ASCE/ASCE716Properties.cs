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
    public sealed class ASCE716Properties : ASCEProperties
    {
        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the 7-16 edition for code that chooses rules by standard.
            get { return LoadingStandardType.ASCE716; }
        }

        #region Constructor(s)

        /// <summary>
        /// Constructs an ASCE 7-16 object with default values.
        /// </summary>
        public ASCE716Properties()
            : base()
        {
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_16;
			// 7-16 has its own wind standard type rather than a steel or wood option.
			WindLoadingStandardType = WindLoadingStandardType.WIND_ASCE_MWFRS_16;
        }

        /// <summary>
        /// Constructs an ASCE 7-16 object as a copy of another.
        /// </summary>
        /// <param name="source">The props to copy.</param>
        private ASCE716Properties(ASCE716Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Converts properties from any ASCE edition into 7-16. Only the snow code type is forced;
        /// the wind standard type is kept from the source.
        /// </summary>
        public ASCE716Properties(ASCEProperties source)
            : base(source)
        {
            // This must run after the base copy to replace the source's snow code type.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_16;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ASCE716Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// Gets the roof zones that are applicable to ASCE 7-16 given a slope.
        /// </summary>
        /// <param name="slope">The roof slope in internal degrees.</param>
        /// <returns>The array of applicable roof zones.</returns>
        public override RoofZone[] GetAvailableCCRoofZones(float slope)
        {
            // For flat roof trusses above the low rise wind height limit
            if (slope <= FlatTrussSlopeLimit && WindHtAboveGrd > WindHtLowRiseLimit)
                return AvailableCCRoofZones_Flat;
            else
                return AvailableCCRoofZones;
        }

        /// <summary>
        /// A fresh array is returned on each read.
        /// </summary>
        public override RoofZone[] AvailableMWFRSRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic }; }
        }

        /// <summary>
        /// Gets a list of options for the C and C roof zone.
        /// </summary>
        public override RoofZone[] AvailableCCRoofZones
        {
            // Regular roofs only offer the automatic zone choices. The fixed interior, exterior
            // and corner zones are offered only through the flat list below, which
            // GetAvailableCCRoofZones picks by slope and height.
            get { return new RoofZone[] { RoofZone.Automatic, RoofZone.AutomaticGable, RoofZone.AutomaticHip }; }
        }

        /// <summary>
        /// Gets the list of applicable roof zones for the C and C roof zone which occurs for flat roofs.
        /// </summary>
        public override RoofZone[] AvailableCCRoofZones_Flat
        {
            // The flat list is a superset of the regular list and begins with the same three
            // automatic entries, so a selection that is valid for regular roofs stays valid when
            // the roof counts as flat.
            get { return new RoofZone[] { RoofZone.Automatic, RoofZone.AutomaticGable, RoofZone.AutomaticHip, 
                RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.CornerRoof}; }
        }

        public override float MaxUnbalancedSlope
        {
            get
            {
                // This is the same unbalanced-snow slope limit as 7-10, a plain number that is not
                // converted.
                return 30.2f;
            }
        }

        public override Enum[] ValidThermalFactors
        {
            get
            {
                return new Enum[] { ThermalFactor.ASCE_Other, ThermalFactor.ASCE_JustBelowFreezing, ThermalFactor.ASCE_JustAboveFreezing,
                    ThermalFactor.ASCE_KeptBelowFreezing, ThermalFactor.ASCE_ContinuouslyHeated };
            }
        }

        public override bool UnbalancedPressureCalculationRequired(float slope, float Width)
        {
            // The unbalanced check applies up to and including 70; width is ignored.
            if (slope > 70f)
                return false;

            return true;
        }

        public override float CalculateUniformSnowPressure(float slope, float pressureSnow, float minPressure, float width)
        {
            // The pressure is raised to the minimum only below 15. For example, pressure 8 with
            // minimum 20 at slope 5 gives 20.
            if (slope < 15f)
                pressureSnow = Math.Max(minPressure, pressureSnow);

            return pressureSnow;
        }

        public override float ImportanceFactorWind
        {
            get
            {
                // The wind importance factor is fixed at 1.0 in this edition.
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
                // Twenty feet in internal units, as in 7-10.
                return UnitsAPI.ConvertToInternal(20.0f, LengthMeasurementUnit.Feet);
            }
        }

        public override string Name
        {
            get
            {
                return Strings.Text(BCStrings.ASCE716_Name);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
                // The help text describes a risk category, as in 7-10.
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
                // MWFRS and C and C are shown and the single wind method is hidden, as in 7-10.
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
                return false;
            }
        }

        public override LoadingStandardProperties Copy()
        {
            // The private copy keeps the source's snow code type.
            return new ASCE716Properties(this);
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
            get { return true; }
        }

        /// <summary>
        /// Gets the snow elevation factor based on designer input for the ground height.
        /// </summary>
        public override float GroundElevationFactor
        {
            get
            {
                // The factor is e raised to (-0.0000362 × GroundHeight). It is 1 at zero height
                // and falls as the height rises. For example, a height of 5000 gives about
                // e^-0.181 ≈ 0.834. The result depends on the unit GroundHeight is stored in.
                return (float)Math.Pow(Math.E, -0.0000362f * GroundHeight);
            }
        }

        /// <summary>
        /// Gets the slope limit for Flat Trusses
        /// </summary>
        public override float FlatTrussSlopeLimit
        {
            get
            {
                // Seven degrees converted to internal angle units. A roof counts as flat at or
                // below this limit, so exactly 7 degrees is flat.
                return (float)UnitsAPI.ConvertToInternal(7.0, AngleMeasurementUnit.Degree);
            }
        }

        #endregion //Overrides from Snow Props
    }
}
