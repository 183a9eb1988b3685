/*
 * Stores a point as three float coordinates plus a top and a bottom slope, serialized by
 * protobuf-net. Every other floor contract here uses Position for its geometry: edges, contours,
 * corners, bearing surfaces and start/end pairs.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="Position")]
	public class Position : IExtensible
	{
		/// <summary>
		/// All five values are floats written FixedSize, so each one that is present takes four
		/// bytes. A value of 0 is left out entirely.
		/// </summary>
		private float _pos_X;

		private float _pos_Y;

		private float _pos_Z;

		/// <summary>
		/// The slopes travel with every point, but no code here derives them from the coordinates.
		/// A point with no slope data reads back with 0 for both.
		/// </summary>
		private float _topSlope;

		private float _bottomSlope;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="pos_X", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float pos_X
		{
			get
			{
				return _pos_X;
			}
			set
			{
				_pos_X = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="pos_Y", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float pos_Y
		{
			get
			{
				return _pos_Y;
			}
			set
			{
				_pos_Y = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="pos_Z", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float pos_Z
		{
			get
			{
				return _pos_Z;
			}
			set
			{
				_pos_Z = value;
			}
		}

		[ProtoMember(4, IsRequired=false, Name="topSlope", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float topSlope
		{
			get
			{
				return _topSlope;
			}
			set
			{
				_topSlope = value;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="bottomSlope", DataFormat=DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float bottomSlope
		{
			get
			{
				return _bottomSlope;
			}
			set
			{
				_bottomSlope = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
