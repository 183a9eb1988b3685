/*
 * Holds serializable state for an option modification, handing custom serialization in both
 * directions to SerializeHelper.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;
using System;
using System.Runtime.Serialization;
namespace Daldaren.Entity
{
    [Serializable]
    public class DimensionOptionState : OptionModifyState, IPersist, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Protected, so only derived classes can build a state without an entity.
        /// </summary>
        protected DimensionOptionState()
        {
        }
        public DimensionOptionState(IOptionModify entity) : base(entity)
        {
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        /// <summary>
        /// The runtime calls this constructor when deserializing; it reads through the same helper
        /// that GetObjectData writes with.
        /// </summary>
        protected DimensionOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        /// <summary>
        /// Left empty, so nothing runs after the object graph is deserialized.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
        }
        public enum ModificationID
        {
            Properties,
            StartPt,
            EndPt,
            LineLocation
        }
    }
}
