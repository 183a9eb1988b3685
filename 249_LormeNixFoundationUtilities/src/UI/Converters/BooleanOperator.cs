namespace LormeNix.Foundation.Utilities.UI.Converters
{
  /// <summary>
  /// Enum encoding the basic boolean logic operations <code>AND</code>, <code>OR</code>, <code>NOT</code>.
  /// </summary>
  public enum BooleanOperator
  {
    /// <summary>
    /// Logical AND, <code>A &amp;&amp; B</code>.
    /// </summary>
    And,

    /// <summary>
    /// Logical OR, <code>A || B</code>.
    /// </summary>
    Or,

    /// <summary>
    /// Logical NOT, <code>!A || !B</code>.
    /// </summary>
    Not
  }
}
