using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program's wall settings (WallProgramLevelProperties) as the program's settings store
    /// keeps and shows them; the structure integration (part 185) loads them with the manager's
    /// program settings.
    /// </summary>
    [Serializable]
    public class DisplayWallProgramLevelProperties : DisplayPropertiesBase, IProgramSettings, ISettingStorageIdentification
    {
        public DisplayWallProgramLevelProperties() : this(new WallProgramLevelProperties())
        {
        }

        public DisplayWallProgramLevelProperties(WallProgramLevelProperties properties)
        {
            ContainedProperties = properties ?? new WallProgramLevelProperties();
        }

        [Browsable(false)]
        public WallProgramLevelProperties ContainedProperties { get; }

        /// <summary>
        /// The identity the settings are stored under (this suite's own: settings saved under it
        /// are found again by it).
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get { return new Guid("6C69020F-1EBB-4144-9CA7-E59DEF507991"); }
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
