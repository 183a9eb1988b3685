using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// A facility's estimating settings as they are stored: its cost information and its posi strut
    /// definitions together (part 077's facility manager splits them into FacilitySettings).
    /// </summary>
    [Serializable]
    public class EstimatingSettings : IPersistedProperties
    {
        public EstimatingSettings() : this(new CostInformation(), new PosiDef())
        {
        }

        public EstimatingSettings(CostInformation miscCostSettings, PosiDef posiStrutDef)
        {
            MiscCostSettings = miscCostSettings;
            PosiStrutDef = posiStrutDef;
        }

        public CostInformation MiscCostSettings { get; }

        public PosiDef PosiStrutDef { get; }

        public string SettingName { get; set; }

        public PersistedPropertiesFlags SettingFlags { get; set; }
    }
}
