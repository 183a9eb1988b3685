/*
 * Pairs a start Position with an end Position for use as a segment. FloorBearing uses it for its
 * coordinates.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="SpatialCoordinates")]
	public class SpatialCoordinates : IExtensible
	{
		/// <summary>
		/// Either end may be null. A null one is not written, and it reads back as null rather than
		/// as a zeroed Position.
		/// </summary>
		private Position _start;

		private Position _end;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="start", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public Position start
		{
			get
			{
				return _start;
			}
			set
			{
				_start = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="end", DataFormat=DataFormat.Default)]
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
