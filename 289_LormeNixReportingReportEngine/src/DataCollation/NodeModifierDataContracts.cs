namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public enum DataFilterRelationship
  {
    And = 0,
    Or,
    // The structure provider's filters (part 329): an exclusive filter narrows as And, an
    // inclusive one adds as Or; its duplicate filters are their own kind.
    Duplicate = 2,
    // Read by the Management report data provider (part 044), appended.
    All = 3
  }

  public enum DataSortOrder
  {
    Ascending = 0,
    Descending
  }

  public enum FallThroughType
  {
    Choice = 0, // default
    /// <summary>
    /// Sieve is fixed at 1, and Choice at zero is the default.
    /// </summary>
    Sieve = 1
  }
}
