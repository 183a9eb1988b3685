using System;
using System.Runtime.Serialization;

namespace SharedTypes
{
    /// <summary>
    /// A state, shown by its short name.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class StateInfo
    {
        [DataMember]
        public string ShortName { get; set; }
    }
}
