using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Collections
{
  /// <summary>
  /// Readonly version of <c>ICache</c>.
  /// </summary>
  /// <typeparam name="TKey"></typeparam>
  /// <typeparam name="TValue"></typeparam>
  public interface IReadOnlyCache<in TKey, TValue> : IReadOnlyCollection<TValue>
  {
    /// <summary>
    /// Indicates if a key is already present in a cache.
    /// </summary>
    /// <param name="key"></param>
    /// <returns>
    /// <code>true</code> if the key is present in the cache, <code>false</code> otherwise.
    /// </returns>
    bool Contains(TKey key);

    /// <summary>
    /// Attempts to get a value from a cache.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns>
    /// <code>true</code> if the key is present in cache, <code>false</code> otherwise.
    /// </returns>
    bool GetValue( TKey key, out TValue value );

    /// <summary>
    /// Retrieves an element with a given key from cache.
    /// </summary>
    /// <param name="key"></param>
    /// <returns>Read-only element.</returns>
    /// <exception cref="KeyNotFoundException"></exception>
    TValue GetValue( TKey key );

    /// <summary>
    /// Indicates if this cache supports the give type.
    /// </summary>
    /// <param name="type"></param>
    /// <returns><code>true</code> if the cache supports the type, <code>false</code> if otherwise.</returns>
    bool Supports( Type type );
  }
}
