// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1): the grid's columns and their
// sorting, its selected items and selection mode with the selection events, the filter with its
// change event, the row and value of a cell being edited, the menu information of a grid cell, and
// the XAML namespace map of the grid.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Data.Filtering;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row,
        Cell,
        MultipleRow,
    }

    public partial class ColumnBase
    {
        public static readonly DependencyProperty SortIndexProperty =
            DependencyProperty.Register("SortIndex", typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));

        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register("SortOrder", typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None));

        public int SortIndex
        {
            get { return (int)GetValue(SortIndexProperty); }
            set { SetValue(SortIndexProperty, value); }
        }

        public ColumnSortOrder SortOrder
        {
            get { return (ColumnSortOrder)GetValue(SortOrderProperty); }
            set { SetValue(SortOrderProperty, value); }
        }
    }

    public partial class GridColumnCollection : ObservableCollection<GridColumn>
    {
        /// <summary>The column bound to the field; null where none is.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object oldItem, object newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; }

        public object NewItem { get; }
    }

    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public partial class EditGridCellData
    {
        /// <summary>The item of the cell's row.</summary>
        public object Row => RowData?.Row;

        /// <summary>The cell's value: the row item's field that the column names.</summary>
        public object Value => Row == null || Column == null ? null : TypeDescriptor.GetProperties(Row)[Column.FieldName]?.GetValue(Row);
    }

    /// <summary>What a grid cell's context menu was opened on.</summary>
    public class GridCellMenuInfo
    {
        public RowData Row { get; set; }

        /// <summary>The grid or tree list whose cell the menu was opened on.</summary>
        public DataControlBase DataControl { get; set; }
    }

    public partial class GridControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridControl), new PropertyMetadata(null, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(GridControl), new PropertyMetadata(null, OnSelectedItemsChanged));

        public static readonly DependencyProperty FilterCriteriaProperty =
            DependencyProperty.Register("FilterCriteria", typeof(CriteriaOperator), typeof(GridControl), new PropertyMetadata(null, OnFilterCriteriaChanged));

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public MultiSelectMode SelectionMode { get; set; }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>The selected rows; a list the grid keeps in step with its selection.</summary>
        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty) ?? (IList)(SelectedItems = new ObservableCollection<object>()); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public CriteriaOperator FilterCriteria
        {
            get { return (CriteriaOperator)GetValue(FilterCriteriaProperty); }
            set { SetValue(FilterCriteriaProperty, value); }
        }

        public event SelectedItemChangedEventHandler SelectedItemChanged;

        public event GridSelectionChangedEventHandler SelectionChanged;

        public event RoutedEventHandler FilterChanged;

        /// <summary>The list index of a row's item; -1 where the grid does not hold it.</summary>
        public int FindRow(object item) => Rows.IndexOf(item);

        /// <summary>The row handle of a list index; rows are not grouped, so a handle is the index.</summary>
        public int GetRowHandleByListIndex(int listIndex) => listIndex;

        public void ClearSorting()
        {
            foreach (var column in Columns)
            {
                column.SortOrder = ColumnSortOrder.None;
                column.SortIndex = -1;
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridControl)d).SelectedItemChanged?.Invoke(d, new SelectedItemChangedEventArgs(e.OldValue, e.NewValue));
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (GridControl)d;
            if (e.OldValue is INotifyCollectionChanged oldList)
            {
                oldList.CollectionChanged -= grid.OnSelectionListChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newList)
            {
                newList.CollectionChanged += grid.OnSelectionListChanged;
            }
            grid.OnSelectionListChanged(grid, null);
        }

        private void OnSelectionListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridControl)d).FilterChanged?.Invoke(d, new RoutedEventArgs());
        }
    }
}
