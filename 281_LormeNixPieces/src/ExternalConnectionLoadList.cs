/*
 * Provides a list of connection loads that can be pre-sized with null slots and searched for a
 * given load.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public class ExternalConnectionLoadList : LormeNix.Defaults.ExtendedList<ExternalConnectionLoad>
	{
		public ExternalConnectionLoadList()
		{
		}

		public ExternalConnectionLoadList(int size)
		{
			Initialize(size);
		}

		public ExternalConnectionLoadList(ExternalConnectionLoadList loadList)
		{
			Copy(loadList);
		}

		/// <summary>
		/// Clears the list and then adds size null entries; a size of 0 or less leaves it empty.
		/// </summary>
		private void Initialize(int size)
		{
			Clear();
			for (int i = 0; i < size; i++)
				Add(null);
		}

		/// <summary>
		/// Returns the first matching position, or -1 for a null argument or no match; null slots
		/// are skipped.
		/// </summary>
		public int FindIndex(ExternalConnectionLoad load)
		{
			int result = -1;
			if (load != null)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i] != null && this[i] == load)
					{
						result = i;
						break;
					}
				}
			}
			return result;
		}

		public int GetCount()
		{
			return Count;
		}
	}
}
