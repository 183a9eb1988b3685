namespace LormeNix.Settings
{
  /// <summary>
  /// Flag to enable/disable the view when browsing the library.  Also the custom display name if we need something different than getting it from the object
  /// and a flag to enable a custom layout in the listview
  /// </summary>
  public interface ILibraryFavorites {
    /// <summary>
    /// When false, this library is hidden while browsing.
    /// </summary>
    bool Visible { get; }
    string CustomDisplayName { get; } //if we have no custom names then it will return the name from the library
    /// <summary>
    /// Turns on the custom list view layout for this library.
    /// </summary>
    bool CustomLayout { get; }
  }
}
