/*
 * Describes one floor opening as an ordered list of corner Position points, with no other data
 * besides the extension store.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorOpening")]
	public class FloorOpening : IExtensible
	{
		/// <summary>
		/// The corners, in the order they are added or read. The list is never null, and
		/// protobuf-net appends into it when reading.
		/// </summary>
		private readonly List<Position> _cornerColl = new List<Position>();

		private IExtension extensionObject;

		[ProtoMember(1, Name="cornerColl", DataFormat=DataFormat.Default)]
		public List<Position> cornerColl
		{
			get
			{
				return _cornerColl;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
