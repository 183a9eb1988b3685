namespace LormeNix.Foundation.Utilities.Collections
{
  /// <summary>
  /// Simple flyweight storage interface.
  /// </summary>
  public interface IFlyweightPool
  {
    /// <summary>
    /// Clears current state of the flyweight storage.
    /// </summary>
    void Clear();
  }
}
