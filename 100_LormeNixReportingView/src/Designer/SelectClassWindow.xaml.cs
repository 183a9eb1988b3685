/*
 * Code-behind for a class-picker dialog that restores two checkbox settings through UISettings.
 * The constructor reads the watched values into readonly fields, and the Loaded handler writes
 * them back to the checkboxes and focuses the class tree.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources.Properties;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for SelectClassWindow.xaml
	/// </summary>
	public partial class SelectClassWindow : BaseWindow
	{
		#region Fields
		private readonly bool _showOnlyPublishedClasses;
		private readonly bool _showNamespace;
		#endregion

		#region Constructors
		public SelectClassWindow()
		{
			Loaded += OnLoaded;

			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);

			// WatchProperty must run after InitializeComponent because the named checkboxes it
			// watches are only created there. ValueToBool receives false here and true for the
			// namespace box as its second argument.
			_showOnlyPublishedClasses = UISettings.ValueToBool(UISettings.WatchProperty(this, _showOnlyPublishedClassesCheckBox, "IsChecked"), false);
			_showNamespace = UISettings.ValueToBool(UISettings.WatchProperty(this, _showNamespaceCheckBox, "IsChecked"), true);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			_showOnlyPublishedClassesCheckBox.IsChecked = _showOnlyPublishedClasses;
			_showNamespaceCheckBox.IsChecked = _showNamespace;
			_classTree.Focus();
		}

		private void BringIntoView(object sender, RoutedEventArgs e)
		{
			// Only a selected TreeViewItem that is the event source is scrolled into view. Events
			// from any other element are ignored.
			if (e.Source is TreeViewItem treeViewEntry && treeViewEntry.IsSelected)
			{
				treeViewEntry.BringIntoView();
			}
		}
		#endregion
	}
}
