using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;

namespace LormeNix.Projects.UI.Projects
{
	/// <summary>
	/// Interaction logic for TractReleasesView.xaml
	/// </summary>
	public partial class TractReleasesView : UserControl, ITractView
	{
		private readonly CustomizationControlService _customizationService;
		private bool _hasLoaded;
		/// <summary>
		/// Saving and loading both use this id, so changing it means layouts saved under the old id
		/// are no longer found.
		/// </summary>
		private readonly Guid _gridCustomizationsId = Guid.Parse("7A781FE4-86FD-459F-881F-B0F006594CA5");

		/// <summary>
		/// The result grid.
		/// </summary>
		public Management.Common.UI.AlmedexGridControl ResultGrid => _tractReviewControl._resultGrid;

		/// <summary>
		/// Gets/Sets the view model
		/// </summary>
		[Dependency]
		public TractReleasesViewModel ViewModel
		{
			get { return (TractReleasesViewModel)DataContext; }
			set
			{
				var oldValue = ViewModel;
				// Detach from the previous view model so its refresh requests no longer reset this
				// view's load flag.
				if (oldValue != null)
					oldValue.RequestRefresh -= ViewModel_RequestRefresh;
				if (value != DataContext)
				{
					DataContext = value;
					value.RequestRefresh += ViewModel_RequestRefresh;
				}
				else if (value != null)
					value.RequestRefresh += ViewModel_RequestRefresh;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TractReleasesView()
		{
			_customizationService = new CustomizationControlService(this);
			InitializeComponent();
		}

		/// <summary>
		/// Saves the columns customization.
		/// </summary>
		public void PersistCustomizationControlsByEntity()
		{
			_customizationService.SaveCustomizations(ResultGrid, _gridCustomizationsId, delayApplying: true);
		}

		/// <summary>
		/// Loads columns customization.
		/// </summary>
		public void RestoreCustomizationControlsByEntity()
		{
			// Queued at Loaded priority so it runs after pending layout work instead of inside the
			// caller.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				var prevSelection = ViewModel.SelectedRow;
				_customizationService.LoadCustomizationControlSettings(_gridCustomizationsId, ResultGrid);
				// Need to restore the selection after loading the customization settings
				ViewModel.SelectedRow = prevSelection;
			}), DispatcherPriority.Loaded);
		}

		/// <summary>
		/// OnLoaded event. Need to set up the grid using the view model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The grid is set up once per load cycle; if no view model is set yet, the flag stays
			// false and the next Loaded event tries again.
			if (!_hasLoaded)
			{
				var viewModel = ViewModel;
				if (viewModel != null)
				{
					viewModel.InitializeReleaseGrid();
					_hasLoaded = true;
				}
			}
		}

		private void ViewModel_RequestRefresh(object sender, EventArgs e)
		{
			// Only clears the flag; the grid is set up again on the next Loaded event, not here.
			_hasLoaded = false;
		}
	}
}
