/*
 * Groups what belongs to one floor area. It holds the openings, an edge outline of Position
 * points, an optional FloorPerformance, a list of FloorSheating entries and a GUID. The three
 * lists are get-only and start empty, so readers never meet null collections, and deserialization
 * fills them in place. Tags 1 to 4 and 100 define the serialized form, whatever order the fields
 * are declared in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorContainer")]
	public class FloorContainer : IExtensible
	{
		/// <summary>
		/// Declared first but serialized under tag 3. Null is the default, and a null value is
		/// simply omitted.
		/// </summary>
		private FloorPerformance _floorPerformance;

		private readonly List<FloorOpening> _openingColl = new List<FloorOpening>();

		/// <summary>
		/// The edge outline as Position points in list order. Each Position also carries slopes
		/// along with its coordinates.
		/// </summary>
		private readonly List<Position> _edgesColl = new List<Position>();

		private readonly List<FloorSheating> _sheatingConsiderList = new List<FloorSheating>();

		private byte[] _GUID;

		/// <summary>
		/// Holds fields from the stream that this contract does not define, so they are not lost
		/// when the data is written out again.
		/// </summary>
		private IExtension extensionObject;

		[ProtoMember(1, Name="openingColl", DataFormat=DataFormat.Default)]
		public List<FloorOpening> openingColl
		{
			get
			{
				return _openingColl;
			}
		}

		[ProtoMember(2, Name="edgesColl", DataFormat=DataFormat.Default)]
		public List<Position> edgesColl
		{
			get
			{
				return _edgesColl;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="floorPerformance", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public FloorPerformance floorPerformance
		{
			get
			{
				return _floorPerformance;
			}
			set
			{
				_floorPerformance = value;
			}
		}

		[ProtoMember(4, Name="sheatingConsiderList", DataFormat=DataFormat.Default)]
		public List<FloorSheating> sheatingConsiderList
		{
			get
			{
				return _sheatingConsiderList;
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
