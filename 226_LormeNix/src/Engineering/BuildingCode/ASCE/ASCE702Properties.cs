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
    /// have the flexibility to perform the correct calculations.
    /// </summary>
    [Serializable()]
    public sealed class ASCE702Properties : ASCEProperties
    {
        /// <summary>
        /// Gets the loading standard of these properties.
        /// </summary>
        public override LoadingStandardType LoadingStandard
        {
            // Identifies this set as the 7-02 edition; code that chooses rules by standard reads
            // this value rather than the class type.
            get { return LoadingStandardType.ASCE702; }
        }

        #region Constructor(s)

        /// <summary>
        /// Constructs an ASCE 7-02 object with default values.
        /// </summary>
        public ASCE702Properties() : base()
        {
            // The snow rules are set to the 7-98 code type, not a 7-02 one, so snow checks for
            // this standard follow that code type.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_98;
            // Wind defaults to the steel 7-02 option. This line runs only for new objects; copies
            // keep the source's wind choice.
            WindLoadingStandardType = WindLoadingStandardType.WIND_ASCE_MWFRS_02;
        }

        /// <summary>
        /// Constructs an ASCE 7-02 object as a copy of another.
        /// </summary>
        /// <param name="source">The props to copy.</param>
        private ASCE702Properties(ASCE702Properties source) : base(source)
        {
            // The copy resets the snow code type after the base copy, so a copy always uses the
            // 7-98 snow rules whatever the source held.
            SnowDesignCodeType = LormeNix.Defaults.LoadingStandardType.SNOW_ASCE_98;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ASCE702Properties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// A new array is built on each read, so callers may change the result without affecting
        /// later reads.
        /// </summary>
        public override RoofZone[] AvailableMWFRSRoofZones
        {
            // Automatic is listed last; a list built from this array shows the zones in this
            // order.
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, RoofZone.Automatic }; }
        }

        public override string Name
        {
            get
            {
                // The display name comes from the string resources, so it follows the current UI
                // language.
                return Strings.Text(BCStrings.ASCE702_Name);
            }
        }

        /// <summary>
        /// This value provides the description text for the I value.
        /// </summary>
        public override string RiskOrImportanceHelpDesc
        {
            get
            {
                // This edition uses the importance-factor help text ("Id"), not the risk-category
                // text used from 7-10 on.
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
                // The label names the snow importance factor, matching the importance-based help
                // text above.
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
                // Twenty-five feet, converted to internal length units at each read, so the value
                // follows whatever internal unit the units API uses.
                return UnitsAPI.ConvertToInternal(25.0f, LengthMeasurementUnit.Feet);
            }
        }

        /// <summary>
        /// This value notes whether the MWFRS method should be browsable.
        /// </summary>
        public override bool IsMWFRSMethodBrowsable
        {
            get
            {
                // This edition has no separate MWFRS choice in the grid; wind is picked through
                // the single wind method below.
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
                // The C and C method is also hidden here, for the same reason as MWFRS.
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
        /// Goes through the private copy constructor, so the result keeps the 7-98 snow code type
        /// set there.
        /// </summary>
        public override LoadingStandardProperties Copy()
        {
            return new ASCE702Properties(this);
        }

        public override bool ShouldApplyLeewardSnowDriftSurcharge
        {
            get
            {
                // No leeward drift surcharge is applied under this edition.
                return false;
            }
        }
    }
}
