/*
 * Wraps a DevExpress group summary sort collection so callers add sort entries with wrapper types,
 * which are unwrapped and order-converted before they reach the collection; Add skips exact
 * duplicates.
 */
using DevExpress.XtraGrid.Columns;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGroupSummarySortInfoCollection
	{
		private GroupSummarySortInfoCollection _wrappedGroupSummarySortInfoCollection;
		internal GroupSummarySortInfoCollection WrappedGroupSummarySortInfoCollection
		{
			get { return _wrappedGroupSummarySortInfoCollection; }
		}

		public LormeNixDevExGroupSummarySortInfoCollection(GroupSummarySortInfoCollection collection)
		{
			_wrappedGroupSummarySortInfoCollection = collection;
		}

		#region Public Methods

		/// <summary>
		/// The add is skipped only when an existing entry matches on all three: the same summary
		/// item, the same group column (both compared by reference) and the same converted order.
		/// Adding the same item and column first ascending and then descending stores two entries.
		/// </summary>
		public void Add(LormeNixDevExGridSummaryItem item, LormeNixDevExColumnSortOrder order, LormeNixDevExGridColumn col)
		{
			var alreadyGrouped = false;
			foreach (GroupSummarySortInfo val in _wrappedGroupSummarySortInfoCollection)
			{
				if (val.SummaryItem == item.WrappedGridSummaryItem && val.SortOrder == ColumnSortOrderConverter.ConvertFromLormeNix(order) && val.GroupColumn == col.WrappedGridColumn)
				{
					alreadyGrouped = true;
					break;
				}
			}

			if (!alreadyGrouped)
				_wrappedGroupSummarySortInfoCollection.Add(item.WrappedGridSummaryItem, ColumnSortOrderConverter.ConvertFromLormeNix(order), col.WrappedGridColumn);
		}

		public void Clear()
		{
			_wrappedGroupSummarySortInfoCollection.Clear();
		}

		#endregion
	}
}
