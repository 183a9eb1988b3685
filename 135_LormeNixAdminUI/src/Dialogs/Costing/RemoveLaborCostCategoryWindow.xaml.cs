/*
 * Code-behind for a WPF window that removes a labor cost category; its only logic is exposing the
 * Unity-injected view model as the window's DataContext.
 */
using LormeNix.Admin.UI.ViewModel.Costing;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	/// <summary>
	/// Interaction logic for RemoveLaborCostCategoryWindow.xaml
	/// </summary>
	public partial class RemoveLaborCostCategoryWindow : Window
	{
		public RemoveLaborCostCategoryWindow()
		{
			this.InitializeComponent();
		}

		[Dependency]
		public RemoveLaborCostCategoryViewModel ViewModel
		{
			get
			{
				// The direct cast throws if DataContext holds a different type, while null passes
				// through.
				return (RemoveLaborCostCategoryViewModel) this.DataContext;
			}
			set
			{
				if ((value != this.DataContext))
				{
					this.DataContext = value;
				}
			}
		}
	}
}
