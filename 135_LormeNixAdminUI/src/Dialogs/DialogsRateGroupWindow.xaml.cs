/*
 * Code-behind for the rate group dialog. Unity injects the view model, which becomes the
 * DataContext. When the window loads, its DisplayWorkUnitRate flag shows or collapses the two work
 * unit columns.
 */
namespace LormeNix.Admin.UI.Dialogs
{
	using System.Windows;
	using Unity;

	/// <summary>
	/// Interaction logic for RateGroupWindow.xaml
	/// </summary>
	public partial class RateGroupWindow : Window
	{
		[Dependency]
		public RateGroupViewModel ViewModel
		{
			get { return (RateGroupViewModel)this.DataContext; }
			set
			{
				// Assigns the DataContext only when the view model is a different object, so
				// re-injecting the same instance does not reset the bindings.
				if (value != this.DataContext)
				{
					this.DataContext = value;
				}
			}
		}
		
		public RateGroupWindow()
		{
			this.InitializeComponent();
			this.Loaded += this.RateGroupWindow_Loaded;
		}

		private void RateGroupWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// DisplayWorkUnitRate raises no change notice and is read only here, so Initialize
			// must already have run on the view model when the window loads.
			if (this.ViewModel.DisplayWorkUnitRate)
			{
				this._rateGroupWorkUnitColumn.Visibility = Visibility.Visible;
				this._rateTypeWorkUnitColumn.Visibility = Visibility.Visible;
			}
			else
			{
				this._rateGroupWorkUnitColumn.Visibility = Visibility.Collapsed;
				this._rateTypeWorkUnitColumn.Visibility = Visibility.Collapsed;
			}
		}
	}
}
