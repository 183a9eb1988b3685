/*
 * Exposes selection options of a DevExpress tree list through a LormeNix type. Every read and
 * write goes straight to the wrapped TreeListOptionsSelection, and the wrapper keeps no state of
 * its own.
 */
namespace LormeNix.DevEx.Structure
{
    using DevExpress.XtraTreeList;

    public class LormeNixDevExTreeListOptionsSelection
    {

        TreeListOptionsSelection _wrappedTreeListOptionsSelection;

        public LormeNixDevExTreeListOptionsSelection(TreeListOptionsSelection view)
        {
            this._wrappedTreeListOptionsSelection = view;
        }

        public bool MultiSelect
        {
            get
            {
                return this._wrappedTreeListOptionsSelection.MultiSelect;
            }
            set
            {
                this._wrappedTreeListOptionsSelection.MultiSelect = value;
            }
        }

        /// <summary>
        /// Converts between the two enums by plain casts, which depends on
        /// LormeNixDevExTreeListMultiSelectMode using the same underlying numbers as
        /// TreeListMultiSelectMode. A value with no counterpart is passed on as its number rather
        /// than rejected. The property is virtual, unlike its neighbours, so a subclass can
        /// override it.
        /// </summary>
        public virtual LormeNixDevExTreeListMultiSelectMode MultiSelectMode
        {
            get
            {
                return (LormeNixDevExTreeListMultiSelectMode)this._wrappedTreeListOptionsSelection.MultiSelectMode;
            }
            set
            {
                this._wrappedTreeListOptionsSelection.MultiSelectMode = (TreeListMultiSelectMode)value;
            }
        }

        public bool EnableAppearanceFocusedRow
        {
            get
            {
                return this._wrappedTreeListOptionsSelection.EnableAppearanceFocusedRow;
            }
            set
            {
                this._wrappedTreeListOptionsSelection.EnableAppearanceFocusedRow = value;
            }
        }

        public bool EnableAppearanceFocusedCell
        {
            get
            {
                return this._wrappedTreeListOptionsSelection.EnableAppearanceFocusedCell;
            }
            set
            {
                this._wrappedTreeListOptionsSelection.EnableAppearanceFocusedCell = value;
            }
        }
    }
}
