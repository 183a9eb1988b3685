/*
 * Wraps DevExpress column views and their filter and view option objects so callers work with
 * LormeNix types only. Each wrapper keeps a reference to the vendor object and forwards every read
 * and write to it, so changes reach the live view at once. Option, editor and column properties
 * build a new wrapper on every read, so the results should not be compared by reference or used to
 * hold state.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Filter;
using DevExpress.XtraGrid.Views.Base;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExColumnView
    {
        private DevExpress.XtraGrid.Views.Base.ColumnView _wrappedColumnView;

        public LormeNixDevExColumnView(DevExpress.XtraGrid.Views.Base.ColumnView view)
        {
            _wrappedColumnView = view;
        }

        /// <summary>
        /// A fresh options wrapper is created on each read, but setting ShowButtonMode through it
        /// still changes this view because the wrapper forwards to the same vendor options object.
        /// </summary>
        public LormeNixDevExColumnViewOptionsView OptionsView
        {
            get { return new LormeNixDevExColumnViewOptionsView(_wrappedColumnView.OptionsView); }
        }

        /// <summary>
        /// Combo box editors come back as LormeNixDevExComboBoxEdit so callers can cast down; other
        /// editors as the base wrapper; null when no editor is open.
        /// </summary>
        public LormeNixDevExBaseEdit ActiveEditor
        {
            get
            {
                BaseEdit activeEditor = _wrappedColumnView.ActiveEditor;
                if (activeEditor != null)
                {
                    // Only combo boxes get the derived wrapper; every other editor type falls back
                    // to the base wrapper, which has no combo-specific members.
                    var cbe = activeEditor as DevExpress.XtraEditors.ComboBoxEdit;
                    if (cbe != null)
                    {
                        return new LormeNixDevExComboBoxEdit(cbe);
                    }
                    else
                    {
                        return new LormeNixDevExBaseEdit(_wrappedColumnView.ActiveEditor);
                    }
                }
                return null;
            }
        }

        public LormeNixDevExGridColumn FocusedColumn
        {
            // A new wrapper is built on every read, so the result is never null and cannot be
            // tested for null to learn whether a column is focused.
            get { return new LormeNixDevExGridColumn(_wrappedColumnView.FocusedColumn); }
        }

        /// <summary>
        /// The handle is passed through unchanged, so it must be a row handle of this view; the row
        /// object comes back untyped.
        /// </summary>
        public object GetRow(int handle)
        {
            return _wrappedColumnView.GetRow(handle);
        }
    }

    /// <summary>
    /// Forwards four filter flags to the vendor filter options; every getter and setter works on
    /// the live vendor object with no caching.
    /// </summary>
    public class LormeNixDevExColumnViewOptionsFilter
    {
        private DevExpress.XtraGrid.Views.Base.ColumnViewOptionsFilter _wrappedColumnViewOptionsFilter;

        public LormeNixDevExColumnViewOptionsFilter(DevExpress.XtraGrid.Views.Base.ColumnViewOptionsFilter filter)
        {
            _wrappedColumnViewOptionsFilter = filter;
        }

        public bool AllowFilterEditor
        {
            get { return _wrappedColumnViewOptionsFilter.AllowFilterEditor; }
            set
            {
                _wrappedColumnViewOptionsFilter.AllowFilterEditor = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the most recently used filter list is allowed.</summary>
        public bool AllowMRUFilterList
        {
            get { return _wrappedColumnViewOptionsFilter.AllowMRUFilterList; }
            set
            {
                _wrappedColumnViewOptionsFilter.AllowMRUFilterList = value;
            }
        }

        public bool AllowColumnMRUFilterList
        {
            get { return _wrappedColumnViewOptionsFilter.AllowColumnMRUFilterList; }
            set
            {
                _wrappedColumnViewOptionsFilter.AllowColumnMRUFilterList = value;
            }
        }

        public bool UseNewCustomFilterDialog
        {
            get { return _wrappedColumnViewOptionsFilter.UseNewCustomFilterDialog; }
            set
            {
                _wrappedColumnViewOptionsFilter.UseNewCustomFilterDialog = value;
            }
        }
    }

    public class LormeNixDevExColumnViewOptionsView
    {
        private DevExpress.XtraGrid.Views.Base.ColumnViewOptionsView _wrappedColumnViewOptionsView;

        public LormeNixDevExColumnViewOptionsView(DevExpress.XtraGrid.Views.Base.ColumnViewOptionsView view)
        {
            _wrappedColumnViewOptionsView = view;
        }

        /// <summary>
        /// Each get and set converts between the LormeNix and DevExpress enums through
        /// ConvertFromDevExpress and ConvertFromLormeNix, so a written value reads back only as
        /// faithfully as those two conversions map it.
        /// </summary>
        public LormeNixDevExShowButtonModeEnum ShowButtonMode
        {
            get { return _wrappedColumnViewOptionsView.ShowButtonMode.ConvertFromDevExpress(); }
            set { _wrappedColumnViewOptionsView.ShowButtonMode = value.ConvertFromLormeNix(); }
        }
    }
}
