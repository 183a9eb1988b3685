using PropertiesStorageSize = LormeNix.DisplayProperties.PropertySettings.PropertiesStorageSize;

namespace LormeNix.DisplayProperties.Interfaces
{
  /// <summary>
  /// Used to update properties grid based on both the storage size as well as a boolean given the database size and storage size dlls are installed
  /// </summary>
  public interface IDisplayPropertiesStorageSize {
    /// <summary>
    /// This object is responsible for setting itself.
    /// </summary>
    PropertiesStorageSize StorageSize { get; }
    /// <summary>
    /// False when the storage size components are not installed, in which case the size values are
    /// not shown.
    /// </summary>
    bool DisplayStorageData { get; }
    /// <summary>
    /// Sizes come back as display strings rather than numbers.
    /// </summary>
    string StorageSizeMB { get; }
    string StorageSizeGB { get; }
  }
}
