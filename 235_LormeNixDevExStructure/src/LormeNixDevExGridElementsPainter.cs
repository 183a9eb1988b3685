using DevExpress.XtraGrid.Views.Grid.Drawing;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Lormenix wrapper around the DevExpress GridElementsPainter
    /// </summary>
    public class LormeNixDevExGridElementsPainter
    {
        private GridElementsPainter _wrappedGridElementsPainter;

        internal GridElementsPainter WrappedGridElementsPainter
        {
            get { return _wrappedGridElementsPainter; }
        }

        public LormeNixDevExGridElementsPainter(GridElementsPainter painter)
        {
            _wrappedGridElementsPainter = painter;
        }

        /// <summary>
        /// Returns the wrapped GridPainter objects GroupRow member
        /// </summary>
        public LormeNixDevExGridGroupRowPainter GroupRow
        {
            get 
            {
                // A new group row painter wrapper is created on each read.
                return new LormeNixDevExGridGroupRowPainter(_wrappedGridElementsPainter.GroupRow);
            }
        }

    }
}
