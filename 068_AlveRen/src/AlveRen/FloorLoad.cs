/*
 * Describes one floor load for protobuf-net. It holds a tag number, a description, a standard-load
 * flag and a GenericLoadType. Its geometry is either an origin/end pair or a contour of Position
 * points, and its loadComponentColl holds the LoadComponent parts. The properties do no checking
 * or conversion, and the two lists are created empty and filled in place when read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorLoad")]
	public class FloorLoad : IExtensible
	{
		private int _tag;

		/// <summary>
		/// Starts as "" to match DefaultValue(""). An empty description is not written, and a
		/// message without it still reads back as "" rather than null.
		/// </summary>
		private string _description = "";

		private bool _isStandardLoad = false;

		/// <summary>
		/// No initializer, so a new instance holds the enum's zero value until it is set or read
		/// from data.
		/// </summary>
		private GenericLoadType _loadType;

		/// <summary>
		/// Origin and end are separate optional references. Either may be null when the load is
		/// described by the contour instead, and a null one is not written.
		/// </summary>
		private Position _origin;

		private Position _end;

		/// <summary>
		/// The contour points, kept in the order they are added or read.
		/// </summary>
		private readonly List<Position> _contour = new List<Position>();

		/// <summary>
		/// The components making up this load. The list is never null; an empty list writes nothing
		/// for tag 8.
		/// </summary>
		private readonly List<LoadComponent> _loadComponentColl = new List<LoadComponent>();

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="tag", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="description", DataFormat=DataFormat.Default)]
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

		[ProtoMember(3, IsRequired=false, Name="isStandardLoad", DataFormat=DataFormat.Default)]
		[DefaultValue(false)]
		public bool isStandardLoad
		{
			get
			{
				return _isStandardLoad;
			}
			set
			{
				_isStandardLoad = value;
			}
		}

		[ProtoMember(4, IsRequired=false, Name="loadType", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(GenericLoadType.LT_AreaLoad)]
		public GenericLoadType loadType
		{
			get
			{
				return _loadType;
			}
			set
			{
				_loadType = value;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="origin", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public Position origin
		{
			get
			{
				return _origin;
			}
			set
			{
				_origin = value;
			}
		}

		[ProtoMember(6, IsRequired=false, Name="end", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public Position end
		{
			get
			{
				return _end;
			}
			set
			{
				_end = value;
			}
		}

		[ProtoMember(7, Name="contour", DataFormat=DataFormat.Default)]
		public List<Position> contour
		{
			get
			{
				return _contour;
			}
		}

		[ProtoMember(8, Name="loadComponentColl", DataFormat=DataFormat.Default)]
		public List<LoadComponent> loadComponentColl
		{
			get
			{
				return _loadComponentColl;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
