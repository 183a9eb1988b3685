/*
 * Code-behind for a WPF window that edits a labor cost category, whose DataContext is the view
 * model Unity injects through the ViewModel property. The constructor builds the XAML tree, hooks
 * a Loaded handler that moves focus to the name text box, and attaches a ChangeDetector to the
 * window. ScrollToSelectedRow lets callers bring the calculations list's current selection into
 * view.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Admin.UI.ViewModel.Costing;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI.Extensions;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
	/// <summary>
	/// Interaction logic for LaborCostCategoryWindow.xaml
	/// </summary>
	public partial class LaborCostCategoryWindow : Window, ILaborCostCategoryWindow
	{
		public LaborCostCategoryWindow()
		{
			this.InitializeComponent();

			// Focus is set on Loaded rather than here, once the window's controls are in the
			// visual tree.
			this._laborCostCategoryWindow.Loaded += this._laborCostCategoryWindow_Loaded;
			var changeDetector = new ChangeDetector();
			changeDetector.Initialize(this, false);
		}

		private void _laborCostCategoryWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Initialize the focus to the Name text box at load time.
			this._laborCostCategoryNameTextBox.Focus();	
		}

		[Dependency]
		public LaborCostCategoryViewModel ViewModel
		{
			get
			{
				// Using "as" makes the getter return null instead of throwing when DataContext
				// holds another type.
				return this.DataContext as LaborCostCategoryViewModel;
			}
			set
			{
				// Skips reassigning when the same instance is injected again.
				if (this.DataContext != value)
				{
					this.DataContext = value;
				}
			}
		}

		public void ScrollToSelectedRow()
		{
			// Scrolls to whatever calculationsView currently has selected, so callers should set
			// the selection first.
			this.calculationsView.ScrollIntoView(this.calculationsView.SelectedItem);
		}
	}
}
