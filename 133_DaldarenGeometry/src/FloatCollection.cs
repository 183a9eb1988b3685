/*
 * Holds a list of floats on top of CollectionBase and lets an undo/redo system take and restore
 * snapshots of it. Values go in through List, except SetData, which refills InnerList straight
 * from a memento's object array. Contains matches within a tolerance rather than exactly.
 */
using System;
using System.Collections;
using System.Diagnostics;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;

namespace Daldaren.Geometry
{
  [Serializable]
  [DebuggerDisplay("(Count={Count})")]
  [GuaranteedImmutable]
  public class FloatCollection : CollectionBase, ISpecializedUndoRedoMemento
  {
    public FloatCollection()
    {
    }

    /// <summary>
    /// Copies each value of floatColl in enumeration order; a null floatColl throws when the
    /// foreach starts.
    /// </summary>
    public FloatCollection(FloatCollection floatColl)
		{
			foreach (float f in floatColl)
			{
        this.List.Add(f);
			}
		}

		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			return new UndoRedoMemento(InnerList.ToArray());
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			InnerList.Clear();
			// StateData must be an object array like the one GetData builds, or the cast throws.
			InnerList.AddRange((object[]) memento.StateData);
		}

    public Int32 Add(Single f)
    {
      return List.Add(f);
    }

    public void Add(ICollection collection)
    {
      // Items that are not boxed floats, such as doubles or ints, are skipped silently.
      foreach (object o2 in collection)
      {
        if (o2 is float)
          this.Add((Single)o2);
      }
    }

		public float this[Int32 index]
		{
			get
			{
        return (Single)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		public Boolean Contains(Single f, Single tol)
		{
      Boolean retval = false;
			// Returns true on the first element within tol of f, inclusive; for f 2.5 and tol 0.5,
			// 3.0 matches but 3.1 does not.
			foreach (float f1 in this)
			{
				if (Math.Abs(f1 - f) <= tol)
				{
          retval = true;
					break;
				}
			}
      return retval;
		}
	}
}
