namespace Daldaren.Entity
{
  /// <summary>
  /// Location of cantilever element of the truss.
  /// </summary>
  public enum CantileverLocation
  {
    /// <summary>
    /// Start of the truss.
    /// </summary>
    Start,

    /// <summary>
    /// End of the truss.
    /// </summary>
    End
  }
}
