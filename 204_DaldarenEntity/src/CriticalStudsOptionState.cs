using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    /// <summary>
    /// The state the options manager keeps of a critical stud, so an option applied to it can be
    /// undone: its stud settings (update 0) and its automatic stud settings (update 1). Written on
    /// the pattern of the other components' option states (BeamPocketOptionState), from its caller
    /// (CriticalStuds.GetEntityState).
    /// </summary>
    [Serializable]
    public class CriticalStudsOptionState : OptionModifyState, IPersist, ISerializable
    {
        protected CriticalStudsOptionState()
        {
        }

        public CriticalStudsOptionState(IOptionModify entity) : base(entity)
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        protected CriticalStudsOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public enum ModificationID
        {
            Properties = 0,
            AutoStudProperties = 1
        }
    }
}
