using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using System;
using System.Runtime.Serialization;

using LormeNix.Infrastructure.Resources.Strings;

using BCStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;
using LormeNix.Engineering.BuildingCode.PressureCalculations;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// This is container for the ASCE parameters. These values must be set so the rules for any ASCE standard
    /// have the flexibility to perform the correct calculations.
    /// </summary>
    [Serializable()]
    public sealed class ASCE722Properties : ASCEProperties
    {
        /// <summary>
        /// These tornado fields are set in every constructor except deserialization. There, they
        /// take only what the base class restores, otherwise their defaults of false and 0.
        /// </summary>
        private bool isTornadoLoadingEnabled;
        private float tornadoSpeed;

        #region Constructor(s)

        /// <summary>
        /// Constructs an ASCE 7-22 object with default values.
        /// </summary>
        public ASCE722Properties() : base()
        {
            // New 7-22 objects use the 7-22 snow rules and the 7-22 wind standard.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_22;
            WindLoadingStandardType = WindLoadingStandardType.WIND_ASCE_MWFRS_22;

            // Tornado loads are off until the designer turns them on.
            this.isTornadoLoadingEnabled = false; // Default is off
            // The default tornado speed is 60 mph, stored in internal speed units, so TornadoSpeed
            // always holds internal units.
            this.tornadoSpeed = UnitsAPI.ConvertToInternal(60.0f, SpeedMeasurementUnit.MilesPerHour);
        }

        /// <summary>
        /// Constructs an ASCE 7-22 object as a copy of another.
        /// </summary>
        /// <param name="source">The props to copy.</param>
        private ASCE722Properties(ASCE722Properties source) : base(source)
        {
            // The tornado settings are copied by hand because the base copy knows nothing of these
            // fields.
            this.isTornadoLoadingEnabled = source.isTornadoLoadingEnabled;
            this.tornadoSpeed = source.tornadoSpeed;
        }

        /// <summary>
        /// Converts properties from another ASCE edition into 7-22. The older editions have no
        /// tornado settings, so these are reset to their defaults rather than copied.
        /// </summary>
        public ASCE722Properties(ASCEProperties source)
            : base(source)
        {
            // This must run after the base copy to replace the source's snow code type. The wind
            // standard type is kept from the source.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_22;

            this.isTornadoLoadingEnabled = false; // Default is off
            // This is the same 60 mph default as a new object.
            this.tornadoSpeed = UnitsAPI.ConvertToInternal(60.0f, SpeedMeasurementUnit.MilesPerHour);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ASCE722Properties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the 7-22 edition for code that chooses rules by standard.
            get { return LoadingStandardType.ASCE722; }
        }

        /// <summary>
        /// Gets the roof zones that are applicable to ASCE 7-22 given a slope.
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

        public override RoofZone[] AvailableMWFRSRoofZones
        {
            // These are the same three MWFRS zones as the other editions, in the same order.
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic, }; }
        }

        /// <summary>
        /// Gets a list of options for the C and C roof zone.
        /// </summary>
        public override RoofZone[] AvailableCCRoofZones
        {
            get
            {
                // Regular roofs only offer the automatic choices. The fixed zones appear only in
                // the flat list below.
                return new RoofZone[] { RoofZone.Automatic, RoofZone.AutomaticGable, RoofZone.AutomaticHip };
            }
        }

        /// <summary>
        /// Gets the list of applicable roof zones for the C and C roof zone which occurs for flat roofs.
        /// </summary>
        public override RoofZone[] AvailableCCRoofZones_Flat
        {
            get
            {
                // The flat list begins with the same three entries as the regular list, so a
                // selection stays valid when the roof becomes flat.
                return new RoofZone[] { RoofZone.Automatic, RoofZone.AutomaticGable, RoofZone.AutomaticHip,
                    RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.CornerRoof};
            }
        }

        public override float MaxUnbalancedSlope
        {
            get
            {
                // The unbalanced-snow slope limit is the same as in 7-10 and 7-16.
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
            // Gives the same result as the 7-10 and 7-16 versions: true up to and including 70.
            // Width is ignored.
            return slope <= 70f;
        }

        public override float CalculateUniformSnowPressure(float slope, float pressureSnow, float minPressure, float width)
        {
            // The pressure is raised to the minimum only when the slope is under 15.
            if (slope < 15f)
                pressureSnow = Math.Max(minPressure, pressureSnow);

            return pressureSnow;
        }

        public override float ImportanceFactorWind
        {
            get
            {
                // The wind importance factor is fixed at 1.0.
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
                // Twenty feet in internal units.
                return UnitsAPI.ConvertToInternal(20.0f, LengthMeasurementUnit.Feet);
            }
        }

        public override string Name
        {
            get
            {
                return Strings.Text(BCStrings.StrASCE722);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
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
            // The private copy carries the tornado settings over to the new object.
            return new ASCE722Properties(this);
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
                // This uses the same elevation formula as 7-16. For example, a GroundHeight of 0
                // gives 1.0.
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
                // Seven degrees in internal angle units, the same limit as 7-16.
                return (float)UnitsAPI.ConvertToInternal(7.0, AngleMeasurementUnit.Degree);
            }
        }
        #endregion //Overrides from Snow Props

        #region ASCE 7-22 Properties

        /// <summary>
        /// Sets or gets the designer option for the tornado load scenario.
        /// </summary>
        public bool IsTornadoLoadingEnabled
        {
            get { return this.isTornadoLoadingEnabled; }
            // No range check is made, so any value is accepted, including false when a tornado
            // speed is set.
            set { this.isTornadoLoadingEnabled = value; }
        }

        /// <summary>
        /// Sets or gets the value for the tornado speed in internal units.
        /// </summary>
        public float TornadoSpeed
        {
            get { return this.tornadoSpeed; }
            // Any value is accepted without a check, and it is expected in internal speed units.
            set { this.tornadoSpeed = value; }
        }

        #endregion //ASCE 7-22 Properties
    }
}
