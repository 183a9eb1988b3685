namespace Daldaren.Entity
{
  /// <summary>
  /// Direction in which a load is drawn.
  /// </summary>
  public enum LoadDrawingDirection
  {
    /// <summary>
    /// Drawn upwards.
    /// </summary>
    Up,

    /// <summary>
    /// Drawn downwards.
    /// </summary>
    Down
  }
}
