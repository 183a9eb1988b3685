using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The search-and-view program setting (SearchAndViewSettings) as the program's settings store
    /// keeps and shows it; the search-and-view window (part 020) reads the shipped defaults of its
    /// group views under this setting's storage ID.
    /// </summary>
    [Serializable]
    public class DisplaySearchAndViewSettings : DisplayPropertiesBase, IProgramSettings, ISettingStorageIdentification
    {
        public DisplaySearchAndViewSettings() : this(null)
        {
        }

        public DisplaySearchAndViewSettings(SearchAndViewSettings settings)
        {
            if (settings == null)
            {
                settings = new SearchAndViewSettings();
                settings.InitializeDefaultValues();
            }
            ContainedProperties = settings;
        }

        [Browsable(false)]
        public SearchAndViewSettings ContainedProperties { get; }

        /// <summary>
        /// The identity the setting is stored under (this suite's own: settings saved under it are
        /// found again by it).
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get { return new Guid("43526737-B4A8-49C3-84B1-BDBD782B53B8"); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
