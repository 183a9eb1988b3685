using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Infrastructure.UI.CustomControls
{
	/// <summary>
	/// A tree view whose nodes are <see cref="FsTreeViewItem"/>s, that selects the node of an item and
	/// lists the nodes under a node.
	/// </summary>
	public class FsTreeView : TreeView
	{
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new FsTreeViewItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is FsTreeViewItem;
		}

		/// <summary>
		/// Selects the node that shows the item, among the nodes generated so far; false where none does.
		/// </summary>
		public bool SetSelectedItem(object item)
		{
			foreach (var rootItem in Items)
			{
				var root = ItemContainerGenerator.ContainerFromItem(rootItem) as FsTreeViewItem;
				if (root == null)
				{
					continue;
				}

				if (Equals(rootItem, item))
				{
					root.IsSelected = true;
					return true;
				}

				foreach (var node in GetAllNodesOfParent(root))
				{
					if (Equals(node.DataContext, item))
					{
						node.IsSelected = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The generated nodes under a node, at every depth, parents before their children; none for null.
		/// </summary>
		public IEnumerable<FsTreeViewItem> GetAllNodesOfParent(FsTreeViewItem parent)
		{
			if (parent == null)
			{
				yield break;
			}

			foreach (var childItem in parent.Items)
			{
				var child = parent.ItemContainerGenerator.ContainerFromItem(childItem) as FsTreeViewItem;
				if (child == null)
				{
					continue;
				}

				yield return child;
				foreach (var descendant in GetAllNodesOfParent(child))
				{
					yield return descendant;
				}
			}
		}
	}

	/// <summary>A node of an <see cref="FsTreeView"/>; its child nodes are FsTreeViewItems too.</summary>
	public class FsTreeViewItem : TreeViewItem
	{
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new FsTreeViewItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is FsTreeViewItem;
		}
	}
}
