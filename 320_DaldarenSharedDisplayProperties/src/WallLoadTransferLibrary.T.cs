using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

// The job library's schemes for carrying loads straight down through a wood wall: each a named
// scheme with its direct load transfer rules; the wall's automatic stud settings name the scheme
// it uses (part 204's wall finds it by that name). Written from that caller on the pattern of the
// beam pocket template library.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>A named load transfer scheme of the library.</summary>
    [Serializable]
    public class WallLoadTransferLibrarySettings : PropertiesBase
    {
        public WallLoadTransferLibrarySettings()
        {
            InitializeDefaultValues();
        }

        public WallLoadTransferLibrarySettings(WallLoadTransferLibrarySettings source)
            : base(source)
        {
            SettingName = source.SettingName;
            DirectEntityTypesSettings = source.DirectEntityTypesSettings;
        }

        public override void InitializeDefaultValues()
        {
            SettingName = string.Empty;
            DirectEntityTypesSettings = new EntityTypesWallDirectLoadTransferSettings();
        }

        /// <summary>The scheme's name, as the wall's automatic stud settings name it.</summary>
        public string SettingName { get; set; }

        /// <summary>The scheme's rules for loads carried straight down through the wall.</summary>
        public EntityTypesWallDirectLoadTransferSettings DirectEntityTypesSettings { get; set; }
    }

    /// <summary>The library's load transfer schemes: a settings collection whose items are the schemes.</summary>
    [Serializable]
    public class WallLoadTransferLibrarySettingsCollection : PropertiesBase
    {
        public WallLoadTransferLibrarySettingsCollection()
        {
        }

        public WallLoadTransferLibrarySettingsCollection(WallLoadTransferLibrarySettingsCollection source)
            : base(source)
        {
        }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>The library's load transfer schemes as the library and the grid hold them.</summary>
    [Serializable]
    public class DisplayWallLoadTransferLibrarySettingsContainer : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayWallLoadTransferLibrarySettingsContainer()
            : this(new WallLoadTransferLibrarySettingsCollection())
        {
        }

        public DisplayWallLoadTransferLibrarySettingsContainer(WallLoadTransferLibrarySettingsCollection schemes)
        {
            ContainedProps = schemes ?? new WallLoadTransferLibrarySettingsCollection();
        }

        [Browsable(false)]
        public WallLoadTransferLibrarySettingsCollection ContainedProps { get; }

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
