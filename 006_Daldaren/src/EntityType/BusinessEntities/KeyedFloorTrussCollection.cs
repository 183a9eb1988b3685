/*
 * Holds key entries for floor trusses and answers questions about a given truss by scanning them
 * in insertion order. TopOfKey and BottomOfKey ask whether any entry for the truss carries that
 * detail type. ExtendThisTruss and ExtendOtherTruss read the change type of the first entry for
 * the truss.
 */
using System.Collections;
using System.Diagnostics;
using Daldaren.Entity;
using Daldaren.EntityType.BusinessEntities;

namespace Daldaren.EntityType.BusinessEntities
{
	[DebuggerDisplay("(Count={Count})")]
	class KeyedFloorTrussCollection : CollectionBase
	{
		public KeyedFloorTrussCollection ()
		{
		}
		/// <summary>
		/// Each entry is rebuilt through the KeyedFloorTruss copy constructor, so the new
		/// collection holds its own wrappers that still point at the same truss objects.
		/// </summary>
		public KeyedFloorTrussCollection (KeyedFloorTrussCollection keyedFloorTrussCollection)
		{
			foreach ( KeyedFloorTruss keyedFloorTruss in keyedFloorTrussCollection)
				List.Add (new KeyedFloorTruss (keyedFloorTruss));
		}
		public int Add (KeyedFloorTruss keyedFloorTruss)
		{
			return List.Add (keyedFloorTruss);
		}
		public KeyedFloorTruss this [int index]
		{
			set   { List[index] = value; }
			get   { return (KeyedFloorTruss) List[index]; }
		}
		public bool TopOfKey (IFloorTruss floorTruss)
		{
			// The match uses == on an interface type, so it compares references; an equal but
			// distinct truss object does not match.
			foreach ( KeyedFloorTruss keyedFloorTruss in List)
				if ( keyedFloorTruss.ContainedFloorTruss == floorTruss && keyedFloorTruss.DetailType == KeyedFloorTruss.KeyDetailType.Top)
					return true;
			return false;
		}
		public bool BottomOfKey (IFloorTruss floorTruss)
		{
			foreach ( KeyedFloorTruss keyedFloorTruss in List)
				if ( keyedFloorTruss.ContainedFloorTruss == floorTruss && keyedFloorTruss.DetailType == KeyedFloorTruss.KeyDetailType.Bottom)
					return true;
			return false;
		}
		public bool ExtendThisTruss (IFloorTruss floorTruss)
		{
			// Only the first entry for this truss decides the result, because both change types
			// return. For example, entries [Changed, New] for one truss give false. No entry gives
			// false.
			foreach ( KeyedFloorTruss keyedFloorTruss in List)
			{
				if ( keyedFloorTruss.ContainedFloorTruss == floorTruss)
				{
					if ( keyedFloorTruss.ChangeType == KeyedFloorTruss.KeyChangeType.New)
						return true;
					if ( keyedFloorTruss.ChangeType == KeyedFloorTruss.KeyChangeType.Changed)
						return false;
				}
			}
			return false;
		}
		/// <summary>
		/// This is not the negation of ExtendThisTruss. With no entry for the truss, both methods
		/// return false.
		/// </summary>
		public bool ExtendOtherTruss (IFloorTruss floorTruss)
		{
			foreach ( KeyedFloorTruss keyedFloorTruss in List)
			{
				if ( keyedFloorTruss.ContainedFloorTruss == floorTruss)
				{
					if ( keyedFloorTruss.ChangeType == KeyedFloorTruss.KeyChangeType.New)
						return false;
					if ( keyedFloorTruss.ChangeType == KeyedFloorTruss.KeyChangeType.Changed)
						return true;
				}
			}
			return false;
		}
	}
}
