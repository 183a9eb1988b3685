using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
  /// <summary>
  /// A library setting that gives the display properties the library grid shows for it.
  /// </summary>
  public interface ILibrarySettingsAccess {
    /// <summary>
    /// Returns the display properties of this setting.
    /// </summary>
    DisplayPropertiesBase GetDisplaySetting();
  }
}
