/*
 * Code-behind for a configuration window that exposes its DataContext as a typed view model and
 * handles two bar-button clicks, which expand or collapse the tree list nodes under the focused
 * node.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows;

namespace LormeNix.Admin.UI.SystemConfig
{
	/// <summary>
	/// Interaction logic for ItemSummaryValuesConfigurationWindow.xaml
	/// </summary>
	public partial class ItemSummaryValuesConfigurationWindow : Window
	{
		#region PROPERTIES

		public ItemSummaryValuesConfigurationViewModel ViewModel
		{
			// The cast returns null when DataContext is null and throws if DataContext holds
			// another type.
			get { return (ItemSummaryValuesConfigurationViewModel)DataContext; }
			set { this.DataContext = value; }
		}

		#endregion

		#region CONSTRUCTORS 

		public ItemSummaryValuesConfigurationWindow()
		{
			InitializeComponent();
		}

		#endregion

		#region EVENT HANDLERS

		private void ExpandAllButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Only the focused node and its descendants expand, not the whole tree; with no
			// focused node the click does nothing.
			TreeListNode rootNode = this._configurationsView.FocusedNode;
			if (rootNode != null)
			{
				rootNode.ExpandAll();
			}
		}

		private void CollapseAllButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Collapses only the focused node's subtree.
			TreeListNode rootNode = this._configurationsView.FocusedNode;
			if (rootNode != null)
			{
				rootNode.CollapseAll();
			}

		}

		#endregion
	}
}
