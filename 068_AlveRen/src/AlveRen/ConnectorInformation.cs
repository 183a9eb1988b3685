/*
 * Carries the data of one connector as a protobuf-net message. Each setting is a private field
 * behind a get/set property, and that property's ProtoMember attribute fixes its wire tag and
 * encoding. Nested enums give the codes for type, flange, manufacturer, status and ply count. No
 * member checks a value or derives one value from another; the class only moves values between the
 * serializer and its callers. Each field initializer and its DefaultValue attribute are meant to
 * agree. A value equal to its DefaultValue is left out of the stream, and a tag missing on read
 * leaves the field at the value its initializer gave it. Tags this class does not define are held
 * through the IExtensible member and written back out.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AlveRen {
	[Serializable]
	[ProtoContract(Name=@"ConnectorInformation")]
	public class ConnectorInformation : global::ProtoBuf.IExtensible {
		/// <summary>
		/// The serializer builds instances through this constructor, so the field initializers run
		/// first and supply every value a stream leaves out.
		/// </summary>
		public ConnectorInformation() {}

		private int _backerBlock;
		/// <summary>
		/// TwosComplement writes the int as a plain varint. A value such as 3 takes one byte, and
		/// any negative value takes ten. 0 equals the DefaultValue and is not written at all.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name=@"backerBlock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int backerBlock {
			get { return _backerBlock; }
			set { _backerBlock = value; }
		}

		/// <summary>
		/// The enum goes on the wire as its number. TopMount is 0, so the initializer, the
		/// DefaultValue and an empty stream all give TopMount.
		/// </summary>
		private global::AlveRen.ConnectorInformation.ConnectorTypeReportEnum _connectorType = global::AlveRen.ConnectorInformation.ConnectorTypeReportEnum.TopMount;
		[ProtoMember(2, IsRequired = false, Name=@"connectorType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(global::AlveRen.ConnectorInformation.ConnectorTypeReportEnum.TopMount)]
		public global::AlveRen.ConnectorInformation.ConnectorTypeReportEnum connectorType {
			get { return _connectorType; }
			set { _connectorType = value; }
		}

		private float _downControl;
		/// <summary>
		/// FixedSize stores the float in four bytes whatever its value. Only 0, the DefaultValue,
		/// is skipped.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name=@"downControl", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float downControl {
			get { return _downControl; }
			set { _downControl = value; }
		}

		private float _downDesign;
		[ProtoMember(4, IsRequired = false, Name=@"downDesign", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float downDesign {
			get { return _downDesign; }
			set { _downDesign = value; }
		}

		/// <summary>
		/// The initializer and the DefaultValue must hold the same text. A description equal to
		/// "faceNail" is not written, and a reader gets it back from this initializer. If only one
		/// of the two changed, an omitted value would come back as a different string.
		/// </summary>
		private string _faceNailDesc = "faceNail";
		[ProtoMember(5, IsRequired = false, Name=@"faceNailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("faceNail")]
		public string faceNailDesc {
			get { return _faceNailDesc; }
			set { _faceNailDesc = value; }
		}

		private int _faceNailQty;
		[ProtoMember(6, IsRequired = false, Name=@"faceNailQty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int faceNailQty {
			get { return _faceNailQty; }
			set { _faceNailQty = value; }
		}

		/// <summary>
		/// OffsetL is 0, so an unset flange option costs no bytes and reads back as OffsetL.
		/// </summary>
		private ConnectorInformation.FlangeOptionsReportEnum _flangeOption = ConnectorInformation.FlangeOptionsReportEnum.OffsetL;
		[ProtoMember(7, IsRequired = false, Name=@"flangeOption", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(global::AlveRen.ConnectorInformation.FlangeOptionsReportEnum.OffsetL)]
		public global::AlveRen.ConnectorInformation.FlangeOptionsReportEnum flangeOption {
			get { return _flangeOption; }
			set { _flangeOption = value; }
		}

		private float _height;
		[ProtoMember(8, IsRequired = false, Name=@"height", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float height {
			get { return _height; }
			set { _height = value; }
		}

		/// <summary>
		/// This enum field defaults to 99, not 0. 99 is the DefaultValue and is skipped on write,
		/// so a stream with no tag 9 yields kHangerNeutral rather than the member numbered 0.
		/// </summary>
		private ConnectorInformation.HangerManufacturerEnum _manufacturer = ConnectorInformation.HangerManufacturerEnum.kHangerNeutral;
		[ProtoMember(9, IsRequired = false, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(global::AlveRen.ConnectorInformation.HangerManufacturerEnum.kHangerNeutral)]
		public global::AlveRen.ConnectorInformation.HangerManufacturerEnum manufacturer {
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}

		/// <summary>
		/// A null set here is not written either. After a round trip the property reads
		/// "memberNail" again, because a missing tag keeps the initializer's value.
		/// </summary>
		private string _memberNailDesc = "memberNail";
		[ProtoMember(10, IsRequired = false, Name=@"memberNailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("memberNail")]
		public string memberNailDesc {
			get { return _memberNailDesc; }
			set { _memberNailDesc = value; }
		}

		private int _memberNailQty;
		[ProtoMember(11, IsRequired = false, Name=@"memberNailQty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int memberNailQty {
			get { return _memberNailQty; }
			set { _memberNailQty = value; }
		}

		private string _model = "Hanger";
		[ProtoMember(12, IsRequired = false, Name=@"model", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("Hanger")]
		public string model {
			get { return _model; }
			set { _model = value; }
		}

		/// <summary>
		/// The starting value is 0.0508, not 0. A bearing length of exactly 0.0508F is omitted from
		/// the stream, while a length of 0 is written, since only the value equal to DefaultValue
		/// is skipped.
		/// </summary>
		private float _reqBearingLength = 0.0508F;
		[ProtoMember(13, IsRequired = false, Name=@"reqBearingLength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(0.0508F)]
		public float reqBearingLength {
			get { return _reqBearingLength; }
			set { _reqBearingLength = value; }
		}

		private float _seatLength;
		[ProtoMember(14, IsRequired = false, Name=@"seatLength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float seatLength {
			get { return _seatLength; }
			set { _seatLength = value; }
		}

		/// <summary>
		/// Undesigned is 0, the value every new connector starts with until a caller sets another
		/// status.
		/// </summary>
		private ConnectorInformation.ConnectorStatusReportEnum _status = ConnectorInformation.ConnectorStatusReportEnum.Undesigned;
		[ProtoMember(15, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(global::AlveRen.ConnectorInformation.ConnectorStatusReportEnum.Undesigned)]
		public global::AlveRen.ConnectorInformation.ConnectorStatusReportEnum status {
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// An empty string matches the DefaultValue and is not written, and a reader with no tag 16
		/// keeps "".
		/// </summary>
		private string _supportedType = "";
		[ProtoMember(16, IsRequired = false, Name=@"supportedType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string supportedType {
			get { return _supportedType; }
			set { _supportedType = value; }
		}

		private string _supporterType = "";
		[ProtoMember(17, IsRequired = false, Name=@"supporterType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string supporterType {
			get { return _supporterType; }
			set { _supporterType = value; }
		}

		private float _supportingDepth;
		[ProtoMember(18, IsRequired = false, Name=@"supportingDepth", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float supportingDepth {
			get { return _supportingDepth; }
			set { _supportingDepth = value; }
		}

		private string _supportingDesigntag = "";
		[ProtoMember(19, IsRequired = false, Name=@"supportingDesigntag", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string supportingDesigntag {
			get { return _supportingDesigntag; }
			set { _supportingDesigntag = value; }
		}

		private string _supportingLabel = "";
		[ProtoMember(20, IsRequired = false, Name=@"supportingLabel", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string supportingLabel {
			get { return _supportingLabel; }
			set { _supportingLabel = value; }
		}

		/// <summary>
		/// The material type is free text defaulting to "LVL", so any string is accepted. The
		/// initializer and DefaultValue pairing rule applies as for the nail descriptions.
		/// </summary>
		private string _supportingMaterialType = "LVL";
		[ProtoMember(21, IsRequired = false, Name=@"supportingMaterialType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("LVL")]
		public string supportingMaterialType {
			get { return _supportingMaterialType; }
			set { _supportingMaterialType = value; }
		}

		/// <summary>
		/// The ply count is a float, so 2 plies is stored as 2.0 in four fixed bytes.
		/// SupportingPliesEnum values run 1 to 5, and the unset 0 matches none of them.
		/// </summary>
		private float _supportingPlies;
		[ProtoMember(22, IsRequired = false, Name=@"supportingPlies", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float supportingPlies {
			get { return _supportingPlies; }
			set { _supportingPlies = value; }
		}

		private string _supportingStructureType = "";
		[ProtoMember(23, IsRequired = false, Name=@"supportingStructureType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string supportingStructureType {
			get { return _supportingStructureType; }
			set { _supportingStructureType = value; }
		}

		private float _supportingWidth;
		[ProtoMember(24, IsRequired = false, Name=@"supportingWidth", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float supportingWidth {
			get { return _supportingWidth; }
			set { _supportingWidth = value; }
		}

		private float _supportLocation;
		[ProtoMember(25, IsRequired = false, Name=@"supportLocation", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float supportLocation {
			get { return _supportLocation; }
			set { _supportLocation = value; }
		}

		private string _topNailDesc = "topNail";
		[ProtoMember(26, IsRequired = false, Name=@"topNailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("topNail")]
		public string topNailDesc {
			get { return _topNailDesc; }
			set { _topNailDesc = value; }
		}

		private int _topNailQty;
		[ProtoMember(27, IsRequired = false, Name=@"topNailQty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int topNailQty {
			get { return _topNailQty; }
			set { _topNailQty = value; }
		}

		private float _upControl;
		[ProtoMember(28, IsRequired = false, Name=@"upControl", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float upControl {
			get { return _upControl; }
			set { _upControl = value; }
		}

		private float _upDesign;
		[ProtoMember(29, IsRequired = false, Name=@"upDesign", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float upDesign {
			get { return _upDesign; }
			set { _upDesign = value; }
		}

		private int _webStiffener;
		[ProtoMember(30, IsRequired = false, Name=@"webStiffener", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int webStiffener {
			get { return _webStiffener; }
			set { _webStiffener = value; }
		}

		private float _width;
		[ProtoMember(31, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float width {
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// A bool is written as a one-byte varint. false is the DefaultValue and is skipped, so
		/// only a true flag appears in the stream.
		/// </summary>
		private bool _seatLengthIsUserDefined;
		[ProtoMember(32, IsRequired = false, Name=@"seatLengthIsUserDefined", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool seatLengthIsUserDefined {
			get { return _seatLengthIsUserDefined; }
			set { _seatLengthIsUserDefined = value; }
		}
		/// <summary>
		/// Tags 1 to 33 and 100 are in use, so a new member needs a number outside those.
		/// </summary>
		private string _supportingMaterialSpecies = "SpeciesDFSP";
		[ProtoMember(33, IsRequired = false, Name=@"supportingMaterialSpecies", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("SpeciesDFSP")]
		public string supportingMaterialSpecies {
			get { return _supportingMaterialSpecies; }
			set { _supportingMaterialSpecies = value; }
		}
		/// <summary>
		/// Tag 100 stands apart from the running 1–33. The array is written length-prefixed, and
		/// null, the DefaultValue, leaves the tag out, so an unset GUID reads back as null. Nothing
		/// here creates or checks the bytes, so any length is accepted.
		/// </summary>
		private byte[] _GUID;
		[ProtoMember(100, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] GUID {
			get { return _GUID; }
			set { _GUID = value; }
		}

		/// <summary>
		/// Holds fields read from a stream whose tags this class does not define, so that
		/// serializing again writes them back. It stays null until the serializer asks with
		/// createIfMissing set to true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		/// <summary>
		/// Wire values 0 to 3. Undesigned is 0 and is the value a connector starts with.
		/// </summary>
		[ProtoContract(Name=@"ConnectorStatusReportEnum")]
		public enum ConnectorStatusReportEnum {

			[ProtoEnum(Name=@"Undesigned", Value=0)]
			Undesigned = 0,

			[ProtoEnum(Name=@"Designed", Value=1)]
			Designed = 1,

			[ProtoEnum(Name=@"Redesigned", Value=2)]
			Redesigned = 2,

			[ProtoEnum(Name=@"Failed", Value=3)]
			Failed = 3
		}

		/// <summary>
		/// Values run 0 to 10 with no gaps, so each code in that range names exactly one member.
		/// </summary>
		[ProtoContract(Name=@"ConnectorTypeReportEnum")]
		public enum ConnectorTypeReportEnum {

			[ProtoEnum(Name=@"TopMount", Value=0)]
			TopMount = 0,

			[ProtoEnum(Name=@"FaceMount", Value=1)]
			FaceMount = 1,

			[ProtoEnum(Name=@"Strap", Value=2)]
			Strap = 2,

			[ProtoEnum(Name=@"User", Value=3)]
			User = 3,

			[ProtoEnum(Name=@"NonDesignUndesigned", Value=4)]
			NonDesignUndesigned = 4,

			[ProtoEnum(Name=@"NonDesignUser", Value=5)]
			NonDesignUser = 5,

			[ProtoEnum(Name=@"System", Value=6)]
			System = 6,
			[ProtoEnum(Name = @"Other", Value = 7)]
			Other = 7,
			CT_BOLT = 8,
			CT_NAIL = 9,
			CT_SCREW = 10,
		}

		/// <summary>
		/// The values are 0, 1, 2 and 4; no member has the value 3. The stream holds these numbers,
		/// not the order of declaration, so renumbering a member changes what stored data means.
		/// </summary>
		[ProtoContract(Name=@"FlangeOptionsReportEnum")]
		public enum FlangeOptionsReportEnum {

			[ProtoEnum(Name=@"OffsetL", Value=0)]
			OffsetL = 0,

			[ProtoEnum(Name=@"OffsetR", Value=1)]
			OffsetR = 1,

			[ProtoEnum(Name=@"Reverse", Value=2)]
			Reverse = 2,

			[ProtoEnum(Name=@"None", Value=4)]
			None = 4
		}

		/// <summary>
		/// There are two groups of codes: 0 to 2 with 99 as the neutral default, and 100 to 103
		/// after it. Only the number is stored, so kHangerNeutral (99) and None (100) read back as
		/// distinct values.
		/// </summary>
		[ProtoContract(Name=@"HangerManufacturerEnum")]
		public enum HangerManufacturerEnum {

			[ProtoEnum(Name=@"kHangerSimpson", Value=0)]
			kHangerSimpson = 0,

			[ProtoEnum(Name=@"kHangerUSP", Value=1)]
			kHangerUSP = 1,

			[ProtoEnum(Name=@"kHangerCullen", Value=2)]
			kHangerCullen = 2,

			[ProtoEnum(Name=@"kHangerNeutral", Value=99)]
			kHangerNeutral = 99,
			None = 100,
			Other = 101,
			Simpson = 102,
			USP = 103,
		}

		/// <summary>
		/// The number of supporting plies that supportingPlies holds, as read by the bearing notes.
		/// </summary>
		public enum SupportingPliesEnum {
			/// <summary>
			/// Each value equals its ply count, 1 to 5, and no member stands for 0.
			/// </summary>
			kOnePly = 1,
			kTwoPly = 2,
			kThreePly = 3,
			kFourPly = 4,
			kFivePly = 5
		}
	}
}
