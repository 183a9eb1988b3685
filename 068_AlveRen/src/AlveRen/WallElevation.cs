using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	// Token: 0x02000009 RID: 9
	[Serializable]
	[ProtoContract(Name = "WallElevation")]
	public class WallElevation : IExtensible
	{
		// Token: 0x0400004B RID: 75
		private double _height;

		// Token: 0x0400004C RID: 76
		private double _distance;

		// Token: 0x04000047 RID: 71
		private IExtension extensionObject;

		// Token: 0x060000CD RID: 205 RVA: 0x00002A04 File Offset: 0x00000C04
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Keeps unknown fields from a newer schema so they survive a read and rewrite.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		// Token: 0x1700007F RID: 127
		// (get) Token: 0x060000CF RID: 207 RVA: 0x00002A36 File Offset: 0x00000C36
		// (set) Token: 0x060000CE RID: 206 RVA: 0x00002A2D File Offset: 0x00000C2D
		[ProtoMember(1, IsRequired = false, Name = "height", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double height
		{
			// Zero is the default and is omitted on the wire, so an unset height and a height of
			// 0.0 cannot be told apart after reading.
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		// Token: 0x17000081 RID: 129
		// (get) Token: 0x060000D2 RID: 210 RVA: 0x00002A65 File Offset: 0x00000C65
		// (set) Token: 0x060000D1 RID: 209 RVA: 0x00002A55 File Offset: 0x00000C55
		[ProtoMember(2, IsRequired = false, Name = "distance", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0.0)]
		public double distance
		{
			get
			{
				return _distance;
			}
			set
			{
				_distance = value;
			}
		}
	}
}
