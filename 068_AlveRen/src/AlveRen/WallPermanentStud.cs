using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	// Token: 0x0200000E RID: 14
	[Serializable]
	[ProtoContract(Name = "WallPermanentStud")]
	public class WallPermanentStud : IExtensible
	{
		// Token: 0x04000065 RID: 101
		private double _location;

		// Token: 0x04000066 RID: 102
		private Product _product;

		// Token: 0x04000067 RID: 103
		private PositionMemberTypeEnum _original = PositionMemberTypeEnum.STUD;

		// Token: 0x04000068 RID: 104
		private byte[] _GUID;

		// Token: 0x04000062 RID: 98
		private IExtension extensionObject;

		// Token: 0x0600012A RID: 298 RVA: 0x00002EB4 File Offset: 0x000010B4
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Keeps unknown fields through a read and rewrite of this stud.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		// Token: 0x170000AD RID: 173
		// (get) Token: 0x0600012C RID: 300 RVA: 0x00002EE6 File Offset: 0x000010E6
		// (set) Token: 0x0600012B RID: 299 RVA: 0x00002EDD File Offset: 0x000010DD
		[ProtoMember(1, IsRequired = false, Name = "location", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double location
		{
			get
			{
				return _location;
			}
			set
			{
				_location = value;
			}
		}

		// Token: 0x170000AF RID: 175
		// (get) Token: 0x0600012F RID: 303 RVA: 0x00002F0E File Offset: 0x0000110E
		// (set) Token: 0x0600012E RID: 302 RVA: 0x00002EEE File Offset: 0x000010EE
		[ProtoMember(2, IsRequired = false, Name = "product", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Product product
		{
			get
			{
				return _product;
			}
			set
			{
				_product = value;
			}
		}

		// Token: 0x170000B1 RID: 177
		// (get) Token: 0x06000133 RID: 307 RVA: 0x00002F46 File Offset: 0x00001146
		// (set) Token: 0x06000132 RID: 306 RVA: 0x00002F16 File Offset: 0x00001116
		[ProtoMember(3, IsRequired = false, Name = "original", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(PositionMemberTypeEnum.STUD)]
		public PositionMemberTypeEnum original
		{
			// The field is initialised to STUD to match DefaultValue, so a STUD value is not
			// written and an absent field reads back as STUD.
			get
			{
				return _original;
			}
			set
			{
				_original = value;
			}
		}

		// Token: 0x170000B3 RID: 179
		// (get) Token: 0x06000136 RID: 310 RVA: 0x00002F7A File Offset: 0x0000117A
		// (set) Token: 0x06000135 RID: 309 RVA: 0x00002F52 File Offset: 0x00001152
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
