/*
 * Holds a modification state for leader options on top of OptionModifyState. Its enum names the
 * values that can be modified: the start and end point coordinates, the end styles and the marker
 * percentage. GetObjectData writes the state and the protected serialization constructor reads it
 * back, and both delegate to SerializeHelper.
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
    public class LeaderOptionState : OptionModifyState, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Members take their values by position, from StartPointX = 0 to MarkerPercentage = 5.
        /// </summary>
        public enum ModificationID
        {
            StartPointX,
            StartPointY,
            EndPointX,
            EndPointY,
            EndStyles,
            MarkerPercentage
        }

        protected LeaderOptionState()
        { }

        public LeaderOptionState(IOptionModify entity)
            : base(entity)
        { }

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        protected LeaderOptionState(SerializationInfo info, StreamingContext context)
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
