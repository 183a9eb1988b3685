namespace LormeNix.Settings
{
  /// <summary>
  /// The interface used to tell the libraries manager side the string property name of which item in the ILibraryData/whatever item we want to be able to edit.
  /// This is to handle when the display name is not editable because it is stored in the LibraryItem class or the string identifier to load it from the libraries is different than the one we want to edit
  /// </summary>
  public interface IEditableLibraryFavoritesItem {
    /// <summary>
    /// Names the property by its string name, so renaming that property breaks editing without a
    /// compile error.
    /// </summary>
    string EditListPropertyName { get; }
  }
}
