/*
 * Describes one floor member for protobuf-net. It holds a conversion angle and point, an optional
 * MemberPayload, products to consider, its FloorConnection links to other elements and a
 * structural type. It also stores its own GUID and the GUID of the container it belongs to, which
 * links it to a FloorContainer by value rather than by reference. The properties are plain field
 * access, and tags 1–6, 100 and 101 fix the stored layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorMember")]
	public class FloorMember : IExtensible
	{
		/// <summary>
		/// Written as FixedSize, so the angle always takes four bytes. An angle of 0 is left out of
		/// the output.
		/// </summary>
		private float _conversionAngle;

		private Position _conversionPoint;

		private MemberPayload _memberPayload;

		private readonly List<Product> _productConsiderList = new List<Product>();

		/// <summary>
		/// Each FloorConnection can name another element by its GUID bytes, so links between
		/// members travel as data rather than as object references.
		/// </summary>
		private readonly List<FloorConnection> _connectionColl = new List<FloorConnection>();

		/// <summary>
		/// Initialized to ST_Undefined to match the DefaultValue. An undefined type is not written,
		/// and a message without tag 6 reads back as ST_Undefined.
		/// </summary>
		private StructuralType _structuralType = StructuralType.ST_Undefined;

		private byte[] _GUID;

		/// <summary>
		/// The owning container's GUID under tag 101, next to this member's own GUID at tag 100. It
		/// stays null until it is set or read.
		/// </summary>
		private byte[] _containerGUID;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="conversionAngle", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float conversionAngle
		{
			get
			{
				return _conversionAngle;
			}
			set
			{
				_conversionAngle = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="conversionPoint", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public Position conversionPoint
		{
			get
			{
				return _conversionPoint;
			}
			set
			{
				_conversionPoint = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="memberPayload", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public MemberPayload memberPayload
		{
			get
			{
				return _memberPayload;
			}
			set
			{
				_memberPayload = value;
			}
		}

		[ProtoMember(4, Name="productConsiderList", DataFormat=DataFormat.Default)]
		public List<Product> productConsiderList
		{
			get
			{
				return _productConsiderList;
			}
		}

		[ProtoMember(5, Name="connectionColl", DataFormat=DataFormat.Default)]
		public List<FloorConnection> connectionColl
		{
			get
			{
				return _connectionColl;
			}
		}

		[ProtoMember(6, IsRequired=false, Name="structuralType", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(StructuralType.ST_Undefined)]
		public StructuralType structuralType
		{
			get
			{
				return _structuralType;
			}
			set
			{
				_structuralType = value;
			}
		}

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

		[ProtoMember(101, IsRequired=false, Name="containerGUID", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public byte[] containerGUID
		{
			get
			{
				return _containerGUID;
			}
			set
			{
				_containerGUID = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
