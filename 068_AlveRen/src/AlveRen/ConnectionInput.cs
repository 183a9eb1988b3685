/*
 * Holds the settings of one connection as a protobuf-net message: counts, dimensions, capacity,
 * spacing, text and four enum choices, each under its own field number. Every property is a plain
 * get/set over a private field whose initializer matches its [DefaultValue]. A value equal to that
 * default is left out when written, and an absent field reads back as the initializer. The nested
 * load-type enum fixes the stored numbers for that choice, and the explicit IExtensible hook keeps
 * fields the class does not declare so they survive a read and write.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
    /// <summary>
    /// The contract name and the field numbers, not the C# property names, identify data on the
    /// wire. Renumbering or reusing a number makes existing stored messages read into the wrong
    /// property.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ConnectionInput")]
    public class ConnectionInput : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero is the default, so a numPlies of 0 is not written at all. A value of 3 is written
        /// as one tag byte plus a one-byte varint.
        /// </summary>
        private int _numPlies = default(int);
        [ProtoMember(1, IsRequired = false, Name = @"numPlies", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int numPlies
        {
            get { return _numPlies; }
            set { _numPlies = value; }
        }

        private double _aEdge = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"aEdge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double aEdge
        {
            get { return _aEdge; }
            set { _aEdge = value; }
        }

        private double _plyThickness = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"plyThickness", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double plyThickness
        {
            get { return _plyThickness; }
            set { _plyThickness = value; }
        }

        /// <summary>
        /// No setter validates anything: a minMemberDepth larger than maxMemberDepth, or a negative
        /// depth, is stored and written as given.
        /// </summary>
        private double _minMemberDepth = default(double);
        [ProtoMember(4, IsRequired = false, Name = @"minMemberDepth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double minMemberDepth
        {
            get { return _minMemberDepth; }
            set { _minMemberDepth = value; }
        }

        private double _maxMemberDepth = default(double);
        [ProtoMember(5, IsRequired = false, Name = @"maxMemberDepth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double maxMemberDepth
        {
            get { return _maxMemberDepth; }
            set { _maxMemberDepth = value; }
        }

        /// <summary>
        /// Initializer and [DefaultValue] must name the same member. If they differed, a value
        /// equal to DefaultValue would be dropped on write and come back as the initializer on
        /// read.
        /// </summary>
        private ConnectionTypeEnum _connectionType = ConnectionTypeEnum.NOCONNECTION;
        [ProtoMember(6, IsRequired = false, Name = @"connectionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ConnectionTypeEnum.NOCONNECTION)]
        public ConnectionTypeEnum connectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        /// <summary>
        /// A negative int under TwosComplement is written as a ten-byte varint. Only zero costs
        /// nothing, and every other value is stored.
        /// </summary>
        private int _pennyWeight = default(int);
        [ProtoMember(7, IsRequired = false, Name = @"pennyWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int pennyWeight
        {
            get { return _pennyWeight; }
            set { _pennyWeight = value; }
        }

        private double _diameter = default(double);
        [ProtoMember(8, IsRequired = false, Name = @"diameter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        private double _capacity = default(double);
        [ProtoMember(9, IsRequired = false, Name = @"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double capacity
        {
            get { return _capacity; }
            set { _capacity = value; }
        }

        private double _ocSpacing = default(double);
        [ProtoMember(10, IsRequired = false, Name = @"ocSpacing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double ocSpacing
        {
            get { return _ocSpacing; }
            set { _ocSpacing = value; }
        }

        private int _numRows = default(int);
        [ProtoMember(11, IsRequired = false, Name = @"numRows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int numRows
        {
            get { return _numRows; }
            set { _numRows = value; }
        }

        private double _maxSideLoad = default(double);
        [ProtoMember(12, IsRequired = false, Name = @"maxSideLoad", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double maxSideLoad
        {
            get { return _maxSideLoad; }
            set { _maxSideLoad = value; }
        }

        /// <summary>
        /// An empty description is not written. A null description is skipped as well, so after a
        /// round trip it reads back as the empty initializer.
        /// </summary>
        private string _description = "";
        [ProtoMember(13, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// emfID here defaults to 0, while ConnectionInputData.emfID defaults to -1. Each is the
        /// unwritten value in its own message, so copying between the two does not carry "unset"
        /// across.
        /// </summary>
        private int _emfID = default(int);
        [ProtoMember(14, IsRequired = false, Name = @"emfID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int emfID
        {
            get { return _emfID; }
            set { _emfID = value; }
        }

        /// <summary>
        /// The default is ConcAxial (value 1), not 0, because the load-type enum has no zero
        /// member. A fresh instance therefore reports ConcAxial, and that value is never written.
        /// </summary>
        private ConnectionLoadTypeEnum _loadingType = ConnectionLoadTypeEnum.ConcAxial;
        [ProtoMember(15, IsRequired = false, Name = @"loadingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ConnectionLoadTypeEnum.ConcAxial)]
        public ConnectionLoadTypeEnum loadingType
        {
            get { return _loadingType; }
            set { _loadingType = value; }
        }


        /// <summary>
        /// STAGGERED is both initializer and [DefaultValue], so only other pattern choices reach
        /// the stream.
        /// </summary>
        private PatternTypeEnum _patternType = PatternTypeEnum.STAGGERED;
        [ProtoMember(16, IsRequired = false, Name = @"patternType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(PatternTypeEnum.STAGGERED)]
        public PatternTypeEnum patternType
        {
            get { return _patternType; }
            set { _patternType = value; }
        }

        /// <summary>
        /// Vendor follows the same rule: kFastenerSimpson is the unwritten default, and any other
        /// vendor is stored.
        /// </summary>
        private ConnectorVendorEnum _vendor = ConnectorVendorEnum.kFastenerSimpson;
        [ProtoMember(17, IsRequired = false, Name = @"vendor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ConnectorVendorEnum.kFastenerSimpson)]
        public ConnectorVendorEnum vendor
        {
            get { return _vendor; }
            set { _vendor = value; }
        }


        /// <summary>
        /// Holds fields read from the stream that match no declared member. It stays null until
        /// protobuf-net asks for it with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Implemented explicitly, so the hook is reached only through the IExtensible interface.
        /// Extensible.GetExtensionObject creates the store in the field on demand and otherwise
        /// returns what is there, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// The enum's numeric values are what is stored, so 1 to 4 must keep their meanings. A new
        /// member needs a new number.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ConnectionLoadTypeEnum")]
        public enum ConnectionLoadTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"ConcAxial", Value = 1)]
            ConcAxial = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"ConcSide", Value = 2)]
            ConcSide = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"LinearSide", Value = 3)]
            LinearSide = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"AreaSide", Value = 4)]
            AreaSide = 4
        }
    }

}
