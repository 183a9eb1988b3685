using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using System;
using System.Runtime.Serialization;

using LormeNix.Infrastructure.Resources.Strings;

using BCStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;


namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// This is container for the ASCE parameters. These values must be set so the rules for any ASCE standard
    /// can have the flexibility to perform the correct calculations.
    /// </summary>
    [Serializable()]
    public sealed class HUDLoadingStandardProperties : ASCEProperties
    {
        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the HUD standard; it reuses the ASCE properties base.
            get { return LoadingStandardType.HUD; }
        }

        #region Constructor(s)

        /// <summary>
        /// Constructs a HUD object with default values.
        /// </summary>
        public HUDLoadingStandardProperties() : base()
        {
            // HUD uses the 7-05 snow rules and the wood 7-05 wind option.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_05;

                WindLoadingStandardType = WindLoadingStandardType.WIND_HUD_CC;
        }

        /// <summary>
        /// Constructs a HUD object given a set of hud props.
        /// </summary>
        /// <param name="source">The HUD props to copy.</param>
        private HUDLoadingStandardProperties(HUDLoadingStandardProperties source) : base(source)
        {
        }

        /// <summary>
        /// Converts another ASCE set to HUD. It forces both the snow and the wind standard, unlike
        /// the edition conversions, which keep the source's wind choice.
        /// </summary>
        public HUDLoadingStandardProperties(ASCEProperties source)
            : base(source)
        {
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_05;
            WindLoadingStandardType = WindLoadingStandardType.WIND_HUD_CC;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private HUDLoadingStandardProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public override RoofZone[] AvailableMWFRSRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic }; }
        }

        public override string Name
        {
            get
            {
                // The display name is read from the localized resources.
                return Strings.Text(BCStrings.HUD_Name);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
                // HUD uses the importance-factor help text, like 7-02 and 7-05.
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
        /// This value provides the minimum length of a roof vertically downwind or upwind of a snow drift in feet.
        /// </summary>
        public override float MinLengthOfRoofUpwindOfDrift
        {
            get
            {
                // HUD uses 25 feet in internal units, like 7-02 and 7-05.
                return UnitsAPI.ConvertToInternal(25f, LengthMeasurementUnit.Feet);
            }
        }

        /// <summary>
        /// This value notes whether the MWFRS method should be browsable.
        /// </summary>
        public override bool IsMWFRSMethodBrowsable
        {
            get
            {
                // Only the single wind method is shown for HUD.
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
                return true;
            }
        }

        public override LoadingStandardProperties Copy()
        {
            // The private copy does not reset either standard type, so the copy keeps whatever the
            // source held.
            return new HUDLoadingStandardProperties(this);
        }

        /// <summary>
        /// Returns true if the leeward snow drift surcharge should be applied.
        /// </summary>
        public override bool ShouldApplyLeewardSnowDriftSurcharge
        {
            // HUD applies no leeward drift surcharge, even though it uses the 7-05 snow rules,
            // which do.
            get { return false; }
        }
    }
}
