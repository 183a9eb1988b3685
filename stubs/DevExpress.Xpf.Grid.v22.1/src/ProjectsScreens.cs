// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the projects screens
// (part 182) use it: a grid's columns source, custom row filter and custom summary events, its detail grid and
// border flag; a table view's display flags and styles with the row element they style; a tree list's child-node selector, node
// change and double-click events; a tree list control's selected item event and selection mode;
// a column's display and edit templates; a summary item's display format; and the event raised
// when a view's editor closes; and the theme keys' XAML namespace with the grid colour keys.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.TreeList;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid/themekeys", "DevExpress.Xpf.Grid.Themes")]

namespace DevExpress.Data
{
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}

namespace DevExpress.Xpf.Grid
{
    public enum TreeDerivationMode
    {
        Selfreference,
        ChildNodesSelector,
        HierarchicalDataTemplate,
    }

    public enum ColumnFilterPopupMode
    {
        Default,
        List,
        CheckedList,
        Excel,
    }

    public enum NodeChangeType
    {
        Add,
        Remove,
        Expand,
        Collapse,
        CheckBox,
        Content,
    }

    /// <summary>Gives the child items of an item of a tree list's data.</summary>
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }

    public class RowFilterEventArgs : RoutedEventArgs
    {
        public RowFilterEventArgs(int listSourceRowIndex, bool visible)
        {
            ListSourceRowIndex = listSourceRowIndex;
            Visible = visible;
        }

        public int ListSourceRowIndex { get; }

        public bool Visible { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class EditorEventArgs : RoutedEventArgs
    {
        public EditorEventArgs(DataViewBase view, int rowHandle, ColumnBase column, BaseEdit editor)
        {
            View = view;
            RowHandle = rowHandle;
            Column = column;
            Editor = editor;
        }

        public DataViewBase View { get; }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public BaseEdit Editor { get; }
    }

    public delegate void EditorEventHandler(object sender, EditorEventArgs e);

    public class TreeListNodeChangedEventArgs : RoutedEventArgs
    {
        public TreeListNodeChangedEventArgs(TreeListNode node, NodeChangeType changeType)
        {
            Node = node;
            ChangeType = changeType;
        }

        public TreeListNode Node { get; }

        public NodeChangeType ChangeType { get; }
    }

    public delegate void TreeListNodeChangedEventHandler(object sender, TreeListNodeChangedEventArgs e);

    /// <summary>The element that shows one data row; a view's RowStyle styles it.</summary>
    public class RowControl : System.Windows.Controls.Control
    {
    }

    /// <summary>A detail shown under each master row: the data control that shows it.</summary>
    public abstract class DetailDescriptorBase : FrameworkContentElement
    {
    }

    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public DataControlBase DataControl { get; set; }

        /// <summary>The path of the master row's property that holds the detail rows.</summary>
        public string ItemsSourcePath { get; set; }
    }

    public partial class GridControl
    {
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register("ColumnsSource", typeof(IEnumerable), typeof(GridControl));

        /// <summary>The items the grid's columns are made from.</summary>
        public IEnumerable ColumnsSource
        {
            get { return (IEnumerable)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public DetailDescriptorBase DetailDescriptor { get; set; }

        public bool ShowBorder { get; set; } = true;

        /// <summary>Lets a handler decide whether a row of the list is shown.</summary>
        public event RowFilterEventHandler CustomRowFilter;

        /// <summary>Raised for each step of a summary whose type is Custom.</summary>
        public event CustomSummaryEventHandler CustomSummary;

        /// <summary>Whether a row passes the custom filter; a row no handler settles keeps its visibility.</summary>
        public bool IsRowVisibleByCustomFilter(int listSourceRowIndex, bool visible)
        {
            var args = new RowFilterEventArgs(listSourceRowIndex, visible);
            CustomRowFilter?.Invoke(this, args);
            return args.Visible;
        }

        /// <summary>Runs a custom summary over the rows: start, one calculate step per row, finalize.</summary>
        public object CalculateCustomSummary(string fieldName)
        {
            var handler = CustomSummary;
            if (handler == null)
            {
                return null;
            }

            var start = new CustomSummaryEventArgs(CustomSummaryProcess.Start, null, 0, null, null, 0, -1);
            handler(this, start);
            var total = start.TotalValue;
            for (var rowHandle = 0; rowHandle < VisibleRowCount; rowHandle++)
            {
                var row = GetRow(rowHandle);
                var value = string.IsNullOrEmpty(fieldName) ? null : GetCellValue(rowHandle, fieldName);
                var step = new CustomSummaryEventArgs(CustomSummaryProcess.Calculate, null, rowHandle, row, value, 0, -1) { TotalValue = total };
                handler(this, step);
                total = step.TotalValue;
            }

            var end = new CustomSummaryEventArgs(CustomSummaryProcess.Finalize, null, 0, null, null, 0, -1) { TotalValue = total };
            handler(this, end);
            return end.TotalValue;
        }
    }

    public partial class TreeListControl
    {
        public MultiSelectMode SelectionMode { get; set; }

        public event SelectedItemChangedEventHandler SelectedItemChanged;

        /// <summary>Selects an item and tells the handlers of the change.</summary>
        public void ChangeSelectedItem(object item)
        {
            var old = SelectedItem;
            SelectedItem = item;
            if (!Equals(old, item))
            {
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(old, item));
            }
        }
    }

    public abstract partial class DataViewBase
    {
        public bool AllowColumnFiltering { get; set; } = true;

        public bool AllowPerPixelScrolling { get; set; }

        public ColumnFilterPopupMode ColumnFilterPopupMode { get; set; }

        public Style ColumnFilterPopupStyle { get; set; }

        public static readonly DependencyProperty SearchColumnsProperty =
            DependencyProperty.Register("SearchColumns", typeof(string), typeof(DataViewBase));

        /// <summary>The field names the search panel looks in, separated by semicolons; all columns where empty.</summary>
        public string SearchColumns
        {
            get { return (string)GetValue(SearchColumnsProperty); }
            set { SetValue(SearchColumnsProperty, value); }
        }

        public bool ShowSearchPanelFindButton { get; set; }

        /// <summary>Raised when an editor of a cell closes.</summary>
        public event EditorEventHandler HiddenEditor;

        protected void RaiseHiddenEditor(int rowHandle, ColumnBase column, BaseEdit editor)
        {
            HiddenEditor?.Invoke(this, new EditorEventArgs(this, rowHandle, column, editor));
        }
    }

    public partial class TableView
    {
        public bool AllowBandedColumnMoving { get; set; } = true;

        public bool AllowBandedColumnResizing { get; set; } = true;

        public bool AllowColumnResizing { get; set; } = true;

        public System.Windows.Media.Brush AlternateRowBackground { get; set; }

        public bool UseEvenRowBackground { get; set; }

        public AutoFilterCondition ColumnFilterPopupAutoFilterMode { get; set; }

        public MultiSelectMode MultiSelectMode { get; set; }

        public DataTemplate PreviewTooltipTemplate { get; set; }

        public bool ShowPreviewToolTips { get; set; }

        public Style RowStyle { get; set; }

        public bool ShowAutoFilterRow { get; set; }

        public bool ShowBandsPanel { get; set; } = true;

        public bool ShowFixedTotalSummary { get; set; }

        public bool ShowIndicator { get; set; } = true;
    }

    public partial class TreeListView
    {
        public bool AutoExpandAllNodes { get; set; }

        public bool AutoWidth { get; set; }

        public string ChildNodesPath { get; set; }

        public IChildNodesSelector ChildNodesSelector { get; set; }

        public TreeDerivationMode TreeDerivationMode { get; set; }

        public event TreeListNodeChangedEventHandler NodeChanged;

        public event RowDoubleClickEventHandler RowDoubleClick;

        public event FilterPopupEventHandler ShowFilterPopup;

        /// <summary>The child items of an item: from the selector, else from the property ChildNodesPath names.</summary>
        public IEnumerable GetChildItems(object item)
        {
            if (ChildNodesSelector != null)
            {
                return ChildNodesSelector.SelectChildren(item);
            }

            if (item == null || string.IsNullOrEmpty(ChildNodesPath))
            {
                return null;
            }

            return System.ComponentModel.TypeDescriptor.GetProperties(item)[ChildNodesPath]?.GetValue(item) as IEnumerable;
        }

        protected void RaiseNodeChanged(TreeListNode node, NodeChangeType changeType)
        {
            NodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, changeType));
        }
    }

    public partial class ColumnBase
    {
        public DataTemplate CellDisplayTemplate { get; set; }

        public DataTemplate CellEditTemplate { get; set; }
    }

    public partial class GridSummaryItem
    {
        public string DisplayFormat { get; set; }
    }
}

namespace DevExpress.Xpf.Grid
{
    public partial class TreeListNode
    {
        public TreeListNode ParentNode { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.Themes
{
    /// <summary>The resource keys of the grid theme's colours; a theme dictionary maps them to colours.</summary>
    public static class GridSkinElementColors
    {
        public static ComponentResourceKey BackgroundColor2Key { get; } = new ComponentResourceKey(typeof(GridSkinElementColors), "BackgroundColor2");

        public static ComponentResourceKey ForegroundBrushKey { get; } = new ComponentResourceKey(typeof(GridSkinElementColors), "ForegroundBrush");
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    // The package's tree list namespace, which callers import; the node itself stands in DevExpress.Xpf.Grid.
    /// <summary>The data of a tree list row: its row (RowData) and the node that shows it.</summary>
    public class TreeListRowData : RowData
    {
        public TreeListNode Node { get; set; }
    }
}
