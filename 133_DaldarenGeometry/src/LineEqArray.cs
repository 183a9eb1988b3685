/*
 * Keeps an ordered, typed list of LineEq objects on top of CollectionBase and plugs into undo/redo
 * by snapshotting and restoring its items as an array of references. Adding can filter out
 * duplicates that match within the angle tolerance, with or without regard to direction.
 */
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;
using Daldaren.Shared;
using System;
using System.Collections;
using System.Diagnostics;

namespace Daldaren.Geometry
{
	#region LineEqArray class

	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("(Count={Count})")]
	public class LineEqArray : CollectionBase, ISpecializedUndoRedoMemento
	{
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			// The snapshot copies the list but shares the LineEq objects; SetData replaces the
			// contents wholesale through InnerList, which skips CollectionBase's change hooks.
			object[] mystate = InnerList.ToArray();
			return new UndoRedoMemento(mystate, true);
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			InnerList.Clear();
			InnerList.AddRange((ICollection)memento.StateData);
		}

		public int Add(LineEq line)
		{
			return List.Add(line);
		}

		public int AddUnique(LineEq line, bool considerDirection)
		{
			// Returns −1 instead of an index when an equivalent line is already present.
			return Contains(line, considerDirection) ? -1 : Add(line);
		}

		public void Add(ICollection collection)
		{
			// Items that are not LineEq are skipped silently.
			foreach (object obj in collection)
			{
				if (obj is LineEq)
				{
					Add(obj as LineEq);
				}
			}
		}

		public LineEq this[int index]
		{
			get => (LineEq)List[index];
			set => List[index] = value;
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		#region Constructors
		public LineEqArray()
		{
		}
		public LineEqArray(LineEqArray lineArray) // copy constructor
		{
			foreach (LineEq line in lineArray)
			{
				List.Add(line);
			}
		}
		#endregion
		#region Member functions

		public bool Contains(LineEq line, bool considerDirection)
		{
			foreach (LineEq l in InnerList)
			{
				if (considerDirection)
				{
					if (l.EquivalentLine(line, Units.ToleranceAngle))
					{
						return true;
					}
				}
				else if (l.EquivalentLine2(line, Units.ToleranceAngle))
				{
					return true;
				}
			}
			return false;
		}

		public bool ContainsReference(LineEq line)
		{
			foreach (var ineq in InnerList)
			{
				if ((object)(LineEq)ineq == line)
				{
					return true;
				}
			}
			return false;
		}

		#endregion Member functions
	}

	#endregion
}
