namespace LormeNix.Foundation.Utilities.UI.Converters
{
  /// <summary>
  /// Enum encoding basic logical comparison operators.
  /// </summary>
  public enum ComparisonOperation
  {
    /// <summary>
    /// Encodes the equality comparison.
    /// </summary>
    EqualsTo,

    /// <summary>
    /// Encodes the less-than comparison.
    /// </summary>
    LessThan,

    /// <summary>
    /// Encodes the less-than-or-equal-to comparison.
    /// </summary>
    LessThanOrEqualTo,

    /// <summary>
    /// Encodes the greater-than comparison.
    /// </summary>
    GreaterThan,

    /// <summary>
    /// Encodes the greater-than-or-equal-to comparison.
    /// </summary>
    GreaterThanOrEqualTo
  }
}
