using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a wall's holdowns (part 197's Holdown, under the wall's external components'
    /// family): the holdown, its label and the framing region it keeps clear. Each its own bit.
    /// </summary>
    [Flags]
    public enum HoldownLineIDs
    {
        Holdown = 0x01,
        HoldownLabel = 0x02,
        HoldownExcludedFramingRegion = 0x04
    }

    /// <summary>
    /// Option state for holdown changes (its settings, where it stands and which way it faces).
    /// Serialization goes through SerializeHelper in both directions.
    /// </summary>
    [Serializable]
    public class HoldownOptionState : OptionModifyState, IPersist
    {
        /// <summary>The indices of the recorded data (the option data take them as ints).</summary>
        public static class Index
        {
            public const int Properties = 0;
            public const int Location = 1;
            public const int Direction = 2;
        }

        protected HoldownOptionState()
        {
        }

        public HoldownOptionState(IOptionModify entity) : base(entity)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialization.SerializeHelper.DataOut(this, info, context);
        }

        protected HoldownOptionState(SerializationInfo info, StreamingContext context)
        {
            Serialization.SerializeHelper.DataIn(this, info, context);
        }
    }
}
