using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Member;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

// The material takeoff (formerly cutting) report settings of the job's library: named settings,
// each saying per member kind whether the report lists it and the group it is consolidated into.
// Written from their callers (part 186's cut list and wall member material queries, which take
// the settings named by the report, else the library's default) and part 328's type name
// substitutions (CuttingReportSettings* → MaterialTakeoffReportSettings*).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How one set of material takeoff settings consolidates the members: the settings of each
    /// member kind it lists (a kind not in the map is not listed).
    /// </summary>
    [Serializable]
    public class MaterialTakeoffReportConsolidationSettings
    {
        public MaterialTakeoffReportConsolidationSettings()
        {
            MbrTypeSettingsMap = new Dictionary<MemberType, MemberTypeMaterialTakeoffSettings>();
        }

        public MaterialTakeoffReportConsolidationSettings(MaterialTakeoffReportConsolidationSettings source)
            : this()
        {
            if (source != null)
            {
                foreach (KeyValuePair<MemberType, MemberTypeMaterialTakeoffSettings> pair in source.MbrTypeSettingsMap)
                {
                    MbrTypeSettingsMap[pair.Key] = new MemberTypeMaterialTakeoffSettings
                    {
                        Include = pair.Value.Include,
                        ConsolidateAs = pair.Value.ConsolidateAs,
                        DisplayName_Report = pair.Value.DisplayName_Report
                    };
                }
            }
        }

        public Dictionary<MemberType, MemberTypeMaterialTakeoffSettings> MbrTypeSettingsMap { get; private set; }
    }

    /// <summary>
    /// One named set of material takeoff settings.
    /// </summary>
    [Serializable]
    public class MaterialTakeoffReportSettings : PropertiesBase
    {
        public MaterialTakeoffReportSettings()
        {
            InitializeDefaultValues();
        }

        public MaterialTakeoffReportSettings(MaterialTakeoffReportSettings source)
            : base(source)
        {
            Name = source.Name;
            ConsolidationSettings = new MaterialTakeoffReportConsolidationSettings(source.ConsolidationSettings);
        }

        public string Name { get; set; }

        public MaterialTakeoffReportConsolidationSettings ConsolidationSettings { get; set; }

        /// <summary>
        /// The settings with no name that list every member kind on its own, under its display
        /// name: the same as the reports give a kind that has no settings.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            ConsolidationSettings = new MaterialTakeoffReportConsolidationSettings();
            foreach (MemberType type in Enum.GetValues(typeof(MemberType)))
            {
                ConsolidationSettings.MbrTypeSettingsMap[type] = new MemberTypeMaterialTakeoffSettings
                {
                    Include = true,
                    ConsolidateAs = null,
                    DisplayName_Report = type.ExtractDisplayName()
                };
            }
        }
    }

    /// <summary>
    /// The library's material takeoff settings: its items are the named settings, one of which
    /// (by its name) is the default.
    /// </summary>
    [Serializable]
    public class MaterialTakeoffReportSettingsLibrary : PropertiesBase
    {
        public MaterialTakeoffReportSettingsLibrary()
        {
            InitializeDefaultValues();
        }

        public MaterialTakeoffReportSettingsLibrary(MaterialTakeoffReportSettingsLibrary source)
            : base(source)
        {
            DefaultSettingsName = source.DefaultSettingsName;
        }

        /// <summary>The name of the library's default settings.</summary>
        public string DefaultSettingsName { get; set; }

        public override void InitializeDefaultValues()
        {
            DefaultSettingsName = string.Empty;
        }

        /// <summary>The settings of the name (case ignored), or null.</summary>
        public MaterialTakeoffReportSettings Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            foreach (object item in this)
            {
                MaterialTakeoffReportSettings settings = item as MaterialTakeoffReportSettings;
                if (settings != null && string.Equals(settings.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return settings;
                }
            }

            return null;
        }

        /// <summary>
        /// The library's default settings: those named as the default, else its first settings,
        /// else settings that list every member kind on its own.
        /// </summary>
        public MaterialTakeoffReportSettings GetDefaultSettings()
        {
            MaterialTakeoffReportSettings settings = Find(DefaultSettingsName);
            if (settings == null)
            {
                foreach (object item in this)
                {
                    settings = item as MaterialTakeoffReportSettings;
                    if (settings != null)
                    {
                        break;
                    }
                }
            }

            return settings ?? new MaterialTakeoffReportSettings();
        }
    }

    /// <summary>The library's material takeoff settings as the library and the grid hold them.</summary>
    [Serializable]
    public class DisplayMaterialTakeoffReportSettingsLibrary : DisplayPropertiesBase
    {
        public DisplayMaterialTakeoffReportSettingsLibrary()
            : this(new MaterialTakeoffReportSettingsLibrary())
        {
        }

        public DisplayMaterialTakeoffReportSettingsLibrary(MaterialTakeoffReportSettingsLibrary library)
        {
            ContainedProps = library ?? new MaterialTakeoffReportSettingsLibrary();
        }

        [Browsable(false)]
        public MaterialTakeoffReportSettingsLibrary ContainedProps { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
