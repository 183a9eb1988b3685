using System;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
	[FusionInjection("FacilityOverview", 4)]
	public partial class TriggersView
	{
		public TriggersView()
		{
			InitializeComponent();
		}

		[Dependency]
		public TriggersViewModel ViewModel
		{
			get { return DataContext as TriggersViewModel; }
			// Assigning only when the view model differs avoids rebinding the whole view to the
			// same instance.
			set { if (DataContext != value) DataContext = value; }
		}

		private void ListBox_1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ListBox_1.SelectedItem != null)
			{
				// First, ensure the selected item is scrolled into view.
				ListBox_1.ScrollIntoView(ListBox_1.SelectedItem);
				// Then, set focus on the container of the selected item.
				var selectedListItem = ListBox_1.ItemContainerGenerator.ContainerFromIndex(ListBox_1.SelectedIndex) as ListBoxItem;
				// The container can be null when the item has not been generated yet, for example
				// under virtualization; in that case focus is skipped.
				if (selectedListItem != null)
				{
					// This focuses the selected ListBoxItem.
					Dispatcher.BeginInvoke(new Action(() => selectedListItem.Focus()), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
				}
			}
		}
	}
}
