using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Values a report keeps while it runs, by the object they belong to (the same instance) and
    /// a name.
    /// </summary>
    public class RCache
    {
        private readonly Dictionary<Key, object> _values = new Dictionary<Key, object>();

        /// <summary>Adds a value; a value already under the key stays.</summary>
        public void Add(object owner, string name, object value)
        {
            var key = new Key(owner, name);
            if (!_values.ContainsKey(key))
                _values.Add(key, value);
        }

        public void AddReplace(object owner, string name, object value)
        {
            _values[new Key(owner, name)] = value;
        }

        /// <summary>The value under the key, or null.</summary>
        public object Get(object owner, string name)
        {
            _values.TryGetValue(new Key(owner, name), out object value);
            return value;
        }

        public void Remove(object owner, string name)
        {
            _values.Remove(new Key(owner, name));
        }

        /// <summary>Adds a value the report keeps under a name alone, not tied to an object.</summary>
        public void Add(string key, object value)
        {
            Add(null, key, value);
        }

        /// <summary>The value kept under a name alone, or null.</summary>
        public object Get(string key)
        {
            return Get(null, key);
        }

        /// <summary>The names of the values kept under a name alone.</summary>
        public List<string> GetKeys()
        {
            var keys = new List<string>();
            foreach (Key key in _values.Keys)
                if (key.Owner == null)
                    keys.Add(key.Name);
            return keys;
        }

        /// <summary>Takes the other cache's values; a value already under a key stays.</summary>
        public void Merge(RCache other)
        {
            if (other == null)
                return;
            foreach (KeyValuePair<Key, object> entry in other._values)
                if (!_values.ContainsKey(entry.Key))
                    _values.Add(entry.Key, entry.Value);
        }

        private struct Key
        {
            private readonly object _owner;
            private readonly string _name;

            public Key(object owner, string name)
            {
                _owner = owner;
                _name = name;
            }

            public object Owner { get { return _owner; } }

            public string Name { get { return _name; } }

            public override bool Equals(object obj)
            {
                return obj is Key other && ReferenceEquals(_owner, other._owner) && _name == other._name;
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(_owner) ^ (_name == null ? 0 : _name.GetHashCode());
            }
        }
    }
}
