using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
    /// <summary>
    /// A dictionary that keeps a list of values for each key.
    /// </summary>
    public class MultiMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> _map = new Dictionary<TKey, List<TValue>>();

        public ICollection<TKey> Keys => _map.Keys;

        public bool ContainsKey(TKey key) => _map.ContainsKey(key);

        /// <summary>When false, a value already held under a key is not added to it again.</summary>
        private readonly bool _allowDuplicateValues = true;

        public MultiMap()
        {
        }

        public MultiMap(bool allowDuplicateValues)
        {
            _allowDuplicateValues = allowDuplicateValues;
        }

        /// <summary>Keys are told apart by the comparer instead of their own equality.</summary>
        public MultiMap(IEqualityComparer<TKey> comparer)
        {
            _map = new Dictionary<TKey, List<TValue>>(comparer);
        }

        public int KeyCount => _map.Count;

        /// <summary>The number of values under all the keys.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (List<TValue> values in _map.Values)
                    count += values.Count;
                return count;
            }
        }

        /// <summary>The key's values; an empty list when the key is absent.</summary>
        public List<TValue> this[TKey key] => _map.TryGetValue(key, out var values) ? values : new List<TValue>();

        public bool ContainsValue(TKey key, TValue value) => _map.TryGetValue(key, out var values) && values.Contains(value);

        /// <summary>Whether any key holds the value.</summary>
        public bool ContainsValue(TValue value) => _map.Values.Any(values => values.Contains(value));

        public bool TryGetValues(TKey key, out IList<TValue> values)
        {
            bool found = _map.TryGetValue(key, out var list);
            values = list;
            return found;
        }

        public bool TryGetValues(TKey key, out IEnumerable<TValue> values) { values = TryGetValues(key, out IList<TValue> list) ? list : null; return values != null; }

        /// <summary>Copies the values under the key, so the caller may reuse its collection.</summary>
        public void AddRange(TKey key, IEnumerable<TValue> values)
        {
            foreach (TValue value in values)
            {
                Add(key, value);
            }
        }

        public bool RemoveKey(TKey key) => _map.Remove(key);

        /// <summary>Adds a value to the key's list, making the list on the key's first value.</summary>
        public void Add(TKey key, TValue value)
        {
            if (!_map.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                _map.Add(key, values);
            }
            if (_allowDuplicateValues || !values.Contains(value))
            {
                values.Add(value);
            }
        }

        /// <summary>The key's values, or none when the key is absent.</summary>
        public IList<TValue> GetValues(TKey key)
        {
            return _map.TryGetValue(key, out var values) ? values.ToList() : new List<TValue>();
        }

        /// <summary>Removes the key with all its values.</summary>
        public bool Remove(TKey key) => _map.Remove(key);

        /// <summary>The number of values under the key; 0 when the key is absent.</summary>
        public int GetCount(TKey key) => _map.TryGetValue(key, out var values) ? values.Count : 0;

        /// <summary>Removes every key with its values.</summary>
        public void Clear() => _map.Clear();

        /// <summary>Removes the value from the key's list, and the key with its last value.</summary>
        public bool Remove(TKey key, TValue value)
        {
            if (!_map.TryGetValue(key, out var values) || !values.Remove(value))
            {
                return false;
            }
            if (values.Count == 0)
            {
                _map.Remove(key);
            }
            return true;
        }
    }
}
