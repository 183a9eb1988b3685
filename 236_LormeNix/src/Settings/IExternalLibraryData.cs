namespace LormeNix.Settings
{
  /// <summary>
  /// Library data that is kept outside the suite's own libraries.
  /// </summary>
  public interface IExternalLibraryData
  {
  }
}
