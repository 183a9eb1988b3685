using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	// Token: 0x0200000C RID: 12
	[Serializable]
	[ProtoContract(Name = "WallPlate")]
	public class WallPlate : IExtensible
	{
		// Token: 0x04000058 RID: 88
		private double _startHeight;

		// Token: 0x04000059 RID: 89
		private double _endHeight;

		// Token: 0x0400005D RID: 93
		private bool _distanceRightReference;

		// Token: 0x0400005A RID: 90
		private double _distance;

		// Token: 0x0400005B RID: 91
		private double _length;

		// Token: 0x0400005C RID: 92
		private TopPlateSlopeTypeEnum _slopeType;

		// Token: 0x0400005E RID: 94
		private Support.PlateSizeEnum _plateSize;

		// Token: 0x0400005F RID: 95
		private Support.BearingMaterialTypeEnum _plateMaterial;

		// Token: 0x04000060 RID: 96
		private byte[] _GUID;

		// Token: 0x04000054 RID: 84
		private IExtension extensionObject;

		// Token: 0x060000F6 RID: 246 RVA: 0x00002C2C File Offset: 0x00000E2C
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Preserves fields this contract does not declare, so they are written back unchanged
			// on re-serialization.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		// Token: 0x17000098 RID: 152
		// (get) Token: 0x060000F8 RID: 248 RVA: 0x00002C5E File Offset: 0x00000E5E
		// (set) Token: 0x060000F7 RID: 247 RVA: 0x00002C55 File Offset: 0x00000E55
		[ProtoMember(1, IsRequired = false, Name = "startHeight", DataFormat = DataFormat.TwosComplement)]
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

		// Token: 0x1700009A RID: 154
		// (get) Token: 0x060000FB RID: 251 RVA: 0x00002C8D File Offset: 0x00000E8D
		// (set) Token: 0x060000FA RID: 250 RVA: 0x00002C7D File Offset: 0x00000E7D
		[ProtoMember(2, IsRequired = false, Name = "endHeight", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double endHeight
		{
			get
			{
				return _endHeight;
			}
			set
			{
				_endHeight = value;
			}
		}

		// Token: 0x1700009E RID: 158
		// (get) Token: 0x060000FF RID: 255 RVA: 0x00002CBD File Offset: 0x00000EBD
		// (set) Token: 0x060000FE RID: 254 RVA: 0x00002CB5 File Offset: 0x00000EB5
		[ProtoMember(5, IsRequired = false, Name = "distanceRightReference", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool distanceRightReference
		{
			// Field 5 is declared between fields 2 and 3 in source; only the number matters on the
			// wire, so source order can change but the numbers cannot.
			get
			{
				return _distanceRightReference;
			}
			set
			{
				_distanceRightReference = value;
			}
		}

		// Token: 0x1700009C RID: 156
		// (get) Token: 0x06000103 RID: 259 RVA: 0x00002CE5 File Offset: 0x00000EE5
		// (set) Token: 0x06000102 RID: 258 RVA: 0x00002CD5 File Offset: 0x00000ED5
		[ProtoMember(3, IsRequired = false, Name = "distance", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double distance
		{
			// This distance is read together with distanceRightReference; its default false leaves
			// the flag off the wire, and a reader then gets the false value.
			get
			{
				return _distance;
			}
			set
			{
				_distance = value;
			}
		}

		// Token: 0x1700009D RID: 157
		// (get) Token: 0x06000105 RID: 261 RVA: 0x00002CF5 File Offset: 0x00000EF5
		// (set) Token: 0x06000104 RID: 260 RVA: 0x00002CEC File Offset: 0x00000EEC
		[ProtoMember(4, IsRequired = false, Name = "length", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		// Token: 0x1700009F RID: 159
		// (get) Token: 0x06000107 RID: 263 RVA: 0x00002D19 File Offset: 0x00000F19
		// (set) Token: 0x06000106 RID: 262 RVA: 0x00002CFD File Offset: 0x00000EFD
		[ProtoMember(6, IsRequired = false, Name = "slopeType", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(TopPlateSlopeTypeEnum.STARTEND)]
		public TopPlateSlopeTypeEnum slopeType
		{
			// STARTEND is the declared default and is not written; the field has no initialiser,
			// so STARTEND must remain the zero value of TopPlateSlopeTypeEnum or a new plate would
			// start at a value the serializer treats as non-default.
			get
			{
				return _slopeType;
			}
			set
			{
				_slopeType = value;
			}
		}

		// Token: 0x170000A2 RID: 162
		// (get) Token: 0x06000110 RID: 272 RVA: 0x00002D41 File Offset: 0x00000F41
		// (set) Token: 0x0600010F RID: 271 RVA: 0x00002D2D File Offset: 0x00000F2D
		[ProtoMember(7, IsRequired = false, Name = "plateSize", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(Support.PlateSizeEnum.DOUBLE)]
		public Support.PlateSizeEnum plateSize
		{
			// Default DOUBLE is skipped on write, but the backing field has no initialiser and
			// starts at the enum's zero value; the two agree only while DOUBLE is that zero value.
			get
			{
				return _plateSize;
			}
			set
			{
				_plateSize = value;
			}
		}

		// Token: 0x170000A4 RID: 164
		// (get) Token: 0x06000113 RID: 275 RVA: 0x00002D61 File Offset: 0x00000F61
		// (set) Token: 0x06000112 RID: 274 RVA: 0x00002D4D File Offset: 0x00000F4D
		[ProtoMember(8, IsRequired = false, Name = "plateMaterial", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(Support.BearingMaterialTypeEnum.kMaterialNone)]
		public Support.BearingMaterialTypeEnum plateMaterial
		{
			// kMaterialNone is the declared default; like plateSize, it relies on the backing
			// field's zero value matching this default.
			get
			{
				return _plateMaterial;
			}
			set
			{
				_plateMaterial = value;
			}
		}

		// Token: 0x170000A6 RID: 166
		// (get) Token: 0x06000117 RID: 279 RVA: 0x00002D91 File Offset: 0x00000F91
		// (set) Token: 0x06000116 RID: 278 RVA: 0x00002D69 File Offset: 0x00000F69
		[ProtoMember(100, IsRequired = false, Name = "GUID", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] GUID
		{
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
