using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls.GridView
{
    /// <summary>
    /// An item of a <see cref="TreeGridView"/>: a tree view item whose children are items of the
    /// same kind, so the screens find each level's containers as tree grid view items.
    /// </summary>
    public class TreeGridViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeGridViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeGridViewItem;
        }
    }
}
