using System;
using ProtoBuf;

namespace RenteVio
{
    /// <summary>
    /// One error found while validating a request; Solution.validationErrorColl carries them back.
    /// The description is code page 1252 bytes, like the notes' text.
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"ValidationResult")]
    public class ValidationResult : ProtoBuf.IExtensible
    {
        private byte[] _description = null;
        [ProtoMember(1, IsRequired = false, Name=@"description", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] description
        {
            get { return _description; }
            set { _description = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
