namespace LormeNix.Reporting.Helper {
  /// <summary>Modes of displaying the Report Pages.</summary>
  public enum PageMode {
    /// <summary>
    /// Unknown size.
    /// </summary>
    Unknown = 0,

    /// <summary>
    ///  Actual size.
    /// </summary>
    ActualSize = 1,

    /// <summary>
    /// Zoom so width is displayed without scrolling.
    /// </summary>
    FitWidth = 2,

    /// <summary>
    /// Zoom so all Height and width fit without scrolling.
    /// </summary>
    FitPage = 3,

    /// <summary>
    /// Zoom by a user defined amount but doesn't change working unit.
    /// </summary>
    Zoom = 4
  }
}
