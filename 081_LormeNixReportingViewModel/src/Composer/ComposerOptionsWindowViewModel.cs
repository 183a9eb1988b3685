/*
 * Drives the composer's options dialog. The page view models are created lazily on first access,
 * and all of them share the main composer view model passed to the constructor. A list box
 * selection command swaps the heading, the heading image and which of four page areas is visible,
 * using images loaded once from the active window's resources at construction. The configure
 * page's ExportSettingsChanged event is relayed to the popular page so it can resynchronize its
 * export properties. OK validates the popular page, saves, applies the settings on the main view
 * model and closes with true; Cancel cancels the QAT page and closes with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;

namespace LormeNix.Reporting.ViewModel.Composer
{
	public class ComposerOptionsWindowViewModel : BaseViewModel
	{
		#region Enums and constants

		public enum InitialPage
		{
			First,
			CustomizeQat
		}

		#endregion

		#region Public Properties

		public ComposerMainViewModel ComposerMainViewModel
		{
			get
			{
				return _composerMainViewModel;
			}
		}

		/// <summary>
		/// Created on first read. OK and Cancel both read this property, so the QAT page view model
		/// always exists by the time either command runs.
		/// </summary>
		public CustomizeQatUCViewModel CustomizeQatUCViewModel
		{
			get
			{
				if (_customizeQatUCViewModel == null)
				{
					_customizeQatUCViewModel = new CustomizeQatUCViewModel(_composerMainViewModel);
				}
				return _customizeQatUCViewModel;
			}
		}

		/// <summary>
		/// Created on first read. OKCmd validates and saves through this property, so pressing OK
		/// creates it even if the page was never shown.
		/// </summary>
		public PopularSettingsPageUCViewModel PopularSettingsPageUCViewModel
		{
			get
			{
				if (_popularSettingsPageUCViewModel == null)
				{
					_popularSettingsPageUCViewModel = new PopularSettingsPageUCViewModel(_composerMainViewModel);
				}
				return _popularSettingsPageUCViewModel;
			}
		}

		/// <summary>
		/// The export-settings handler is attached only here, when the instance is first created,
		/// so it is subscribed once for the life of this view model.
		/// </summary>
		public ConfigureDesignPageUCViewModel ConfigureDesignPageUCViewModel
		{
			get
			{
				if (_configurePageUCViewModel == null)
				{
					_configurePageUCViewModel = new ConfigureDesignPageUCViewModel(this.ComposerMainViewModel);
					_configurePageUCViewModel.ExportSettingsChanged += OnExportSettingsChanged;
				}
				return _configurePageUCViewModel;
			}
		}

		/// <summary>
		/// A second, independent ConfigureDesignPageUCViewModel that backs the system page; no
		/// ExportSettingsChanged handler is attached to this one.
		/// </summary>
		public ConfigureDesignPageUCViewModel SystemDesignPageUCViewModel
		{
			get
			{
				if (_systemPageUCViewModel == null)
				{
					_systemPageUCViewModel = new ConfigureDesignPageUCViewModel(this.ComposerMainViewModel);
				}
				return _systemPageUCViewModel;
			}
		}

		public string PageHeading
		{
			get { return _pageHeading; }
			set { if (_pageHeading != value) { _pageHeading = value; OnPropertyChanged("PageHeading"); } }
		}

		public BitmapImage PageHeadingImage
		{
			get { return _pageHeadingImage; }
			set { if (_pageHeadingImage != value) { _pageHeadingImage = value; OnNonEntityPropertyChanged("PageHeadingImage"); } }
		}

		/// <summary>
		/// Bound to the selected page. OKCmd resets it to 0 when validation fails.
		/// </summary>
		public int PageSelectedIndex
		{
			get { return _pageSelectedIndex; }
			set { if (_pageSelectedIndex != value) { _pageSelectedIndex = value; OnNonEntityPropertyChanged("PageSelectedIndex"); } }
		}

		public Visibility CustomizeVisibility
		{
			get { return _customizeVisibility; }
			set { if (_customizeVisibility != value) { _customizeVisibility = value; OnNonEntityPropertyChanged("CustomizeVisibility"); } }
		}

		public Visibility PopularVisibility
		{
			get { return _popularVisibility; }
			set { if (_popularVisibility != value) { _popularVisibility = value; OnNonEntityPropertyChanged("PopularVisibility"); } }
		}

		public Visibility ConfigureVisibility
		{
			get { return _configureVisibility; }
			set { if (_configureVisibility != value) { _configureVisibility = value; OnNonEntityPropertyChanged("ConfigureVisibility"); } }
		}

		public Visibility SystemVisibility
		{
			get { return _systemVisibility; }
			set { if (_systemVisibility != value) { _systemVisibility = value; OnNonEntityPropertyChanged("SystemVisibility"); } }
		}

		/// <summary>
		/// Every page starts collapsed, so no page content shows until ListBoxSelectionChangedCmd
		/// handles a selection.
		/// </summary>
		Visibility _customizeVisibility = Visibility.Collapsed;
		Visibility _popularVisibility = Visibility.Collapsed;
		Visibility _configureVisibility = Visibility.Collapsed;
		Visibility _systemVisibility = Visibility.Collapsed;

		#endregion

		#region Public Commands

		public System.Windows.Input.ICommand ListBoxSelectionChangedCommand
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

		public System.Windows.Input.ICommand OKCommand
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

		public System.Windows.Input.ICommand CancelCommand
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

		#region Public Methods

		public ComposerOptionsWindowViewModel(ComposerMainViewModel composerMainViewModel, InitialPage initialPage)
		{
			_composerMainViewModel = composerMainViewModel;

			// Assumes an active window exists. TryFindResource returns null for a missing key, and
			// the as cast gives null for a resource that is not a BitmapImage. Either way the
			// field stays null, and PageHeadingImage becomes null when that page is selected.
			Window activeWindow = WindowHelper.GetActiveWindow();
			_customizePageImage = activeWindow.TryFindResource(ResourceKeys.OptionsCustomizePageImageKey) as BitmapImage;
			_poupularPageImage = activeWindow.TryFindResource(ResourceKeys.OptionsPopularPageImageKey) as BitmapImage;
			_configurePageImage = activeWindow.TryFindResource(ResourceKeys.OptionsConfigurePageImageKey) as BitmapImage;
			_systemPageImage = activeWindow.TryFindResource(ResourceKeys.OptionsAdvancedConfigurePageImageKey) as BitmapImage;

			//Select the desired initial page in the Options tool
			if (initialPage == InitialPage.CustomizeQat)
			{
				// Assigned to the field rather than the property, so no change notification is
				// raised during construction.
				_pageSelectedIndex = 5;
			}
			else
			{
				_pageSelectedIndex = 0;
			}
		}

		/// <summary>
		/// Raised by the configure page. If the popular page has not been created yet there is
		/// nothing to resynchronize, and the null check avoids creating it just for this.
		/// </summary>
		void OnExportSettingsChanged(object sender, EventArgs e)
		{
			if(_popularSettingsPageUCViewModel != null)
			{
				_popularSettingsPageUCViewModel.ResynchExportProperties();
			}
		}

		#endregion

		#region Private Data

		/// <summary>
		/// Shared with every page view model and read by OKCmd to apply the settings.
		/// </summary>
		ComposerMainViewModel _composerMainViewModel;

		//Various PageXXXXUCViewModel's associated with the TabPages of the TabControl.
		CustomizeQatUCViewModel _customizeQatUCViewModel;
		PopularSettingsPageUCViewModel _popularSettingsPageUCViewModel;
		ConfigureDesignPageUCViewModel _configurePageUCViewModel;
		ConfigureDesignPageUCViewModel _systemPageUCViewModel;

		//Public properties' data members
		string _pageHeading;
		int _pageSelectedIndex;
		BitmapImage _pageHeadingImage;
		BitmapImage _customizePageImage;
		BitmapImage _poupularPageImage;
		BitmapImage _configurePageImage;
		BitmapImage _systemPageImage;

		//Public Commands data members
		ICommand _listBoxSelectionChangedCommand;
		ICommand _okCommand;
		ICommand _cancelCommand;

		#endregion

		#region ListBoxSelectionChangedCmd Class

		internal class ListBoxSelectionChangedCmd : BaseCommand<ComposerOptionsWindowViewModel>
		{
			public ListBoxSelectionChangedCmd(ComposerOptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Anything other than a ListBoxItem is ignored. A Tag that is not a string becomes
			/// null and falls to the default branch, which gives a null heading. For each known tag
			/// exactly one of the four visibility properties ends Visible. Each setter skips equal
			/// values, so only properties that actually change raise notifications.
			/// </summary>
			public override void Execute(object parameter)
			{
				// The selction has been changed in the ListBox. 
				// Determine what ListBoxItem is selected by its Tag property.
				// Then based on the ListBoxItem's selection, set appropiate field members such 
				// that the desired option page is displayed.
				ListBoxItem lbItem = parameter as ListBoxItem;
				// Looked up on every selection but used only by the default branch, for the error
				// image.
				Window activeWindow = WindowHelper.GetActiveWindow();

				if (lbItem != null)
				{
					string lbItemTag = lbItem.Tag as string;

					switch (lbItemTag)
					{
						case "Customize":
							ViewModel.PageHeadingImage = ViewModel._customizePageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_CustomizePageHeading");
							ViewModel.CustomizeVisibility = Visibility.Visible;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
						case "Popular":
							ViewModel.PageHeadingImage = ViewModel._poupularPageImage;
							ViewModel.PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Composer_PopularPageHeading");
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
							// An unknown tag shows the error image with the raw tag as the
							// heading. All pages are collapsed in this branch.
							ViewModel.PageHeadingImage = activeWindow.TryFindResource(ResourceKeys.ErrorImageKey) as BitmapImage;
							ViewModel.PageHeading = lbItemTag;
							ViewModel.CustomizeVisibility = Visibility.Collapsed;
							ViewModel.PopularVisibility = Visibility.Collapsed;
							ViewModel.ConfigureVisibility = Visibility.Collapsed;
							ViewModel.SystemVisibility = Visibility.Collapsed;
							break;
					}
				}
			}
		}

		#endregion

		#region OKCmd Class

		internal class OKCmd : BaseCommand<ComposerOptionsWindowViewModel>
		{
			public OKCmd(ComposerOptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Only the popular settings page is validated, and a null or empty rule list counts as
			/// passing. On failure the dialog stays open and index 0 is selected, the same index
			/// the constructor uses for InitialPage.First.
			/// </summary>
			public override void Execute(object parameter)
			{
				System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> failedRules = ViewModel.PopularSettingsPageUCViewModel.Validation();

				if (failedRules != null && failedRules.Count > 0)
				{
					ViewModel.PageSelectedIndex = 0;
					return;
				}

				// Order matters here: the QAT and popular pages save first, then the main view
				// model applies the settings, and only then does the dialog close with true.
				ViewModel.CustomizeQatUCViewModel.Save();
				ViewModel.PopularSettingsPageUCViewModel.Save();
				ViewModel.ComposerMainViewModel.ApplySettings();
				ViewModel.Close(true);
			}
		}

		#endregion

		#region CancelCmd Class

		internal class CancelCmd : BaseCommand<ComposerOptionsWindowViewModel>
		{
			public CancelCmd(ComposerOptionsWindowViewModel viewModel)
				: base(viewModel)
			{
			}

			public override void Execute(object parameter)
			{
				//Cancel the viewModel object
				ViewModel.CustomizeQatUCViewModel.Cancel();

				// Now close the dialog and return false.
				ViewModel.Close(false);
			}
		}

		#endregion
	}
}
