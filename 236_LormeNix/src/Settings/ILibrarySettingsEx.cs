using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
  /// <summary>
  /// Interface for the classes to be able to reference the MobilePropertyGrid property in the LibraryManagerPropertyGrid without doing a cross project reference
  /// </summary>
  public interface ILibrarySettingsEx : ILibrarySettings {
    /// <summary>
    /// Write-only; the grid hands its container in without the settings project referencing the
    /// grid project.
    /// </summary>
    PropertyGridListContainer LibraryManagerPropertyGridContainer { set; }
  }
}
