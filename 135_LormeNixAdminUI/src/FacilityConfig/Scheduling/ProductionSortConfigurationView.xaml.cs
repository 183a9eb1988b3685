/*
 * Tab view whose view model Unity injects through a [Dependency] property that doubles as its
 * DataContext.
 */
using LormeNix.Foundation.UI.Attributes;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling;

[FusionInjection("FacilityResourceManagement", 2)]
public partial class ProductionSortConfigurationView : TabItem
{
	public ProductionSortConfigurationView()
	{
		InitializeComponent();
	}

	[Dependency]
	public ProductionSortConfigurationViewModel ViewModel
	{
		get
		{
			return (ProductionSortConfigurationViewModel)base.DataContext;
		}
		set
		{
			// Reassigns DataContext only when the instance differs, avoiding needless rebinding.
			if (value != base.DataContext)
			{
				base.DataContext = value;
			}
		}
	}
}
