namespace LormeNix.Foundation.Utilities.Collections
{
  /// <summary>
  /// Simple generic caching interface.
  /// </summary>
  /// <typeparam name="TKey"></typeparam>
  /// <typeparam name="TValue"></typeparam>
  public interface ICache<in TKey, TValue> : IReadOnlyCache<TKey, TValue>
  {
    /// <summary>
    /// Clears the current state of cache.
    /// </summary>
    void Clear();

    /// <summary>
    /// Removes an element with a given key from the cache.
    /// </summary>
    /// <param name="key"></param>
    /// <returns><code>true</code> if the element has been removed, <code>false</code> if the element has not been found.</returns>
    bool Remove(TKey key);

    /// <summary>
    /// Sets a given key/value into a cache.
    /// If the key is already in a cache, value is updated.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    bool SetValue(TKey key, TValue value);
  }
}
