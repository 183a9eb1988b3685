using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Data contract for cover letters.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class CoverLetter : IExtensibleDataObject
    {
        [NonSerialized]
        private ExtensionDataObject _extensionData;

        private string _name;
        private List<string> _applicableStateIds;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CoverLetter()
        {
            // Sets the same defaults used before deserialization. This makes both paths leave Name
            // empty and ApplicableStateIds a non-null list.
            Initialize(new StreamingContext());
        }

        /// <summary>
        /// Data contract deserialization skips constructors, so this hook supplies the non-null
        /// defaults before members are read.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext ctx)
        {
            Name = null;
            ApplicableStateIds = null;
        }

        /// <summary>
        /// Gets or sets the name of the cover letter.
        /// </summary>
        /// <value>A zero length string value is used if null is assigned. The default value is null.</value>
        [DataMember]
        public string Name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        /// <summary>
        /// Gets or sets the IDs of the states this cover letter applies to.
        /// </summary>
        /// <value>A non-null value is used if null is assigned. The default value is null.</value>
        [DataMember]
        public List<string> ApplicableStateIds
        {
            get => _applicableStateIds;
            // Null becomes a new empty list, so callers can add to ApplicableStateIds without a
            // null check.
            private set => _applicableStateIds = value ?? new List<string>();
        }

        /// <summary>
        /// Holds members the contract does not know, so they survive a round trip through an older
        /// or newer peer.
        /// </summary>
        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }
    }
}
