using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	// Token: 0x0200000A RID: 10
	[Serializable]
	[ProtoContract(Name = "WallOpening")]
	public class WallOpening : IExtensible
	{
		// Token: 0x0200000D RID: 13
		[ProtoContract(Name = "HeaderPlateEnum")]
		public enum HeaderPlateEnum
		{
			// Token: 0x0400006A RID: 106
			[ProtoEnum(Name = "NO_PLATE", Value = 0)]
			NO_PLATE,
			// Token: 0x0400006B RID: 107
			[ProtoEnum(Name = "TOP_PLATE", Value = 1)]
			TOP_PLATE,
			// Token: 0x0400006C RID: 108
			[ProtoEnum(Name = "BOTTOM_PLATE", Value = 2)]
			BOTTOM_PLATE,
			// Token: 0x0400006D RID: 109
			[ProtoEnum(Name = "BOTH_PLATE", Value = 3)]
			BOTH_PLATE
		}

		// Token: 0x0200000F RID: 15
		[ProtoContract(Name = "OpeningSlopeTypeEnum")]
		public enum OpeningSlopeTypeEnum
		{
			// Token: 0x0400006F RID: 111
			[ProtoEnum(Name = "NO_SLOPE", Value = 0)]
			NO_SLOPE,
			// Token: 0x04000070 RID: 112
			[ProtoEnum(Name = "MATCH_TOP_PLATE", Value = 1)]
			MATCH_TOP_PLATE,
			// Token: 0x04000071 RID: 113
			[ProtoEnum(Name = "CUSTOM", Value = 2)]
			CUSTOM,
			// Token: 0x04000072 RID: 114
			[ProtoEnum(Name = "CONTINUE_SLOPE", Value = 3)]
			CONTINUE_SLOPE,
			[global::ProtoBuf.ProtoEnum(Name=@"OpeningSlopeTypeNone", Value=0)]
			OpeningSlopeTypeNone = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"SLOPE_GATHERED", Value=1)]
			SLOPE_GATHERED = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"SLOPE_TO_POINT", Value=2)]
			SLOPE_TO_POINT = 2,
		}

		// Token: 0x04000080 RID: 128
		private int _tag;

		// Token: 0x04000081 RID: 129
		private string _description = "";

		// Token: 0x04000082 RID: 130
		private double _x;

		// Token: 0x04000083 RID: 131
		private double _y;

		// Token: 0x04000084 RID: 132
		private readonly List<WallOpeningRelation> _relationColl = new List<WallOpeningRelation>();

		// Token: 0x04000085 RID: 133
		private JustificationTypeEnum _justification = JustificationTypeEnum.BOTTOM_LEFT;

		// Token: 0x04000086 RID: 134
		private double _distance;

		// Token: 0x04000087 RID: 135
		private double _elevation;

		// Token: 0x04000088 RID: 136
		private double _startHeight;

		// Token: 0x04000089 RID: 137
		private double _width;

		// Token: 0x0400008A RID: 138
		private bool _DistanceRightReference;

		// Token: 0x0400008B RID: 139
		private bool _ElevationTopReference;

		// Token: 0x0400008C RID: 140
		private double _endHeight;

		// Token: 0x0400008D RID: 141
		private TopPlateSlopeTypeEnum _slopeInputType;

		// Token: 0x0400008E RID: 142
		private OpeningSlopeTypeEnum _slopeType;

		// Token: 0x0400008F RID: 143
		private HeaderPlateEnum _headerConfig;

		// Token: 0x04000090 RID: 144
		private Product _header;

		// Token: 0x04000091 RID: 145
		private Product _sill;

		// Token: 0x04000092 RID: 146
		private Product _jack;

		// Token: 0x04000093 RID: 147
		private Product _kingLeft;

		// Token: 0x04000094 RID: 148
		private Product _kingRight;

		// Token: 0x04000095 RID: 149
		private Product _cripple;

		// Token: 0x04000096 RID: 150
		private Product _headerPlate;

		// Token: 0x04000097 RID: 151
		private byte[] _GUID;

		// Token: 0x04000078 RID: 120
		private IExtension extensionObject;

		// Token: 0x0600010B RID: 267 RVA: 0x00002D05 File Offset: 0x00000F05
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Holds fields unknown to this contract so a newer payload round-trips intact.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		// Token: 0x170000F5 RID: 245
		// (get) Token: 0x060001A7 RID: 423 RVA: 0x0000344E File Offset: 0x0000164E
		[ProtoMember(20, Name = "relationColl", DataFormat = DataFormat.Default)]
		public List<WallOpeningRelation> relationColl
		{
			// Get-only list filled in place by protobuf-net; its field number 20 is placed apart
			// from the scalar members, and that number is what the wire format uses.
			get
			{
				return _relationColl;
			}
		}

		// Token: 0x170000CC RID: 204
		// (get) Token: 0x0600017B RID: 379 RVA: 0x00003026 File Offset: 0x00001226
		// (set) Token: 0x0600017A RID: 378 RVA: 0x00002FFE File Offset: 0x000011FE
		[ProtoMember(1, IsRequired = false, Name = "tag", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int tag
		{
			// Zero is the default, so a tag of 0 is not serialized and reads back as 0 from the
			// default.
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		// Token: 0x170000CE RID: 206
		// (get) Token: 0x0600017E RID: 382 RVA: 0x0000304E File Offset: 0x0000124E
		// (set) Token: 0x0600017D RID: 381 RVA: 0x0000303E File Offset: 0x0000123E
		[ProtoMember(2, IsRequired = false, Name = "description", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		// Token: 0x170000D3 RID: 211
		// (get) Token: 0x06000184 RID: 388 RVA: 0x00003086 File Offset: 0x00001286
		// (set) Token: 0x06000183 RID: 387 RVA: 0x0000306E File Offset: 0x0000126E
		[ProtoMember(5, IsRequired = false, Name = "x", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double x
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		// Token: 0x170000D5 RID: 213
		// (get) Token: 0x06000187 RID: 391 RVA: 0x000030A6 File Offset: 0x000012A6
		// (set) Token: 0x06000186 RID: 390 RVA: 0x0000308E File Offset: 0x0000128E
		[ProtoMember(6, IsRequired = false, Name = "y", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		// Token: 0x170000E4 RID: 228
		// (get) Token: 0x06000199 RID: 409 RVA: 0x00003178 File Offset: 0x00001378
		// (set) Token: 0x06000198 RID: 408 RVA: 0x0000314B File Offset: 0x0000134B
		[ProtoMember(10, IsRequired = false, Name = "justification", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(JustificationTypeEnum.BOTTOM_LEFT)]
		public JustificationTypeEnum justification
		{
			// BOTTOM_LEFT is both the field initialiser and DefaultValue, so it is omitted when
			// written and restored when absent; changing only one would make an unwritten value
			// read back differently.
			get
			{
				return _justification;
			}
			set
			{
				_justification = value;
			}
		}

		// Token: 0x170000E6 RID: 230
		// (get) Token: 0x0600019C RID: 412 RVA: 0x00003190 File Offset: 0x00001390
		// (set) Token: 0x0600019B RID: 411 RVA: 0x0000317F File Offset: 0x0000137F
		[ProtoMember(11, IsRequired = false, Name = "distance", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double distance
		{
			// With DistanceRightReference and ElevationTopReference both false by default, an
			// opening whose flags were never set is measured from the default side for both axes.
			get
			{
				return _distance;
			}
			set
			{
				_distance = value;
			}
		}

		// Token: 0x170000E7 RID: 231
		// (get) Token: 0x0600019E RID: 414 RVA: 0x000031B0 File Offset: 0x000013B0
		// (set) Token: 0x0600019D RID: 413 RVA: 0x000031A0 File Offset: 0x000013A0
		[ProtoMember(12, IsRequired = false, Name = "elevation", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double elevation
		{
			get
			{
				return _elevation;
			}
			set
			{
				_elevation = value;
			}
		}

		// Token: 0x170000E8 RID: 232
		// (get) Token: 0x060001A0 RID: 416 RVA: 0x000031D0 File Offset: 0x000013D0
		// (set) Token: 0x0600019F RID: 415 RVA: 0x000031C0 File Offset: 0x000013C0
		[ProtoMember(13, IsRequired = false, Name = "startHeight", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double startHeight
		{
			get
			{
				return _startHeight;
			}
			set
			{
				_startHeight = value;
			}
		}

		// Token: 0x170000EB RID: 235
		// (get) Token: 0x060001A3 RID: 419 RVA: 0x000031F0 File Offset: 0x000013F0
		// (set) Token: 0x060001A2 RID: 418 RVA: 0x000031E0 File Offset: 0x000013E0
		[ProtoMember(14, IsRequired = false, Name = "width", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		// Token: 0x170000ED RID: 237
		// (get) Token: 0x060001A5 RID: 421 RVA: 0x00003210 File Offset: 0x00001410
		// (set) Token: 0x060001A4 RID: 420 RVA: 0x00003202 File Offset: 0x00001402
		[ProtoMember(15, IsRequired = false, Name = "DistanceRightReference", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool DistanceRightReference
		{
			// False is the default and is not written.
			get
			{
				return _DistanceRightReference;
			}
			set
			{
				_DistanceRightReference = value;
			}
		}

		// Token: 0x170000EF RID: 239
		// (get) Token: 0x060001A9 RID: 425 RVA: 0x00003230 File Offset: 0x00001430
		// (set) Token: 0x060001A8 RID: 424 RVA: 0x00003222 File Offset: 0x00001422
		[ProtoMember(16, IsRequired = false, Name = "ElevationTopReference", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool ElevationTopReference
		{
			get
			{
				return _ElevationTopReference;
			}
			set
			{
				_ElevationTopReference = value;
			}
		}

		// Token: 0x170000F2 RID: 242
		// (get) Token: 0x060001AC RID: 428 RVA: 0x00003258 File Offset: 0x00001458
		// (set) Token: 0x060001AB RID: 427 RVA: 0x00003248 File Offset: 0x00001448
		[ProtoMember(17, IsRequired = false, Name = "endHeight", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double endHeight
		{
			// Zero is omitted on the wire; together with startHeight this gives the opening's
			// height at each end, both reading 0 when absent.
			get
			{
				return _endHeight;
			}
			set
			{
				_endHeight = value;
			}
		}

		// Token: 0x170000F3 RID: 243
		// (get) Token: 0x060001AE RID: 430 RVA: 0x0000326D File Offset: 0x0000146D
		// (set) Token: 0x060001AD RID: 429 RVA: 0x00003264 File Offset: 0x00001464
		[ProtoMember(18, IsRequired = false, Name = "slopeInputType", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(TopPlateSlopeTypeEnum.STARTEND)]
		public TopPlateSlopeTypeEnum slopeInputType
		{
			// Uses the plate slope enum while slopeType below uses OpeningSlopeTypeEnum; the two
			// are separate fields with separate numbers and defaults.
			get
			{
				return _slopeInputType;
			}
			set
			{
				_slopeInputType = value;
			}
		}

		// Token: 0x170000F4 RID: 244
		// (get) Token: 0x060001B0 RID: 432 RVA: 0x00003294 File Offset: 0x00001494
		// (set) Token: 0x060001AF RID: 431 RVA: 0x00003278 File Offset: 0x00001478
		[ProtoMember(19, IsRequired = false, Name = "slopeType", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(OpeningSlopeTypeEnum.NO_SLOPE)]
		public OpeningSlopeTypeEnum slopeType
		{
			get
			{
				return _slopeType;
			}
			set
			{
				_slopeType = value;
			}
		}

		// Token: 0x170000F8 RID: 248
		// (get) Token: 0x060001B3 RID: 435 RVA: 0x000032C6 File Offset: 0x000014C6
		// (set) Token: 0x060001B2 RID: 434 RVA: 0x000032AF File Offset: 0x000014AF
		[ProtoMember(21, IsRequired = false, Name = "headerConfig", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(HeaderPlateEnum.NO_PLATE)]
		public HeaderPlateEnum headerConfig
		{
			// NO_PLATE is value 0 and the default, so an opening with no header plate writes
			// nothing here and the uninitialised field already matches.
			get
			{
				return _headerConfig;
			}
			set
			{
				_headerConfig = value;
			}
		}

		// Token: 0x17000106 RID: 262
		// (get) Token: 0x060001C3 RID: 451 RVA: 0x00003364 File Offset: 0x00001564
		// (set) Token: 0x060001C2 RID: 450 RVA: 0x0000333E File Offset: 0x0000153E
		[ProtoMember(50, IsRequired = false, Name = "header", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product header
		{
			// Every framing product on the opening is optional and defaults to null; a missing
			// member reads back as null, so callers must check each before use.
			get
			{
				return _header;
			}
			set
			{
				_header = value;
			}
		}

		// Token: 0x1700010C RID: 268
		// (get) Token: 0x060001CF RID: 463 RVA: 0x0000344C File Offset: 0x0000164C
		// (set) Token: 0x060001CE RID: 462 RVA: 0x00003426 File Offset: 0x00001626
		[ProtoMember(51, IsRequired = false, Name = "sill", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product sill
		{
			get
			{
				return _sill;
			}
			set
			{
				_sill = value;
			}
		}

		// Token: 0x1700010E RID: 270
		// (get) Token: 0x060001D3 RID: 467 RVA: 0x00003484 File Offset: 0x00001684
		// (set) Token: 0x060001D2 RID: 466 RVA: 0x0000345E File Offset: 0x0000165E
		[ProtoMember(52, IsRequired = false, Name = "jack", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product jack
		{
			get
			{
				return _jack;
			}
			set
			{
				_jack = value;
			}
		}

		// Token: 0x17000110 RID: 272
		// (get) Token: 0x060001D7 RID: 471 RVA: 0x000034BC File Offset: 0x000016BC
		// (set) Token: 0x060001D6 RID: 470 RVA: 0x00003496 File Offset: 0x00001696
		[ProtoMember(53, IsRequired = false, Name = "kingLeft", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product kingLeft
		{
			get
			{
				return _kingLeft;
			}
			set
			{
				_kingLeft = value;
			}
		}

		// Token: 0x17000112 RID: 274
		// (get) Token: 0x060001DB RID: 475 RVA: 0x000034F4 File Offset: 0x000016F4
		// (set) Token: 0x060001DA RID: 474 RVA: 0x000034CE File Offset: 0x000016CE
		[ProtoMember(54, IsRequired = false, Name = "kingRight", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product kingRight
		{
			get
			{
				return _kingRight;
			}
			set
			{
				_kingRight = value;
			}
		}

		// Token: 0x17000114 RID: 276
		// (get) Token: 0x060001DF RID: 479 RVA: 0x0000352C File Offset: 0x0000172C
		// (set) Token: 0x060001DE RID: 478 RVA: 0x00003506 File Offset: 0x00001706
		[ProtoMember(55, IsRequired = false, Name = "cripple", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product cripple
		{
			get
			{
				return _cripple;
			}
			set
			{
				_cripple = value;
			}
		}

		// Token: 0x17000116 RID: 278
		// (get) Token: 0x060001E3 RID: 483 RVA: 0x00003564 File Offset: 0x00001764
		// (set) Token: 0x060001E2 RID: 482 RVA: 0x0000353E File Offset: 0x0000153E
		[ProtoMember(56, IsRequired = false, Name = "headerPlate", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product headerPlate
		{
			get
			{
				return _headerPlate;
			}
			set
			{
				_headerPlate = value;
			}
		}

		// Token: 0x17000118 RID: 280
		// (get) Token: 0x060001E7 RID: 487 RVA: 0x000035A2 File Offset: 0x000017A2
		// (set) Token: 0x060001E6 RID: 486 RVA: 0x0000357A File Offset: 0x0000177A
		[ProtoMember(100, IsRequired = false, Name = "GUID", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] GUID
		{
			// Raw bytes kept as given; null is the default and is not written.
			get
			{
				return _GUID;
			}
			set
			{
				_GUID = value;
			}
		}
	}
}
