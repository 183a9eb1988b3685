namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// Holds the names of the regions which are created within the application.
  /// </summary>
  public static class RegionNames
  {
    /// <summary>
    /// These strings must match the region names used in XAML.
    /// </summary>
    public const string MainWorkingRegion = "MainWorkingRegion";

    public const string TransferCenterConfigurationRegion = "TransferCenterConfigurationRegion";
  }
}
