namespace LormeNix.Foundation.Utilities.CodeIsolation
{
  /// <summary>
  /// Interface that is used to change lifetime policy
  /// for certain plugin classes.
  /// </summary>
  public interface ILifetimeSponsor
  {
    /// <summary>
    /// Registers the sponsor.
    /// </summary>
    void Register();

    /// <summary>
    /// Unregisters the sponsor.
    /// </summary>
    void Unregister();
  }
}
