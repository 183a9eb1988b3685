namespace LormeNix.Settings
{
  /// <summary>
  /// Flag to enable/disable the loaded method when loading after we select something from favorites -- we now store all of the libraries by display name but loading when in reveal code mode it tries to get based on unpopulated tags
  /// Add a custom layout name -- WIP where the ground and such would be grouped together
  /// </summary>
  public interface ILibraryFavoritesItem {
    /// <summary>
    /// When false, this item is not loaded after it is picked from favorites.
    /// </summary>
    bool Visible { get; }
    /// <summary>
    /// Items with the same group name are meant to be shown together.
    /// </summary>
    string GroupName { get; }
  }
}
