using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
  /// <summary>
  /// Interface that combines the display properties with the library settings container
  /// </summary>
  public interface ILibrarySettings : IDisplayProperties, ILibraryData, ISettingStorageIdentification {
    /// <summary>
    /// Returns the default actions that go with these settings.
    /// </summary>
    DefaultActionCollection GetDefaultActions();
  }
}
