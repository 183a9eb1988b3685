using LormeNix.DisplayProperties;
using System;

namespace LormeNix.Settings
{
  /// <summary>
  /// Public interface to use for the settings we can save to the libraries
  /// 
  /// This is different in two major ways from ILibrarySettings:  GetDisplaySetting and GetContainerBuilder
  /// </summary>
  public interface ISaveLibrarySettings {
    /// <summary>
    /// String that will be displayed in the proper setting
    /// </summary>
    string SettingName { get; set; }
    
    /// <summary>
    /// Method call in our ISaveLibrarySettings that returns the placeholding display only properties we need for the property grid.
    /// </summary>
    /// <returns>DisplayPropertiesBase</returns>
    DisplayPropertiesBase GetDisplaySetting();
    
    /// <summary>
    /// Method call in our ISaveLibrarySettings that returns the libraryid addition to the setting we store in the settings libraries
    /// </summary>
    /// <returns>ILibrarySettingsPropertyBuilder</returns>
    ILibrarySettingsPropertyBuilder GetContainerBuilder();
    /// <summary>
    /// Tracks unsaved changes so the save path can tell which settings changed.
    /// </summary>
    bool IsModified { get; set; }
  }
}
