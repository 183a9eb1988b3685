/*
 * Wraps DevExpress GridOptionsSelection and forwards selection settings to the object passed to
 * the constructor. Boolean, int and string options pass through unchanged. MultiSelectMode and
 * ShowCheckBoxSelectorInGroupRow are converted to and from LormeNix enums by their converters on
 * every access. Nothing is stored besides the wrapped reference, so reads reflect the options
 * object's current values.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsSelection
    {
        private GridOptionsSelection _wrappedGridOptionsSelection;

        public LormeNixDevExGridOptionsSelection(GridOptionsSelection selection)
        {
            _wrappedGridOptionsSelection = selection;
        }

        public bool MultiSelect
        {
            get { return _wrappedGridOptionsSelection.MultiSelect; }
            set { _wrappedGridOptionsSelection.MultiSelect = value; }
        }

        public bool EnableAppearanceFocusedCell
        {
            get { return _wrappedGridOptionsSelection.EnableAppearanceFocusedCell; }
            set { _wrappedGridOptionsSelection.EnableAppearanceFocusedCell = value; }
        }

        /// <summary>
        /// GridMultiSelectModeConverter maps both directions. What a given mode does is decided by
        /// DevExpress, not by this wrapper.
        /// </summary>
        public LormeNixDevExGridMultiSelectMode MultiSelectMode
        {
            get { return GridMultiSelectModeConverter.ConvertFromDevExpress(_wrappedGridOptionsSelection.MultiSelectMode); }
            set { _wrappedGridOptionsSelection.MultiSelectMode = GridMultiSelectModeConverter.ConvertFromLormeNix(value); }
        }

        public bool EnableAppearanceFocusedRow
        {
            get { return _wrappedGridOptionsSelection.EnableAppearanceFocusedRow; }
            set { _wrappedGridOptionsSelection.EnableAppearanceFocusedRow = value; }
        }

        /// <summary>
        /// A three-valued DefaultBoolean rather than a bool, converted by DefaultBooleanConverter.
        /// </summary>
        public LormeNixDevExDefaultBoolean ShowCheckBoxSelectorInGroupRow
        {
            get { return DefaultBooleanConverter.ConvertFromDevExpress(_wrappedGridOptionsSelection.ShowCheckBoxSelectorInGroupRow); }
            set { _wrappedGridOptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBooleanConverter.ConvertFromLormeNix(value); }
        }

        /// <summary>
        /// No range check is done here; the value goes to DevExpress unchanged.
        /// </summary>
        public int CheckBoxSelectorColumnWidth
        {
            get { return _wrappedGridOptionsSelection.CheckBoxSelectorColumnWidth; }
            set { _wrappedGridOptionsSelection.CheckBoxSelectorColumnWidth = value; }
        }

        /// <summary>
        /// The field name is passed through as given, including null or empty strings.
        /// </summary>
        public string CheckBoxSelectorField
        {
            get { return _wrappedGridOptionsSelection.CheckBoxSelectorField; }
            set { _wrappedGridOptionsSelection.CheckBoxSelectorField = value; }
        }
    }
}
