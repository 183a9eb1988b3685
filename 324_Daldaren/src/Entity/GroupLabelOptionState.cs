/*
 * Holds a modification state for group-label options on top of OptionModifyState. Its enum names
 * the parts that can be modified: properties, the label start and end points, and dependent
 * entities. Writing goes through GetObjectData and reading through the protected serialization
 * constructor, and both hand the work to SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces;
using Daldaren.EntityManager;

namespace Daldaren.Entity
{
    [Serializable]
    public class GroupLabelOptionState : OptionModifyState, ISerializable, IDeserializationCallback
    {
        public enum ModificationID
        {
            //The properties that can be modified
            Properties,
            LabelStartPoint,
            LabelEndPoint,
            DependentEntities
        }

        protected GroupLabelOptionState()
        { }

        public GroupLabelOptionState(IOptionModify entity)
            : base(entity)
        { }

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// The formatter calls this constructor when reading an instance back. Its fields are
        /// filled by SerializeHelper.DataIn, not by the constructor that takes an entity.
        /// </summary>
        protected GroupLabelOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members
        public virtual void OnDeserialization(object sender)
        {
        }
        #endregion
    }
}
