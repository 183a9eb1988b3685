/*
 * Typed float list on top of CollectionBase, adding a float indexer, a filtered bulk add, sorting
 * with a comparer and a containment test within a tolerance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
	[System.Diagnostics.DebuggerDisplay("(Count={Count})")]
	public class FloatCollection : CollectionBase
  {
    public FloatCollection()
      : base()
    {
    }

    public FloatCollection(FloatCollection floatColl)
      : base()
    {
      foreach (float f in floatColl)
      {
        this.List.Add(f);
      }
    }

    public int Add(float f)
    {
      return List.Add(f);
    }

    public void Add(ICollection collection)
    {
      foreach (object o in collection)
      {
        // Only boxed floats are added, so ints or doubles in the source collection are silently
        // skipped.
        if (o is float)
        {
          this.Add((float)o);
        }
      }
    }

		public float this[int index]
		{
			get
			{
				return (float)List[index];
			}

			set
			{
				List[index] = value;
			}
		
    }


		public void Sort(IComparer comparer)
		{
			this.InnerList.Sort(comparer);
		}

		public bool Contains(float f, float tol)
		{
			bool retVal = false;
			foreach (float item in this)
			{
				// Matches within tol on either side: with tol 0.01, an item of 1.005 matches 1.0.
				if (Math.Abs(item - f) <= tol)
				{
					retVal = true;
					break;
				}
			}

			return retVal;
		}
  }

}
