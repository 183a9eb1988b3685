// Stand-in for the DevExpress.Xpf.Grid members that the scheduling screens (part 183) use: the
// auto-filter row's handle, a column's display template, the focused-cell mark of a cell element,
// the data behind a cell (its row's handle), the cell presenters the helpers search for, and a
// total summary added by its kind and field.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataControlBase
    {
        /// <summary>The handle of the auto-filter row.</summary>
        public const int AutoFilterRowHandle = -2147483646;
    }

    public partial class ColumnBase
    {
        /// <summary>The template of the column's cells while they are not edited.</summary>
        public ControlTemplate DisplayTemplate { get; set; }
    }

    public abstract partial class DataViewBase
    {
        /// <summary>Marks the cell element that holds the view's focused cell.</summary>
        public static readonly DependencyProperty IsFocusedCellProperty =
            DependencyProperty.RegisterAttached("IsFocusedCell", typeof(bool), typeof(DataViewBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>Whether the element is (or stands in) the view's focused cell.</summary>
        public static bool GetIsFocusedCell(DependencyObject element) => (bool)element.GetValue(IsFocusedCellProperty);

        public static void SetIsFocusedCell(DependencyObject element, bool value) => element.SetValue(IsFocusedCellProperty, value);
    }

    /// <summary>The data of a grid element: <see cref="Data"/> describes the row it shows.</summary>
    public abstract class GridDataBase
    {
        /// <summary>The descriptor of the element's row.</summary>
        public abstract object Data { get; }
    }

    /// <summary>Describes a grid row by its handle.</summary>
    public class RowTypeDescriptor
    {
        public RowTypeDescriptor(RowHandle rowHandle)
        {
            RowHandle = rowHandle;
        }

        public RowHandle RowHandle { get; }
    }

    public partial class EditGridCellData : GridDataBase
    {
        /// <summary>The descriptor of the cell's row: its row data's handle, else the cell's own.</summary>
        public override object Data => new RowTypeDescriptor(RowData?.RowHandle ?? new RowHandle(RowHandle));
    }

    /// <summary>The element that presents a grid cell's content.</summary>
    public class GridCellContentPresenter : ContentControl
    {
    }

    public partial class GridSummaryItemCollection
    {
        /// <summary>Adds a summary of the kind over the field's values, and gives it back.</summary>
        public GridSummaryItem Add(DevExpress.Data.SummaryItemType summaryType, string fieldName)
        {
            var item = new GridSummaryItem { SummaryType = summaryType, FieldName = fieldName };
            Add(item);
            return item;
        }
    }

    /// <summary>The light-weight editor of a grid cell.</summary>
    public class LightweightCellEditor : CellEditor
    {
    }
}
