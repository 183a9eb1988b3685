using LormeNix.DisplayProperties;
using System;

namespace LormeNix.Settings
{
  /// <summary>
  /// Small interface to handle loading and saving settings from custom property grid children
  /// Some set of the ManagerBC should implement this.  (Started with ConnectionManager)
  /// </summary>
  public interface ILibrarySettingsAccessor {
    /// <summary>
    /// Loads by settings type, so only one stored setting can come back for each type.
    /// </summary>
    PropertiesBase GetLibrarySetting(Type settingType);
    /// <summary>
    /// Callers check CanSaveToLibraries before calling this.
    /// </summary>
    void SaveLibrarySetting(DisplayPropertiesBase propertiesToSave);

    //optional way for libraries manager children to check if they can save settings back to libraries.  We need this because we only want to allow certain items to read/write when editing in the library manager.  ManagerBC need to override to check before bubbling up to libraries
    bool CanSaveToLibraries { get; set; }

    //optional way for libraries manager children to check if they can load settings back from libraries.  We need this because we need to prevent loading before the screen applies all of the filters
    bool CanLoadFromLibraries { get; set; }
  }
}
