/*
 * Holds option-modify state for a blocking entity, handing the entity to the OptionModifyState
 * base and routing serialization in both directions through SerializeHelper.
 */
namespace Daldaren.Entity.Wall.Blocking
{
    #region Usings

    using System;
    using System.Runtime.Serialization;
    using Daldaren.Interfaces;
    using Daldaren.Serialization;
    using Daldaren.ServiceInterfaces.Options;

    #endregion Usings

    // No need to store the state of each individual modification that we allow on the building entity.
    [Serializable]
    public class BlockingOptionState : OptionModifyState, IPersist, ISerializable
    {
        #region Enumeration

        /// <summary>
        /// Numbers the modifications: 0 for properties, 1 for the reference segment, with the
        /// values set explicitly.
        /// </summary>
        public enum ModificationID
        {
            Properties = 0,
            ReferenceSegment = 1
        }

        #endregion Enumeration

        #region Construction

        protected BlockingOptionState()
        {
        }

        public BlockingOptionState(IOptionModify entity)
        : base(entity)
        {
        }

        #endregion

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Deserialization constructor paired with GetObjectData; both pass the whole object to
        /// SerializeHelper, so reading mirrors writing.
        /// </summary>
        protected BlockingOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
