/*
 * Holds HubErrorAndWarning objects in a typed list built on CollectionBase, giving typed add,
 * lookup, removal and indexing, and hands serialization of the contents to SerializeHelper in both
 * directions.
 */
using System;
using System.Collections;

using Daldaren.Serialization;

namespace Daldaren.ServiceInterfaces
{
    [Serializable]
    public class HubErrorAndWarningCollection : CollectionBase, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
    {

        public HubErrorAndWarningCollection()
        {
        }

        /// <summary>
        /// Returns the zero-based position of the new item, e.g. 2 when the collection already held
        /// two entries.
        /// </summary>
        public int Add(HubErrorAndWarning obj)
        {
            return base.List.Add(obj);
        }

        /// <summary>
        /// Items of any other type, and nulls, are skipped without error, so fewer items than the
        /// input count may be added.
        /// </summary>
        public void AddRange(ICollection collection)
        {
            foreach (object item in collection)
            {
                if (item is HubErrorAndWarning)
                {
                    this.Add(item as HubErrorAndWarning);
                }
            }
        }

        public bool Contains(HubErrorAndWarning obj)
        {
            return this.List.Contains(obj);
        }

        public void Remove(HubErrorAndWarning obj)
        {
            this.List.Remove(obj);
        }

        public HubErrorAndWarning this[int index]
        {
            get { return (HubErrorAndWarning)this.List[index]; }
            set { this.List[index] = value; }
        }

        #region Serialization

        /// <summary>
        /// The formatter calls this when deserializing, as the ISerializable pattern requires, so
        /// it pairs with GetObjectData.
        /// </summary>
        private HubErrorAndWarningCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    
    }
}
