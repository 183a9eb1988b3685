/*
 * Read-only wrapper over a DevExpress grid RowClickEventArgs, giving the clicked row handle, the
 * click location and hit information.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowClickEventArgs
    {
        private RowClickEventArgs _wrappedRowClickEventArgs;

        public LormeNixDevExRowClickEventArgs(RowClickEventArgs args)
        {
            _wrappedRowClickEventArgs = args;
        }

        public int RowHandle
        {
            get { return _wrappedRowClickEventArgs.RowHandle; }
        }

        public Point Location
        {
            get { return _wrappedRowClickEventArgs.Location; }
        }

        /// <summary>
        /// A new LormeNixDevExGridHitInfo is built on each read, so two reads give distinct wrapper
        /// instances.
        /// </summary>
        public LormeNixDevExGridHitInfo HitInfo 
        {
            get { return new LormeNixDevExGridHitInfo(_wrappedRowClickEventArgs.HitInfo); }
        }
    }
}
