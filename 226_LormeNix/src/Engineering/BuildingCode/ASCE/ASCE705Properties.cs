using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using System;
using System.Runtime.Serialization;

using LormeNix.BuildingCode.Resources;
using LormeNix.BuildingCode.Resources.Strings;
using LormeNix.Infrastructure.Resources.Strings;

using BCStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;


namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// This is container for the ASCE parameters. These values must be set so the rules for any ASCE standard
    /// have the flexibility to perform the correct calculations.
    /// </summary>
    [Serializable()]
    public sealed class ASCE705Properties : ASCEProperties
    {
        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the 7-05 edition for code that chooses rules by standard.
            get { return LoadingStandardType.ASCE705; }
        }

        #region Constructor(s)

        /// <summary>
        /// Constructs an ASCE 7-05 object with default values.
        /// </summary>
        public ASCE705Properties() : base()
        {
            // New objects use the 7-05 snow rules and the steel 7-05 wind option.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_05;
            WindLoadingStandardType = WindLoadingStandardType.WIND_ASCE_MWFRS_05;
        }

        /// <summary>
        /// Constructs an ASCE 7-05 object as a copy of another.
        /// </summary>
        /// <param name="source">The props to copy.</param>
        private ASCE705Properties(ASCE705Properties source)
            : base(source)
        {
        }

        /// <summary>
        /// Converts properties from any ASCE edition into 7-05. The base copies the shared values,
        /// and then the snow code type is forced to 7-05. The wind standard type keeps the source's
        /// value.
        /// </summary>
        public ASCE705Properties(ASCEProperties source)
            : base(source)
        {
            // This has to run after the base copy, or the source edition's snow code type would
            // remain.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_05;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ASCE705Properties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// A fresh array is returned on each read, so callers cannot change the shared list.
        /// </summary>
        public override RoofZone[] AvailableMWFRSRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic }; }
        }

        public override string Name
        {
            get
            {
                // The display name is read from the localized resources.
                return Strings.Text(BCStrings.ASCE705_Name);
            }
        }

        /// <summary>
        /// This value provides the minimum length of a roof vertically downwind or upwind of a snow drift in feet.
        /// </summary>
        public override float MinLengthOfRoofUpwindOfDrift
        {
            get
            {
                // Twenty-five feet in internal length units, the same as 7-02 and HUD; 7-10 and
                // later use 20 feet.
                return UnitsAPI.ConvertToInternal(25.0f, LengthMeasurementUnit.Feet);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
                // This is the importance-factor ("Id") help text, as in 7-02.
                return Strings.Text(BCStrings.RiskOrImportanceId_HelpDesc);
            }
        }

        /// <summary>
        /// This value provides the display name for the I value.
        /// </summary>
        public override string RiskOrImportanceDisplayName
        {
            get
            {
                return Strings.Text(BCStrings.Site_Importance_Factor_SnowOrImportance);
            }
        }

        /// <summary>
        /// This value notes whether the MWFRS method should be browsable.
        /// </summary>
        public override bool IsMWFRSMethodBrowsable
        {
            get
            {
                // MWFRS and C and C are hidden in this edition; only the single wind method is
                // shown.
                return false;
            }
        }

        /// <summary>
        /// This value notes whether the C & C method should be browsable.
        /// </summary>
        public override bool IsCAndCMethodBrowsable
        {
            get
            {
                // This is hidden for the same reason as MWFRS above.
                return false;
            }
        }

        /// <summary>
        /// This value notes whether the Wind Load method should be browsable.
        /// </summary>
        public override bool IsWindMethodBrowsable
        {
            get
            {
                // The single wind method is the only wind choice shown for this edition.
                return true;
            }
        }

        /// <summary>
        /// The private copy does not reset the snow code type, so the copy keeps whatever the
        /// source held.
        /// </summary>
        public override LoadingStandardProperties Copy()
        {
            return new ASCE705Properties(this);
        }

        #region Overrides from Snow Props

        public override Enum[] ValidSnowExposureCategories
        {
            get
            {
                // Snow exposure uses the same list as wind exposure, so both pickers offer the
                // same categories.
                return ValidSnowAndWindExposureCategories;
            }
        }

        /// <summary>
        /// Returns true if the leeward snow drift surcharge should be applied.
        /// </summary>
        public override bool ShouldApplyLeewardSnowDriftSurcharge
        {
            // 7-05 is the first edition here that applies the leeward drift surcharge; 7-02 and
            // HUD return false.
            get { return true; }
        }

        #endregion //Overrides from Snow Props
    }
}
