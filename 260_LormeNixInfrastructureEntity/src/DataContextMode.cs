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
    UseCustom
  }
}
