#region Imports

using System.Windows;
using System.Windows.Controls;

using Unity;

using DevExpress.Xpf.Grid;

using LormeNix.Common.UI.Shared;
using LormeNix.Foundation.UI.Controls;

#endregion

namespace LormeNix.Projects.UI.Shared.ItemList
{
	/// <summary>
	/// Interaction logic for ItemListTab.xaml
	/// </summary>
	public partial class ItemListTab : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemListTab" /> class.
		/// </summary>
		public ItemListTab()
		{
			InitializeComponent();

			// This must follow InitializeComponent, which creates gridItem.
			this.gridItem._dgItems.GotFocus += this._dgItems_GotFocus;
		}

		/// <summary>
		/// Gets or sets the view model.
		/// </summary>
		/// <value>
		/// The view model.
		/// </value>
		[Dependency]
		public ItemListTabViewModel ViewModel
		{
			get
			{
				return (ItemListTabViewModel)DataContext;
			}
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
					// This runs only when the data context actually changes, so assigning the same
					// view model again does not recheck the columns.
					SetVisibilityOfPricingAndCostingColumns();
				}
			}
		}

		/// <summary>
		/// Sets the visibility of columns related to pricing and costing
		/// </summary>
		private void SetVisibilityOfPricingAndCostingColumns()
		{
			// These stay false when no view model is set, so a null view model hides all five
			// columns.
			var isPriceChoosable = false;
			var isCostChoosable = false;
			var isShippingVolumeChoosable = false;
			
			var vm = this.ViewModel;
			if (vm != null)
			{
				isPriceChoosable = vm.IsPriceChoosable;
				isCostChoosable = vm.IsCostChoosable;
				isShippingVolumeChoosable = vm.IsShippingVolumeChoosable;
			}
			if (this.gridItem.Visibility == Visibility.Visible)
			{
				// Combining with the current value means this can only hide a column, never show
				// one, so a column already hidden stays hidden even when the user may see it.
				this.gridItem._totalCostColumn.Visible = isCostChoosable && (this.gridItem._totalCostColumn.Visible);
				this.gridItem._unitCostColumn.Visible = isCostChoosable && (this.gridItem._unitCostColumn.Visible);
				this.gridItem._unitPriceColumn.Visible = isPriceChoosable && (this.gridItem._unitPriceColumn.Visible);
				this.gridItem._contractPriceColumn.Visible = isPriceChoosable && (this.gridItem._contractPriceColumn.Visible);
				this.gridItem._shippingVolumeColumn.Visible = isShippingVolumeChoosable && (this.gridItem._shippingVolumeColumn.Visible);
			}
		}

		#region event handling

		/// <summary>
		/// Handles the GotFocus event of the _dgItems control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		void _dgItems_GotFocus(object sender, RoutedEventArgs e)
		{
			var control = e.OriginalSource as Control;

			if (control is AlmedexTextBox || control is ComboBox)
			{
				// This matches control names as strings, so renaming these text boxes sends their
				// focus to pricing instead.
				if (control.Name == "_totalQuantityTextBox" || control.Name == "_setupQuantityTextBox")
				{
					this.ViewModel.OnItemDetailsGotFocus();
				}
				else
				{
					this.ViewModel.OnPricingDetailsGotFocus();
				}
			}
		}

		/// <summary>
		/// Handles the Got Focus event on the item list tool bar.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolBar_GotFocus(object sender, RoutedEventArgs e)
		{
			ViewModel.OnToolBarGotFocus();
		}
		#endregion event handling
	}
}
