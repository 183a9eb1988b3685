namespace LormeNix.Reporting.Helper {
  /// <summary>
  /// Enumerates the various types of reporting items that can be displayed.
  /// </summary>
  public enum ReportingItemType {
    /// <summary>
    /// Reports can be based on a scheme.
    /// </summary>
    Scheme,

    /// <summary>
    /// Reports can be based on a set of categories, belonging to possibly multiple schemes.
    /// </summary>
    Report,

    /// <summary>
    /// Blocks can be used within a report, and can be built from existing data.
    /// </summary>
    Block,
    None,
}
}
