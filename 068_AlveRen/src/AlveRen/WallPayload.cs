using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	// Token: 0x02000003 RID: 3
	[Serializable]
	[ProtoContract(Name = "WallPayload")]
	public class WallPayload : IExtensible
	{
		// Token: 0x0400001F RID: 31
		private readonly List<DesignComponent> _memberPayloadColl = new List<DesignComponent>();

		// Token: 0x04000020 RID: 32
		private double _width;

		// Token: 0x04000021 RID: 33
		private string _description = "";

		// Token: 0x04000022 RID: 34
		private string _name = "";

		// Token: 0x04000023 RID: 35
		private string _prefix = "";

		// Token: 0x04000024 RID: 36
		private double _startHeight;

		// Token: 0x04000025 RID: 37
		private double _endHeight;

		// Token: 0x04000026 RID: 38
		private double _ocs;

		// Token: 0x04000027 RID: 39
		private double _offset;

		// Token: 0x04000028 RID: 40
		private bool _rightReference;

		// Token: 0x04000029 RID: 41
		private readonly List<WallElevation> _wallElevationColl = new List<WallElevation>();

		// Token: 0x0400002A RID: 42
		private WallSlopeTypeEnum _slopeType;

		// Token: 0x0400002B RID: 43
		private readonly List<GenericLoad> _loadColl = new List<GenericLoad>();

		// Token: 0x0400002C RID: 44
		private Product _generatedStudProduct;

		// Token: 0x0400002D RID: 45
		private bool _bAllowBearingAnalysis = true;

		// Token: 0x0400002E RID: 46
		private readonly List<Support> _supportColl = new List<Support>();

		// Token: 0x0400002F RID: 47
		private string _strUserNotes = "";

		// Token: 0x04000030 RID: 48
		private string _strUserNotesDescription = "";

		// Token: 0x04000031 RID: 49
		private readonly List<WallOpening> _openingColl = new List<WallOpening>();

		// Token: 0x04000032 RID: 50
		private readonly List<WallPlate> _topPlateColl = new List<WallPlate>();

		// Token: 0x04000033 RID: 51
		private readonly List<WallPlate> _bottomPlateColl = new List<WallPlate>();

		// Token: 0x04000034 RID: 52
		private DeflectionCriteria _headerTotalDeflection;

		// Token: 0x04000035 RID: 53
		private DeflectionCriteria _headerLiveDeflection;

		// Token: 0x04000036 RID: 54
		private DeflectionCriteria _studDeflection;

		// Token: 0x04000037 RID: 55
		private readonly List<WallPermanentStud> _permanentStudColl = new List<WallPermanentStud>();

		// Token: 0x04000038 RID: 56
		private readonly List<WallBeamPocket> _beamPocketColl = new List<WallBeamPocket>();

		// Token: 0x04000039 RID: 57
		private WallMaterialList _materialList;

		// Token: 0x0400003A RID: 58
		private WallFrontBackPressureCalculationNBCC _windPressureCalculationNBCC;

		// Token: 0x0400003B RID: 59
		private WallFrontBackPressureCalculationUS _windPressureCalculationUS;

		// Token: 0x0400003C RID: 60
		private readonly List<ConstructionDetails> _constructiondetailsColl = new List<ConstructionDetails>();

		// Token: 0x0400003D RID: 61
		private bool _isSlopeIndicatorVisible = true;

		// Token: 0x0400003E RID: 62
		private bool _isOpeningsDimensionVisible = true;

		// Token: 0x0400003F RID: 63
		private byte[] _GUID;

		// Token: 0x04000040 RID: 64
		private readonly List<WallValidationCode> _validationColl = new List<WallValidationCode>();

		// Token: 0x04000005 RID: 5
		private IExtension extensionObject;

		// Token: 0x06000012 RID: 18 RVA: 0x00002070 File Offset: 0x00000270
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Lets protobuf-net keep fields whose numbers this contract does not declare, so a
			// payload written by a newer schema round-trips without losing them; the extension
			// object is created only when createIfMissing is true.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		// Token: 0x1700000D RID: 13
		// (get) Token: 0x06000014 RID: 20 RVA: 0x000020B1 File Offset: 0x000002B1
		[ProtoMember(1, Name = "memberPayloadColl", DataFormat = DataFormat.Default)]
		public List<DesignComponent> memberPayloadColl
		{
			// Get-only: protobuf-net fills this list in place with Add during deserialization, so
			// the readonly field must stay initialised at construction or members would have
			// nowhere to go.
			get
			{
				return _memberPayloadColl;
			}
		}

		// Token: 0x1700000E RID: 14
		// (get) Token: 0x06000015 RID: 21 RVA: 0x000020B9 File Offset: 0x000002B9
		// (set) Token: 0x06000016 RID: 22 RVA: 0x000020C1 File Offset: 0x000002C1
		[ProtoMember(2, IsRequired = false, Name = "width", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double width
		{
			// Doubles with TwosComplement are written as fixed 64-bit values by protobuf-net,
			// since a varint form does not apply to floating point; changing DataFormat here
			// alters the wire layout.
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		// Token: 0x1700000F RID: 15
		// (get) Token: 0x06000018 RID: 24 RVA: 0x000020E1 File Offset: 0x000002E1
		// (set) Token: 0x06000017 RID: 23 RVA: 0x000020C9 File Offset: 0x000002C9
		[ProtoMember(3, IsRequired = false, Name = "startHeight", DataFormat = DataFormat.TwosComplement)]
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

		/// <summary>
		/// Field number 10 sits out of sequence with its neighbours; numbers, not declaration
		/// order, identify fields on the wire, so existing numbers must never be reused or
		/// renumbered.
		/// </summary>
		[ProtoMember(10, IsRequired = false, Name = "endHeight", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double endHeight
		{
			// With DefaultValue 0.0 and IsRequired false, a zero endHeight is not written at all,
			// and a reader sees zero whether it was set or absent.
			get
			{
				return _endHeight;
			}
			set
			{
				_endHeight = value;
			}
		}

		// Token: 0x17000016 RID: 22
		// (get) Token: 0x06000024 RID: 36 RVA: 0x000021A1 File Offset: 0x000003A1
		// (set) Token: 0x06000023 RID: 35 RVA: 0x00002189 File Offset: 0x00000389
		[ProtoMember(4, IsRequired = false, Name = "ocs", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double ocs
		{
			get
			{
				return _ocs;
			}
			set
			{
				_ocs = value;
			}
		}

		// Token: 0x17000017 RID: 23
		// (get) Token: 0x06000026 RID: 38 RVA: 0x000021B9 File Offset: 0x000003B9
		// (set) Token: 0x06000025 RID: 37 RVA: 0x000021A9 File Offset: 0x000003A9
		[ProtoMember(5, IsRequired = false, Name = "offset", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}

		// Token: 0x17000018 RID: 24
		// (get) Token: 0x06000028 RID: 40 RVA: 0x000021C9 File Offset: 0x000003C9
		// (set) Token: 0x06000027 RID: 39 RVA: 0x000021C1 File Offset: 0x000003C1
		[ProtoMember(6, IsRequired = false, Name = "rightReference", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool rightReference
		{
			// A false value is omitted on the wire because it equals the declared default.
			get
			{
				return _rightReference;
			}
			set
			{
				_rightReference = value;
			}
		}

		// Token: 0x17000019 RID: 25
		// (get) Token: 0x0600002A RID: 42 RVA: 0x000021E1 File Offset: 0x000003E1
		// (set) Token: 0x06000029 RID: 41 RVA: 0x000021D1 File Offset: 0x000003D1
		[ProtoMember(7, IsRequired = false, Name = "description", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string description
		{
			// An empty description is not serialized; a null one is also left out, so after a
			// round trip the field comes back as the initialiser's empty string rather than null.
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		// Token: 0x1700001A RID: 26
		// (get) Token: 0x0600002C RID: 44 RVA: 0x000021F9 File Offset: 0x000003F9
		// (set) Token: 0x0600002B RID: 43 RVA: 0x000021E9 File Offset: 0x000003E9
		[ProtoMember(8, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		// Token: 0x1700001B RID: 27
		// (get) Token: 0x0600002E RID: 46 RVA: 0x00002211 File Offset: 0x00000411
		// (set) Token: 0x0600002D RID: 45 RVA: 0x00002201 File Offset: 0x00000401
		[ProtoMember(9, IsRequired = false, Name = "prefix", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string prefix
		{
			get
			{
				return _prefix;
			}
			set
			{
				_prefix = value;
			}
		}

		// Token: 0x1700001C RID: 28
		// (get) Token: 0x06000030 RID: 48 RVA: 0x00002229 File Offset: 0x00000429
		[ProtoMember(11, Name = "wallElevationColl", DataFormat = DataFormat.Default)]
		public List<WallElevation> wallElevationColl
		{
			get
			{
				return _wallElevationColl;
			}
		}

		// Token: 0x1700001D RID: 29
		// (get) Token: 0x06000032 RID: 50 RVA: 0x0000224F File Offset: 0x0000044F
		// (set) Token: 0x06000031 RID: 49 RVA: 0x00002231 File Offset: 0x00000431
		[ProtoMember(12, IsRequired = false, Name = "slopeType", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(WallSlopeTypeEnum.NO_SLOPE)]
		public WallSlopeTypeEnum slopeType
		{
			// NO_SLOPE is the default and is skipped when writing; the field initialiser leaves
			// the enum at its zero value, which must stay NO_SLOPE for the default and the
			// in-memory start value to agree.
			get
			{
				return _slopeType;
			}
			set
			{
				_slopeType = value;
			}
		}

		// Token: 0x17000035 RID: 53
		// (get) Token: 0x06000051 RID: 81 RVA: 0x0000232D File Offset: 0x0000052D
		[ProtoMember(24, Name = "loadColl", DataFormat = DataFormat.Default)]
		public List<GenericLoad> loadColl
		{
			get
			{
				return _loadColl;
			}
		}

		// Token: 0x1700004E RID: 78
		// (get) Token: 0x06000069 RID: 105 RVA: 0x000023E7 File Offset: 0x000005E7
		// (set) Token: 0x06000068 RID: 104 RVA: 0x000023CC File Offset: 0x000005CC
		[ProtoMember(30, IsRequired = false, Name = "generatedStudProduct", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product generatedStudProduct
		{
			get
			{
				return _generatedStudProduct;
			}
			// Null is the declared default, so an unset product writes nothing and reads back as
			// null.
			set
			{
				_generatedStudProduct = value;
			}
		}

		// Token: 0x17000051 RID: 81
		// (get) Token: 0x0600006F RID: 111 RVA: 0x00002415 File Offset: 0x00000615
		// (set) Token: 0x0600006E RID: 110 RVA: 0x000023FD File Offset: 0x000005FD
		[ProtoMember(31, IsRequired = false, Name = "bAllowBearingAnalysis", DataFormat = DataFormat.Default)]
		[DefaultValue(true)]
		public bool bAllowBearingAnalysis
		{
			// The field starts true to match DefaultValue(true); if only one of them changed, a
			// true value would be skipped on write yet a reader would start from the other value.
			get
			{
				return _bAllowBearingAnalysis;
			}
			set
			{
				_bAllowBearingAnalysis = value;
			}
		}

		// Token: 0x17000053 RID: 83
		// (get) Token: 0x06000072 RID: 114 RVA: 0x0000242D File Offset: 0x0000062D
		[ProtoMember(32, Name = "supportColl", DataFormat = DataFormat.Default)]
		public List<Support> supportColl
		{
			get
			{
				return _supportColl;
			}
		}

		// Token: 0x17000056 RID: 86
		// (get) Token: 0x0600007C RID: 124 RVA: 0x000024B3 File Offset: 0x000006B3
		// (set) Token: 0x0600007B RID: 123 RVA: 0x0000243D File Offset: 0x0000063D
		[ProtoMember(33, IsRequired = false, Name = "strUserNotes", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string strUserNotes
		{
			get
			{
				return _strUserNotes;
			}
			set
			{
				_strUserNotes = value;
			}
		}

		// Token: 0x17000058 RID: 88
		// (get) Token: 0x06000080 RID: 128 RVA: 0x000024D1 File Offset: 0x000006D1
		// (set) Token: 0x0600007F RID: 127 RVA: 0x000024BB File Offset: 0x000006BB
		[ProtoMember(34, IsRequired = false, Name = "strUserNotesDescription", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string strUserNotesDescription
		{
			get
			{
				return _strUserNotesDescription;
			}
			set
			{
				_strUserNotesDescription = value;
			}
		}

		// Token: 0x1700005A RID: 90
		// (get) Token: 0x06000084 RID: 132 RVA: 0x000024E9 File Offset: 0x000006E9
		[ProtoMember(35, Name = "openingColl", DataFormat = DataFormat.Default)]
		public List<WallOpening> openingColl
		{
			get
			{
				return _openingColl;
			}
		}

		// Token: 0x1700005C RID: 92
		// (get) Token: 0x06000088 RID: 136 RVA: 0x0000251F File Offset: 0x0000071F
		[ProtoMember(36, Name = "topPlateColl", DataFormat = DataFormat.Default)]
		public List<WallPlate> topPlateColl
		{
			get
			{
				return _topPlateColl;
			}
		}

		// Token: 0x1700005D RID: 93
		// (get) Token: 0x0600008A RID: 138 RVA: 0x00002555 File Offset: 0x00000755
		[ProtoMember(37, Name = "bottomPlateColl", DataFormat = DataFormat.Default)]
		public List<WallPlate> bottomPlateColl
		{
			get
			{
				return _bottomPlateColl;
			}
		}

		// Token: 0x1700005E RID: 94
		// (get) Token: 0x0600008E RID: 142 RVA: 0x00002631 File Offset: 0x00000831
		// (set) Token: 0x0600008D RID: 141 RVA: 0x0000258B File Offset: 0x0000078B
		[ProtoMember(38, IsRequired = false, Name = "headerTotalDeflection", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public DeflectionCriteria headerTotalDeflection
		{
			// All three deflection criteria may be null after deserialization when the sender
			// omitted them, so readers must check before use.
			get
			{
				return _headerTotalDeflection;
			}
			set
			{
				_headerTotalDeflection = value;
			}
		}

		// Token: 0x17000060 RID: 96
		// (get) Token: 0x06000091 RID: 145 RVA: 0x0000266D File Offset: 0x0000086D
		// (set) Token: 0x06000090 RID: 144 RVA: 0x000025A7 File Offset: 0x000007A7
		[ProtoMember(39, IsRequired = false, Name = "headerLiveDeflection", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public DeflectionCriteria headerLiveDeflection
		{
			get
			{
				return _headerLiveDeflection;
			}
			set
			{
				_headerLiveDeflection = value;
			}
		}

		// Token: 0x17000062 RID: 98
		// (get) Token: 0x06000094 RID: 148 RVA: 0x000026AB File Offset: 0x000008AB
		// (set) Token: 0x06000093 RID: 147 RVA: 0x000025C3 File Offset: 0x000007C3
		[ProtoMember(40, IsRequired = false, Name = "studDeflection", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public DeflectionCriteria studDeflection
		{
			get
			{
				return _studDeflection;
			}
			set
			{
				_studDeflection = value;
			}
		}

		// Token: 0x17000066 RID: 102
		// (get) Token: 0x0600009D RID: 157 RVA: 0x000026DF File Offset: 0x000008DF
		[ProtoMember(41, Name = "permanentStudColl", DataFormat = DataFormat.Default)]
		public List<WallPermanentStud> permanentStudColl
		{
			get
			{
				return _permanentStudColl;
			}
		}

		// Token: 0x17000067 RID: 103
		// (get) Token: 0x0600009F RID: 159 RVA: 0x00002715 File Offset: 0x00000915
		[ProtoMember(42, Name = "beamPocketColl", DataFormat = DataFormat.Default)]
		public List<WallBeamPocket> beamPocketColl
		{
			get
			{
				return _beamPocketColl;
			}
		}

		// Token: 0x17000068 RID: 104
		// (get) Token: 0x060000A1 RID: 161 RVA: 0x0000274B File Offset: 0x0000094B
		// (set) Token: 0x060000A0 RID: 160 RVA: 0x000026F1 File Offset: 0x000008F1
		[ProtoMember(43, IsRequired = false, Name = "materialList", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public WallMaterialList materialList
		{
			get
			{
				return _materialList;
			}
			set
			{
				_materialList = value;
			}
		}

		// Token: 0x1700006A RID: 106
		// (get) Token: 0x060000A4 RID: 164 RVA: 0x0000278F File Offset: 0x0000098F
		// (set) Token: 0x060000A3 RID: 163 RVA: 0x00002767 File Offset: 0x00000967
		[ProtoMember(44, IsRequired = false, Name = "windPressureCalculationNBCC", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public WallFrontBackPressureCalculationNBCC windPressureCalculationNBCC
		{
			// The NBCC and US wind pressure results are separate optional members; nothing here
			// forces only one of them to be set.
			get
			{
				return _windPressureCalculationNBCC;
			}
			set
			{
				_windPressureCalculationNBCC = value;
			}
		}

		// Token: 0x1700006C RID: 108
		// (get) Token: 0x060000A7 RID: 167 RVA: 0x000027D3 File Offset: 0x000009D3
		// (set) Token: 0x060000A6 RID: 166 RVA: 0x000027AB File Offset: 0x000009AB
		[ProtoMember(45, IsRequired = false, Name = "windPressureCalculationUS", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public WallFrontBackPressureCalculationUS windPressureCalculationUS
		{
			get
			{
				return _windPressureCalculationUS;
			}
			set
			{
				_windPressureCalculationUS = value;
			}
		}

		// Token: 0x1700006D RID: 109
		// (get) Token: 0x060000AA RID: 170 RVA: 0x000027F3 File Offset: 0x000009F3
		[ProtoMember(46, Name = "constructiondetailsColl", DataFormat = DataFormat.Default)]
		public List<ConstructionDetails> constructiondetailsColl
		{
			get
			{
				return _constructiondetailsColl;
			}
		}

		// Token: 0x1700006E RID: 110
		// (get) Token: 0x060000AC RID: 172 RVA: 0x00002829 File Offset: 0x00000A29
		// (set) Token: 0x060000AB RID: 171 RVA: 0x000027FB File Offset: 0x000009FB
		[ProtoMember(47, IsRequired = false, Name = "isSlopeIndicatorVisible", DataFormat = DataFormat.Default)]
		[DefaultValue(true)]
		public bool isSlopeIndicatorVisible
		{
			get
			{
				// Starts true to match DefaultValue(true), so true is not written and an absent
				// field reads back as true.
				return _isSlopeIndicatorVisible;
			}
			set
			{
				_isSlopeIndicatorVisible = value;
			}
		}

		// Token: 0x1700006F RID: 111
		// (get) Token: 0x060000AE RID: 174 RVA: 0x00002851 File Offset: 0x00000A51
		// (set) Token: 0x060000AD RID: 173 RVA: 0x00002831 File Offset: 0x00000A31
		[ProtoMember(48, IsRequired = false, Name = "isOpeningsDimensionVisible", DataFormat = DataFormat.Default)]
		[DefaultValue(true)]
		public bool isOpeningsDimensionVisible
		{
			get
			{
				return _isOpeningsDimensionVisible;
			}
			set
			{
				_isOpeningsDimensionVisible = value;
			}
		}

		// Token: 0x17000073 RID: 115
		// (get) Token: 0x060000B9 RID: 185 RVA: 0x000028C8 File Offset: 0x00000AC8
		// (set) Token: 0x060000B8 RID: 184 RVA: 0x000028A0 File Offset: 0x00000AA0
		[ProtoMember(100, IsRequired = false, Name = "GUID", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] GUID
		{
			// Raw bytes are stored as given with no length check; null is the default and is not
			// serialized.
			get
			{
				return _GUID;
			}
			set
			{
				_GUID = value;
			}
		}

		// Token: 0x17000075 RID: 117
		// (get) Token: 0x060000BB RID: 187 RVA: 0x00002901 File Offset: 0x00000B01
		[ProtoMember(101, Name = "validationColl", DataFormat = DataFormat.TwosComplement)]
		public List<WallValidationCode> validationColl
		{
			// Enum list with TwosComplement: each code travels as an integer value, so the numeric
			// values of WallValidationCode must stay stable.
			get
			{
				return _validationColl;
			}
		}
	}
}
