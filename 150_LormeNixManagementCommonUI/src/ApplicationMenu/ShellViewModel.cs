/*
 * Backs a shell window's application menu. The constructor takes a one-time snapshot of the
 * database connection and server details, decides whether invoice import is offered, and wraps
 * each menu action in a Prism command. The commands route to the shell view (closing, owning
 * dialogs, supplying its shell id), to the shell service (options), to modal dialogs, to the
 * update checker, or to links opened by the operating system. Derived shells fill in the section
 * name and help keyword, and the help descriptions are formatted from these. A static set of shell
 * view types is shared by all instances, so the ribbon clone handler is registered only once per
 * type.
 */
namespace LormeNix.Management.Common.UI.ApplicationMenu
{
	using System;
	using System.Data.SqlClient;
	using System.Windows;
	using System.Linq;
	using System.Windows.Input;

	using DevExpress.Xpf.Core;

	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
	using LormeNix.Common.BusinessEntities.FeatureSuppression;
	using LormeNix.Common.SecurityLogic;
	using LormeNix.Common.UI.FeatureSuppression;
	using LormeNix.Common.UI.UpdateChecker;
	using LormeNix.Configuration;
	using LormeNix.Foundation.UI.Controls;
	using LormeNix.Foundation.UI.Dialogs;
	using LormeNix.Foundation.UI.Interfaces;
	using LormeNix.Fusion.Model;
	using LormeNix.Fusion.Resources;
	using LormeNix.Foundation.UI.ViewModel;
	using LormeNix.Foundation.Utilities;
	using LormeNix.Foundation.OnlineHelpClient;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.ManagerBC;
	using LormeNix.Infrastructure.ProductInfo;
	using LormeNix.ManagementApp.Interfaces;
	using LormeNix.ManagementApp.Interfaces.Production;
	using LormeNix.Management.Common.UI.Properties;
	using LormeNix.Management.Common.UI.Services;

	using Prism.Commands;
	using Prism.Events;

	public abstract class ShellViewModel : EmptyViewModel
	{
		private readonly string _copyright;
		private readonly IShellView _shellView;
		private readonly ShellService _shellService;
		private readonly AssemblyFacade _assemblyFacade;
		private readonly DelegateCommand _closeCommand;
		private readonly DelegateCommand _optionsCommand;
		private readonly DelegateCommand _exitCommand;
		private readonly DelegateCommand _contactUsCommand;
		private readonly DelegateCommand _additionalVersionCommand;
		private readonly DelegateCommand _technicalResourcesCommand;
		/// <summary>
		/// This page is passed, with the product's update URL and dataset, to build the technical
		/// resources link.
		/// </summary>
		private static readonly string _technicalResourcesPage = "https://support.example/help/management";
		private readonly DelegateCommand _launchUpdateCheckerCommand;
		private readonly DelegateCommand _newFeaturesCommand;
		private readonly DelegateCommand _logonAsDifferentUserCommand;
		private readonly DelegateCommand _importInvoiceCommand;
		private readonly string _serverName;
		private readonly string _databaseName;
		private readonly string _versionInfo;
		private readonly string _databaseSize;
		private readonly string _sqlVersionInfo;
		private readonly string _sqlVersionProperty;
		private readonly string _sqlServerEdition;
		private string _managementSectionName;
		private string _gettingStartedHelpKeyword;
		private static readonly string _newFeaturesPage = "https://support.example/help/version-release-notes";
		/// <summary>
		/// This stays null unless the constructor finds a non-blank, unsuppressed invoice path;
		/// while it is null, the import menu entry is collapsed.
		/// </summary>
		private readonly string _importInvoicePath;
		private IEventAggregator _eventAggregator;
		/// <summary>
		/// This is static so every instance can see which shell view types already have the clone
		/// handler; a class handler registered twice would run twice per clone.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<Type> _cloneHandlerTypes = new System.Collections.Generic.HashSet<Type>();

