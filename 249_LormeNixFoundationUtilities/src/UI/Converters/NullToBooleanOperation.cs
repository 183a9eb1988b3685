namespace LormeNix.Foundation.Utilities.UI.Converters
{
  /// <summary>
  /// Enum encoding Null/Not-Null comparison operators.
  /// </summary>
  public enum NullToBooleanOperation
  {
    /// <summary>
    /// NULL comparison operator.
    /// </summary>
    EqualsToNull,

    /// <summary>
    /// NOT-NULL comparison operator.
    /// </summary>
    NotEqualsToNull
  }
}
