/*
 * Pairs a ConnectionInput with six doubles, notes, two tags, a file name and an ID in one
 * protobuf-net message. The connection is written as a nested message under field 1, so its own
 * field numbers and defaults apply inside it. Every other member has an initializer matching its
 * [DefaultValue], so defaults cost nothing on the wire and absent fields come back as those
 * defaults. An absent connection comes back null.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
    [global::System.Serializable, ProtoContract(Name = @"SideLoadConnection")]
    public class SideLoadConnection : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null is the default and is not written. After reading a message without field 1 this
        /// stays null, so code using connection must check for null before touching its members.
        /// </summary>
        private ConnectionInput _connection = null;
        [ProtoMember(1, IsRequired = false, Name = @"connection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public ConnectionInput connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// a through f are plain doubles under field numbers 2 to 7. Each is 0 by default and
        /// omitted while 0, so an unset value and an explicit 0 read back alike.
        /// </summary>
        private double _a = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"a", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double a
        {
            get { return _a; }
            set { _a = value; }
        }

        private double _b = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"b", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double b
        {
            get { return _b; }
            set { _b = value; }
        }

        private double _c = default(double);
        [ProtoMember(4, IsRequired = false, Name = @"c", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double c
        {
            get { return _c; }
            set { _c = value; }
        }

        private double _d = default(double);
        [ProtoMember(5, IsRequired = false, Name = @"d", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double d
        {
            get { return _d; }
            set { _d = value; }
        }

        private double _e = default(double);
        [ProtoMember(6, IsRequired = false, Name = @"e", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double e
        {
            get { return _e; }
            set { _e = value; }
        }

        private double _f = default(double);
        [ProtoMember(7, IsRequired = false, Name = @"f", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double f
        {
            get { return _f; }
            set { _f = value; }
        }

        /// <summary>
        /// An empty string is not written, and a null string is skipped as well, so setting
        /// strNotes to null reads back as "" after a round trip. The same holds for loadTag,
        /// PNG_File and sideloadconnectionTag.
        /// </summary>
        private string _strNotes = "";
        [ProtoMember(8, IsRequired = false, Name = @"strNotes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string strNotes
        {
            get { return _strNotes; }
            set { _strNotes = value; }
        }

        private string _loadTag = "";
        [ProtoMember(9, IsRequired = false, Name = @"loadTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string loadTag
        {
            get { return _loadTag; }
            set { _loadTag = value; }
        }

        private string _PNG_File = "";
        [ProtoMember(10, IsRequired = false, Name = @"PNG_File", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string PNG_File
        {
            get { return _PNG_File; }
            set { _PNG_File = value; }
        }

        /// <summary>
        /// ID 0 is the unwritten default, so an object whose ID was never set and one set to 0 look
        /// the same when read.
        /// </summary>
        private int _ID = default(int);
        [ProtoMember(11, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// loadTag and sideloadconnectionTag are separate fields, 9 and 12, and nothing here links
        /// or checks them against each other.
        /// </summary>
        private string _sideloadconnectionTag = "";
        [ProtoMember(12, IsRequired = false, Name = @"sideloadconnectionTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string sideloadconnectionTag
        {
            get { return _sideloadconnectionTag; }
            set { _sideloadconnectionTag = value; }
        }

        /// <summary>
        /// Keeps fields from the stream that this contract does not declare, so they are written
        /// out again when the object is re-serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
