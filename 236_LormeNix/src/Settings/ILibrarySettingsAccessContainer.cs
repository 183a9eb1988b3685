using System;
using System.Collections;

namespace LormeNix.Settings
{
  /// <summary>
  /// Version of the library settings with all the properties that the DataGridView needs
  /// </summary>
  public interface ILibrarySettingsAccessContainer : IList {
    /// <summary>
    /// Lets a DataGridView bind to the settings as a list while reading name, type and modified
    /// state.
    /// </summary>
    string SettingName { get; set; }
    string SettingType { get; }
    bool IsModified { get; set; }
  }
}
