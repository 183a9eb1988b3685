using System;
using LormeNix.Objects.Truss.RepairInfo;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;

namespace LormeNix.Objects.Truss.RepairInfo
{
    /// <summary>
    /// Uses custom serialization. RepairProcedure is marked NonSerialized, so it is null after
    /// deserialization.
    /// </summary>
    [Serializable]
    public class DamageGroup : ISerializable
    {
        int _id;
        int _damageCount;
        int _repairCount;

        [NonSerialized]
        RepairProcedure _repairProcedure;

        /// <summary>
        /// Counts start at zero. Id cannot be changed after construction.
        /// </summary>
        public DamageGroup(int id)
        {
            _id = id;
            _damageCount = 0;
            _repairCount = 0;
        }

        public int Id
        {
            get { return _id; }
        }

        public int DamageCount
        {
            get { return _damageCount; }
            set { _damageCount = value; }
        }

        public int RepairCount
        {
            get { return _repairCount; }
            set { _repairCount = value; }
        }

        public RepairProcedure RepairProcedure
        {
            get { return _repairProcedure; }
            set { _repairProcedure = value; }
        }

        #region _ISerializable_Persistence_Members_

        /// <summary>
        /// The serialization construction used by the ISerializable interface
        /// </summary>
        /// <param name="info">The serialization info object.</param>
        /// <param name="context">The streaming context object.</param>
        public DamageGroup(SerializationInfo info, StreamingContext context)
        {
            // Set fields
            SerializationHelper.SetFields(this, info, context);

            // Store info for fixup method
            serializationFixupInfo = info;
        }

        /// <summary>
        /// Get the data of this object ready for serialization.
        /// </summary>
        /// <param name="info">The serialization info object.</param>
        /// <param name="context">The streaming context object.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Get fields to be serialized
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Keeps the SerializationInfo from the deserialization constructor. It is never written
        /// back out.
        /// </summary>
        [NonSerialized]
        private SerializationInfo serializationFixupInfo;

        #endregion _ISerializable_Persistence_Members_
    }
}
