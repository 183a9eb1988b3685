namespace LormeNix.Truss
{
	using LormeNix.Foundation.Utilities.Serialization;
	using LormeNix.Geometry;
	using LormeNix.ModeledTruss;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	/// <summary>
	/// This <b>StructureMechanicalZones</b> is a collection.
	/// </summary>
	[Serializable]
	public class StructureMechanicalZones : ISerializable
	{
		#region Fields

		/// <summary>
		/// The <b>_mechanicalZones</b> is a collection of StructureMechanicalZone items.
		/// </summary>
		private List<StructureMechanicalZone> _mechanicalZones;

		#endregion

		#region Constructors

		/// <summary>
		/// The <b>StructureMechanicalZones</b> is the default constructor.
		/// </summary>
		public StructureMechanicalZones()
		{
		}

		/// <summary>
		/// Builds one StructureMechanicalZone per input item, in input order. A null collection
		/// throws at Any(); an empty one leaves the backing list unallocated, so Count stays 0.
		/// </summary>
		public StructureMechanicalZones(IEnumerable<IMechZoneTrussData> zoneCollection)
		{
			if ( zoneCollection.Any() )
			{
				foreach ( IMechZoneTrussData zone in zoneCollection )
				{
					StructureMechanicalZone mechanicalZone = new StructureMechanicalZone(zone);
					MechanicalZones.Add(mechanicalZone);
				}
			}
		}

		/// <summary>
		/// This <b>StructureMechanicalZones</b> initialize structure Mechanical Zones constructor.
		/// </summary>
		/// <param name="info">A programmatically set <see cref="SerializationInfo"/> object.</param>
		/// <param name="context">A programmatically set <see cref="StreamingContext"/> object.</param>
		/// <remarks>
		/// Objects required for settings:
		/// 1. SerializationInfo.
		/// 2. StreamingContext.
		/// </remarks>
		public StructureMechanicalZones(SerializationInfo info, StreamingContext context)
		{
			// Restores fields through SerializationHelper. If the stream held no list, the field
			// stays null and the MechanicalZones getter creates one on first use.
			SerializationHelper.SetFields(this, info, context);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Never returns null. Reading it allocates the backing list, so callers that must tell
		/// "never populated" from "empty" check the field, not this property.
		/// </summary>
		public List<StructureMechanicalZone> MechanicalZones
		{
			get
			{
				if ( _mechanicalZones == null )
				{
					_mechanicalZones = new List<StructureMechanicalZone>();
				}

				return _mechanicalZones;
			}

			set
			{
				_mechanicalZones = value;
			}
		}
		/// <summary>
		/// The <b>this[Index]</b> is a property that returns or sets the mechanicalZone in the structure's MechanicalZone collection.
		/// </summary>
		/// <param name="Index">The structure mechanicalZone to get or set.</param>
		/// <returns>The mechanicalZone in the structure's MechanicalZone collection.</returns>
		public StructureMechanicalZone this[int Index]
		{
			get
			{
				// Out-of-range or unallocated reads return null rather than throwing, while the
				// setter goes to the list and throws for a bad index.
				if ( _mechanicalZones == null )
				{
					return null;
				}

				if ( Index >= Count || Index < 0 )
				{
					return null;
				}

				return _mechanicalZones[Index];
			}

			set
			{
				MechanicalZones[Index] = value;
			}
		}

		/// <summary>
		/// Reports 0 without allocating the list, so counting never changes the null state that
		/// AreSame, RequireRebuild and GetNewZone depend on.
		/// </summary>
		public int Count
		{
			get
			{
				if ( _mechanicalZones != null )
				{
					return MechanicalZones.Count;
				}
				return 0;
			}
		}

		#endregion Properties

		#region Methods 
		public void Add(StructureMechanicalZone mechanicalZone)
		{
			MechanicalZones.Add(mechanicalZone);
		}

		public void Insert(int index,  StructureMechanicalZone item)
		{
			MechanicalZones.Insert(index,item);
		}

		public void RemoveAt(int index)
		{
			if ( _mechanicalZones != null )
			{
				MechanicalZones.RemoveAt(index);
			}
		}

		public void Clear()
		{
			if ( _mechanicalZones != null )
			{
				MechanicalZones.Clear();
			}
		}

		/// <summary>
		/// Assumes zones grows only by appending: when it holds more items than this collection,
		/// its last item is taken as the new one. With nothing here yet, the first item is
		/// returned. Equal or smaller counts give null. A null argument throws.
		/// </summary>
		public StructureMechanicalZone GetNewZone(StructureMechanicalZones zones)
		{
			if (_mechanicalZones != null)
			{
				if (MechanicalZones.Count == zones.Count)
				{
					return null;
				}
				else if (MechanicalZones.Count > zones.Count)
				{
					return null;
				}
				else
				{
					if (zones.Count > 0)
					{
						return zones[zones.Count - 1];
					}
				}
			}
			else
			{
				if(zones.Count>0)
				{
					return zones[0];
				}
			}

			return null;
		}

		/// <summary>
		/// Order-independent comparison. Each zone here must match some zone in the other set and
		/// the counts must agree. Duplicates are not paired one to one, so {A,A} and {A,B} compare
		/// as same if B.AreSame(A). A null side and an empty side count as equal.
		/// </summary>
		public bool AreSame(StructureMechanicalZones comparedMechanicalZones)
		{
			if ( _mechanicalZones == null && comparedMechanicalZones == null )
			{
				return true;
			}
			if ( _mechanicalZones == null && comparedMechanicalZones != null )
			{
				if ( comparedMechanicalZones.Count > 0 )
				{
					return false;
				}

				return true;
			}

			if ( comparedMechanicalZones == null && _mechanicalZones != null )
			{
				if ( _mechanicalZones.Count > 0)
				{
					return false;
				}

				return true;
			}


			if ( _mechanicalZones.Count != comparedMechanicalZones.Count )
			{
				return false;
			}

			foreach (StructureMechanicalZone zone in _mechanicalZones)
			{
				bool isFound = false;
				foreach ( StructureMechanicalZone comparedZone in comparedMechanicalZones.MechanicalZones )
				{
					if ( zone.AreSame(comparedZone) )
					{
						isFound = true;
						break;
					}
				}
				if ( !isFound )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// This <b>FindMechanicalZoneAtLocation</b> finds the zone whose center line is nearest the location.
		/// </summary>
		/// <param name="location">The location to search at.</param>
		/// <param name="zones">The zones to search.</param>
		private StructureMechanicalZone FindMechanicalZoneAtLocation(float location, StructureMechanicalZones zones)
		{
			// 10000 is only a starting value above any expected gap. Only the strictly nearest
			// centre line wins, so on a tie the earlier zone is kept.
			float min = 10000;
			StructureMechanicalZone foundZone = null;
			foreach (StructureMechanicalZone zone in zones.MechanicalZones)
			{
				if (min > Math.Abs(zone.CenterLineLocation - location))
				{
					foundZone = zone;
					min = Math.Abs(zone.CenterLineLocation - location);
				}
			}
			// A zone counts as being at the location only when its centre line lies within 1.5
			// units, in the same units as CenterLineLocation.
			if (min < 1.5f)
			{
				return foundZone;
			}
			return null;
		}

		/// <summary>
		/// Merges every zone's loads into one new collection, zone by zone in list order. With no
		/// zones the result is empty.
		/// </summary>
		public StructureLoads GetLoadingInfo(float trussSpacing, Point2D offset)
		{
			StructureLoads loads = new StructureLoads();
			foreach (StructureMechanicalZone mZone in MechanicalZones)
			{
				StructureLoads mLoad = mZone.GetLoadingInfo(trussSpacing, offset);
				foreach ( StructureLoad load in mLoad.GetLoads )
				{
					loads.AddLoad(load);
				}
			}
			return loads;
		}

		/// <summary>
		/// Asymmetric on purpose: losing zones (this has more, or compare is null) means a rebuild,
		/// while gaining zones does not. With equal counts, zones are compared by position, not by
		/// ID.
		/// </summary>
		public bool RequireRebuild(StructureMechanicalZones compare)
		{
			//false case
			if (_mechanicalZones == null || (_mechanicalZones!=null && _mechanicalZones.Count == 0))
			{
				if (compare == null || (compare!=null && compare.Count == 0))
				{
					return false;
				}
			}
			// Reached only when compare has zones and this has none; that case is a gain and needs
			// no rebuild.
			if (_mechanicalZones == null && compare!=null)
			{
				return false;
			}
			if (compare == null && _mechanicalZones != null)
			{
				return true;
			}

			if ( _mechanicalZones!=null && _mechanicalZones.Count > compare.Count )
			{
				return true;
			}
			if ( _mechanicalZones != null && _mechanicalZones.Count < compare.Count)
			{
				return false;
			}

			int count = 0;
			foreach (StructureMechanicalZone mechanicalZone in _mechanicalZones)
			{
				StructureMechanicalZone comparedZone = compare.MechanicalZones[count];
				if (mechanicalZone.RequireRebuild(comparedZone))
				{
					return true;
				}
				count++;
			}
			return false;
		}

		/// <summary>
		/// This <b>Copy</b> copies the specified structure.
		/// </summary>
		/// <param name="from">The <see cref="StructureMechanicalZones"/> to copy.</param>
		public void Copy(StructureMechanicalZones from)
		{
			if ( from == null || ( this == from ) )
			{
				return;
			}
			// Copying from an empty set leaves this collection unchanged; it does not clear it.
			if ( from.Count == 0 )
			{
				return;
			}

			// Same count: zones are updated in place and paired by ID. A zone here with no
			// matching ID keeps its old values, and one in from with a new ID is ignored. On a
			// count change the whole list is rebuilt from copies.
			if ( from.Count == this.MechanicalZones.Count )
			{
				foreach ( StructureMechanicalZone mechanicalZone in this.MechanicalZones )
				{
					foreach ( StructureMechanicalZone compareMechanicalZone in from.MechanicalZones )
					{
						if ( mechanicalZone.ID == compareMechanicalZone.ID )
						{
							mechanicalZone.Copy(compareMechanicalZone);
							break;
						}
					}
				}
			}
			else
			{
				MechanicalZones.Clear();
				foreach ( StructureMechanicalZone mechanicalZone in from.MechanicalZones )
				{
					StructureMechanicalZone copiedZone = new StructureMechanicalZone( );
					copiedZone.Copy(mechanicalZone);
					MechanicalZones.Add(copiedZone);
				}
			}
		}

		/// <summary>
		/// This <b>GetObjectData</b> Sets the <see cref="StructureMechanicalZones"/> fields to the GetFieldData.
		/// </summary>
		/// <param name="info">The SerializationInfo fields to be retrieved.</param>
		/// <param name="context">The StreamingContext counter for the serializing objects's state.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Empty lists are written as null so an empty collection and an unset one serialize
			// the same way. This changes the live field as a side effect.
			if ( _mechanicalZones != null )
			{
				if ( _mechanicalZones.Count == 0 )
				{
					_mechanicalZones = null;
				}
			}
			SerializationHelper.GetFieldData(this, info, context);
		}
		#endregion
	}
}
