/*
 * Runs the designer's options window. The constructor loads four heading images from the active
 * window's resources and picks the starting page index, and the child page view models are created
 * only when first read. ListBoxSelectionChangedCmd uses the chosen item's Tag to set the heading
 * text, the heading image and which of the four panels is visible. OK validates the popular
 * settings page first. If it gets errors it selects index 0 and leaves the window open; otherwise
 * it saves the QAT and popular pages, applies the settings to the designer and closes with true.
 * Cancel cancels the QAT page and closes with false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Foundation.Validation;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class OptionsWindowViewModel : BaseViewModel
	{
		#region Public Constants

		/// <summary>
		/// CustomizeQat makes the constructor start at index 5, and First starts at index 0.
		/// </summary>
		public enum InitialPage { First, CustomizeQat }
		#endregion

		#region Fields

		DesignerMainViewModel _designerMainViewModel;
		CustomizeQatUCViewModel _customizeQatUCViewModel;
		PopularSettingsPageUCViewModel _popularSettingsPageUCViewModel;
		/// <summary>
		/// The configure and system pages are separate instances of the same type, and only the
		/// configure one is wired to OnExportSettingsChanged.
		/// </summary>
		ConfigureDesignPageUCViewModel _configurePageUCViewModel;
		ConfigureDesignPageUCViewModel _systemPageUCViewModel;

		string _pageHeading;
		int _pageSelectedIndex;
		BitmapImage _pageHeadingImage;
		BitmapImage _customizePageImage;
		BitmapImage _poupularPageImage;
		BitmapImage _configurePageImage;
		BitmapImage _systemPageImage;
		/// <summary>
		/// All four panels start collapsed, so none shows until the selection command runs.
		/// </summary>
		Visibility _customizeVisibility = Visibility.Collapsed;
		Visibility _popularVisibility = Visibility.Collapsed;
		Visibility _configureVisibility = Visibility.Collapsed;
		Visibility _systemVisibility = Visibility.Collapsed;

		ICommand _listBoxSelectionChangedCommand;
		ICommand _okCommand;
		ICommand _cancelCommand;

		#endregion Fields

		#region Constructors

		public OptionsWindowViewModel(DesignerMainViewModel designerMainViewModel, InitialPage initialPage)
		{
			_designerMainViewModel = designerMainViewModel;

			// TryFindResource returns null for a missing key, and the as-cast gives null for a
			// resource that is not a BitmapImage, so any of these images may be null.
			Window win = WindowHelper.GetActiveWindow();
			_customizePageImage = win.TryFindResource(ResourceKeys.OptionsCustomizePageImageKey) as BitmapImage;
			_poupularPageImage = win.TryFindResource(ResourceKeys.OptionsPopularPageImageKey) as BitmapImage;
			_configurePageImage = win.TryFindResource(ResourceKeys.OptionsConfigurePageImageKey) as BitmapImage;
			_systemPageImage = win.TryFindResource(ResourceKeys.OptionsAdvancedConfigurePageImageKey) as BitmapImage;

			if (initialPage == InitialPage.CustomizeQat)
				_pageSelectedIndex = 5;
			else
				_pageSelectedIndex = 0;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// <value>
		/// Gets DesignerMainViewModel
		///</value>
		/// </summary>
		public DesignerMainViewModel DesignerMainViewModel
		{
			get { return _designerMainViewModel; }
		}
		
		/// <summary>
		/// <value>
		/// Gets CustomizeQatUCViewModel
		///</value>
		/// </summary>
		public CustomizeQatUCViewModel CustomizeQatUCViewModel
		{
			get
			{
				if (_customizeQatUCViewModel == null)
				{
					// Created on first read and sharing the same designer view model, so every
					// access sees the same page state.
					_customizeQatUCViewModel = new CustomizeQatUCViewModel(_designerMainViewModel);
				}
				return _customizeQatUCViewModel;
			}
		}

		/// <summary>
		/// <value>
		/// Gets PopularSettingsPageUCViewModel
		///</value>
		/// </summary>
		public PopularSettingsPageUCViewModel PopularSettingsPageUCViewModel
		{
			get
			{
				if (_popularSettingsPageUCViewModel == null)
				{
					_popularSettingsPageUCViewModel = new PopularSettingsPageUCViewModel(_designerMainViewModel);
				}
				return _popularSettingsPageUCViewModel;
			}
		}
		
		/// <summary>
		/// <value>
		/// Gets ConfigurePageUCViewModel
		///</value>
		/// </summary>
		public ConfigureDesignPageUCViewModel ConfigureDesignPageUCViewModel
		{
			get
			{
				if (_configurePageUCViewModel == null)
				{
					_configurePageUCViewModel = new ConfigureDesignPageUCViewModel(DesignerMainViewModel);
					// The handler is attached once, at creation, so export changes are forwarded
					// only after this getter has first been read.
					_configurePageUCViewModel.ExportSettingsChanged += OnExportSettingsChanged;
				}
				return _configurePageUCViewModel;
			}
		}

		/// <summary>
		/// <value>
		/// Gets System Design Page UCViewModel
		///</value>
		/// </summary>
		public ConfigureDesignPageUCViewModel SystemDesignPageUCViewModel
		{
			get
			{
				if (_systemPageUCViewModel == null)
				{
					_systemPageUCViewModel = new ConfigureDesignPageUCViewModel(DesignerMainViewModel);
				}
				return _systemPageUCViewModel;
			}
		}

		/// <summary>
		/// <value>
		/// Sets or gets PageHeading
		///</value>
		/// </summary>
		public string PageHeading
		{
			get { return _pageHeading; }
			// Like the other setters here, this raises a notification only when the value actually
			// changes.
			set { if (_pageHeading != value) { _pageHeading = value; OnPropertyChanged("PageHeading"); } }
		}
		
		/// <summary>
		/// <value>
		/// Sets or gets PageHeadingImage
		///</value>
		/// </summary>
		public BitmapImage PageHeadingImage
		{
			get { return _pageHeadingImage; }
			set { if (_pageHeadingImage != value) { _pageHeadingImage = value; OnNonEntityPropertyChanged("PageHeadingImage"); } }
		}
		
		/// <summary>
		/// <value>
		/// Sets or gets PageSelectedIndex
		///</value>
		/// </summary>
		public int PageSelectedIndex
		{
			get { return _pageSelectedIndex; }
			set { if (_pageSelectedIndex != value) { _pageSelectedIndex = value; OnNonEntityPropertyChanged("PageSelectedIndex"); } }
		}
		
		/// <summary>
		/// <value>
		/// Sets or gets CustomizeVisibility
		///</value>
		/// </summary>
		public Visibility CustomizeVisibility
		{
			get { return _customizeVisibility; }
			set { if (_customizeVisibility != value) { _customizeVisibility = value; OnNonEntityPropertyChanged("CustomizeVisibility"); } }
		}
		
		/// <summary>
		/// <value>
		/// Sets or gets PopularVisibility
		///</value>
		/// </summary>
		public Visibility PopularVisibility
		{
			get { return _popularVisibility; }
			set { if (_popularVisibility != value) { _popularVisibility = value; OnNonEntityPropertyChanged("PopularVisibility"); } }
		}
		
		/// <summary>
		/// <value>
		/// Sets or gets ConfigureVisibility
		///</value>
		/// </summary>
		public Visibility ConfigureVisibility
		{
			get { return _configureVisibility; }
			set { if (_configureVisibility != value) { _configureVisibility = value; OnNonEntityPropertyChanged("ConfigureVisibility"); } }
		}

		/// <summary>
		/// <value>
		/// Sets or gets SystemVisibility
		///</value>
		/// </summary>
		public Visibility SystemVisibility
		{
			get { return _systemVisibility; }
			set { if (_systemVisibility != value) { _systemVisibility = value; OnNonEntityPropertyChanged("SystemVisibility"); } }
		}

		/// <summary>
		/// <value>
		/// Gets ListBoxSelectionChangedCommand
		/// </value>
		/// </summary>
		public ICommand ListBoxSelectionChangedCommand
		{
			get
			{
				if (_listBoxSelectionChangedCommand == null)
				{
					// Each command holds this view model and is created once on first read.
					_listBoxSelectionChangedCommand = new ListBoxSelectionChangedCmd(this);
				}
				return _listBoxSelectionChangedCommand;
			}
		}
		
		/// <summary>
		/// <value>
		/// Gets OKCommand
		/// </value>
		/// </summary>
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
		
		/// <summary>
		/// <value>
		/// Gets CancelCommand
		/// </value>
		/// </summary>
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

		#endregion Properties

		#region EventHandlers

		private void OnExportSettingsChanged(object sender, System.EventArgs e)
		{
			// The check reads the field rather than the property, so it does not create the
			// popular page just to resync it; a page not yet created is skipped.
			if (_popularSettingsPageUCViewModel != null)
			{ 
				_popularSettingsPageUCViewModel.ResynchExportProperties();
			}
		}

		#endregion

		#region Non-Public Command Classes

		internal class ListBoxSelectionChangedCmd : BaseCommand<OptionsWindowViewModel>
		{
			public ListBoxSelectionChangedCmd(OptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			public override void Execute(object parameter)
			{
				// A parameter that is not a ListBoxItem leaves the heading and panels unchanged.
				var listBoxItem = parameter as ListBoxItem;
				Window win = WindowHelper.GetActiveWindow();
				if (listBoxItem != null)
				{
					// A Tag that is not a string becomes null and falls through to the default
					// case.
					string tag = listBoxItem.Tag as string;
					switch (tag)
					{
						case "Customize":
							// Each known tag sets its own image, a localized heading and exactly
							// one visible panel.
							ViewModel.PageHeadingImage = ViewModel._customizePageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_CustomizePageHeading");
							ViewModel.CustomizeVisibility = Visibility.Visible;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
						case "Popular":
							ViewModel.PageHeadingImage = ViewModel._poupularPageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_PopularPageHeading");
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Visible;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
						case "Configure":
							ViewModel.PageHeadingImage = ViewModel._configurePageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_ConfigurePageHeading");
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Visible;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
						case "System":
							ViewModel.PageHeadingImage = ViewModel._systemPageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_SystemPageHeading");
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Visible;
							break;
						default:
							// An unknown tag shows the error image and the raw tag as the heading,
							// and it hides all four panels.
							ViewModel.PageHeadingImage = win.TryFindResource(ResourceKeys.ErrorImageKey) as BitmapImage;
							ViewModel.PageHeading = tag;
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
					}
				}
			}
		}

		internal class OKCmd : BaseCommand<OptionsWindowViewModel>
		{
			public OKCmd(OptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			public override void Execute(object parameter)
			{
				// Validate
				var validationList = ViewModel.PopularSettingsPageUCViewModel.Validation();
				if (validationList != null && validationList.Count > 0)
				{
					ViewModel.PageSelectedIndex = 0;	// switch back to the Popular page.
				}
				else
				{
					// Both pages save before ApplySettings, so the designer applies the values
					// that were just stored.
					ViewModel.CustomizeQatUCViewModel.Save();
					ViewModel.PopularSettingsPageUCViewModel.Save();
					ViewModel.DesignerMainViewModel.ApplySettings();
					// Passes true here, and Cancel passes false.
					ViewModel.Close(true);
				}
			}
		}

		internal class CancelCmd : BaseCommand<OptionsWindowViewModel>
		{
			public CancelCmd(OptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			public override void Execute(object parameter)
			{
				// This creates the QAT page if needed and cancels only that page; the popular page
				// is not told to cancel.
				ViewModel.CustomizeQatUCViewModel.Cancel();
				ViewModel.Close(false);
			}
		}

		#endregion
	}
}
