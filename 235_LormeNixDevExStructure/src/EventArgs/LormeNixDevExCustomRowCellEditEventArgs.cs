/*
 * Wraps a DevExpress CustomRowCellEditEventArgs so a handler can see the cell's column and row
 * handle and swap the repository item used as its editor.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExCustomRowCellEditEventArgs
    {
        private readonly CustomRowCellEditEventArgs _wrappedArgs;

        public LormeNixDevExCustomRowCellEditEventArgs(CustomRowCellEditEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public LormeNixDevExRepositoryItem RepositoryItem
        {
            get => _wrappedArgs.RepositoryItem.ToLormeNix();
            // Assigning null throws NullReferenceException, since WrappedRepositoryItem is read
            // from the value.
            set => _wrappedArgs.RepositoryItem = value.WrappedRepositoryItem;
        }

        public LormeNixDevExGridColumn Column => _wrappedArgs.Column.ToLormeNix();

        public int RowHandle => _wrappedArgs.RowHandle;
    }
}
