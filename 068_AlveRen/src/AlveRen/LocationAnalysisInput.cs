/*
 * Holds the input for one analysis location as a protobuf-net message: an int tag, a description,
 * a location value, a rightReference flag and a GUID byte array, each kept in a private field
 * behind a get/set property. The attributes alone drive serialization. The ProtoMember numbers 2,
 * 3, 4, 10 and 11 identify the fields on the wire. MemberPayload carries a list of these objects
 * under its field 38.
 */
#pragma warning disable CS1591, CS0612, CS0618, CS3021, IDE1006
namespace AlveRen
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LocationAnalysisInput")]
    public class LocationAnalysisInput : global::ProtoBuf.IExtensible
    {
        private int _tag;

        /// <summary>
        /// The initializer matches the DefaultValue below, and a value equal to the DefaultValue is
        /// not written. Assigning null also writes nothing, so after a round trip a null
        /// description reads back as the initializer, not null.
        /// </summary>
        private string _description = "";
        private double _location;

        private byte[] _GUID;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double location
        {
            get { return _location; }
            set { _location = value; }
        }

        private bool _rightReference;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"rightReference", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool rightReference
        {
            get { return _rightReference; }
            set { _rightReference = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Returns the store that keeps fields whose numbers this class does not declare, so they
        /// survive a read-then-write round trip. With createIfMissing false it hands back the
        /// current field, which is null until something has been stored.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS0618, CS3021, IDE1006
