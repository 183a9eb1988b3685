/*
 * Wraps a DevExpress grid RowStyleEventArgs, giving the row handle and the row's appearance.
 * Appearance builds a new LormeNixDevExAppearanceObject around the wrapped appearance on every
 * read.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowStyleEventArgs
    {
        private RowStyleEventArgs _wrappedRowStyleEventArgs;

        public LormeNixDevExRowStyleEventArgs(RowStyleEventArgs args)
        {
            _wrappedRowStyleEventArgs = args;
        }

        public int RowHandle
        {
            get { return _wrappedRowStyleEventArgs.RowHandle; }
        }

        public LormeNixDevExAppearanceObject Appearance
        {
            get { return new LormeNixDevExAppearanceObject(_wrappedRowStyleEventArgs.Appearance); }
        }
    }
}
