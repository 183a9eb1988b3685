/*
 * Read-only wrapper over a DevExpress grid CellValueChangedEventArgs. It stores the given args
 * without a null check and reads every value from them on each access.
 */
using System;
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExCellValueChangedEventArgs
    {
        private readonly CellValueChangedEventArgs _wrappedArgs;

        public LormeNixDevExCellValueChangedEventArgs(CellValueChangedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        /// <summary>
        /// Converted through ToLormeNix on each read rather than cached.
        /// </summary>
        public LormeNixDevExGridColumn Column => _wrappedArgs.Column.ToLormeNix();

        public int RowHandle => _wrappedArgs.RowHandle;

        public object Value => _wrappedArgs.Value;
    }
}
