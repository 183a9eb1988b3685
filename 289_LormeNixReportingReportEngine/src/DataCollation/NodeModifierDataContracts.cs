namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public enum DataFilterRelationship
  {
    And = 0,
    Or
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
