/*
 * Wraps a DevExpress GridGroupRowPainter so group rows can be drawn from LormeNix row info
 * wrappers. DrawObject unwraps the info and hands the inner DevExpress object to the painter.
 */
using DevExpress.XtraGrid.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridGroupRowPainter
    {
        private GridGroupRowPainter _wrappedGridGroupRowPainter;

        internal GridGroupRowPainter WrappedGridGroupRowPainter
        {
            get { return _wrappedGridGroupRowPainter; }
        }

        public LormeNixDevExGridGroupRowPainter(GridGroupRowPainter painter)
        {
            _wrappedGridGroupRowPainter = painter;
        }

        public LormeNixDevExGridElementsPainter ElementsPainter
        {
            get { return new LormeNixDevExGridElementsPainter(_wrappedGridGroupRowPainter.ElementsPainter); }
        }

        /// <summary>
        /// info must not be null, because its internal wrapped object is read before the call.
        /// </summary>
        public void DrawObject(LormeNixDevExGridGroupRowInfo info)
        {
            _wrappedGridGroupRowPainter.DrawObject(info.WrappedGridGroupRowInfo);
        }
    }
}
