using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Read-only view over several caches, asked in the order given: a key is found in the first
	/// cache that holds it, and the values are those of all the caches.
	/// </summary>
	/// <typeparam name="TKey">Type of the key that is used to identify data in the cache.</typeparam>
	/// <typeparam name="TValue">Type of the value that is used to store data in the cache.</typeparam>
	/// <typeparam name="TCache">Type of the caches contained.</typeparam>
	public abstract class CompoundCacheBase<TKey, TValue, TCache> : IReadOnlyCache<TKey, TValue>, ICompoundCache<TCache>
		where TCache : IReadOnlyCache<TKey, TValue>
	{
		protected CompoundCacheBase(IEnumerable<TCache> caches)
		{
			Caches = caches.ToList();
		}

		public IReadOnlyList<TCache> Caches { get; }

		public int Count => Caches.Sum(c => c.Count);

		public bool Contains(TKey key)
		{
			return Caches.Any(c => c.Contains(key));
		}

		public bool GetValue(TKey key, out TValue value)
		{
			foreach (var cache in Caches)
			{
				if (cache.GetValue(key, out value))
				{
					return true;
				}
			}

			value = default(TValue);
			return false;
		}

		public TValue GetValue(TKey key)
		{
			// Like the single caches, a missing key yields default(TValue).
			GetValue(key, out var value);
			return value;
		}

		public bool Supports(Type type)
		{
			return Caches.Any(c => c.Supports(type));
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			return Caches.SelectMany(c => c).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
