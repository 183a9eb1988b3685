namespace LormeNix.Reporting.Helper {
  /// <summary>
  /// Measure unit option for items size.
  /// </summary>
  public enum InsertionSizeUnits {
    /// <summary>
    /// Size has not been set.
    /// </summary>
    Unset,

    /// <summary>
    /// Value describes size in points.
    /// This is this measurement style used by splash, report and block.
    /// </summary>
    Points,

    /// <summary>
    /// Value describes size as a percentage.
    /// This is the measurement style used by CRI.
    /// </summary>
    Percent,

    /// <summary>
    /// Width is defined as a percentage and height defined in points
    /// This is the measurement style used by a CRI(not used for block).
    /// </summary>
    WidthInPercentHeightInPoints
  }
}
