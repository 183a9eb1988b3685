/*
 * WPF tab whose data context is the view model Unity injects through the ViewModel property.
 * Selection changes in the shipping-restrictions grid ask that view model to refresh its commands.
 */
namespace LormeNix.Admin.UI.Configuration
{
	using System.Windows.Controls;

	using DevExpress.Xpf.Grid;

	using LormeNix.Foundation.UI.Attributes;

	using Unity;

	[FusionInjection("SalesDeliveryArea")]
	public partial class SalesDeliveryAreasListView : TabItem
	{
		public SalesDeliveryAreasListView()
		{
			this.InitializeComponent();
		}

		[Dependency]
		public SalesDeliveryAreasListViewModel ViewModel
		{
			// Yields null while the DataContext is unset or of another type.
			get { return this.DataContext as SalesDeliveryAreasListViewModel; }
			set
			{
				if (value != this.DataContext)
				{
					this.DataContext = value;
				}
			}
		}

		private void ShippingRestrictions_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			// Does nothing until a view model has been assigned.
			this.ViewModel?.UpdateCommands();
		}
	}
}
