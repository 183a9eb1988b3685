/*
 * Stores ITrussDesignData items in the list CollectionBase provides, adds a check for whether any
 * item is a production truss, and serializes through SerializeHelper. GetObjectData writes the
 * collection out with DataOut, and the private constructor reads it back in with DataIn.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System.Collections;
using LormeNix.Common.BusinessEntities;

namespace Daldaren.ServiceInterfaces
{
    [Serializable]
    public class TrussDesignDataCollection : CollectionBase, IPersist, ISerializable
    {
        public TrussDesignDataCollection()
        {
        }

        public bool ContainsProductionTruss()
        {
            // Stops at the first production truss it finds, so an empty collection returns false.
            foreach (var obj in List)
            {
                if (((ITrussDesignData)obj).IsProductionTruss == true)
                {
                    return true;
                }
            }
            return false;
        }
        public int Add(ITrussDesignData trussDesignData)
        {
            // Returns the zero-based index at which the item was stored.
            return List.Add(trussDesignData);
        }

        public void AddRange(ICollection collection)
        {
            foreach(object obj in collection)
            {
                // Items that are not ITrussDesignData, nulls included, are skipped without an
                // error.
                if (obj is ITrussDesignData)
                    this.Add(obj as ITrussDesignData);
            }
        }

        public bool Contains(ITrussDesignData obj)
        {
            return List.Contains(obj);
        }

        public void Remove(ITrussDesignData obj)
        {
            this.List.Remove(obj);
        }

        public ITrussDesignData this[int index]
        {
            get { return (ITrussDesignData)List[index]; }
            set { (List)[index] = value; }
        }

        /// <summary>
        /// The formatter calls this constructor during deserialization to rebuild the collection
        /// that GetObjectData wrote.
        /// </summary>
        private TrussDesignDataCollection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context); 
        }
    }
}
