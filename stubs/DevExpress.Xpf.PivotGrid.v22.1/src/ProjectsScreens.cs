// Stand-in for more of DevExpress.Xpf.PivotGrid (DevExpress.Xpf.PivotGrid.v22.1), as the projects
// screens (part 182) use it: the pivot grid's XAML namespace, its data source with the event raised
// when it changes, the custom sort of a field's values, and a field's area, cell template and sort mode.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pivotgrid", "DevExpress.Xpf.PivotGrid")]

namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldArea
    {
        RowArea,
        ColumnArea,
        FilterArea,
        DataArea,
    }

    public enum FieldSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom,
        None,
    }

    public class PivotCustomFieldSortEventArgs : EventArgs
    {
        public PivotCustomFieldSortEventArgs(PivotGridField field, object value1, object value2)
        {
            Field = field;
            Value1 = value1;
            Value2 = value2;
        }

        public PivotGridField Field { get; }

        public object Value1 { get; }

        public object Value2 { get; }

        /// <summary>Less than, equal to or greater than 0 as the first value sorts before, with or after the second.</summary>
        public int Result { get; set; }

        /// <summary>Set where Result holds the order; else the values sort by themselves.</summary>
        public bool Handled { get; set; }
    }

    public delegate void PivotCustomFieldSortEventHandler(object sender, PivotCustomFieldSortEventArgs e);

    public partial class PivotGridField
    {
        public FieldArea Area { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public FieldSortMode SortMode { get; set; }
    }

    public partial class PivotGridControl
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(object), typeof(PivotGridControl), new PropertyMetadata(null, OnDataSourceChanged));

        public static readonly RoutedEvent DataSourceChangedEvent =
            EventManager.RegisterRoutedEvent("DataSourceChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PivotGridControl));

        /// <summary>The records the grid sums up: an enumerable of objects whose properties the fields name.</summary>
        public object DataSource
        {
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public event RoutedEventHandler DataSourceChanged
        {
            add { AddHandler(DataSourceChangedEvent, value); }
            remove { RemoveHandler(DataSourceChangedEvent, value); }
        }

        /// <summary>Lets a handler order the values of a field whose sort mode is Custom.</summary>
        public event PivotCustomFieldSortEventHandler CustomFieldSort;

        /// <summary>Compares two values of a field: by the custom sort where a handler settles it, else by value.</summary>
        public int CompareFieldValues(PivotGridField field, object value1, object value2)
        {
            if (field != null && field.SortMode == FieldSortMode.Custom && CustomFieldSort != null)
            {
                var args = new PivotCustomFieldSortEventArgs(field, value1, value2);
                CustomFieldSort(this, args);
                if (args.Handled)
                {
                    return args.Result;
                }
            }

            return System.Collections.Comparer.Default.Compare(value1, value2);
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (PivotGridControl)d;
            grid.RaiseEvent(new RoutedEventArgs(DataSourceChangedEvent, grid));
        }
    }

    /// <summary>
    /// The records behind a pivot grid cell (PivotGridControl.CreateDrillDownDataSource), with
    /// which the pricing details table reads and edits the cell's values.
    /// </summary>
    public partial class PivotDrillDownDataSource
    {
    }
}
