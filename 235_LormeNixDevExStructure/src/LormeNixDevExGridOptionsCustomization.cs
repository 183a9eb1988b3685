/*
 * Wraps a DevExpress GridOptionsCustomization and exposes only AllowColumnResizing. It is read and
 * written directly on the object passed to the constructor.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsCustomization
    {
        private GridOptionsCustomization _wrappedGridOptionsCustomization;
        public LormeNixDevExGridOptionsCustomization(GridOptionsCustomization options)
        {
            _wrappedGridOptionsCustomization = options;
        }

        public bool AllowColumnResizing
        {
            get { return _wrappedGridOptionsCustomization.AllowColumnResizing; }
            set { _wrappedGridOptionsCustomization.AllowColumnResizing = value; }
        }
    }
}
