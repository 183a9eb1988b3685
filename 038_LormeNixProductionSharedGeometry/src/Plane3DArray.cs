/*
 * Plane3D list whose Add and Insert store a new Plane3D built from the argument, while the indexer
 * setter stores the given object itself. Contains compares planes by IsCoincident, not by
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
	[System.Diagnostics.DebuggerDisplay("(Count={Count})")]
	public class Plane3DArray : System.Collections.CollectionBase
	{
		// Add element to list
		public int Add(Plane3D p)
		{
			return List.Add(new Plane3D(p));
		}

		public void Add(ICollection collection)
		{
			foreach (object o in collection)
			{
				if (o is Plane3D)
				{
					// Goes through Add(Plane3D), so each item is also rebuilt, and entries that
					// are not Plane3D are skipped.
					this.Add(o as Plane3D);
				}
			}
		}

		// Default indexer
		public Plane3D this[int index]
		{
			get
			{
				return (Plane3D)List[index];
			}

			set
			{
				List[index] = value;
			}
		}

		public void Insert(int index, Plane3D p)
		{
			List.Insert(index, new Plane3D(p));
		}

		public bool Contains(Plane3D p)
		{
			foreach (Plane3D testP in this)
			{
				if (testP.IsCoincident(p))
					return true;
			}
			return false;
		}


		public void Sort(IComparer comparer)
		{
			this.InnerList.Sort(comparer);
		}
	}
}