		/// <summary>
		/// The database and configuration reads happen here, so building the view model costs a
		/// system info query, and any failure in those reads is thrown from the constructor.
		/// </summary>
		public ShellViewModel(IShellView shellView, ShellService shellService, IEventAggregator eventAggregator = null)
		{
			_shellView = shellView;
			_shellService = shellService;
			_eventAggregator = eventAggregator;

			_copyright = Foundation.UI.Copyright.GetCopyrightStatement(2010);

			// The value read from key Current of section Configuration becomes the section name
			// for the DBDefault read, so the connection string follows whichever configuration is
			// current; only its DataSource and InitialCatalog are kept.
			var connectionStringBuilder = new SqlConnectionStringBuilder(ConfigLibrary.ReadLormenixINIConfigData(ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current"), "DBDefault"));
			// System info is read once; the version, size and edition strings below are never
			// refreshed for the life of the view model.
			var sysInfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);

			_serverName = connectionStringBuilder.DataSource;
			_databaseName = connectionStringBuilder.InitialCatalog;
			_versionInfo = sysInfo.DBVersion.ToString();
			_databaseSize = sysInfo.DatabaseSize.ToString();
			_sqlVersionInfo = sysInfo.SQLVersion + " " + sysInfo.SQLProductLevel;
			_sqlVersionProperty = sysInfo.SQLVersionProp;
			_sqlServerEdition = sysInfo.SQLServerEdition;

			var assembly = System.Reflection.Assembly.GetEntryAssembly();

			// GetEntryAssembly returns null when the process has no managed entry point, so the
			// assembly that called this constructor supplies the build date instead.
			if (assembly == null)
			{
				assembly = System.Reflection.Assembly.GetCallingAssembly();
			}

			_assemblyFacade = new AssemblyFacade(assembly);

			// None of the commands has a can-execute predicate, so each one is always enabled.
			_closeCommand = new DelegateCommand(Close);
			_optionsCommand = new DelegateCommand(DisplayOptions);
			_exitCommand = new DelegateCommand(Exit);
			_contactUsCommand = new DelegateCommand(ShowTechnicalSupportWindow);
			_additionalVersionCommand = new DelegateCommand(ShowAboutWindow);
			_technicalResourcesCommand = new DelegateCommand(ShowTechnicalResources);
			_launchUpdateCheckerCommand = new DelegateCommand(LaunchUpdateChecker);
			_newFeaturesCommand = new DelegateCommand(ShowNewFeatures);
			_logonAsDifferentUserCommand = new DelegateCommand(OnLogonAsDifferentUser);
			_importInvoiceCommand = new DelegateCommand(ImportExternalInvoices);

			// HashSet.Add returns false for a type it has already seen, so later instances of the
			// same shell view type skip registration.
			if (_cloneHandlerTypes.Add(shellView.GetType()))
			{
				// When the ribbon's clone service copies an element, CopyDataContext gives the
				// copy the original element's data context.
				EventManager.RegisterClassHandler(shellView.GetType(), ActiproSoftware.Windows.Controls.Ribbon.UI.CloneService.CloneCreatedEvent, new EventHandler<ActiproSoftware.Windows.DependencyObjectItemRoutedEventArgs>(CopyDataContext));
			}

			// Only the first active facility returned is considered; if there is none, the
			// null-conditional below yields null and the import stays hidden.
			var importInvoiceFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetActiveFacilities(false).FirstOrDefault();
			// The && short-circuits, so Id is read only when a facility with a non-blank path
			// exists; an import suppressed at facility level also leaves the path null.
			if (!string.IsNullOrWhiteSpace(importInvoiceFacility?.InvoicePath)
				&& !new FeatureSuppressionSettingsHelper().GetIsSuppressed(importInvoiceFacility.Id, FeatureSuppressionTypes.ImportInvoices, FeatureSuppressionLevel.Facility))
			{
				_importInvoicePath = importInvoiceFacility.InvoicePath;
			}
		}

		/// <summary>
		/// Returns an empty string, not null, when no user is logged on.
		/// </summary>
		public string UserName
		{
			get
			{
				var name = string.Empty;

				if (ApplicationModel.CurrentUser != null)
				{
					name = ApplicationModel.CurrentUser.FullName;
				}

				return name;
			}
		}

		public ICommand CloseCommand => _closeCommand;

		public ICommand OptionsCommand => _optionsCommand;

		public ICommand ExitCommand => _exitCommand;

		public ICommand ContactUsCommand => _contactUsCommand;

		public ICommand AdditionalVersionCommand => _additionalVersionCommand;

		public ICommand ShowTechnicalResourcesCommand => _technicalResourcesCommand;

		public ICommand ImportInvoicesCommand => _importInvoiceCommand;

		public ICommand LaunchUpdateCheckerCommand => _launchUpdateCheckerCommand;

		public ICommand ShowNewFeaturesCommand => _newFeaturesCommand;

		public ICommand LogonAsDifferentUserCommand => _logonAsDifferentUserCommand;

		public string InformationalVersion => LormeNixProductInformation.Instance.SuiteVersion.ToString();

		/// <summary>
		/// Applies the current culture's "d" short date pattern to the build time of the entry
		/// assembly.
		/// </summary>
		public string BuildDate => string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:d}", _assemblyFacade.BuildDateTime);

		public string Copyright => _copyright;

		public string ManagementSectionName
		{
			get
			{
				return _managementSectionName;
			}
			// Only derived shells can change the section name, which both description strings
			// read.
			protected set
			{
				Set(ref _managementSectionName, value);
			}
		}

		public string GettingStartedHelpKeyword
		{
			get
			{
				return _gettingStartedHelpKeyword;
			}
			protected set
			{
				Set(ref _gettingStartedHelpKeyword, value);
			}
		}

		/// <summary>
		/// Recomputed on each read; a null section name formats as an empty placeholder.
		/// </summary>
		public string HelpCommandDescription => string.Format(System.Globalization.CultureInfo.InvariantCulture, Resource.BackstageHelpCommandDescriptionFormat, ManagementSectionName);

		public string GettingStartedCommandDescription => string.Format(System.Globalization.CultureInfo.InvariantCulture, Resource.BackstageGettingStartedCommandDescriptionFormat, ManagementSectionName);

		public string ServerName => _serverName;

