using System.Collections.Generic;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Dictionaries joined (part 324's dado cut functionality provider combines its handler maps).
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Adds each entry of the other dictionary; a key already held throws, as Add does.
        /// </summary>
        public static void AddDictionary<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> other)
        {
            foreach (KeyValuePair<TKey, TValue> entry in other)
            {
                dictionary.Add(entry.Key, entry.Value);
            }
        }
    }
}
