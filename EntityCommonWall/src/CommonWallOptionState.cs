using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    /// <summary>
    /// The state the options manager keeps of a wall, so an option applied to it can be undone
    /// (part 204's wood wall state adds its own updates to it).
    /// </summary>
    [Serializable]
    public class CommonWallOptionState : OptionModifyState, IPersist, ISerializable, IDeserializationCallback
    {
        protected CommonWallOptionState()
        {
        }

        public CommonWallOptionState(IOptionModify entity) : base(entity)
        {
        }

        protected CommonWallOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public virtual void OnDeserialization(object sender)
        {
        }
    }
}
