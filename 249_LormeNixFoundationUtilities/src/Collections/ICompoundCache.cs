using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Collections
{
  /// <summary>
  /// A collection of caches.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  internal interface ICompoundCache<out T>
  {
    /// <summary>
    /// All caches registered in the compound cache.
    /// </summary>
    IReadOnlyList<T> Caches { get; }
  }
}
