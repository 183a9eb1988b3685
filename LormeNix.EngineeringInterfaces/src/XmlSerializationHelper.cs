using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Flattens dictionaries, which the XML serializer cannot write, into lists of key/value items
    /// and back. Keys are written as invariant text.
    /// </summary>
    public static class XmlSerializationHelper
    {
        public class KVP<T>
        {
            public string Key { get; set; }

            public T Value { get; set; }
        }

        public static List<KVP<TValue>> DictionaryToList<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(TKey));
            return dictionary.Select(pair => new KVP<TValue> { Key = converter.ConvertToInvariantString(pair.Key), Value = pair.Value }).ToList();
        }

        /// <summary>
        /// Adds the items of the list (none when it is null) to the dictionary.
        /// </summary>
        public static void ListToDictionary<TKey, TValue>(this List<KVP<TValue>> list, IDictionary<TKey, TValue> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            if (list == null)
            {
                return;
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(TKey));
            foreach (KVP<TValue> item in list)
            {
                dictionary.Add((TKey)converter.ConvertFromInvariantString(item.Key), item.Value);
            }
        }
    
        public static List<KVP<List<KVP<TValue>>>> NestedDictionaryToList<TKey, TInnerKey, TValue>(this IDictionary<TKey, Dictionary<TInnerKey, TValue>> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(TKey));
            return dictionary.Select(pair => new KVP<List<KVP<TValue>>> { Key = converter.ConvertToInvariantString(pair.Key), Value = pair.Value.DictionaryToList() }).ToList();
        }

        public static void ListToNestedDictionary<TKey, TInnerKey, TValue>(this List<KVP<List<KVP<TValue>>>> list, IDictionary<TKey, Dictionary<TInnerKey, TValue>> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            if (list == null)
            {
                return;
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(TKey));
            foreach (KVP<List<KVP<TValue>>> item in list)
            {
                var inner = new Dictionary<TInnerKey, TValue>();
                item.Value.ListToDictionary(inner);
                dictionary.Add((TKey)converter.ConvertFromInvariantString(item.Key), inner);
            }
        }
    }
}
