using System;

namespace LormeNix.Settings
{
  /// <summary>
  /// Used in the save dialog to store the value in the correct ILibrarySettings
  /// </summary>
  public interface ISettingStorageIdentification {
    //the unique identifier to store these settings in the proper library
    Guid SettingsID { get; }
    //the type to store in the name of the file used for lookup
    String DisplayPropertyTypeName { get; }
  }
}
