/*
 * Defines the WallBeamPocket protobuf-net message: an integer tag and a description, placement
 * values along and up the wall, reference-side flags, a pocket justification with its width, three
 * nested Product sub-messages and a byte-array identifier. Two enum members start at non-zero
 * defaults through field initializers that match their DefaultValue attributes. Because a missing
 * field leaves the initializer in place, an omitted default reads back unchanged. Unknown fields
 * are kept in an extension object and rewritten on the next serialization.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WallBeamPocket")]
    public partial class WallBeamPocket : global::ProtoBuf.IExtensible
    {
        public WallBeamPocket() {}

        /// <summary>
        /// The enum is nested, so code outside this class must refer to it as
        /// WallBeamPocket.PocketJustification. Each member's ProtoEnum Value is the number stored
        /// on the wire, so those numbers must not change.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"PocketJustification")]
        public enum PocketJustification
        {

            /// <summary>
            /// AUTOMATIC is value 0 but is not the member's default. Setting it causes an explicit
            /// 0 to be written for field 18.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"AUTOMATIC", Value=0)]
            AUTOMATIC = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"LEFT", Value=1)]
            LEFT = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"CENTER", Value=2)]
            CENTER = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"RIGHT", Value=3)]
            RIGHT = 3
        }

        private int _tag;
        /// <summary>
        /// Zero is not written. Any other int, including a negative one, is stored as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        /// <summary>
        /// Initializer and DefaultValue are both the empty string, so an empty description is not
        /// written and reads back as empty. A null value is not written either and also comes back
        /// as the empty string.
        /// </summary>
        private string _description = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        private double _x;
        /// <summary>
        /// A value of 0.0 is omitted. Fields 3 and 4 are unused between tag 2 and this one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double x
        {
            get { return _x; }
            set { _x = value; }
        }
        private double _y;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// The initializer matches DefaultValue, so BOTTOM_LEFT is never written, and an instance
        /// read from a stream without field 10 also holds BOTTOM_LEFT.
        /// </summary>
        private JustificationTypeEnum _justification = JustificationTypeEnum.BOTTOM_LEFT;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"justification", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(JustificationTypeEnum.BOTTOM_LEFT)]
        public JustificationTypeEnum justification
        {
            get { return _justification; }
            set { _justification = value; }
        }
        private double _distance;
        /// <summary>
        /// distance and elevation sit beside the two reference flags below. The code stores them
        /// independently and applies no relationship between them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"distance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double distance
        {
            get { return _distance; }
            set { _distance = value; }
        }
        private double _elevation;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"elevation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }
        private double _height;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double height
        {
            get { return _height; }
            set { _height = value; }
        }
        private double _width;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double width
        {
            get { return _width; }
            set { _width = value; }
        }
        private bool _DistanceRightReference;
        /// <summary>
        /// Defaults to false, and only true is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"DistanceRightReference", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool DistanceRightReference
        {
            get { return _DistanceRightReference; }
            set { _DistanceRightReference = value; }
        }
        private bool _ElevationTopReference;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"ElevationTopReference", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool ElevationTopReference
        {
            get { return _ElevationTopReference; }
            set { _ElevationTopReference = value; }
        }
        private bool _ActivePlate;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"ActivePlate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool ActivePlate
        {
            get { return _ActivePlate; }
            set { _ActivePlate = value; }
        }
        /// <summary>
        /// Defaults to LEFT (1), not AUTOMATIC (0). Example: LEFT writes nothing and reads back as
        /// LEFT, while AUTOMATIC writes 0 and reads back as AUTOMATIC. Dropping the initializer
        /// would turn every absent field into AUTOMATIC.
        /// </summary>
        private PocketJustification _pocketJustification = PocketJustification.LEFT;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"pocketJustification", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(PocketJustification.LEFT)]
        public PocketJustification pocketJustification
        {
            get { return _pocketJustification; }
            set { _pocketJustification = value; }
        }
        private double _pocketWidth;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"pocketWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double pocketWidth
        {
            get { return _pocketWidth; }
            set { _pocketWidth = value; }
        }
        private Product _plate;
        /// <summary>
        /// plate, jack and king use tags 50, 52 and 53. Each one is null unless read or assigned,
        /// and a null one is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"plate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(Product))]
        public Product plate
        {
            get { return _plate; }
            set { _plate = value; }
        }
        private Product _jack;
        [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"jack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(Product))]
        public Product jack
        {
            get { return _jack; }
            set { _jack = value; }
        }
        private Product _king;
        [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"king", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(Product))]
        public Product king
        {
            get { return _king; }
            set { _king = value; }
        }
        private byte[] _GUID;
        /// <summary>
        /// Raw bytes under tag 100. Nothing here checks their length or content.
        /// </summary>
        [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// Holds fields with unknown numbers so they are written back unchanged.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
