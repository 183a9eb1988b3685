using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Controls;
using Unity;

namespace LormeNix.Projects.UI.Structures
{
	/// <summary>
	/// Interaction logic for StructuresOverview.xaml
	/// </summary>
	public partial class StructuresOverview : UserControl
	{
		public StructuresOverview()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Unity injects the view model here, which makes it the DataContext the XAML bindings
		/// read.
		/// </summary>
		[Dependency]
		public StructuresOverviewViewModel ViewModel
		{
			get
			{
				return (StructuresOverviewViewModel)DataContext;
			}
			set
			{
				DataContext = value;
			}
		}

		/// <summary>
		/// This is to remove the bugs of LookUpEdit in DXDataGrid which wrongly displays the SelectedItem on Loaded Event.
		/// </summary>
		private void ManufacturingFacilitySelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			var lookup = sender as CustomLookUpEdit;
			if (lookup != null)
			{
				// Forces the editor's index back to the view model's selection; IndexOf gives -1
				// when that selection is null or not in the list.
				lookup.SelectedIndex = ViewModel.ManufacturingFacilities.IndexOf(ViewModel.SelectedManufacturingFacility);
			}
		}
	}
}
