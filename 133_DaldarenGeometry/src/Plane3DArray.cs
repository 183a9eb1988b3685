/*
 * Keeps a list of Plane3D values on CollectionBase. Add and Insert store a new Plane3D built from
 * the argument rather than the argument itself. Contains looks for a coincident plane, not the
 * same reference.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
  [Serializable]
  [DebuggerDisplay("(Count={Count})")]
  [GuaranteedImmutable]
  public class Plane3DArray : CollectionBase
  {
    public Int32 Add(Plane3D p)
    {
      return List.Add(new Plane3D(p));
    }

    public void Add(ICollection collection)
    {
      foreach (object o2 in collection)
      {
        // Items that are not Plane3D are skipped.
        if (o2 is Plane3D)
          this.Add(o2 as Plane3D);
      }
    }

    public Plane3D this[Int32 index]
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

		public void Insert(Int32 index, Plane3D p)
		{
			List.Insert(index, new Plane3D(p));
		}

		public Boolean Contains(Plane3D p)
		{
			foreach (Plane3D px in this)
			{
				if (px.IsCoincident(p))
					return true;
			}
			return false;
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
  }
}
