/*
 * A generic id and value pair whose context travels as a raw ushort ordinal and is read back as a
 * ContextType through a view that is not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public class IdValuePair<TValue> : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members this contract does not know, so they survive a DataContractSerializer
        /// round trip; NonSerialized keeps it out of binary serialization.
        /// </summary>
        [NonSerialized] private ExtensionDataObject _extensionData;

        private ushort _contextOrdinal;
        [DataMember] public string Id { get; set; }
        [DataMember] public TValue Value { get; set; }

        [DataMember]
        public ushort ContextOrdinal
        {
            get { return _contextOrdinal; }
            set { _contextOrdinal = value; }
        }

        /// <summary>
        /// This is not a DataMember and only casts to and from the ordinal, so an ordinal with no
        /// matching ContextType member still reads back as that number.
        /// </summary>
        public ContextType Context
        {
            get { return (ContextType)_contextOrdinal; }
            set { _contextOrdinal = (ushort)value; }
        }

        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }
    }
}
