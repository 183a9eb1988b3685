namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// Couple a string to be displayed to a boolean value.
  /// </summary>
  internal struct BooleanValuePair
  {
    /// <summary>
    /// Gets or sets the value for which <see cref="Display"/> is to be displayed.
    /// </summary>
    public bool Value { get; set; }

    /// <summary>
    /// Gets or sets the value to display.
    /// </summary>
    public string Display { get; set; }
  }
}
