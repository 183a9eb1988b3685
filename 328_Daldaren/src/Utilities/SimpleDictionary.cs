using System;
using System.Collections;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Represents a collection of key/value pairs that are organized based on
    /// the hash code of the key.  This class inherits <see cref="DictionaryBase"/>
    /// and provides functionality with great similarity to <see cref="Hashtable"/>.
    /// Refer to Microsoft .NET Framework documentation on these classes for
    /// additional detail on use.  Keys must be strings.
    /// </summary>
    /// <remarks>
    /// <para>
    ///     Please be certain to review the discussion of Hashtable, etc., for details
    ///     on how to use an instance of this class.  The one difference is you cannot
    ///     omit a "value" (pairs are not truly pairs, instead, only the key may be
    ///     employed; the value must always be supplied).
    /// </para>
    /// <para>
    ///     It is expected that inheritors of this class use them to provide a
    ///     "Simple Dictionary" for other uses.  For instance, employ this as an
    ///     abstract entity rather than a specific new entity.  Extend this class
    ///     to provide a SimpleDictionaryImageType class, where you may literally
    ///     have keys of 'GIF', 'JPG', etc., and guaranteed constant storage of
    ///     associated objects (you push an instance of the Image class with 'GIF',
    ///     etc., keys).
    /// </para>
    /// </remarks>
    /// <seealso cref="Hashtable" />
    /// <seealso cref="DictionaryBase" />
    [Serializable()]
    public class SimpleDictionary : DictionaryBase
    {
        /// <summary>
        /// The position of each name must match the numeric value of its SimpleDictionaryEntries
        /// member, because the enum indexer and overloads cast the member to an int index.
        /// </summary>
        internal static string[] SimpleDictionaryText = new string[] {
            "ImageName"		// 0 SimpleDictionaryEntries.ImageName
        };

        /// <summary>
        /// Every instance starts with the ImageName key holding null, so Add with that key throws a
        /// duplicate-key error. Use the indexer to give it a value.
        /// </summary>
        public SimpleDictionary() {
            Add(SimpleDictionary.SimpleDictionaryText[0], null);
        }

        /// <summary>
        /// Maps the enum member to its key string through SimpleDictionaryText. A member with no
        /// matching slot in that array throws IndexOutOfRangeException.
        /// </summary>
        public object this[SimpleDictionaryEntries entryNum] {
            get {
                return (Dictionary[SimpleDictionary.SimpleDictionaryText[(int)entryNum]]);
            }
            set {
                // Assigning through the indexer replaces an existing entry or adds a new one. It
                // never throws for a duplicate key.
                Dictionary[SimpleDictionary.SimpleDictionaryText[(int)entryNum]] = value;
            }
        }
        public object this[string key] {
            get {
                return (Dictionary[key]);
            }
            set {
                Dictionary[key] = value;
            }
        }
        public ICollection Keys {
            get {
                return (Dictionary.Keys);
            }
        }
        public ICollection Values {
            get {
                return (Dictionary.Values);
            }
        }
        public void Add(string key, object value) {
            Dictionary.Add(key, value);
        }
        public bool Contains(string key) {
            return (Dictionary.Contains(key));
        }
        public void Remove(string key) {
            Dictionary.Remove(key);
        }
        public void Add(SimpleDictionaryEntries entryNum, object value) {
            Dictionary.Add(SimpleDictionary.SimpleDictionaryText[(int)entryNum], value);
        }
        public bool Contains(SimpleDictionaryEntries entryNum) {
            return (Dictionary.Contains(SimpleDictionary.SimpleDictionaryText[(int)entryNum]));
        }
        public void Remove(SimpleDictionaryEntries entryNum) {
            Dictionary.Remove(SimpleDictionary.SimpleDictionaryText[(int)entryNum]);
        }

        protected override void OnInsert(object key, object value) {
            // The key's type must be exactly String, so subclasses or other types are rejected.
            // The same rule is applied in each of the hooks below.
            if (key.GetType() != Type.GetType("System.String"))
            {
                throw new ArgumentException("key must be of type String.", "key");
            }
        }

        protected override void OnRemove(object key, object value) {
            if (key.GetType() != Type.GetType("System.String"))
            {
                throw new ArgumentException("key must be of type String.", "key");
            }
        }

        protected override void OnSet(object key, object oldValue, object newValue) {
            if (key.GetType() != Type.GetType("System.String"))
            {
                throw new ArgumentException("key must be of type String.", "key");
            }
        }

        /// <summary>
        /// DictionaryBase calls this validation before each insert, set and remove.
        /// </summary>
        protected override void OnValidate(object key, object value) {
            if (key.GetType() != Type.GetType("System.String"))
            {
                throw new ArgumentException("key must be of type String.", "key");
            }
        }
    }
}
