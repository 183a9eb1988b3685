/*
 * Holds string IDs keyed by MaterialApplicationCategory on top of DictionaryBase, whose typed Add,
 * Contains, Remove and indexer all forward to the untyped Dictionary view of one inner hashtable.
 * A map can be filled by copying another map or a generic Dictionary, and ConvertAlternateIDMap
 * turns the contents back into a new generic Dictionary. IsSame compares two maps entry by entry,
 * and serialization in both directions is handed to SerializeHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;


namespace Daldaren.Materials
{
    [Serializable]
    public class AlternateIDMap : System.Collections.DictionaryBase, IPersist
    {
        #region Constructors
        public AlternateIDMap()
        {
        }

        /// <summary>
        /// Copies each entry into this map's own hashtable, so later adds or removes on either map
        /// leave the other unchanged.
        /// </summary>
        public AlternateIDMap(AlternateIDMap alternateIDMap)
        {
            foreach (DictionaryEntry cur in alternateIDMap)
            {
                Add((MaterialApplicationCategory) cur.Key, (string) cur.Value);
            }
        }

        public AlternateIDMap(Dictionary<MaterialApplicationCategory, string> alternateIDs)
        {
            foreach (KeyValuePair<MaterialApplicationCategory, string> cur in alternateIDs)
            {
                Add(cur.Key, cur.Value);
            }
        }

        #endregion

        #region Dictionary Access

        /// <summary>
        /// The getter returns null for a missing key, as Hashtable does; the setter adds the key or
        /// replaces its value, where Add would throw.
        /// </summary>
        public String this[MaterialApplicationCategory key]
        {
            get { return (String) Dictionary[key]; }
            set { Dictionary[key] = value; }
        }

        /// <summary> Add the given <paramref name="key"/> / <paramref name="value"/> tuple to the dictionary </summary>
        public void Add(MaterialApplicationCategory key, String value)
        {
            // Throws ArgumentException when the key is already present.
            Dictionary.Add(key, value);
        }

        /// <summary> Check if the dictionary contains the specified key </summary>
        public bool Contains(MaterialApplicationCategory key)
        {
            return Dictionary.Contains(key);
        }

        /// <summary> Get the <see cref="ICollection"/> of keys </summary>
        public ICollection Keys
        {
            // Returns the inner hashtable's live key collection, not a snapshot, so it reflects
            // later adds and removes.
            get { return InnerHashtable.Keys; }
        }

        /// <summary> Remove the specified key </summary>
        public void Remove(MaterialApplicationCategory key)
        {
            Dictionary.Remove(key);
        }

        #endregion

        #region SerializationMethods

        // ISerializable implementation
        // The special constructor is used to deserialize values.
        private AlternateIDMap(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serialize this object to the serialization info stream
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        public Dictionary<MaterialApplicationCategory, string> ConvertAlternateIDMap()
        {
            Dictionary<MaterialApplicationCategory, string> retVal = new Dictionary<MaterialApplicationCategory, string>();
            foreach (DictionaryEntry cur in Dictionary)
            {
                retVal.Add((MaterialApplicationCategory)cur.Key, (String)cur.Value);
            }
            return retVal;
        }

        /// <summary>
        /// Equal counts, plus every key of this map being present in the other with the same string
        /// value, means both hold exactly the same entries; for example {A:"x"} and {A:"x", B:"y"}
        /// fail on the count before any key is checked.
        /// </summary>
        internal bool IsSame(AlternateIDMap map)
        {
            if (Count != map.Count)
            {
                return false;
            }
            foreach (DictionaryEntry cur in Dictionary)
            {
                MaterialApplicationCategory curKey = (MaterialApplicationCategory)cur.Key;
                if (!map.Contains(curKey))
                {
                    return false;
                }
                // Contains is checked first because the indexer returns null for a missing key,
                // which would otherwise match a stored null value.
                if ((string)cur.Value != map[curKey])
                {
                    return false;
                }
            }
            return true;
        }
    }

}
