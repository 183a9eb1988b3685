using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls.GridView
{
    /// <summary>
    /// A tree view whose items show in columns: the grid view's columns, which set the width and
    /// order of each item's cells.
    /// </summary>
    public class TreeGridView : TreeView
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(System.Windows.Controls.GridView), typeof(TreeGridView), new PropertyMetadata(null));

        public System.Windows.Controls.GridView View
        {
            get { return (System.Windows.Controls.GridView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// The item that the views beside the tree show. The tree's own selection follows focus (its
        /// items set the data context of their cells), so a caller names the item here.
        /// </summary>
        public new object SelectedValue { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeGridViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeGridViewItem;
        }

        /// <summary>
        /// Expands every item of the tree, at every depth (each item's children are generated as it
        /// opens, so its expander handlers run).
        /// </summary>
        public void ExpandAll()
        {
            ExpandItems(this);
        }

        private static void ExpandItems(ItemsControl parent)
        {
            foreach (object item in parent.Items)
            {
                var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container == null)
                {
                    continue;
                }

                container.IsExpanded = true;
                container.ApplyTemplate();
                container.UpdateLayout();
                ExpandItems(container);
            }
        }
    }
}
