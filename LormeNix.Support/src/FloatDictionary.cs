using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Support
{
    /// <summary>
    /// A dictionary keyed by locations, where a key within the tolerance of one already held is
    /// that key: with a tolerance of 0.01, 2.004 finds the entry added under 2.
    /// </summary>
    public class FloatDictionary<T> : IDictionary<float, T>
    {
        private readonly Dictionary<float, T> map = new Dictionary<float, T>();
        private readonly float tolerance;

        public FloatDictionary(float tolerance)
        {
            this.tolerance = tolerance;
        }

        /// <summary>The key held within the tolerance of key, or key itself when none is.</summary>
        private float HeldKey(float key)
        {
            foreach (float held in map.Keys)
            {
                if (Math.Abs(held - key) <= tolerance)
                {
                    return held;
                }
            }
            return key;
        }

        public T this[float key]
        {
            get { return map[HeldKey(key)]; }
            set { map[HeldKey(key)] = value; }
        }

        public ICollection<float> Keys
        {
            get { return map.Keys; }
        }

        public ICollection<T> Values
        {
            get { return map.Values; }
        }

        public int Count
        {
            get { return map.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(float key, T value)
        {
            map.Add(HeldKey(key), value);
        }

        public bool ContainsKey(float key)
        {
            return map.ContainsKey(HeldKey(key));
        }

        public bool Remove(float key)
        {
            return map.Remove(HeldKey(key));
        }

        public bool TryGetValue(float key, out T value)
        {
            return map.TryGetValue(HeldKey(key), out value);
        }

        public void Add(KeyValuePair<float, T> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            map.Clear();
        }

        public bool Contains(KeyValuePair<float, T> item)
        {
            return TryGetValue(item.Key, out T value) && EqualityComparer<T>.Default.Equals(value, item.Value);
        }

        public void CopyTo(KeyValuePair<float, T>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<float, T>>)map).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<float, T> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<float, T>> GetEnumerator()
        {
            return map.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A dictionary of lists used as a multi-map: several values under one key.
    /// </summary>
    public static class MultiMapDictionaryExtensions
    {
        /// <summary>Adds value to the key's list, making the list on the key's first value.</summary>
        public static void AddToMultiMap<TKey, TValue>(this IDictionary<TKey, IList<TValue>> map, TKey key, TValue value)
        {
            if (!map.TryGetValue(key, out IList<TValue> values))
            {
                values = new List<TValue>();
                map.Add(key, values);
            }
            values.Add(value);
        }

        /// <summary>The key's values, or none when the key is absent.</summary>
        public static IEnumerable<TValue> GetValues<TKey, TValue>(this IDictionary<TKey, IList<TValue>> map, TKey key)
        {
            return map.TryGetValue(key, out IList<TValue> values) ? values : Enumerable.Empty<TValue>();
        }
    }
}