		public string DatabaseName => _databaseName;

		public string VersionInfo => _versionInfo;

		public string DatabaseSize => _databaseSize;

		public string SQLVersionInfo => _sqlVersionInfo;

		public string SQLServerEdition => _sqlServerEdition;

		public string SQLVersionProperty => _sqlVersionProperty;

		/// <summary>
		/// Asks the security API on every read rather than caching the answer.
		/// </summary>
		public Visibility HasUpdateURL => SecurityLogicAPI.CanCheckForUpdates() ? Visibility.Visible : Visibility.Collapsed;

		/// <summary>
		/// IsNullOrEmpty is enough here because the constructor never stores a whitespace-only
		/// path.
		/// </summary>
		public Visibility ShowImportInvoices => string.IsNullOrEmpty(_importInvoicePath) ? Visibility.Collapsed : Visibility.Visible;

		public string AboutLormeNixManagementString => Resource.AboutLormenixManagement_String;

		private void Close()
		{
			_shellView.Close();
		}

		private void DisplayOptions()
		{
			_shellService.ShowOptionsDialog(_shellView);
		}

		/// <summary>
		/// Closes every window of the application, not just this shell; whether the process then
		/// ends depends on the application's shutdown mode.
		/// </summary>
		private void Exit()
		{
			foreach (Window window in Application.Current.Windows)
			{
				window.Close();
			}
		}

		private void ShowTechnicalSupportWindow()
		{
			Window choiceWindow = new TechnicalSupportDialog(new TechnicalSupportDialogViewModel());
			// Owner is null when the shell view is not a Window, which leaves the dialog unowned.
			choiceWindow.Owner = this.GetOwner();
			choiceWindow.ShowDialog();
		}

		private void ShowAboutWindow()
		{
			Window choiceWindow = new AboutDialog(new AboutDialogViewModel
												  {
													  AppName = Resource.Application_Title,
													  ProductLogo = ImageHelper.DrawingImageFromResource("pack://application:,,,/LormeNix.Fusion.Resources;component/Images/logo_aboutManagement_545x87.png"),
													  YearOfFirstPublication = 2010,
													  Version = LormeNixProductInformation.Instance.SuiteVersion.ToString(),
												  });
			choiceWindow.Owner = this.GetOwner();
			choiceWindow.ShowDialog();
		}

		private void ShowTechnicalResources()
		{
			// Process.Start hands the built link to the operating system's default handler; the
			// dataset enum is narrowed to a byte for the call.
			System.Diagnostics.Process.Start(OnlineHelpClient.GetAuthorizedSupportLink(LormeNixProductInformation.Instance.UpdateURL, _technicalResourcesPage, (byte)LormeNixProductInformation.Instance.Dataset));
		}

		private void LaunchUpdateChecker()
		{
			var interopHelper = new System.Windows.Interop.WindowInteropHelper(GetOwner());
			var options = new UpdateCheckOptions();
			// The resource Guid string is parsed on each call; only the Supply product overrides
			// the default update check options.
			if (LormeNixProductInformation.Instance.ProductId == new Guid(Resources.SupplyProductId))
			{
				options.Product = Resources.SupplyProduct;
				options.ProductDisplayName = Resources.SupplyProductName;
			}

			UpdateChecker.RunManualUpdateCheck(interopHelper.Handle, options);
		}

		private void ShowNewFeatures()
		{
			System.Diagnostics.Process.Start(OnlineHelpClient.GetAuthorizedSupportLink(LormeNixProductInformation.Instance.UpdateURL, _newFeaturesPage, (byte)LormeNixProductInformation.Instance.Dataset));
		}

		private static void OnLogonAsDifferentUser()
		{
			ApplicationModel.RequestLogonAsDifferentUser();
		}

		private void ImportExternalInvoices()
		{
			// The import runs synchronously on the calling thread and passes the shell id and the
			// event aggregator, which is null if none was given.
			var importResults = ManagementAPIFactory.Create<IManagementJobImportAPI>().ImportJob(_importInvoicePath, JobType.ExternalInvoice, _shellView.ShellId, _eventAggregator);
			// Every returned result is treated as an error; an empty result shows nothing.
			if (importResults.Any())
			{
				var messages = new System.Collections.Generic.List<string>();

				foreach (var result in importResults)
				{
					messages.Add(result.ResultMessage);
				}

				// All messages are collected first so that one dialog lists them together.
				MessageBoxEx.ShowErrorMessages("IMPORT ERROR", messages);
			}
		}

		private Window GetOwner()
		{
			// _shellView should be the Window we want to use
			return _shellView as Window;
		}

		/// <summary>
		/// This is static because it is a class handler shared by every instance; it does nothing
		/// unless both the original and the clone are FrameworkElements.
		/// </summary>
		private static void CopyDataContext(object sender, ActiproSoftware.Windows.DependencyObjectItemRoutedEventArgs e)
		{
			var source = e.OriginalSource as FrameworkElement;
			var clonedItem = e.Item as FrameworkElement;

			if (source != null && clonedItem != null)
			{
				clonedItem.DataContext = source.DataContext;
			}
		}
	}
}
