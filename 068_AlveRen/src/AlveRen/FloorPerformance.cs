/*
 * Describes a floor's design options as a protobuf-net message: load switches, decking, ceiling,
 * blocking and strapping choices, depth limits and material allowances, each on its own field
 * number. Four nested enums name the choices, and three of them give second names to integers
 * already named, so the wire carries only the number. Every property just reads or writes its
 * backing field, with no checks or links between fields. Each field initializer matches its
 * DefaultValue attribute, because protobuf-net omits a value equal to that default on write and
 * relies on the initializer to restore it on read.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorPerformance")]
	public class FloorPerformance : IExtensible
	{
		/// <summary>
		/// NONE, ONEPLY and TWOPLY take 0 to 2, and DOUBLE, NoBlocking and SPACED reuse those same
		/// numbers, so NONE equals DOUBLE, ONEPLY equals NoBlocking and TWOPLY equals SPACED in
		/// comparisons and on the wire; only TwoPlies adds a new value, 3. Enum.ToString on a
		/// shared value can return either name, so code that stores or compares names rather than
		/// values may see the other spelling.
		/// </summary>
		[ProtoContract(Name="BlockingPlyEnum")]
		public enum BlockingPlyEnum
		{
			[ProtoEnum(Name="NONE", Value=0)]
			NONE,
			[ProtoEnum(Name="ONEPLY", Value=1)]
			ONEPLY,
			[ProtoEnum(Name="TWOPLY", Value=2)]
			TWOPLY,
			[global::ProtoBuf.ProtoEnum(Name = @"DOUBLE", Value = 0)]
			DOUBLE = 0,
			[global::ProtoBuf.ProtoEnum(Name = @"NoBlocking", Value = 1)]
			NoBlocking = 1,
			[global::ProtoBuf.ProtoEnum(Name = @"SPACED", Value = 2)]
			SPACED = 2,
			[global::ProtoBuf.ProtoEnum(Name = @"TwoPlies", Value = 3)]
			TwoPlies = 3
		}

		/// <summary>
		/// Values 0 to 9 are the CT_ names, with CT_NONE last at 9; GypsumOther, GIPS_1_2 and
		/// GIPS_5_8 continue at 10 to 12 without reusing any number, so every name in this enum is
		/// a distinct value.
		/// </summary>
		[ProtoContract(Name="CeilingTypeEnum")]
		public enum CeilingTypeEnum
		{
			[ProtoEnum(Name="CT_HALF_INCH_GYPSUM", Value=0)]
			CT_HALF_INCH_GYPSUM,
			[ProtoEnum(Name="CT_FIVE_EIGTHS_GYPSUM", Value=1)]
			CT_FIVE_EIGTHS_GYPSUM,
			[ProtoEnum(Name="CT_SUSPENDED", Value=2)]
			CT_SUSPENDED,
			[ProtoEnum(Name="CT_PLASTERBOARD_TWELVE_PT_FIVE_MM", Value=3)]
			CT_PLASTERBOARD_TWELVE_PT_FIVE_MM,
			[ProtoEnum(Name="CT_PLASTERBOARD_FIFTEEN_MM", Value=4)]
			CT_PLASTERBOARD_FIFTEEN_MM,
			[ProtoEnum(Name="CT_PLASTERBOARD_NINETEE_MM", Value=5)]
			CT_PLASTERBOARD_NINETEE_MM,
			[ProtoEnum(Name="CT_PLASTERBOARD_TWO_X_TWELVE_PT_FIVE_MM", Value=6)]
			CT_PLASTERBOARD_TWO_X_TWELVE_PT_FIVE_MM,
			[ProtoEnum(Name="CT_PLASTERBOARD_TWO_X_FIFTEEN_MM", Value=7)]
			CT_PLASTERBOARD_TWO_X_FIFTEEN_MM,
			[ProtoEnum(Name="CT_PLASTERBOARD_THIRTY_ONE_PT_FIVE_MM", Value=8)]
			CT_PLASTERBOARD_THIRTY_ONE_PT_FIVE_MM,
			[ProtoEnum(Name="CT_NONE", Value=9)]
			CT_NONE,
			[ProtoEnum(Name = @"GypsumOther", Value = 10)]
			GypsumOther = 10,
			[global::ProtoBuf.ProtoEnum(Name = @"GIPS_1_2", Value = 11)]
			GIPS_1_2 = 11,
			[global::ProtoBuf.ProtoEnum(Name = @"GIPS_5_8", Value = 12)]
			GIPS_5_8 = 12
		}

		/// <summary>
		/// DT_ names run 0 to 9 with DT_NONE at 9, and the six names from OSB_15_32 to PLY_SOFTWOOD
		/// reuse 0 to 5, so for example OSB_23_32 and DT_OSB3 are both 2 and cannot be told apart
		/// once stored or serialized.
		/// </summary>
		[ProtoContract(Name="DeckingTypeEnum")]
		public enum DeckingTypeEnum
		{
			[ProtoEnum(Name="DT_OSB", Value=0)]
			DT_OSB,
			[ProtoEnum(Name="DT_OSB2", Value=1)]
			DT_OSB2,
			[ProtoEnum(Name="DT_OSB3", Value=2)]
			DT_OSB3,
			[ProtoEnum(Name="DT_OSB4", Value=3)]
			DT_OSB4,
			[ProtoEnum(Name="DT_PLYWOOD_DF", Value=4)]
			DT_PLYWOOD_DF,
			[ProtoEnum(Name="DT_PLYWOOD_SOFTWOOD", Value=5)]
			DT_PLYWOOD_SOFTWOOD,
			[ProtoEnum(Name="DT_OTHER", Value=6)]
			DT_OTHER,
			[ProtoEnum(Name="DT_P4", Value=7)]
			DT_P4,
			[ProtoEnum(Name="DT_P5", Value=8)]
			DT_P5,
			[ProtoEnum(Name="DT_NONE", Value=9)]
			DT_NONE,
			[global::ProtoBuf.ProtoEnum(Name = @"OSB_15_32", Value = 0)]
			OSB_15_32 = 0,
			[global::ProtoBuf.ProtoEnum(Name = @"OSB_19_32", Value = 1)]
			OSB_19_32 = 1,
			[global::ProtoBuf.ProtoEnum(Name = @"OSB_23_32", Value = 2)]
			OSB_23_32 = 2,
			[global::ProtoBuf.ProtoEnum(Name = @"OSB_7_16", Value = 3)]
			OSB_7_16 = 3,
			[global::ProtoBuf.ProtoEnum(Name = @"PLY_DOUG_FIR", Value = 4)]
			PLY_DOUG_FIR = 4,
			[global::ProtoBuf.ProtoEnum(Name = @"PLY_SOFTWOOD", Value = 5)]
			PLY_SOFTWOOD = 5
		}

		/// <summary>
		/// Names of the same size do not share a number across the two schemes: ST_STRAP_2X4 is 8
		/// while NOM_2X4 is 7, NOM_1X2 is 0 like ST_NONE, and NoStrapping takes 10, the value of
		/// ST_STRAP_2X6.
		/// </summary>
		[ProtoContract(Name="StrappingTypeEnum")]
		public enum StrappingTypeEnum
		{
			[ProtoEnum(Name="ST_NONE", Value=0)]
			ST_NONE,
			[ProtoEnum(Name="ST_STRAP_1X2", Value=1)]
			ST_STRAP_1X2,
			[ProtoEnum(Name="ST_STRAP_1X3", Value=2)]
			ST_STRAP_1X3,
			[ProtoEnum(Name="ST_STRAP_1X4", Value=3)]
			ST_STRAP_1X4,
			[ProtoEnum(Name="ST_STRAP_1X5", Value=4)]
			ST_STRAP_1X5,
			[ProtoEnum(Name="ST_STRAP_1X6", Value=5)]
			ST_STRAP_1X6,
			[ProtoEnum(Name="ST_STRAP_2X2", Value=6)]
			ST_STRAP_2X2,
			[ProtoEnum(Name="ST_STRAP_2X3", Value=7)]
			ST_STRAP_2X3,
			[ProtoEnum(Name="ST_STRAP_2X4", Value=8)]
			ST_STRAP_2X4,
			[ProtoEnum(Name="ST_STRAP_2X5", Value=9)]
			ST_STRAP_2X5,
			[ProtoEnum(Name="ST_STRAP_2X6", Value=10)]
			ST_STRAP_2X6,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_1X2", Value = 0)]
			NOM_1X2 = 0,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_1X3", Value = 1)]
			NOM_1X3 = 1,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_1X4", Value = 2)]
			NOM_1X4 = 2,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_1X5", Value = 3)]
			NOM_1X5 = 3,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_1X6", Value = 4)]
			NOM_1X6 = 4,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_2X2", Value = 5)]
			NOM_2X2 = 5,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_2X3", Value = 6)]
			NOM_2X3 = 6,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_2X4", Value = 7)]
			NOM_2X4 = 7,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_2X5", Value = 8)]
			NOM_2X5 = 8,
			[global::ProtoBuf.ProtoEnum(Name = @"NOM_2X6", Value = 9)]
			NOM_2X6 = 9,
			[global::ProtoBuf.ProtoEnum(Name = @"NoStrapping", Value = 10)]
			NoStrapping = 10
		}

		private bool _applyGarageFloorLoad;

		private bool _applyOfficeSafeLoad;

		private float _deckingThickness;

		/// <summary>
		/// Starts at CT_NONE, which is 9 rather than the enum's zero value, matching DefaultValue
		/// on tag 6; without this initializer an unwritten ceiling type would read back as
		/// CT_HALF_INCH_GYPSUM, 0.
		/// </summary>
		private CeilingTypeEnum _ceilingType = CeilingTypeEnum.CT_NONE;

		/// <summary>
		/// Same pairing for decking: DT_NONE is 9, so a fresh object holds 9, not 0, and a stored 9
		/// is left off the wire.
		/// </summary>
		private DeckingTypeEnum _decking = DeckingTypeEnum.DT_NONE;

		/// <summary>
		/// Initializer and DefaultValue on tag 8 name the same member, which keeps an absent field
		/// and a default field equivalent after a round trip.
		/// </summary>
		private DeckingAttachmentTypeEnum _deckingAttachment = DeckingAttachmentTypeEnum.DAT_NONE;

		/// <summary>
		/// No initializer is needed: the zero value is NONE, also named DOUBLE, which is what
		/// DefaultValue(NONE) on tag 5 expects.
		/// </summary>
		private BlockingPlyEnum _blocking;

		private bool _perpendicularPartitions;

		private bool _pouredFloor;

		private bool _repetitive;

		private int _rowsOfBlocking;

		private int _rowsOfStrapping;

		private StrappingTypeEnum _strapping;

		private byte[] _GUID;

		private bool _enableBeamVibration;

		private bool _ceilingJoist;

		private bool _allowMaxDepth;

		private string _maxDepth = "";

		private bool _allowIjoist;

		private bool _allowVersa;

		private bool _enableJoistFloorValue;

		/// <summary>
		/// Holds fields read from a message that this class has no member for; protobuf-net fills
		/// it during deserialization and writes it back out, so such data survives a load and save.
		/// </summary>
		private IExtension extensionObject;

		[DefaultValue(false)]
		[ProtoMember(1, IsRequired=false, Name="applyGarageFloorLoad", DataFormat=DataFormat.Default)]
		public bool applyGarageFloorLoad
		{
			get
			{
				return this._applyGarageFloorLoad;
			}
			set
			{
				this._applyGarageFloorLoad = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(2, IsRequired=false, Name="applyOfficeSafeLoad", DataFormat=DataFormat.Default)]
		public bool applyOfficeSafeLoad
		{
			get
			{
				return this._applyOfficeSafeLoad;
			}
			set
			{
				this._applyOfficeSafeLoad = value;
			}
		}

		/// <summary>
		/// FixedSize writes this float as a 4-byte fixed field; like every member it is matched on
		/// the wire by its field number, here 4, so changing a number stops previously written data
		/// from reading into that member.
		/// </summary>
		[DefaultValue(0f)]
		[ProtoMember(4, IsRequired=false, Name="deckingThickness", DataFormat=DataFormat.FixedSize)]
		public float deckingThickness
		{
			get
			{
				return this._deckingThickness;
			}
			set
			{
				this._deckingThickness = value;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="blocking", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(BlockingPlyEnum.NONE)]
		public BlockingPlyEnum blocking
		{
			get
			{
				return this._blocking;
			}
			set
			{
				this._blocking = value;
			}
		}

		[DefaultValue(CeilingTypeEnum.CT_NONE)]
		[ProtoMember(6, IsRequired=false, Name="ceilingType", DataFormat=DataFormat.TwosComplement)]
		public CeilingTypeEnum ceilingType
		{
			get
			{
				return this._ceilingType;
			}
			set
			{
				this._ceilingType = value;
			}
		}

		[ProtoMember(7, IsRequired=false, Name="decking", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(DeckingTypeEnum.DT_NONE)]
		public DeckingTypeEnum decking
		{
			get
			{
				return this._decking;
			}
			set
			{
				this._decking = value;
			}
		}

		[DefaultValue(DeckingAttachmentTypeEnum.DAT_NONE)]
		[ProtoMember(8, IsRequired=false, Name="deckingAttachment", DataFormat=DataFormat.TwosComplement)]
		public DeckingAttachmentTypeEnum deckingAttachment
		{
			get
			{
				return this._deckingAttachment;
			}
			set
			{
				this._deckingAttachment = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(9, IsRequired=false, Name="perpendicularPartitions", DataFormat=DataFormat.Default)]
		public bool perpendicularPartitions
		{
			get
			{
				return this._perpendicularPartitions;
			}
			set
			{
				this._perpendicularPartitions = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(10, IsRequired=false, Name="pouredFloor", DataFormat=DataFormat.Default)]
		public bool pouredFloor
		{
			get
			{
				return this._pouredFloor;
			}
			set
			{
				this._pouredFloor = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(11, IsRequired=false, Name="repetitive", DataFormat=DataFormat.Default)]
		public bool repetitive
		{
			get
			{
				return this._repetitive;
			}
			set
			{
				this._repetitive = value;
			}
		}

		/// <summary>
		/// TwosComplement encodes the int as a plain varint: 0 is omitted by the default rule,
		/// small positive counts take one byte, and a negative count would take ten bytes.
		/// </summary>
		[DefaultValue(0)]
		[ProtoMember(12, IsRequired=false, Name="rowsOfBlocking", DataFormat=DataFormat.TwosComplement)]
		public int rowsOfBlocking
		{
			get
			{
				return this._rowsOfBlocking;
			}
			set
			{
				this._rowsOfBlocking = value;
			}
		}

		[ProtoMember(13, IsRequired=false, Name="rowsOfStrapping", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int rowsOfStrapping
		{
			get
			{
				return this._rowsOfStrapping;
			}
			set
			{
				this._rowsOfStrapping = value;
			}
		}

		[DefaultValue(StrappingTypeEnum.ST_NONE)]
		[ProtoMember(14, IsRequired=false, Name="strapping", DataFormat=DataFormat.TwosComplement)]
		public StrappingTypeEnum strapping
		{
			get
			{
				return this._strapping;
			}
			set
			{
				this._strapping = value;
			}
		}

		/// <summary>
		/// The array is stored and returned by reference with no copy, so changing its bytes after
		/// setting or getting changes this object's identifier too; null is the default and is not
		/// written.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(15, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
		public byte[] GUID
		{
			get
			{
				return this._GUID;
			}
			set
			{
				this._GUID = value;
			}
		}

		[ProtoMember(16, IsRequired=false, Name="enableBeamVibration", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool enableBeamVibration
		{
			get
			{
				return this._enableBeamVibration;
			}
			set
			{
				this._enableBeamVibration = value;
			}
		}

		[ProtoMember(17, IsRequired=false, Name="ceilingJoist", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool ceilingJoist
		{
			get
			{
				return this._ceilingJoist;
			}
			set
			{
				this._ceilingJoist = value;
			}
		}

		/// <summary>
		/// allowMaxDepth and maxDepth are independent fields: nothing here clears maxDepth when the
		/// flag is false or checks what the string holds.
		/// </summary>
		[ProtoMember(18, IsRequired=false, Name="allowMaxDepth", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool allowMaxDepth
		{
			get
			{
				return this._allowMaxDepth;
			}
			set
			{
				this._allowMaxDepth = value;
			}
		}

		[DefaultValue("")]
		[ProtoMember(19, IsRequired=false, Name="maxDepth", DataFormat=DataFormat.Default)]
		public string maxDepth
		{
			get
			{
				return this._maxDepth;
			}
			set
			{
				this._maxDepth = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(20, IsRequired=false, Name="allowIjoist", DataFormat=DataFormat.Default)]
		public bool allowIjoist
		{
			get
			{
				return this._allowIjoist;
			}
			set
			{
				this._allowIjoist = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(21, IsRequired=false, Name="allowVersa", DataFormat=DataFormat.Default)]
		public bool allowVersa
		{
			get
			{
				return this._allowVersa;
			}
			set
			{
				this._allowVersa = value;
			}
		}

		[ProtoMember(22, IsRequired=false, Name="enableJoistFloorValue", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool enableJoistFloorValue
		{
			get
			{
				return this._enableJoistFloorValue;
			}
			set
			{
				this._enableJoistFloorValue = value;
			}
		}

		/// <summary>
		/// Explicit IExtensible member that protobuf-net calls; Extensible.GetExtensionObject
		/// creates the store in extensionObject on first need when createIfMissing is true, and
		/// otherwise may return null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
