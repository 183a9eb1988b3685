namespace LormeNix.Settings
{
  /// <summary>
  /// Data kept in a library.
  /// </summary>
  public interface ILibraryData
  {
  }
}
