/*
 * Wraps a DevExpress RowCellAlignmentEventArgs and exposes its horizontal alignment as the
 * LormeNix enum. It converts with the extension methods from the Enums namespace on every get and
 * set.
 */
using DevExpress.XtraGrid.Views.Base;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowCellAlignmentEventArgs
    {
        private readonly RowCellAlignmentEventArgs _wrappedArgs;

        public LormeNixDevExRowCellAlignmentEventArgs(RowCellAlignmentEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public LormeNixDevExHorzAlignment HorzAlignment
        {
            get => _wrappedArgs.HorzAlignment.ConvertFromDevExpress();
            set => _wrappedArgs.HorzAlignment = value.ConvertFromLormeNix();
        }
    }
}
