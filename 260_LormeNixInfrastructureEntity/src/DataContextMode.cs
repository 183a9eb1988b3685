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

    // The names the data access layer (part 258) reads for the same modes.
    Default = UseDefault,
    Primary = UsePrimary,
    Secondary = UseSecondary,
    Custom = UseCustom
  }
}
