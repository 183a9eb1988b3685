using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx custom filter dialog event args.
    /// </summary>
    public class LormeNixDevExFilterPopupCheckedListBoxEventArgs
    {
        private FilterPopupCheckedListBoxEventArgs _wrappedFilterPopupCheckedListBoxEventArgs;
        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExFilterPopupCheckedListBoxEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExFilterPopupCheckedListBoxEventArgs(FilterPopupCheckedListBoxEventArgs args)
        {
            _wrappedFilterPopupCheckedListBoxEventArgs = args;
        }
        /// <summary>
        /// gets or sets a value that specifies repository item for DevEx repository item checked combo box.
        /// </summary>
        public LormeNixDevExRepositoryItemCheckedComboBoxEdit CheckedComboBox
        {
            // Assumes the converted repository item is the checked combo box wrapper. Any other
            // type makes the cast throw.
            get { return (LormeNixDevExRepositoryItemCheckedComboBoxEdit)_wrappedFilterPopupCheckedListBoxEventArgs.CheckedComboBox.ToLormeNix(); }
        }

    }
}
