/*
 * Declares three protobuf-net message contracts that nest: a DesignComponent carries a
 * ComponentPosition, a MemberPayload and a ComponentAttribute as sub-messages, plus a byte-array
 * parent identifier and a report flag. ComponentPosition holds eight doubles and a status enum,
 * and ComponentAttribute holds six boolean flags. protobuf-net writes each member under its
 * ProtoMember number and skips any value equal to its DefaultValue. A null nested object or array
 * is not written, and on reading it stays null. Each class keeps its own extension object, so
 * fields this code does not know survive a read-then-write round trip.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DesignComponent")]
    public partial class DesignComponent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net builds instances through this parameterless constructor, so the three
        /// nested members start null and become objects only when their field is present in the
        /// stream.
        /// </summary>
        public DesignComponent() {}

        private ComponentPosition _position;
        /// <summary>
        /// Field number 1 identifies this sub-message on the wire. Renaming the property is
        /// harmless to stored data, but changing the number breaks reading of existing data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ComponentPosition))]
        public ComponentPosition position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Stays null unless field 2 is read or assigned. Callers must check for null before using
        /// it.
        /// </summary>
        private MemberPayload _memberPayload;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"memberPayload", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(MemberPayload))]
        public MemberPayload memberPayload
        {
            get { return _memberPayload; }
            set { _memberPayload = value; }
        }

        private ComponentAttribute _attribute;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"attribute", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ComponentAttribute))]
        public ComponentAttribute attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        /// <summary>
        /// Tag 100 is far from the other numbers, which protobuf allows because only the number
        /// identifies the field. A null array is not written and reads back as null.
        /// </summary>
        private byte[] _parentGUID;
        [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"parentGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] parentGUID
        {
            get { return _parentGUID; }
            set { _parentGUID = value; }
        }
        private bool _bShowInReport;
        /// <summary>
        /// Tag 20 sits between the nested fields and tag 100. Because the default is false, only
        /// true values reach the stream, and a missing field reads back as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"bShowInReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool bShowInReport
        {
            get { return _bShowInReport; }
            set { _bShowInReport = value; }
        }

        /// <summary>
        /// Created lazily by protobuf-net to store fields whose numbers this class does not
        /// declare. They are written back out on the next serialization.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Implemented explicitly, so it is reachable only through IExtensible. Passing false
        /// returns the existing storage without allocating new storage.
        /// </summary>
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ComponentPosition")]
    public partial class ComponentPosition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Every member here is a value type, so a freshly read position has zero for any
        /// coordinate, slope or width that was absent from the stream.
        /// </summary>
        public ComponentPosition() {}

        private double _X1;
        /// <summary>
        /// A coordinate of exactly 0.0 equals the default and is not written. For example, X1 = 0
        /// and Y1 = 2.5 put only field 2 on the wire, and X1 still reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"X1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double X1
        {
            get { return _X1; }
            set { _X1 = value; }
        }
        private double _Y1;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Y1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Y1
        {
            get { return _Y1; }
            set { _Y1 = value; }
        }
        private double _X2;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"X2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double X2
        {
            get { return _X2; }
            set { _X2 = value; }
        }
        private double _Y2;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Y2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Y2
        {
            get { return _Y2; }
            set { _Y2 = value; }
        }
        private double _topSlope;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"topSlope", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double topSlope
        {
            get { return _topSlope; }
            set { _topSlope = value; }
        }
        private double _bottomSlope;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"bottomSlope", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double bottomSlope
        {
            get { return _bottomSlope; }
            set { _bottomSlope = value; }
        }
        private PositionMemberTypeEnum _status;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(PositionMemberTypeEnum.NO_TYPE)]
        public PositionMemberTypeEnum status
        {
            get { return _status; }
            set { _status = value; }
        }
        private double _Width;
        /// <summary>
        /// Tag 15 follows tag 10 with a gap, and new members can take unused numbers there. Reusing
        /// a number that stored data already holds would misread that data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"Width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ComponentAttribute")]
    public partial class ComponentAttribute : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The six flags are independent. Nothing here stops several of them from being true at
        /// once.
        /// </summary>
        public ComponentAttribute() {}

        private bool _isOpeningZone;
        /// <summary>
        /// Only true values are written. An object with every flag false serializes to no flag
        /// fields at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isOpeningZone", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isOpeningZone
        {
            get { return _isOpeningZone; }
            set { _isOpeningZone = value; }
        }
        private bool _isPocketZone;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isPocketZone", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isPocketZone
        {
            get { return _isPocketZone; }
            set { _isPocketZone = value; }
        }
        private bool _isCriticalLoad;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isCriticalLoad", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isCriticalLoad
        {
            get { return _isCriticalLoad; }
            set { _isCriticalLoad = value; }
        }
        private bool _isStudOCS;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isStudOCS", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isStudOCS
        {
            get { return _isStudOCS; }
            set { _isStudOCS = value; }
        }
        private bool _isStudInflection;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isStudInflection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isStudInflection
        {
            get { return _isStudInflection; }
            set { _isStudInflection = value; }
        }
        private bool _isCripple;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isCripple", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isCripple
        {
            get { return _isCripple; }
            set { _isCripple = value; }
        }

        /// <summary>
        /// Same unknown-field storage as in the other two classes, kept separately for each
        /// instance.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
