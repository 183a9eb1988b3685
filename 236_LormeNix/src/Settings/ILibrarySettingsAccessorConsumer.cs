using LormeNix.Settings;

namespace LormeNix.Settings
{
  //classes using property grids can implement this to get the library settings accessor.
  public interface ILibrarySettingsAccessorConsumer {
    /// <summary>
    /// Settable so the owning grid can hand the accessor to its children.
    /// </summary>
    ILibrarySettingsAccessor LibrarySettingsAccessor { get; set; }
  }
}
