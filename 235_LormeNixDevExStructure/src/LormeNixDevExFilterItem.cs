/*
 * Wraps a grid FilterItem and offers static tests on untyped objects: whether one is a FilterItem,
 * and whether its Value holds a FilterItem or a ColumnFilterInfo.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExFilterItem
    {
        private FilterItem _wrappedFilterItem;

        internal FilterItem WrappedFilterItem 
        { 
            get {return _wrappedFilterItem;} 
        }

        public LormeNixDevExFilterItem(FilterItem itm)
        {
            _wrappedFilterItem = itm;
        }

        public static bool IsFilterItem(object o)
        {
            return o is FilterItem;
        }

        public static bool IsAttachedValueFilterItem(object o)
        {
            // The cast throws unless o is a FilterItem, so callers check IsFilterItem first.
            var test = ((FilterItem)o).Value;
            return (test is FilterItem || test is ColumnFilterInfo);
        }
    }
}
