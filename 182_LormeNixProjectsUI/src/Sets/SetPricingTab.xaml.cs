/*
 * Code-behind for a WPF tab control that keeps its Unity-injected view model in DataContext, where
 * XAML bindings read it.
 */
using System.Diagnostics.CodeAnalysis;
using Unity;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Sets
{
	public partial class SetPricingTab : UserControl
	{
		public SetPricingTab()
        {
			InitializeComponent();
		}

		[Dependency]
		public SetPricingTabViewModel ViewModel
        {
			get
            {
				return (SetPricingTabViewModel)DataContext;
			}
			set
            {
				// Skips reassignment when the same instance is injected again.
				if (value != DataContext)
                {
					DataContext = value;
				}
			}
		}
	}
}
