/*
 * Wraps a DevExpress GridGroupSummaryItem, passing one to the base class's Set method, so group
 * summaries can be declared with LormeNix columns and summary types.
 */
using DevExpress.Data;
using DevExpress.XtraGrid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridGroupSummaryItem : LormeNixDevExGridSummaryItem
    {
        /// <summary>
        /// Casts the item held by the base class back to GridGroupSummaryItem. Every constructor
        /// here passes that type to Set, and the cast depends on it.
        /// </summary>
        internal new GridGroupSummaryItem WrappedGridGroupSummaryItem
        {
            get { return (GridGroupSummaryItem)WrappedGridSummaryItem; }
        }

        public LormeNixDevExGridGroupSummaryItem()
        {
            Set(new GridGroupSummaryItem());
        }

        internal LormeNixDevExGridGroupSummaryItem(GridGroupSummaryItem item)
        {
            Set(item);
        }

        /// <summary>
        /// showInColumn is unwrapped while the item is being built, so a null column throws
        /// NullReferenceException and no item is created. summaryType goes through the enum
        /// converter first.
        /// </summary>
        public LormeNixDevExGridGroupSummaryItem(LormeNixDevExSummaryItemType summaryType, string fieldName, LormeNixDevExGridColumn showInColumn, string displayFormat)
        {
            Set(new GridGroupSummaryItem(
                SummaryItemTypeEnumConverter.ConvertFromLormeNix(summaryType),
                fieldName,
                showInColumn.WrappedGridColumn,
                displayFormat
           ));
        }

        public LormeNixDevExGridGroupSummaryItem(LormeNixDevExSummaryItemType summaryType, string fieldName, LormeNixDevExGridColumn showInColumn, string displayFormat, object tag)
        {
            Set(new GridGroupSummaryItem(
                SummaryItemTypeEnumConverter.ConvertFromLormeNix(summaryType),
                fieldName,
                showInColumn.WrappedGridColumn,
                displayFormat,
                tag
           ));
        }
    }
}
