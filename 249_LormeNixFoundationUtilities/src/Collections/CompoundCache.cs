/*
 * Spreads one cache interface over several caches: writes go to the first that accepts the value,
 * while clears and removals reach all.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
	public sealed class CompoundCache<TKey, TValue> : CompoundCacheBase<TKey, TValue, ICache<TKey, TValue>>, ICache<TKey, TValue>
	{
		public CompoundCache(IEnumerable<ICache<TKey, TValue>> caches)
			: base(caches) { }

		public void Clear()
		{
			foreach (var cache in Caches)
			{
				cache.Clear();
			}
		}

		public bool Remove(TKey key)
		{
			// Count runs Remove on every cache rather than stopping at the first success.
			return Caches
				.Count(c => c.Remove(key)) > 0;
		}

		public bool SetValue(TKey key, TValue value)
		{
			// A null value is matched by TValue; no supporting cache makes SetValue return false.
			var cache = Caches.FirstOrDefault(c => c.Supports(value?.GetType() ?? typeof(TValue)));
			return cache?.SetValue(key, value) ?? false;
		}
	}
}
