/*
 * Records one link from a floor element to another element. The link holds the other element's
 * GUID bytes, a list of Position points, a connector flag and this link's own GUID. It is a plain
 * protobuf-net contract whose properties pass straight through to their fields, and whose tag
 * numbers fix the stored layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorConnection")]
	public class FloorConnection : IExtensible
	{
		private byte[] _otherElementGUID;

		private readonly List<Position> _pointColl = new List<Position>();

		/// <summary>
		/// The explicit false matches DefaultValue(false). A false flag is therefore not written,
		/// and a missing field still reads back as false.
		/// </summary>
		private bool _bConnectorPresent = false;

		private byte[] _GUID;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="otherElementGUID", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] otherElementGUID
		{
			get
			{
				return _otherElementGUID;
			}
			set
			{
				_otherElementGUID = value;
			}
		}

		[ProtoMember(2, Name="pointColl", DataFormat=DataFormat.Default)]
		public List<Position> pointColl
		{
			get
			{
				return _pointColl;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="bConnectorPresent", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool bConnectorPresent
		{
			get
			{
				return _bConnectorPresent;
			}
			set
			{
				_bConnectorPresent = value;
			}
		}

		/// <summary>
		/// The GUID sits at tag 100, apart from the 1–3 data tags, as it does in the sibling floor
		/// classes. A null array is not written.
		/// </summary>
		[ProtoMember(100, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
