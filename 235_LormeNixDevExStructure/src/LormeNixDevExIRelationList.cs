/*
 * Presents the binding lists supplied by a subclass as one flat master list with a single
 * relation, for DevExpress's IRelationList. A combined row index is mapped to a sub-list and a
 * local index. Detail requests then go to that sub-list if it implements IRelationList itself.
 */
using DevExpress.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.DevEx.Structure
{
	public abstract class LormeNixDevExIRelationList
	{
		private readonly WrappedLormeNixDevExIRelationList _wrappedLormeNixDevExIRelationList;

		protected abstract IBindingList[] SubLists { get; }

		public LormeNixDevExIRelationList()
		{
			// The lambda defers reading the abstract SubLists until each use. Reading it here
			// would run before the derived constructor body.
			_wrappedLormeNixDevExIRelationList = new WrappedLormeNixDevExIRelationList(() => SubLists);

		}

		private class WrappedLormeNixDevExIRelationList : IRelationList
		{
			private readonly Func<IBindingList[]> _subLists;
			private IBindingList[] subLists => _subLists();
			public WrappedLormeNixDevExIRelationList(Func<IBindingList[]> subLists)
			{
				_subLists = subLists;
			}

			public IList GetDetailList(int index, int relationIndex)
			{
				int indexOfSubList;
				if (GetSubListOffset(ref index, out indexOfSubList))
				{
					var skList = subLists[indexOfSubList] as IRelationList;
					if (skList != null)
						return skList.GetDetailList(index, relationIndex);
				}
				// An empty list is returned when the index is out of range or the owning sub-list
				// has no relations of its own.
				return new ArrayList();
			}

			public string GetRelationName(int index, int relationIndex)
			{
				return "Consolidate";
			}

			public bool IsMasterRowEmpty(int index, int relationIndex)
			{
				int indexOfSubList;
				if (GetSubListOffset(ref index, out indexOfSubList))
				{
					var skList = subLists[indexOfSubList] as IRelationList;
					if (skList != null)
						return skList.IsMasterRowEmpty(index, relationIndex);
				}
				return true;
			}
			// Gets the number of defined relations.
			[Browsable(false)]
			public int RelationCount => 1;
			public int Count => subLists.Sum(x => x.Count);

			/// <summary>
			/// Walks the sub-lists and subtracts each count until the index fits. With counts 3 and
			/// 5, index 4 passes the first list (4 &gt; 2) and becomes 1, then stops at sub-list 1
			/// as local index 1. Empty sub-lists are always skipped. An out-of-range index returns
			/// false and leaves the index unchanged.
			/// </summary>
			private bool GetSubListOffset(ref int index, out int indexOfSubList)
			{
				indexOfSubList = 0;
				if (index >= 0 && index < Count)
				{
					for (int i = 0; i < subLists.Count(); i++)
					{
						var list = subLists[i];
						if (index > list.Count - 1)
						{
							index = index - list.Count;
						}
						else
						{
							indexOfSubList = i;
							break;
						}
					}
					if (indexOfSubList >= 0 && indexOfSubList < subLists.Count())
						return true;
				}
				return false;
			}
		}

		public int Count => _wrappedLormeNixDevExIRelationList.Count;
	}
}
