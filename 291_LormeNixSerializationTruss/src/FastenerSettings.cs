/*
 * Stores fastener design settings. These are a list of per-material settings, ply-to-ply and
 * multi-ply nailing flags, and bolt hole diameters for top chord, bottom chord and webs. A name
 * and flags record how the setting set is persisted. Every scalar is nullable, so an unset value
 * stays null rather than becoming false or zero.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{

    /// <summary>
    /// All MEP286 SIR fastener settings may be placed here, not just products. MEP286 is governed by the building materials provider (ICP).
    /// </summary>
    public sealed class FastenerSettings
    {
        /// <summary>
        /// Stored by reference, so the caller and this object share one list instance. The empty
        /// constructor leaves it null, not empty.
        /// </summary>
        public List<MaterialSetting> Settings { get; set; }
        public bool? DesignPlyToPlyConnectionForFlat { get; set; }
        public bool? UseVertMembersForMultiPlyNailing { get; set; }
        public bool? NailTrussSymmetrically { get; set; }
        public float? TopChordBoltHoleDiameter { get; set; }
        public float? BotChordBoltHoleDiameter { get; set; }
        public float? WebBoltHoleDiameter { get; set; }
        public bool? UseCompositeOutOfPlaneSectionProperties { get; set; }
        public bool? UseThreeInchHangerNailForLoadTransfer { get; set; }
        /// <summary>
        /// SettingFlags, SettingName and Unique form the same trio that GeneralPreferences and
        /// FixityModel carry.
        /// </summary>
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public bool? Unique { get; set; }

        public FastenerSettings()
        {
        }
        /// <summary>
        /// Assigns each argument directly, without validating the diameters.
        /// </summary>
        public FastenerSettings(List<MaterialSetting> settings, bool? designPlyToPlyConnectionForFlat, bool? useVertMembersForMultiPlyNailing, bool? nailTrussSymmetrically, float? topChordBoltHoleDiameter, float? botChordBoltHoleDiameter, float? webBoltHoleDiameter, bool? useCompositeOutOfPlaneSectionProperties, bool? useThreeInchHangerNailForLoadTransfer, PersistedPropertiesFlags? settingFlags, string settingName, bool? unique)
        {
            Settings = settings;
            DesignPlyToPlyConnectionForFlat = designPlyToPlyConnectionForFlat;
            UseVertMembersForMultiPlyNailing = useVertMembersForMultiPlyNailing;
            NailTrussSymmetrically = nailTrussSymmetrically;
            TopChordBoltHoleDiameter = topChordBoltHoleDiameter;
            BotChordBoltHoleDiameter = botChordBoltHoleDiameter;
            WebBoltHoleDiameter = webBoltHoleDiameter;
            UseCompositeOutOfPlaneSectionProperties = useCompositeOutOfPlaneSectionProperties;
            UseThreeInchHangerNailForLoadTransfer = useThreeInchHangerNailForLoadTransfer;
            SettingFlags = settingFlags;
            SettingName = settingName;
            Unique = unique;
        }
    }
}
