/*
 * Wraps a DevExpress CustomColumnDisplayTextEventArgs so handlers can read the cell's column,
 * value and row position and replace the shown text. Only DisplayText is writable.
 */
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExCustomColumnDisplayTextEventArgs
    {
        private readonly CustomColumnDisplayTextEventArgs _wrappedArgs;

        public LormeNixDevExCustomColumnDisplayTextEventArgs(CustomColumnDisplayTextEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public LormeNixDevExGridColumn Column => _wrappedArgs.Column.ToLormeNix();

        /// <summary>
        /// Setting this changes the wrapped args object itself, so the new text is seen by anything
        /// holding that same object.
        /// </summary>
        public string DisplayText
        {
            get => _wrappedArgs.DisplayText;
            set => _wrappedArgs.DisplayText = value;
        }

        public int GroupRowHandle => _wrappedArgs.GroupRowHandle;

        public bool IsForGroupRow => _wrappedArgs.IsForGroupRow;

        public int ListSourceRowIndex => _wrappedArgs.ListSourceRowIndex;

        public object Value => _wrappedArgs.Value;
    }
}
