// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the materials inventory,
// aggregate and application screens (part 067) use it: a column's auto-filter and filtering switches,
// the grid's sort infos (each sorts its column, in the order of the list), the items of a column's
// filter popup, the presenter of a column's custom filter (its filter becomes the grid's), and the
// tree list view's expanding of all nodes.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public partial class GridColumn
    {
        /// <summary>Whether the column's cell of the auto-filter row takes a filter value.</summary>
        public bool AllowAutoFilter { get; set; } = true;

        /// <summary>Whether the column can be filtered (its filter popup); Default leaves it to the view.</summary>
        public DefaultBoolean AllowColumnFiltering { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>The sort of a column named by its field: ascending unless told otherwise.</summary>
    public class GridSortInfo
    {
        public GridSortInfo()
        {
        }

        public GridSortInfo(string fieldName, ListSortDirection sortOrder = ListSortDirection.Ascending)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }

        public ListSortDirection SortOrder { get; set; }
    }

    public class GridSortInfoCollection : ObservableCollection<GridSortInfo>
    {
    }

    public partial class GridControl
    {
        private GridSortInfoCollection _sortInfo;

        /// <summary>
        /// The grid's sorts, first one first: each entry sorts its column with the entry's index as
        /// SortIndex. Entries whose column ClearSorting has unsorted are dropped when the list is read.
        /// </summary>
        public GridSortInfoCollection SortInfo
        {
            get
            {
                if (_sortInfo == null)
                {
                    _sortInfo = new GridSortInfoCollection();
                    _sortInfo.CollectionChanged += OnSortInfoChanged;
                }

                for (int i = _sortInfo.Count - 1; i >= 0; i--)
                {
                    if (Columns[_sortInfo[i].FieldName] is GridColumn column && column.SortOrder == ColumnSortOrder.None)
                    {
                        _sortInfo.RemoveAt(i);
                    }
                }

                return _sortInfo;
            }
        }

        private void OnSortInfoChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            for (int i = 0; i < _sortInfo.Count; i++)
            {
                if (Columns[_sortInfo[i].FieldName] is GridColumn column)
                {
                    column.SortIndex = i;
                    column.SortOrder = _sortInfo[i].SortOrder == ListSortDirection.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                }
            }
        }
    }

    /// <summary>An item of a column's filter popup: the text shown and the value (a criteria) it picks.</summary>
    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }

        public object EditValue { get; set; }

        public override string ToString() => DisplayValue?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Presents a column's custom filter controls, which get the presenter as their data context; the
    /// filter they set becomes the filter of the grid the presenter names.
    /// </summary>
    public class CustomColumnFilterContentPresenter : ContentPresenter
    {
        public static readonly DependencyProperty CustomColumnFilterProperty =
            DependencyProperty.Register("CustomColumnFilter", typeof(CriteriaOperator), typeof(CustomColumnFilterContentPresenter), new PropertyMetadata(null, OnCustomColumnFilterChanged));

        public static readonly DependencyProperty GridControlProperty =
            DependencyProperty.Register("GridControl", typeof(GridControl), typeof(CustomColumnFilterContentPresenter));

        public CustomColumnFilterContentPresenter()
        {
            DataContext = this;
        }

        public CriteriaOperator CustomColumnFilter
        {
            get { return (CriteriaOperator)GetValue(CustomColumnFilterProperty); }
            set { SetValue(CustomColumnFilterProperty, value); }
        }

        public GridControl GridControl
        {
            get { return (GridControl)GetValue(GridControlProperty); }
            set { SetValue(GridControlProperty, value); }
        }

        private static void OnCustomColumnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = (CustomColumnFilterContentPresenter)d;
            if (presenter.GridControl != null)
            {
                presenter.GridControl.FilterCriteria = (CriteriaOperator)e.NewValue;
            }
        }
    }

    public partial class TreeListView
    {
        /// <summary>Shows the rows under every node: this tree list lists all rows, so the layout is renewed.</summary>
        public void ExpandAllNodes()
        {
            (DataControl as GridControl)?.RefreshData();
            InvalidateMeasure();
        }
    }
}
