/*
 * Wraps a Dictionary as a cache whose enumeration yields only stored values, with a type check
 * used to decide which values it accepts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Collections
{
	public class BasicCache<TKey, TValue> : ICache<TKey, TValue>, IReadOnlyCache<TKey, TValue>
	{
		readonly Dictionary<TKey, TValue> _cache = new Dictionary<TKey, TValue>();

		public int Count => _cache.Count;

		public void Clear()
		{
			_cache.Clear();
		}

		public bool Contains(TKey key)
		{
			return _cache.ContainsKey(key);
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			return _cache.Values.GetEnumerator();
		}

		public TValue GetValue(TKey key)
		{
			// A missing key yields default(TValue), indistinguishable from a stored default.
			GetValue(key, out var value);
			return value;
		}

		public bool GetValue(TKey key, out TValue value)
		{
			return _cache.TryGetValue(key, out value);
		}

		public bool Remove(TKey key)
		{
			return _cache.Remove(key);
		}

		public bool SetValue(TKey key, TValue value)
		{
			// Overwrites any existing entry for the key, so this always returns true.
			_cache[key] = value;
			return true;
		}

		public virtual bool Supports(Type type)
		{
			// Accepts the type itself and any derived or implementing type.
			return typeof(TValue).IsAssignableFrom(type);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
