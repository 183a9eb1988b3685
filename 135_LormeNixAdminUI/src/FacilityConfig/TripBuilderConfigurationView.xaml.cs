/*
 * Code-behind for a trip vehicle configuration tab; Unity injects the view model into ViewModel,
 * which stores it as the DataContext that bindings read.
 */
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
	[FusionInjection("FacilityResourceManagement", 4)]
	public partial class TripBuilderConfigurationView : TabItem
	{
		public TripBuilderConfigurationView()
		{
			InitializeComponent();
		}

		[Dependency]
		public TripBuilderConfigurationViewModel ViewModel
		{
			get { return (TripBuilderConfigurationViewModel)DataContext; }
			set { if (value != DataContext) DataContext = value; }
		}
	}
}
