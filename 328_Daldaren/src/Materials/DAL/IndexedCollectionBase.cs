using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials.DAL
{
    /// <summary>
    /// Items are serialized but the hash index is rebuilt from them after deserialization.
    /// </summary>
    [Serializable]
    public abstract class IndexedCollectionBase : CollectionBase, IPersist
    {

        // Our index
        private Hashtable _index;
        // Type of object held in collections
        private Type typeToHold;
        // Sets of properties on the typeToHold that we wish to index on
        private PropertyInfo[][] _indexedProperties;

        /// <summary>
        /// Default constructor to allow for instantiation of the object
        /// </summary>
        public IndexedCollectionBase()
        {
        }

        /// <summary>
        /// Public method to allow for the addition of an object to the collection
        /// </summary>
        /// <param name="objectToAdd">Object you wish to add</param>
        protected void Add(object objectToAdd)
        {
            try
            {
                // Any failure on add, including a wrong-type item rejected in OnInsert, is
                // passed on to the caller, so the item is never silently left out.
                List.Add(objectToAdd);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Default indexer: used to get or set members of the collection from their 
        /// numeric collection positions.
        /// </summary>
        protected object this[int i]
        {
            get
            {
                return List[i];
            }
            set
            {
                List[i] = value;
            }
        }

        /// <summary>
        /// Static method that takes an arbitrary number of arbitrarily typed arguments
        /// and calculates a hash code value from them to represent the set of arguments
        /// (or compound "key" value of the index)
        /// </summary>
        /// <param name="compoundKey"></param>
        /// <returns></returns>
        protected static int BuildHashCode(object[] compoundKey)
        {
            int hashCode = 0;
            foreach (object key in compoundKey)
            {
                // XOR makes the key order-independent: {a, b} and {b, a} hash the same, and two
                // equal values cancel to 0. A null key part throws.
                hashCode ^= key.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Static method that takes an array of property info that describes the compound
        /// index and an object that has these properties, and generates the hash code for
        /// that object. Used when the owner of the index has indicated that it would be
        /// desirable to be able to get object back by using properties on those objects at
        /// array of PropertyInfo that describes a compound index that the collection owner
        /// has specified for indexing.
        /// </summary>
        /// <param name="o">The object that you wish to generate the hashcode from</param>
        /// <param name="compoundIndex">array of PropertyInfo that describes the set of properties that will be used to generate the hash code</param>
        /// <returns></returns>
        protected static int BuildHashCode(object o, PropertyInfo[] compoundIndex)
        {
            int hashCode = 0;
            foreach (PropertyInfo pi in compoundIndex)
            {
                // Same XOR rule as the key-array overload, so a lookup key must list the same
                // property values as the index set to match; a null property value throws.
                hashCode ^= pi.GetValue(o, null).GetHashCode();
            }
            return hashCode;
        }

        #region Serialization
        /// <summary>
        /// Constructor used for deserialization
        /// </summary>
        /// <param name="info">serialation info that is being deserialized into this object</param>
        /// <param name="context">context which has been set by the serialization process</param>
        private IndexedCollectionBase(SerializationInfo info, StreamingContext context)
        {
            // The index is cleared so it is rebuilt lazily from the restored items.
            SerializeHelper.DataIn(this, info, context);

            // NULL out the index so that it will be reconstituted from the collection the next
            // time it is accessed. If we didn't do this, then all of the objects in the index
            // would be stored twice
            _index = null;
        }
        /// <summary>
        /// method called when the object is serialized
        /// </summary>
        /// <param name="info">object holding the serialized data</param>
        /// <param name="context">the context within which the object was serialized</param>
        public void GetObjectData(SerializationInfo info,StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        // Lazy access to the index that also builds the initial index the first time it is accessd
        // Note that IndexedCollectionBase actually does not expose the underlying HashTable in order
        // to maintain encapsulation. Instead it uses it to provide specific look up methods
        private Hashtable Index
        {
            get
            {
                // Built on first use after deserialization; each item adds one entry per indexed
                // property set.
                if (_index == null)
                {
                    _index = new Hashtable();
                    for (int i = 0; i < Count; i++)
                    {
                        AddIndexEntry(List[i]);
                    }
                }
                return _index;
            }
        }

        // Accessor to the _indexedProperties array.
        // Throws an exception if it is called before its value is assigned.
        // Never try to set _indexedProperties directly from within your derivation--it is read-only.
        // Use the constructor that takes the PropertyInfo array.
        // This is the case because IderexedCollectionBase doesn't know how to build the array because of the way
        // that the compiler implements "visibility". That is, your Derivation might not "see" the properties
        // you want to index on if you asked IndexedCollectionBase to build then.
        private PropertyInfo[][] IndexedProperties
        {
            get
            {
                // Collections made with the default constructor have no index sets, so any index
                // use throws here.
                if (_indexedProperties == null)
                    throw new NullReferenceException("");
                return _indexedProperties;
            }
        }

        /// <summary>
        /// This method allows you to get an object in the collection given an array of values that correspond
        /// to a pre-indexed (See Constructor 2 above) property or properties on the object
        /// </summary>
        /// <param name="compoundKey">An array of values that correspond to a pre-indexed property or properties on the object</param>
        /// <returns></returns>
        protected object FindKey(object[] compoundKey)
        {
            int hashCode = BuildHashCode(compoundKey);
            // Lookup is by hash code, then the entry's indexed values are compared with the key;
            // two items whose keys hash alike cannot both be indexed, and a missing key returns null.
            object o = Index[hashCode];
            return (o != null && KeyMatches(o, compoundKey)) ? o : null;
        }

        // True when some indexed property set of o holds exactly the values in compoundKey.
        private bool KeyMatches(object o, object[] compoundKey)
        {
            foreach (PropertyInfo[] pi in IndexedProperties)
            {
                if (pi.Length != compoundKey.Length)
                    continue;
                ArrayList values = new ArrayList();
                foreach (PropertyInfo p in pi)
                    values.Add(p.GetValue(o, null));
                foreach (object key in compoundKey)
                {
                    int at = values.IndexOf(key);
                    if (at < 0)
                        break;
                    values.RemoveAt(at);
                }
                if (values.Count == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Method to retrieve an object from its index using given ojbect (or its description) as the key
        /// to that index
        /// </summary>
        /// <param name="key">object (or a mockup containing identical metching values) to be used as the key to the object in the index</param>
        /// <returns></returns>
        protected object FindKey(object key)
        {
            return Index[key.GetHashCode()];
        }

        /// <summary>
        /// This method returns true or false depending on whether a value (which should be non-null)
        /// can be found in the index corresponding to the given array of object
        /// </summary>
        /// <param name="compoundKey">object to check for in collection</param>
        /// <returns></returns>
        protected bool ContainsKey(object[] compoundKey)
        {
            return FindKey(compoundKey) != null;
        }

        /// <summary>
        /// This method returns true or false depending on whether a value (which should be non-null)
        /// can be found in the index corresponding to the given object
        /// </summary>
        /// <param name="key">object to check for in collection</param>
        /// <returns></returns>
        protected bool ContainsKey(object key)
        {
            return Index.Contains(key.GetHashCode());
        }

        /// <summary>
        /// This method allows you to remove an object from the collection givenan array of values
        /// (single key) that correspond to a pre-indexed property or properties on the object
        /// </summary>
        /// <param name="compoundKey">array of values that correspond to a pre-indexed property or properties on the object</param>
        /// <returns></returns>
        protected void RemoveKey(object[] compoundKey)
        {
            object o = FindKey(compoundKey);
            // If the key is not found this silently does nothing, unlike the single-key overload
            // which throws.
            for (int i = 0; i < Count; i++)
            {
                // Compares by Equals, so the first item equal to the indexed one is removed, not
                // necessarily the same instance.
                if (this[i].Equals(o))
                {
                    RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the index entry for the object referenced by the specified key
        /// </summary>
        /// <param name="key">key to an element in the collection</param>
        /// <returns></returns>
        protected void RemoveKey(object key)
        {
            object o = Index[key.GetHashCode()];
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Equals(o))
                {
                    RemoveAt(i);
                    return;
                }
            }
            // Also thrown when the key is missing from the index, since the null lookup matches no
            // item.
            throw new ArgumentException("Key not found in collection");
        }

        /// <summary>
        /// This constructor allows you to specify multiples or combinations of properties that
        /// may be queried on as a collection. For instance, when building a collection of type
        /// Car you would most likely want to index by the VIN. You might also want the ability 
        /// to query by Make. Most auto makers have multiple "models." To look up a particular
        /// model involves a compound query on Make and Model. It would be a big performance improvement
        /// to be able to index directly on the Make and Model so that the query would be direct
        /// and immediate rather than iterative. You pass an array of PropertyInfo[] that describes the
        /// set of properties that you want to build indecies on. Each array of PropertyInfo[] provides
        /// a collection of properties that can be used to build indicies as a key to the objects in the collection.
        /// 
        /// For example,
        /// 
        ///PropertyInfo vin = typeof (Car).GetProperty ("VIN");
        ///0   PropertyInfo make = typeof (Car).GetProperty ("Make");
        /// PropertyInfo model = typeof (Car).GetProperty ("Model");
        /// PropertyInfo [] [] indexedProperties = {{vin}, {make}, {make, model}};
        /// CarCollection cars = new CarCollection (indexedProperties);
        ///
        /// This constructor takes two argument because there is no way for an abstract base class
        /// can discover the properties of a concrete derived type because of the compiler's protected
        /// access semantics.
        /// </summary>
        /// <param name="typeToHold">The type of the object you wish to collect together in the collection</param>
        /// <param name="indexedProperties">Array of PropertyInfo that describes the set of properties that will be used to index the collection by</param>
        protected IndexedCollectionBase(Type typeToHold, PropertyInfo[][] indexedProperties)
        {
            if (typeToHold == null)
                throw new ArgumentNullException("typeToHold");
            if (indexedProperties == null)
                throw new ArgumentNullException("IndexedProperties");
            foreach (PropertyInfo[] pi in indexedProperties)
            {
                foreach (PropertyInfo pii in pi)
                {
                    // Properties must be declared on typeToHold itself; ones inherited from a base
                    // type are rejected.
                    if (pii.DeclaringType != typeToHold)
                        throw new ArgumentException("typeToHold must declare all of the indexedProperties");
                }
            }
            this.typeToHold = typeToHold;
            _indexedProperties = indexedProperties;
            // Starts an empty index here, so the lazy rebuild in Index only happens after
            // deserialization.
            _index = new Hashtable();
        }

        /// <summary>
        /// Method to add an index entry for the given object in the collection.
        /// </summary>
        /// <param name="o">object to be indexed</param>
        /// <returns></returns>
        protected void AddIndexEntry(object o)
        {
            int added = 0;
            try
            {
                foreach (PropertyInfo[] pi in IndexedProperties)
                {
                    int hashCode = BuildHashCode(o, pi);
                    // Hashtable.Add throws on a duplicate hash code, so two items with equal indexed
                    // values, or colliding hashes, cannot both be inserted.
                    Index.Add(hashCode, o);
                    added++;
                }
            }
            catch (Exception)
            {
                for (int i = 0; i < added; i++)
                    Index.Remove(BuildHashCode(o, IndexedProperties[i]));
                throw;
            }
        }

        /// <summary>
        /// Removes the index entry for the given object in the collection
        /// </summary>
        /// <param name="o">object to be index entries removed for</param>
        /// <returns></returns>
        protected void RemoveIndexEntry(object o)
        {
            foreach (PropertyInfo[] pi in IndexedProperties)
            {
                int hashCode = BuildHashCode(o, pi);
                // Removes whatever entry has this hash, even if it belongs to another item with a
                // colliding key.
                Index.Remove(hashCode);
            }
        }

        /// <summary>
        /// Method to be called when an object is inserted into the collection
        /// </summary>
        /// <param name="index">position in collection that the object is being inserted at</param>
        /// <param name="value">object being inserted int othe collection</param>
        /// <returns></returns>
        protected override void OnInsert(int index, object value)
        {
            // Subtypes are accepted on insert, as they are in OnSet.
            if (!typeToHold.IsInstanceOfType(value))
                throw new ArgumentException("value must be of type " + typeToHold.Name, "value");

            AddIndexEntry(value);
        }

        /// <summary>
        /// Method to be called when an object is removed from the collection
        /// </summary>
        /// <param name="index">position in collection that the object was removed at</param>
        /// <param name="value">object removed from the collection</param>
        /// <returns></returns>
        protected override void OnRemove(int index, object value)
        {
            RemoveIndexEntry(value);
        }

        /// <summary>
        /// Method to be called when an existing object in the collection is replaced with a 
        /// different one
        /// </summary>
        /// <param name="index">position in collection that the object was removed at</param>
        /// <param name="oldValue">object that was being replaced in the collection</param>
        /// <param name="newValue">object that replaced the other in the collection. Will be the same type as oldValue</param>
        /// <returns></returns>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!typeToHold.IsInstanceOfType(newValue))
                throw new ArgumentException("newValue must be of type " + typeToHold.Name, "value");

            // The old entries must go before the new are added, or an item replaced with an equal
            // key would fail with a duplicate hash.
            RemoveIndexEntry (oldValue);
            AddIndexEntry (newValue);
        }

        /// <summary>
        /// Method to be called when the KeyedCollection is cleared of its objects
        /// </summary>
        /// <returns></returns>
        protected override void OnClear()
        {
            Index.Clear();
        }
    }
    /// <summary>
    /// Same state notifications as StatedCollection, layered on the indexed collection.
    /// </summary>
    [Serializable]
    abstract class StatedIndexedCollection : IndexedCollectionBase, IStatedCollection
    {
        [NonSerialized]    
        protected bool initializing;

        /// <summary>
        /// Gets the value at the specified index
        /// </summary>
        public new object this[int index] 
        {
            get{ return InnerList[index]; }
            set 
            {
                // Writing through List runs OnSet and OnSetComplete, so the hash index is updated by
                // this indexer.
                List[index] = value;
            }
        }

        /// <summary>
        /// Copies the elements of the BMData list to a new array.
        /// </summary>
        /// <returns></returns>
        public new Array ToArray()
        {
            return InnerList.ToArray();
        }

        /// <summary>
        /// Copies the elements of the BMData list of the specified type to a new array.
        /// </summary>
        /// <param name="type">Element type</param>
        /// <returns></returns>
        public new Array ToArray(Type type)
        {
            return InnerList.ToArray(type);
        }

        /// <summary>
        /// Changes the state of the Collection: begins to ignore state updates
        /// </summary>
        public void BeginInit() 
        {
            this.initializing = true;
        }

        /// <summary>
        /// Changes the state of the Collection: begins to send state updates
        /// </summary>
        public void EndInit() 
        {
            this.initializing = false;
        }
        /// <summary>
        /// Implements the state change event, called when the state of the collection has changed
        /// </summary>
        /// <param name="args"></param>
        protected void OnChange( StateChangeEventArgs args )
        {
            if ( !this.initializing )
                StateChangeDistributor.DistributeChange ( this, args );
        }
        protected override void OnClearComplete() 
        {
            base.OnClearComplete ();
            this.OnChange( new StateChangeEventArgs( null, null, ChangeType.Clear ));

        }

        protected override void OnInsertComplete( int index, object value ) 
        {
            base.OnInsertComplete (index, value);
            // The initializing check here repeats the one in OnChange; either alone would suppress
            // the event.
            if ( !this.initializing )
                this.OnChange( new StateChangeEventArgs( null, value, ChangeType.Insert ));
        }

        protected override void OnRemoveComplete( int index, object value ) 
        {
            base.OnRemoveComplete (index, value);
            if ( !this.initializing )
                this.OnChange( new StateChangeEventArgs( value, null, ChangeType.Remove));
        }

        protected override void OnSetComplete( int index, object oldValue, object newValue ) 
        {
            base.OnSetComplete (index, oldValue, newValue);
            if ( oldValue == null || !oldValue.Equals(newValue) ) 
                this.OnChange( new StateChangeEventArgs( oldValue, newValue, ChangeType.Set));
        }

        /// <summary>
        /// Initializes a new instance of the StatedIndexedCollection class that indexes on passed in property infos.
        /// </summary>
        /// <param name="typeToHold">The type of the object you wish to collect together in the collection</param>
        /// <param name="indexedProperties">Array of PropertyInfo that describes the set of properties that will be used to index the collection by</param>
        public StatedIndexedCollection(Type typeToHold, PropertyInfo[][] indexedProperties) : base(typeToHold, indexedProperties) {}

        /// <summary>
        /// Initializes a new instance of the StatedIndexedCollection class that allows you to index just by some passed in properties.
        /// </summary>
        public StatedIndexedCollection(){}
    }
}
