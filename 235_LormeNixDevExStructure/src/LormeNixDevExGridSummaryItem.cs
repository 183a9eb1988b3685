/*
 * Exposes a DevExpress grid summary item through library types. Every member reads and writes
 * straight through to the wrapped item, so changes reach the grid that owns it.
 */
using DevExpress.XtraGrid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridSummaryItem
	{
		private GridSummaryItem _wrappedGridSummaryItem;
		internal GridSummaryItem WrappedGridSummaryItem => _wrappedGridSummaryItem;
		/// <summary>
		/// This constructor leaves the wrapped item null. A derived class must call Set before any
		/// member is used, or FieldName, Tag and the other members throw on the null reference.
		/// </summary>
		protected LormeNixDevExGridSummaryItem()
		{
		}

		protected void Set(GridSummaryItem summaryItem)
		{
			_wrappedGridSummaryItem = summaryItem;
		}

		internal LormeNixDevExGridSummaryItem(GridSummaryItem item)
		{
			_wrappedGridSummaryItem = item;
		}

		public string FieldName => _wrappedGridSummaryItem.FieldName;
		public object Tag
		{
			get => _wrappedGridSummaryItem.Tag;
			set => _wrappedGridSummaryItem.Tag = value;
		}

		public string GetDisplayText(object value)
		{
			return _wrappedGridSummaryItem.GetDisplayText(value, false);
		}

		public LormeNixDevExSummaryItemType SummaryType
		{
			get => SummaryItemTypeEnumConverter.ConvertFromDevExpress(_wrappedGridSummaryItem.SummaryType);
			set => _wrappedGridSummaryItem.SummaryType = SummaryItemTypeEnumConverter.ConvertFromLormeNix(value);
		}
	}
}
