using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx custom filter dialog event args.
    /// </summary>
    public class LormeNixDevExCustomFilterDialogEventArgs
    {
        /// <summary>
        /// Also exposed internally, so program code can reach the library args directly.
        /// </summary>
        private CustomFilterDialogEventArgs _wrappedCustomFilterDialogEventArgs;

        internal CustomFilterDialogEventArgs WrappedCustomFilterDialogEventArgs
        {
            get
            {
                return _wrappedCustomFilterDialogEventArgs;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExCustomFilterDialogEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExCustomFilterDialogEventArgs(CustomFilterDialogEventArgs args)
        {
            _wrappedCustomFilterDialogEventArgs = args;
        }
        /// <summary>
        /// Returns a LormeNixDevExGridColumn value that is the column object.
        /// </summary>
        public LormeNixDevExGridColumn Column
        {
            get { return _wrappedCustomFilterDialogEventArgs.Column.ToLormeNix(); }
        }

        /// <summary>
        /// gets or sets a value that specifies whether the grid control should process the custom filter edit value event, or a custom handler.
        /// When the Boolean value is true, indicates that the control does not process the custom filter edit value event by itself; otherwise, it does.
        /// </summary>
        public bool Handled
        {
            get { return _wrappedCustomFilterDialogEventArgs.Handled; }
            set { _wrappedCustomFilterDialogEventArgs.Handled = value; }
        }

        /// <summary>
        /// Gets or sets the filtration criteria that will be passed to a grid column.
        /// </summary>
        public LormeNixDevExColumnFilterInfo FilterInfo
        {
            // Each read wraps the current criteria in a new object.
            get { return new LormeNixDevExColumnFilterInfo(_wrappedCustomFilterDialogEventArgs.FilterInfo); }
            set
            {
                // A null value clears the wrapped criteria rather than dereferencing null.
                if (value == null)
                {
                    _wrappedCustomFilterDialogEventArgs.FilterInfo = null;
                }
                else
                {
                    _wrappedCustomFilterDialogEventArgs.FilterInfo = value.WrappedColumnFilterInfo;
                }
            }
        }
    }
}
