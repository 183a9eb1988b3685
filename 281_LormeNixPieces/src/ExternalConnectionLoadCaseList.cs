/*
 * Provides a list of connection load cases that can be pre-sized with empty slots and searched by
 * identity or by load case ID.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable()]
	public class ExternalConnectionLoadCaseList : LormeNix.Defaults.ExtendedList<AlmedexExternalConnectionLoadCase>
	{
		public ExternalConnectionLoadCaseList()
		{
			
		}

		public ExternalConnectionLoadCaseList(int size)
		{
			Initialize(size);
		}

		public ExternalConnectionLoadCaseList(ExternalConnectionLoadCaseList loadCaseList)
		{
			Copy(loadCaseList);
		}

		/// <summary>
		/// Clears the list and then adds size null entries, so slots can be filled by index
		/// afterwards; a size of 0 or less leaves it empty.
		/// </summary>
		private void Initialize(int size)
		{
			Clear();
			for (int i = 0; i < size; i++)
				Add(null);
		}

		/// <summary>
		/// Returns the position of the first entry equal to loadCase, or -1 when loadCase is null
		/// or not found; null slots are skipped.
		/// </summary>
		public int FindIndex(AlmedexExternalConnectionLoadCase loadCase)
		{
			int result = -1;
			if (loadCase != null)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i] != null && this[i] == loadCase)
					{
						result = i;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first non-null case whose LoadCaseID matches, or null when none does.
		/// </summary>
		public AlmedexExternalConnectionLoadCase FindLoadCase(int loadCaseID)
		{
			AlmedexExternalConnectionLoadCase result = null;
			foreach (AlmedexExternalConnectionLoadCase loadCase in this)
			{
				if (loadCase != null && loadCase.LoadCaseID == loadCaseID)
				{
					result = loadCase;
					break;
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
