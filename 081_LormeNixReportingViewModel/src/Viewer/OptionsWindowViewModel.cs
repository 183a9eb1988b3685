/*
 * Backs the options window, which hosts three settings pages: Quick Access Toolbar customization,
 * popular settings and media size overrides. Each page's view model is created on first access,
 * and the first two share the main viewer view model. A selection command reads the Tag of the
 * chosen list item to set the heading text, the heading image and which page is visible. OK saves
 * all three pages, stores the toolbar location, applies the settings to the main viewer and closes
 * with true. Cancel asks each page to cancel and closes with false.
 */
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.View;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ViewModel.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class OptionsWindowViewModel : BaseViewModel
	{
		/// <summary>
		/// The enum values are not used as indexes; the constructor maps each one to an explicit
		/// page index.
		/// </summary>
		public enum InitialPage
		{
			First = 0,
			MediaSizeOverrides,
			CustomizeQat
		}

		private ViewerMainViewModel _viewerMainViewModel;
		private CustomizeQatUCViewModel _customizeQatUCViewModel;
		private PopularSettingsPageUCViewModel _popularSettingsPageUCViewModel;
		private MediaSizeOverrideSettingsPageUCViewModel _mediaSizeoverrideSettingsPageUCViewModel;

		private string _pageHeading;
		private int _pageSelectedIndex;
		BitmapImage _pageHeadingImage;
		/// <summary>
		/// Loaded once in the constructor and swapped into PageHeadingImage as pages are chosen.
		/// </summary>
		BitmapImage _customizePageImage;
		BitmapImage _poupularPageImage;
		BitmapImage _mediaSizePageImage;

		private ICommand _listBoxSelectionChangedCommand;
		private ICommand _okCommand;
		private ICommand _cancelCommand;

		#region Properties

		public ViewerMainViewModel ViewerMainViewModel
		{
			get
			{
				return this._viewerMainViewModel;
			}
		}

		/// <summary>
		/// Created lazily, so OK or Cancel will construct any page the user never opened before
		/// calling Save or Cancel on it.
		/// </summary>
		public CustomizeQatUCViewModel CustomizeQatUCViewModel
		{
			get
			{
				if (_customizeQatUCViewModel == null)
				{
					_customizeQatUCViewModel = new CustomizeQatUCViewModel(_viewerMainViewModel);
				}
				return _customizeQatUCViewModel;
			}
		}

		public PopularSettingsPageUCViewModel PopularSettingsPageUCViewModel
		{
			get
			{
				if (_popularSettingsPageUCViewModel == null)
				{
					_popularSettingsPageUCViewModel = new PopularSettingsPageUCViewModel(_viewerMainViewModel);
				}
				return _popularSettingsPageUCViewModel;
			}
		}

		public MediaSizeOverrideSettingsPageUCViewModel MediaSizeOverrideSettingsPageUCViewModel
		{
			get
			{
				if (_mediaSizeoverrideSettingsPageUCViewModel == null)
				{
					// Unlike the other two pages, this one is built without the main viewer view
					// model.
					_mediaSizeoverrideSettingsPageUCViewModel = new MediaSizeOverrideSettingsPageUCViewModel();
				}
				return _mediaSizeoverrideSettingsPageUCViewModel;
			}
		}

		/// <summary>
		/// Each setter notifies only when the value actually changes, so reselecting the same page
		/// raises no extra events.
		/// </summary>
		public string PageHeading
		{
			get
			{
				return _pageHeading;
			}
			set
			{
				if (_pageHeading != value)
				{
					_pageHeading = value;
					OnPropertyChanged("PageHeading");
				}
			}
		}

		public BitmapImage PageHeadingImage
		{
			get
			{
				return _pageHeadingImage;
			}
			set
			{
				if (_pageHeadingImage != value)
				{
					_pageHeadingImage = value;
					OnPropertyChanged("PageHeadingImage");
				}
			}
		}

		/// <summary>
		/// All three pages start collapsed, so no page content shows until the selection command
		/// has run at least once.
		/// </summary>
		private Visibility _customizeVisibility = Visibility.Collapsed;
		public Visibility CustomizeVisibility
		{
			get
			{
				return _customizeVisibility;
			}
			set
			{
				if (_customizeVisibility != value)
				{
					_customizeVisibility = value;
					OnPropertyChanged("CustomizeVisibility");
				}
			}
		}
		private Visibility _popularVisibility = Visibility.Collapsed;
		public Visibility PopularVisibility
		{
			get
			{
				return _popularVisibility;
			}
			set
			{
				if (_popularVisibility != value)
				{
					_popularVisibility = value;
					OnPropertyChanged("PopularVisibility");
				}
			}
		}

		private Visibility _mediaSizeVisibility = Visibility.Collapsed;
		public Visibility MediaSizeVisibility
		{
			get
			{
				return _mediaSizeVisibility;
			}
			set
			{
				if (_mediaSizeVisibility != value)
				{
					_mediaSizeVisibility = value;
					OnPropertyChanged("MediaSizeVisibility");
				}
			}
		}
		public int PageSelectedIndex
		{
			get
			{
				return _pageSelectedIndex;
			}
			set
			{
				if (_pageSelectedIndex != value)
				{
					_pageSelectedIndex = value;
					OnPropertyChanged("PageSelectedIndex");
				}
			}
		}


		#endregion

		#region Public methods

		/// <summary>
		/// The page images come from the resources of whichever window is active while the options
		/// view model is constructed.
		/// </summary>
		public OptionsWindowViewModel(ViewerMainViewModel viewerMainViewModel, InitialPage initialPage)
		{
			_viewerMainViewModel = viewerMainViewModel;
			Window activeWindow = WindowHelper.GetActiveWindow();
			_customizePageImage = activeWindow.TryFindResource(ResourceKeys.OptionsCustomizePageImageKey) as BitmapImage;
			_poupularPageImage = activeWindow.TryFindResource(ResourceKeys.OptionsPopularPageImageKey) as BitmapImage;
			_mediaSizePageImage = activeWindow.TryFindResource(ResourceKeys.ConfigurePageSizes32ImageKey) as BitmapImage;
			if(initialPage == InitialPage.CustomizeQat)
			{
				_pageSelectedIndex = 4; //indicates CustomizeQat page
			}
			else if(initialPage == InitialPage.MediaSizeOverrides)
			{
				_pageSelectedIndex = 2; //indicates Media Size Overrides page.
			}
			else
			{
				// Set on the field directly, so no change notification is raised during
				// construction.
				_pageSelectedIndex = 0;
			}
		}

		public ICommand ListBoxSelectionChangedCommand
		{
			get
			{
				if (_listBoxSelectionChangedCommand == null)
				{
					_listBoxSelectionChangedCommand = new ListBoxSelectionChangedCmd(this);
				}
				return _listBoxSelectionChangedCommand;
			}
		}

		public ICommand OKCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OKCmd(this);
				}
				return _okCommand;
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new CancelCmd(this);
				}
				return _cancelCommand;
			}
		}
		#endregion

		#region ICommand Nested Classes

		internal class ListBoxSelectionChangedCmd : BaseCommand<OptionsWindowViewModel>
		{
			public ListBoxSelectionChangedCmd(OptionsWindowViewModel viewModel) : base(viewModel) { }

			/// <summary>
			/// Parameters that are not ListBoxItems do nothing. Each known tag shows exactly one
			/// page and collapses the other two.
			/// </summary>
			public override void Execute(object parameter)
			{

				ListBoxItem listBoxItem = parameter as ListBoxItem;
				Window currentWindow = WindowHelper.GetActiveWindow();
				if (listBoxItem != null)
				{
					string pageTag = listBoxItem.Tag as string;
					switch (pageTag)
					{
						case "Customize":
							ViewModel.PageHeadingImage = ViewModel._customizePageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_CustomizePageHeading");
							ViewModel.CustomizeVisibility = Visibility.Visible;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.MediaSizeVisibility = Visibility.Collapsed;
							break;

						case "Popular":
							ViewModel.PageHeadingImage = ViewModel._poupularPageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_PopularPageHeading");
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Visible;
							ViewModel.MediaSizeVisibility = Visibility.Collapsed;
							break;

						case "MediaSize":
							ViewModel.PageHeadingImage = ViewModel._mediaSizePageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_MediaSizePageHeading");
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.MediaSizeVisibility = Visibility.Visible;
							break;
						default:
							// An unknown tag shows the error image, uses the raw tag text as the
							// heading and hides every page; a missing tag gives a null heading.
							ViewModel.PageHeadingImage = currentWindow.TryFindResource(ResourceKeys.ErrorImageKey) as BitmapImage;
							ViewModel.PageHeading = pageTag;
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.MediaSizeVisibility = Visibility.Collapsed;
							break;
					}
				}
			}

		}

		internal class OKCmd : BaseCommand<OptionsWindowViewModel>
		{
			public OKCmd(OptionsWindowViewModel viewModel) : base(viewModel) { }

			public override void Execute(object parameter)
			{
				// The pages are saved before the toolbar location is stored and ApplySettings is
				// called, so the main viewer applies the freshly saved values.
				ViewModel.CustomizeQatUCViewModel.Save();
				ViewModel.PopularSettingsPageUCViewModel.Save();
				ViewModel.MediaSizeOverrideSettingsPageUCViewModel.Save();
				// Save the new QAT Location.
				ReportViewerSettings.Instance.QatLocation = ViewModel.ViewerMainViewModel.MainRibbon.QuickAccessToolBarLocation;
				ViewModel.ViewerMainViewModel.ApplySettings();
				ViewModel.Close(true);
			}
		}

		internal class CancelCmd : BaseCommand<OptionsWindowViewModel>
		{
			public CancelCmd(OptionsWindowViewModel viewModel) : base(viewModel) { }

			public override void Execute(object parameter)
			{
				ViewModel.CustomizeQatUCViewModel.Cancel();
				ViewModel.PopularSettingsPageUCViewModel.Cancel();
				ViewModel.MediaSizeOverrideSettingsPageUCViewModel.Cancel();
				ViewModel.Close(false);
			}
		}

		#endregion
	}
}
