namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Describes how a certain action should treat the data context.
  /// </summary>
  public enum DataContextMode
  {
    /// <summary>
    /// Ambiguous.
    /// </summary>
    UseDefault,

    /// <summary>
    /// Usage as primary.
    /// </summary>
    UsePrimary,

    /// <summary>
    /// Usage as secondary.
    /// </summary>
    UseSecondary,

    /// <summary>
    /// Custom usage.
    /// </summary>
    UseCustom,

    /// <summary>
    /// The connected database, shared with the managers of the mapper.
    /// </summary>
    Online,

    /// <summary>
    /// Usage within a running transaction.
    /// </summary>
    Transactional,
  }
}
