/*
 * A WPF tab page whose view model is injected by Unity and kept as its DataContext, so bindings
 * follow it.
 */
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
	[FusionInjection("FacilityServices", FusionInjectionScope.LocalOnly)]
	public partial class StandardItemListsView : TabItem
	{
		public StandardItemListsView()
		{
			InitializeComponent();
		}

		[Dependency]
		public StandardItemListsViewModel ViewModel
		{
			get
			{
				return (StandardItemListsViewModel)DataContext;
			}

			set
			{
				// Skips assignment when the same instance arrives again, avoiding a redundant
				// DataContext change.
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
