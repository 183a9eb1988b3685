using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// This class offers access to the DevExpress class GridView in the general LormeNix
    /// namespace: the rows of the grid control's data source in the view's columns.
    /// </summary>
    public sealed partial class LormeNixDevExGridView
    {
        /// <summary>
        /// The view keeps its wrapper, so a view reached through the grid control finds it again.
        /// </summary>
        private sealed class InheritedGridView : GridView
        {
            internal InheritedGridView(LormeNixDevExGridView lormeNixOwner)
            {
                LormeNixOwner = lormeNixOwner;
            }

            internal LormeNixDevExGridView LormeNixOwner { get; }

            internal LormeNixDevExGridColumnCollection LormeNixColumns { get; private set; }

            /// <summary>
            /// The view's columns are the wrapper's collection, whose new columns are wrapped too.
            /// </summary>
            protected override GridColumnCollection CreateColumnCollection()
            {
                LormeNixColumns = new LormeNixDevExGridColumnCollection(this);
                return LormeNixColumns.WrappedColumns;
            }

            /// <summary>
            /// A master row's detail view is wrapped too, so the detail a caller opens is found again.
            /// </summary>
            protected override GridView CreateDetailInstance()
            {
                return new LormeNixDevExGridView().WrappedGridView;
            }
        }

        private readonly InheritedGridView _wrappedGridView;

        public LormeNixDevExGridView()
        {
            _wrappedGridView = new InheritedGridView(this);
        }

        /// <summary>
        /// Returns null for views not created through this wrapper.
        /// </summary>
        internal static LormeNixDevExGridView ToLormeNix(DevExpress.XtraGrid.Views.Base.BaseView view)
        {
            return (view as InheritedGridView)?.LormeNixOwner;
        }

        internal GridView WrappedGridView => _wrappedGridView;

        public LormeNixDevExGridControl GridControl
        {
            get { return _wrappedGridView.GridControl.ToLormeNix(); }
            set { _wrappedGridView.GridControl = value.WrappedGridControl; }
        }

        public LormeNixDevExGridColumnCollection Columns
        {
            get
            {
                // Reading the view's columns creates the wrapper's collection on first use.
                return _wrappedGridView.Columns == null ? null : _wrappedGridView.LormeNixColumns;
            }
        }

        /// <summary>
        /// The number of data rows, which are the rows of the grid control's data source.
        /// </summary>
        public int DataRowCount => _wrappedGridView.DataRowCount;

        /// <summary>
        /// The data source row at a row handle; null for a handle with no row.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            return _wrappedGridView.GetRow(rowHandle);
        }

        public int FocusedRowHandle
        {
            get { return _wrappedGridView.FocusedRowHandle; }
            set { _wrappedGridView.FocusedRowHandle = value; }
        }
    }
}
