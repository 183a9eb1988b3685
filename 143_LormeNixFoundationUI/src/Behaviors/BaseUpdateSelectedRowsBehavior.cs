using System;
using System.Windows;
using System.Windows.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// Base of the behaviors that copy a value edited in one grid cell to every selected row. The
    /// subclass captures the selection when its editor gains focus and sets IsBulkUpdating; the
    /// column's FilterMethod may then exclude rows from the write.
    /// </summary>
    public abstract class BaseUpdateSelectedRowsBehavior<T> : Behavior<T> where T : BaseEdit
    {
        public static readonly DependencyProperty IsBulkUpdatingProperty =
            DependencyProperty.Register("IsBulkUpdating", typeof(bool), typeof(BaseUpdateSelectedRowsBehavior<T>), new PropertyMetadata(false));

        public static readonly DependencyProperty FilterMethodProperty =
            DependencyProperty.Register("FilterMethod", typeof(Action<BulkGridUpdateRowFilter>), typeof(BaseUpdateSelectedRowsBehavior<T>), new PropertyMetadata(null));

        protected EditGridCellData _cellData;
        protected TableView _tableView;
        protected int[] _selectedRowHandles;

        public bool IsBulkUpdating
        {
            get { return (bool)GetValue(IsBulkUpdatingProperty); }
            set { SetValue(IsBulkUpdatingProperty, value); }
        }

        public Action<BulkGridUpdateRowFilter> FilterMethod
        {
            get { return (Action<BulkGridUpdateRowFilter>)GetValue(FilterMethodProperty); }
            set { SetValue(FilterMethodProperty, value); }
        }

        /// <summary>
        /// True while a bulk edit of the captured rows is under way.
        /// </summary>
        protected bool CanEdit
        {
            get { return IsBulkUpdating && _selectedRowHandles != null; }
        }

        /// <summary>
        /// Builds the filter over the captured rows and lets the column's filter method remove rows.
        /// </summary>
        protected BulkGridUpdateRowFilter CreateFilter(GridControl gridControl)
        {
            var filter = new BulkGridUpdateRowFilter(gridControl, _selectedRowHandles ?? new int[0]);
            FilterMethod?.Invoke(filter);
            return filter;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
