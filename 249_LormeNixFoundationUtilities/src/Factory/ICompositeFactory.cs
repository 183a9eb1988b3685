using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Factory
{
  /// <summary>
  /// A factory that combines other factories together.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface ICompositeFactory<T> : IFactory<T>
  {
    /// <summary>
    /// Adds new factories to this composite factory.
    /// </summary>
    /// <param name="factories"></param>
    void AddFactories(IEnumerable<IFactory<T>> factories);
  }
}
