/*
 * Holds the data for one floor bearing as a protobuf-net contract. It carries two integer codes, a
 * SpatialCoordinates start/end pair, a width, an elevation and an ordered list of Position points
 * for the bearing surface. Every property only reads or writes its backing field. Serialization is
 * keyed on the ProtoMember tag numbers, not on the names, so the tags must stay unchanged for
 * stored data to read back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorBearing")]
	public class FloorBearing : IExtensible
	{
		private int _type;

		private int _material;

		private SpatialCoordinates _coordinates;

		/// <summary>
		/// Readonly and created empty, so bearingSurface is never null. Because there is no setter,
		/// the deserializer adds points into this same list instead of replacing it.
		/// </summary>
		private readonly List<Position> _bearingSurface = new List<Position>();

		private double _width;

		private double _elevation;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="material", DataFormat=DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int material
		{
			get
			{
				return _material;
			}
			set
			{
				_material = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="coordinates", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public SpatialCoordinates coordinates
		{
			get
			{
				return _coordinates;
			}
			set
			{
				_coordinates = value;
			}
		}

		/// <summary>
		/// A width of 0 equals the DefaultValue, so it is left out of the output; when read back,
		/// the missing field leaves the backing field at its starting 0.
		/// </summary>
		[ProtoMember(4, IsRequired=false, Name="width", DataFormat=DataFormat.TwosComplement)]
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

		[ProtoMember(5, Name="bearingSurface", DataFormat=DataFormat.Default)]
		public List<Position> bearingSurface
		{
			get
			{
				return _bearingSurface;
			}
		}

		[ProtoMember(6, IsRequired=false, Name="elevation", DataFormat=DataFormat.TwosComplement)]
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

		/// <summary>
		/// Explicit IExtensible member that keeps unknown fields met during reading. It creates the
		/// store on first request when createIfMissing is true; otherwise it returns what is held,
		/// which may be null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
