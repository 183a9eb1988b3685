/*
 * Wraps a DevExpress RowIndicatorCustomDrawEventArgs for custom drawing of a grid row indicator,
 * giving the row handle and the indicator's draw info.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowIndicatorCustomDrawEventArgs
    {
        private RowIndicatorCustomDrawEventArgs _wrappedRowIndicatorCustomDrawEventArgs;

        public LormeNixDevExRowIndicatorCustomDrawEventArgs(RowIndicatorCustomDrawEventArgs args)
        {
            _wrappedRowIndicatorCustomDrawEventArgs = args;
        }

        /// <summary>
        /// Each read wraps the same underlying Info in a new LormeNixDevExIndicatorObjectInfoArgs.
        /// </summary>
        public LormeNixDevExIndicatorObjectInfoArgs Info 
        {
            get { return new LormeNixDevExIndicatorObjectInfoArgs(_wrappedRowIndicatorCustomDrawEventArgs.Info); }
        }

        public int RowHandle
        {
            get { return _wrappedRowIndicatorCustomDrawEventArgs.RowHandle; }
        }
    }
}
