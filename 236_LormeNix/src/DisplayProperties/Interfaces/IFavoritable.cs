namespace LormeNix.DisplayProperties.Interfaces
{
  /// <summary>
  /// Interface to tell properties grid whether the given object is able to be added to the favorites list
  /// </summary>
  public interface IFavoritable {
    /// <summary>
    /// The grid checks this before it offers the add-to-favorites action.
    /// </summary>
    bool CanBeAddedToFavorites { get; }
    /// <summary>
    /// The search string we use to look this object up from the library
    /// </summary>
    string FavoriteLookup { get; }
  }
}
