using System.Windows;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Helpers
{
    public static partial class DxGridHelper
    {
        /// <summary>
        /// The content loaded once from a column's cell template, kept on the column: shared by every
        /// row and only read for its bindings (the scheduling grids' column sorter, part 183), never shown.
        /// </summary>
        public static readonly DependencyProperty GridColumnDependencyObjectProperty =
            DependencyProperty.RegisterAttached("GridColumnDependencyObject", typeof(DependencyObject), typeof(DxGridHelper), new PropertyMetadata(null));

        /// <summary>The content kept on the column; null before any was set.</summary>
        public static DependencyObject GetGridColumnDependencyObject(ColumnBase column)
        {
            return (DependencyObject)column.GetValue(GridColumnDependencyObjectProperty);
        }

        public static void SetGridColumnDependencyObject(ColumnBase column, DependencyObject value)
        {
            column.SetValue(GridColumnDependencyObjectProperty, value);
        }
    }
}
