/*
 * Holds the zoom choice for the report preview dialog, seeded from the ViewerMainViewModel's zoom
 * rate and page mode. The selected option index, percentage rate and page mode are kept in step.
 * Setting SelectedIndex derives a rate and a mode, and setting ZoomRate derives an index through
 * UpdateSelectedIndexByZoomRate plus a mode. For a single non-paged preview only the four fixed
 * percentages are offered. AcceptAndCloseCommand closes with true; nothing in this file writes the
 * choice back to the main view model.
 */
using System;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	/// <summary>
	/// <para class="Description">
	/// ViewModel supporting the selection of the zoom rate of the report preview.
	/// </para>
	/// </summary>
	public class SetZoomViewModel : BaseViewModel
	{
		/// <summary>
		/// Used when the rate matches none of the fixed options.
		/// </summary>
		private const int _noSelectionIndex = -1;

		/// <summary>
		/// These indexes are positions in _fullZoomOptions; indexes 0 to 3 point to the same
		/// entries in _nonPagedZoomOptions.
		/// </summary>
		private const int _400PercentIndex = 0;
		private const int _200PercentIndex = 1;
		private const int _actualSizeIndex = 2;
		private const int _75PercentIndex = 3;
		private const int _fitWidthIndex = 4;
		private const int _fitPageIndex = 5;

		/// <summary>
		/// Rates are whole percentages, unlike the main view model's fractional ZoomRate.
		/// </summary>
		private const int _zoomRate400 = 400;
		private const int _zoomRate200 = 200;
		private const int _zoomRate100 = 100;
		private const int _zoomRate75 = 75;

		private static readonly string[] _fullZoomOptions = new string[]
		{
			ReportingResourceHelper.GetResourceString("SetZoomOption_400"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_200"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_100"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_75"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_FitWidth"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_FitPage")
		};

		/// <summary>
		/// Same first four entries as the full list, without the fit modes, so shared indexes keep
		/// their meaning.
		/// </summary>
		private static readonly string[] _nonPagedZoomOptions = new string[]
		{
			ReportingResourceHelper.GetResourceString("SetZoomOption_400"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_200"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_100"),
			ReportingResourceHelper.GetResourceString("SetZoomOption_75"),
		};

		private ViewerMainViewModel _viewerMainViewModel;
		private int _zoomRate;
		private int _selectedIndex;
		private LormeNix.Reporting.Helper.PageMode _selectedPageMode;
		/// <summary>
		/// Fixed at construction; ZoomOptions uses it to choose between the two option lists.
		/// </summary>
		private readonly bool _allowPageModes;

		/// <summary>
		/// <para>
		/// Initializes a new instance of the
		/// <see cref="SetZoomViewModel"/> class from the provided viewer view model.
		/// </para>
		/// </summary>
		public SetZoomViewModel(ViewerMainViewModel viewerMainViewModel)
		{
			_viewerMainViewModel = viewerMainViewModel;

			// Converts the main view model's fraction to a percentage; for example, 0.75 becomes
			// 75, which later selects index 3.
			_zoomRate = (int)Math.Round(ViewerMainViewModel.ZoomRate * 100);

			_allowPageModes = !_viewerMainViewModel.PreviewViewModel.IsSingleNonPagedPreview;

			_selectedPageMode = viewerMainViewModel.PageMode;

			// ActualSize selects index 2 without checking the rate. Zoom looks the rate up, and
			// any other mode selects nothing.
			switch (viewerMainViewModel.PageMode)
			{
				case LormeNix.Reporting.Helper.PageMode.ActualSize:
					_selectedIndex = _actualSizeIndex;
					break;

				case LormeNix.Reporting.Helper.PageMode.FitWidth:
					_selectedIndex = _fitWidthIndex;
					break;

				case LormeNix.Reporting.Helper.PageMode.FitPage:
					_selectedIndex = _fitPageIndex;
					break;

				case LormeNix.Reporting.Helper.PageMode.Zoom:
					UpdateSelectedIndexByZoomRate();
					break;

				default:
					_selectedIndex = _noSelectionIndex;
					break;
			}

			AcceptAndCloseCommand = new DelegateCommand(AcceptAndClose);
		}

		#region Properties

		/// <summary>
		/// Gets the ViewerMainViewModel instance.
		/// </summary>
		public ViewerMainViewModel ViewerMainViewModel
		{
			get { return _viewerMainViewModel; }
		}

		/// <summary>
		/// Returns the set of zoom options for the mode.
		/// </summary>
		public string[] ZoomOptions
		{
			get
			{
				if (_allowPageModes)
				{
					return _fullZoomOptions;
				}

				return _nonPagedZoomOptions;
			}
		}

		/// <summary>
		/// Gets or sets the zoom rate.
		/// </summary>
		public int ZoomRate
		{
			get { return _zoomRate; }
			set
			{
				if (_zoomRate != value)
				{
					_zoomRate = value;
					// For example, 200 gives index 1 and Zoom mode, 100 gives index 2 and
					// ActualSize, and 150 gives -1 and Zoom.
					UpdateSelectedIndexByZoomRate();

					if (_selectedIndex == _actualSizeIndex)
					{
						// Sets the field directly, so no SelectedPageMode change notification is
						// raised from this setter.
						_selectedPageMode = LormeNix.Reporting.Helper.PageMode.ActualSize;
					}
					else
					{
						_selectedPageMode = LormeNix.Reporting.Helper.PageMode.Zoom;
					}

					OnNonEntityPropertyChanged("SelectedIndex");
					OnNonEntityPropertyChanged("ZoomRate");
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the selected zoom option.
		/// </summary>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				// When the current view is not a PreviewView, the assignment is ignored and no
				// notification is raised.
				if (ViewerMainViewModel.CurrentView is PreviewView)
				{
					// The preview's size is needed only by the two fit cases below.
					int height = ((PreviewView)ViewerMainViewModel.CurrentView).PreviewViewHeight;

					int width = ((PreviewView)ViewerMainViewModel.CurrentView).PreviewViewWidth;

					if (_selectedIndex != value)
					{
						_selectedIndex = value;

						// Values outside 0 to 5, such as -1, are stored but leave the rate and
						// mode unchanged.
						switch (value)
						{
							case _400PercentIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.Zoom;
								_zoomRate = _zoomRate400;
								break;

							case _200PercentIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.Zoom;
								_zoomRate = _zoomRate200;
								break;

							case _actualSizeIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.ActualSize;
								_zoomRate = _zoomRate100;
								break;

							case _75PercentIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.Zoom;
								_zoomRate = _zoomRate75;
								break;

							case _fitWidthIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.FitWidth;
								// Passes the main view model's current rate, not this dialog's,
								// and rounds the fraction up: 0.834 gives 84.
								_zoomRate = (int)Math.Ceiling(ViewerMainViewModel.CalculateZoomRate(LormeNix.Reporting.Helper.PageMode.FitWidth, ViewerMainViewModel.ZoomRate, width, height, ViewerMainViewModel.DrawingImage) * 100);
								break;

							case _fitPageIndex:
								SelectedPageMode = LormeNix.Reporting.Helper.PageMode.FitPage;
								_zoomRate = (int)Math.Ceiling(ViewerMainViewModel.CalculateZoomRate(LormeNix.Reporting.Helper.PageMode.FitPage, ViewerMainViewModel.ZoomRate, width, height, ViewerMainViewModel.DrawingImage) * 100);
								break;
						}

						// we are done. Raise the appropriate events.
						OnNonEntityPropertyChanged("SelectedIndex");
						OnNonEntityPropertyChanged("ZoomRate");
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the PageMode.
		/// </summary>
		public LormeNix.Reporting.Helper.PageMode SelectedPageMode
		{
			get { return _selectedPageMode; }
			set
			{
				if (_selectedPageMode != value)
				{
					_selectedPageMode = value;
					// Raised through OnPropertyChanged, while the other properties here use
					// OnNonEntityPropertyChanged.
					OnPropertyChanged("SelectedPageMode");
				}
			}
		}
		#endregion

		#region Commands

		/// <summary>
		/// Gets the command to close the window
		/// with the OK response set to true.
		/// </summary>
		public ICommand AcceptAndCloseCommand { get; private set; }
		#endregion

		#region Private Methods

		/// <summary>
		/// Processes the current zoom rate and updates the selected
		/// index appropriately.
		/// </summary>
		private void UpdateSelectedIndexByZoomRate()
		{
			// Only exact matches select a fixed option, so 74 or 76 give no selection.
			switch (_zoomRate)
			{
				case _zoomRate400:
					_selectedIndex = _400PercentIndex;
					break;

				case _zoomRate200:
					_selectedIndex = _200PercentIndex;
					break;

				case _zoomRate100:
					_selectedIndex = _actualSizeIndex;
					break;

				case _zoomRate75:
					_selectedIndex = _75PercentIndex;
					break;

				default:
					_selectedIndex = _noSelectionIndex;
					break;
			}
		}

		/// <summary>
		/// Command implmentation to Set/Accept the ZoomRate.
		/// </summary>
		private void AcceptAndClose(object parameter)
		{
			// Ignores the command parameter.
			Close(true);
		}

		#endregion
	}
}
