/*
 * Keeps one named set of design options: a PersistedPropertiesFlags value, a setting name, six
 * nullable switches for design and display choices, and a heel moment design method held as a
 * string.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ProfessionalOptions
    {
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public bool? DesignForStrength { get; set; }
        public bool? DesignForShear { get; set; }
        public bool? CheckOverhang { get; set; }
        public bool? ShowMemberSize { get; set; }
        public bool? RecomputeStiffness { get; set; }
        public bool? UserDefinedMember { get; set; }
        public string HeelMomentDesignMethod { get; set; }

        public ProfessionalOptions()
        {
        }

        /// <summary>
        /// Arguments map one for one onto properties in declaration order. The six bool? switches
        /// sit together, so a misordered pair compiles without warning, and heelMomentDesignMethod
        /// is stored with no check of its content.
        /// </summary>
        public ProfessionalOptions(PersistedPropertiesFlags? settingFlags, string settingName, bool? designForStrength, bool? designForShear, bool? checkOverhang, bool? showMemberSize, bool? recomputeStiffness, bool? userDefinedMember, string heelMomentDesignMethod)
        {
            SettingFlags = settingFlags;
            SettingName = settingName;
            DesignForStrength = designForStrength;
            DesignForShear = designForShear;
            CheckOverhang = checkOverhang;
            ShowMemberSize = showMemberSize;
            RecomputeStiffness = recomputeStiffness;
            UserDefinedMember = userDefinedMember;
            HeelMomentDesignMethod = heelMomentDesignMethod;
        }
    }
}
