/*
 * Wraps DevExpress GridOptionsView and forwards display settings to the object given to the
 * constructor: headers, indicator, group panel, footer and even or odd row appearance. Every
 * property except GroupFooterShowMode is a bool read and written directly. GroupFooterShowMode is
 * translated between the LormeNix and DevExpress enums by GroupFooterShowModeConverter on each get
 * and set. Only the reference is held, so writes take effect on the wrapped options right away and
 * are visible to any other holder of that object.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsView
    {
        private GridOptionsView _wrappedGridOptionsView;

        public LormeNixDevExGridOptionsView(GridOptionsView view)
        {
            _wrappedGridOptionsView = view;
        }

        public bool ShowColumnHeaders
        {
            get { return _wrappedGridOptionsView.ShowColumnHeaders; }
            set { _wrappedGridOptionsView.ShowColumnHeaders = value; }
        }

        public bool ShowIndicator
        {
            get { return _wrappedGridOptionsView.ShowIndicator; }
            set { _wrappedGridOptionsView.ShowIndicator = value; }
        }

        public bool ColumnAutoWidth
        {
            get { return _wrappedGridOptionsView.ColumnAutoWidth; }
            set { _wrappedGridOptionsView.ColumnAutoWidth = value; }
        }

        public bool ShowGroupPanel
        {
            get { return _wrappedGridOptionsView.ShowGroupPanel; }
            set { _wrappedGridOptionsView.ShowGroupPanel = value; }
        }

        public bool ShowGroupedColumns
        {
            get { return _wrappedGridOptionsView.ShowGroupedColumns; }
            set { _wrappedGridOptionsView.ShowGroupedColumns = value; }
        }

        /// <summary>
        /// Passed straight to DevExpress; this wrapper does no HTML handling of its own.
        /// </summary>
        public bool AllowHtmlDrawGroups
        {
            get { return _wrappedGridOptionsView.AllowHtmlDrawGroups; }
            set { _wrappedGridOptionsView.AllowHtmlDrawGroups = value; }
        }

        public bool ShowAutoFilterRow
        {
            get { return _wrappedGridOptionsView.ShowAutoFilterRow; }
            set { _wrappedGridOptionsView.ShowAutoFilterRow = value; }
        }

        /// <summary>
        /// The even and odd row settings are separate flags, so enabling one leaves the other as it
        /// was.
        /// </summary>
        public bool EnableAppearanceEvenRow
        {
            get { return _wrappedGridOptionsView.EnableAppearanceEvenRow; }
            set { _wrappedGridOptionsView.EnableAppearanceEvenRow = value; }
        }

        public bool EnableAppearanceOddRow
        {
            get { return _wrappedGridOptionsView.EnableAppearanceOddRow; }
            set { _wrappedGridOptionsView.EnableAppearanceOddRow = value; }
        }

        /// <summary>
        /// Converted on every get and set rather than cached.
        /// </summary>
        public LormeNixDevExGroupFooterShowMode GroupFooterShowMode
        {
            get { return GroupFooterShowModeConverter.ConvertFromDevExpress(_wrappedGridOptionsView.GroupFooterShowMode); }
            set { _wrappedGridOptionsView.GroupFooterShowMode = GroupFooterShowModeConverter.ConvertFromLormeNix(value); }
        }

        /// <summary>
        /// Controls the view footer; group footers are governed separately by GroupFooterShowMode.
        /// </summary>
        public bool ShowFooter
        {
            get { return _wrappedGridOptionsView.ShowFooter; }
            set { _wrappedGridOptionsView.ShowFooter = value; }
        }

        public bool ShowViewCaption
        {
            get { return _wrappedGridOptionsView.ShowViewCaption; }
            set { _wrappedGridOptionsView.ShowViewCaption = value; }
        }
    }
}
