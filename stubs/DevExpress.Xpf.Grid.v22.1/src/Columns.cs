// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1): a column's visibility, order,
// width, templates, sorting, grouping, filter and unbound expression; tree list columns; summaries
// and the data a summary or group row shows; row handles, cell editors, hit testing of table and
// tree list views, and the events of a view's filter text and expression editor.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
    public enum FilterPopupMode
    {
        Default,
        List,
        CheckedList,
        Custom,
    }

    public enum AutoFilterCondition
    {
        Default,
        Like,
        Equals,
        Contains,
    }

    public enum TableViewSelectMode
    {
        None,
        Row,
        Cell,
        // Rows picked with Ctrl and Shift, or each click adding a row (part 067's screens).
        Extended,
        MultiSelect,
    }

    public enum TableViewHitTest
    {
        None,
        Row,
        GroupRow,
        DataArea,
        DataAreaTop,
        DataAreaBottom,
        FixedTop,
        FixedLeft,
        RowIndicatorTop,
        ColumnHeader,
        RowIndicator,
    }

    public enum TreeListViewHitTest
    {
        None,
        Row,
        DataArea,
        DataAreaTop,
        DataAreaBottom,
        FixedTop,
        FixedLeft,
        RowIndicatorTop,
        ColumnHeader,
    }

    /// <summary>A column width in device-independent pixels.</summary>
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static implicit operator GridColumnWidth(double value) => new GridColumnWidth(value);
    }

    /// <summary>What grid and tree list columns share: visibility, order, width and templates.</summary>
    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));

        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register("VisibleIndex", typeof(int), typeof(BaseColumn), new PropertyMetadata(-1));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridColumnWidth), typeof(BaseColumn), new PropertyMetadata(new GridColumnWidth(double.NaN)));

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public int VisibleIndex
        {
            get { return (int)GetValue(VisibleIndexProperty); }
            set { SetValue(VisibleIndexProperty, value); }
        }

        /// <summary>The position among the shown columns; -1 for a hidden column.</summary>
        public int ActualVisibleIndex
        {
            get { return Visible ? VisibleIndex : -1; }
            set { VisibleIndex = value; }
        }

        public GridColumnWidth Width
        {
            get { return (GridColumnWidth)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double MinWidth { get; set; } = 20;

        /// <summary>The width the column takes: its width, at least its minimum, 100 where none is set.</summary>
        public double ActualWidth => double.IsNaN(Width.Value) ? Math.Max(100, MinWidth) : Math.Max(Width.Value, MinWidth);

        public bool AllowResizing { get; set; } = true;

        public bool ActualAllowResizing => AllowResizing;

        public DefaultBoolean AllowSorting { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowEditing { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowGrouping { get; set; } = DefaultBoolean.Default;

        public bool ShowInColumnChooser { get; set; } = true;

        public DataTemplate HeaderTemplate { get; set; }

        public object HeaderToolTip { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public DataTemplateSelector CellTemplateSelector { get; set; }

        public Style CellStyle { get; set; }
    }

    public partial class ColumnBase : IDataColumnInfo
    {
        public int GroupIndex { get; set; } = -1;

        public ColumnSortMode SortMode { get; set; }

        public FilterPopupMode FilterPopupMode { get; set; }

        public AutoFilterCondition AutoFilterCondition { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        public string UnboundExpression { get; set; }

        public bool HasTotalSummaries { get; set; }
    }

    public class TreeListColumn : ColumnBase
    {
    }

    public class TreeListColumnCollection : ObservableCollection<TreeListColumn>
    {
    }

    public partial class TreeListControl
    {
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
    }

    /// <summary>A total or group summary of a column's values.</summary>
    public partial class GridSummaryItem : FrameworkContentElement
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public bool Visible { get; set; } = true;
    }

    public partial class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
    }

    /// <summary>What a summary cell shows: its column and value.</summary>
    public class GridColumnSummaryData
    {
        public ColumnBase Column { get; set; }

        public object Value { get; set; }
    }

    public class GridGroupSummaryData : GridColumnSummaryData
    {
    }

    public class GridTotalSummaryData : GridColumnSummaryData
    {
    }

    /// <summary>What a group row's value cell shows.</summary>
    public class GridGroupValueData
    {
        public ColumnBase Column { get; set; }

        public object Value { get; set; }
    }

    public class GroupRowData : RowData
    {
    }

    /// <summary>A row handle; its value is the row's index, negative for a group row.</summary>
    public sealed class RowHandle
    {
        public RowHandle(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public static implicit operator int(RowHandle handle) => handle.Value;

        public static implicit operator RowHandle(int value) => new RowHandle(value);
    }

    public partial class RowData
    {
        public static readonly DependencyProperty RowDataProperty =
            DependencyProperty.RegisterAttached("RowData", typeof(RowData), typeof(RowData), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>The row data of the row an element stands in.</summary>
        public static RowData GetRowData(DependencyObject element) => (RowData)element.GetValue(RowDataProperty);

        public static void SetRowData(DependencyObject element, RowData value) => element.SetValue(RowDataProperty, value);
    }

    /// <summary>The editor inside a grid cell.</summary>
    public class CellEditor : ContentControl
    {
    }

    public class CustomFilterDisplayTextEventArgs : RoutedEventArgs
    {
        public CustomFilterDisplayTextEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>The filter criteria whose text is shown; a handler may change it.</summary>
        public object Value { get; set; }
    }

    public delegate void CustomFilterDisplayTextEventHandler(object sender, CustomFilterDisplayTextEventArgs e);

    public class UnboundExpressionEditorEventArgs : RoutedEventArgs
    {
        public UnboundExpressionEditorEventArgs(IDataColumnInfo column)
        {
            Column = column;
        }

        public IDataColumnInfo Column { get; }

        public ExpressionEditorMode ExpressionEditorMode { get; set; }

        public AutoCompleteExpressionEditorControl AutoCompleteExpressionEditorControl { get; } = new AutoCompleteExpressionEditorControl();

        private DevExpress.Xpf.ExpressionEditor.ExpressionEditorControl _expressionEditorControl;

        /// <summary>The editor shown: the auto-complete one in that mode, else a plain editor of the same expression.</summary>
        public DevExpress.Xpf.ExpressionEditor.ExpressionEditorControl ExpressionEditorControl =>
            ExpressionEditorMode == ExpressionEditorMode.AutoComplete
                ? AutoCompleteExpressionEditorControl
                : _expressionEditorControl ??= new DevExpress.Xpf.ExpressionEditor.ExpressionEditorControl { Expression = AutoCompleteExpressionEditorControl.Expression };
    }

    public delegate void UnboundExpressionEditorEventHandler(object sender, UnboundExpressionEditorEventArgs e);

    /// <summary>Visits what a hit test found: a row or a group row.</summary>
    public abstract class HitTestVisitorBase
    {
        private bool _stopped;

        /// <summary>The element the hit test found.</summary>
        protected internal FrameworkElement HitElement { get; internal set; }

        internal bool IsStopped => _stopped;

        public virtual void VisitRow(int rowHandle)
        {
        }

        public virtual void VisitGroupRow(int rowHandle)
        {
        }

        protected void StopHitTesting()
        {
            _stopped = true;
        }
    }

    public abstract class TableViewHitTestVisitorBase : HitTestVisitorBase
    {
    }

    public abstract class TreeListViewHitTestVisitorBase : HitTestVisitorBase
    {
    }

    /// <summary>What lies under a point of a view: the kind of area and the row there.</summary>
    public abstract class HitInfoBase<THitTest>
    {
        protected HitInfoBase(THitTest hitTest, int rowHandle, FrameworkElement element)
        {
            HitTest = hitTest;
            RowHandle = rowHandle;
            Element = element;
        }

        public THitTest HitTest { get; }

        public int RowHandle { get; }

        public FrameworkElement Element { get; }

        public bool InRow => RowHandle != int.MinValue;

        /// <summary>Lets the visitor visit the row found: a group row where the handle is negative.</summary>
        public void Accept(HitTestVisitorBase visitor)
        {
            if (!InRow)
            {
                return;
            }

            visitor.HitElement = Element;
            if (RowHandle < 0)
            {
                visitor.VisitGroupRow(RowHandle);
            }
            else
            {
                visitor.VisitRow(RowHandle);
            }
        }
    }

    public partial class TableViewHitInfo : HitInfoBase<TableViewHitTest>
    {
        public TableViewHitInfo(TableViewHitTest hitTest, int rowHandle, FrameworkElement element) : base(hitTest, rowHandle, element)
        {
        }
    }

    public class TreeListViewHitInfo : HitInfoBase<TreeListViewHitTest>
    {
        public TreeListViewHitInfo(TreeListViewHitTest hitTest, int rowHandle, FrameworkElement element) : base(hitTest, rowHandle, element)
        {
        }
    }
}
