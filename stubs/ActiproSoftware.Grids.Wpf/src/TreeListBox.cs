// Stand-in for ActiproSoftware.Grids.Wpf's tree list box and tree list view, as the report
// comparison and context selection windows (part 100) use them: a tree whose items' children,
// expansion and selection come from its item adapter, and the tree with columns, each row showing
// one cell per column through the column's cell template; and the namespaces the windows import
// and of which they call no type.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>Tells a tree list box what it needs to know of an item; a derived adapter answers for its items.</summary>
    public abstract class TreeListBoxItemAdapter
    {
        /// <summary>The name of the item property that holds whether the item is expanded.</summary>
        public string IsExpandedPath { get; set; }

        /// <summary>The name of the item property that holds whether the item is selected.</summary>
        public string IsSelectedPath { get; set; }

        public abstract bool CanHaveChildren(TreeListBox ownerControl, object item);

        public abstract IEnumerable GetChildren(TreeListBox ownerControl, object item);

        public abstract bool GetIsDraggable(TreeListBox ownerControl, object item);

        public abstract bool GetIsEditable(TreeListBox ownerControl, object item);

        public abstract bool GetIsEditing(TreeListBox ownerControl, object item);

        public abstract bool GetIsExpanded(TreeListBox ownerControl, object item);

        public abstract bool GetIsLoading(TreeListBox ownerControl, object item);

        public abstract bool GetIsSelectable(TreeListBox ownerControl, object item);

        public abstract bool GetIsSelected(TreeListBox ownerControl, object item);

        public abstract string GetPath(TreeListBox ownerControl, object item);

        public abstract void SetIsExpanded(TreeListBox ownerControl, object item, bool value);

        public abstract void SetIsSelected(TreeListBox ownerControl, object item, bool value);
    }

    /// <summary>A tree whose item adapter gives each item's children and keeps its expansion and selection.</summary>
    public class TreeListBox : TreeView
    {
        public TreeListBoxItemAdapter ItemAdapter { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListBoxItem(this);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListBoxItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            PrepareRow((TreeListBoxItem)element, item);
        }

        /// <summary>Fills a row from the adapter: its children, whether it is expanded and selected.</summary>
        internal virtual void PrepareRow(TreeListBoxItem row, object item)
        {
            var adapter = ItemAdapter;
            if (adapter == null)
            {
                return;
            }

            if (adapter.CanHaveChildren(this, item))
            {
                row.ItemsSource = adapter.GetChildren(this, item);
            }

            row.IsExpanded = adapter.GetIsExpanded(this, item);
            row.IsSelected = adapter.GetIsSelectable(this, item) && adapter.GetIsSelected(this, item);
            row.Expanded += (s, e) => { if (e.OriginalSource == row) adapter.SetIsExpanded(this, item, true); };
            row.Collapsed += (s, e) => { if (e.OriginalSource == row) adapter.SetIsExpanded(this, item, false); };
            row.Selected += (s, e) => { if (e.OriginalSource == row) adapter.SetIsSelected(this, item, true); };
            row.Unselected += (s, e) => { if (e.OriginalSource == row) adapter.SetIsSelected(this, item, false); };
        }
    }

    /// <summary>A row of a tree list box; its child rows are rows of the same tree.</summary>
    public class TreeListBoxItem : TreeViewItem
    {
        private readonly TreeListBox _owner;

        public TreeListBoxItem(TreeListBox owner)
        {
            _owner = owner;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListBoxItem(_owner);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListBoxItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            _owner.PrepareRow((TreeListBoxItem)element, item);
        }
    }

    /// <summary>A column of a tree list view: its header and the template of its cells.</summary>
    public class TreeListViewColumn : GridViewColumn
    {
    }

    /// <summary>A tree list box whose rows show one cell per column.</summary>
    public class TreeListView : TreeListBox
    {
        public ObservableCollection<TreeListViewColumn> Columns { get; } = new ObservableCollection<TreeListViewColumn>();

        internal override void PrepareRow(TreeListBoxItem row, object item)
        {
            base.PrepareRow(row, item);
            if (row.HeaderTemplate == null && Columns.Count > 0)
            {
                var cells = new FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
                cells.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, Orientation.Horizontal);
                foreach (TreeListViewColumn column in Columns)
                {
                    var cell = new FrameworkElementFactory(typeof(ContentPresenter));
                    cell.SetBinding(ContentPresenter.ContentProperty, new Binding());
                    cell.SetValue(ContentPresenter.ContentTemplateProperty, column.CellTemplate);
                    if (!double.IsNaN(column.Width))
                    {
                        cell.SetValue(WidthProperty, column.Width);
                    }

                    cells.AppendChild(cell);
                }

                row.HeaderTemplate = new DataTemplate { VisualTree = cells };
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.Filtering
{
    /// <summary>The report composer's block container (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.Input
{
    /// <summary>The output scheme window (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
