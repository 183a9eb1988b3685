/*
 * Holds a list of MLine slots that Initialize fills with new MLine objects. It can be indexed by a
 * LineLocn value or by an integer, and the integer index is clamped to the list bounds before it
 * reaches the base list. Enumerating it as IMLine goes through that same clamped indexer.
 */
using System;
using System.Collections.Generic;

using LormeNix.Defaults;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
	[Serializable]
	public class MLineCollection : ExtendedList<MLine>, IEnumerable<IMLine>
	{
		public MLineCollection(int iSize)																			{ Initialize(iSize, true); }

		protected MLineCollection(int iSize, bool onConstruction)													{ Initialize(iSize, true, onConstruction); }
		protected MLineCollection()																					{ }

		public void Initialize(int iSize, bool onConstruction)														{ Initialize(iSize, true, onConstruction); }

		protected void Initialize(int iSize, bool addMLine, bool onConstruction)
		{
			// When called during construction, a list that already has entries is left as it is.
			// Otherwise the list is cleared and iSize slots are added, and each slot is null when
			// addMLine is false.
			if (onConstruction && Count > 0)
				return;

			Clear();

			for (int i = 0; i < iSize; i++)
			{
				MLine line = null;

				if (addMLine)
					line = new MLine();

				Add(line);
			}
		}

		public MLine this[LineLocn locn]																			{ get { return this[(int)locn]; }
																					  set { this[(int)locn] = value; } }

		public IEnumerator<IMLine> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}

		public new virtual MLine this[int index]																	{ get { return base[boundIndex(index)]; }
																					  set { base[boundIndex(index)] = value; } }

		/// <summary>
		/// Maps the index to the nearest end of the list. For example, with Count 4 an index of -2
		/// gives 0 and an index of 9 gives 3.
		/// </summary>
		private int boundIndex(int index)
		{
			if (index <= 0)
				return 0;

			if (index >= Count)
				return Count - 1;

			return index;
		}
	}
}
