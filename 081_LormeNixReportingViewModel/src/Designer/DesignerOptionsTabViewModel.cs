using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View-model for the options page in the main designer.
	/// </summary>
	public class DesignerOptionsTabViewModel : BaseViewModel
	{
		/// <summary>
		/// Read once in the constructor, so a permission change during the session is not picked up
		/// until this view-model is rebuilt.
		/// </summary>
		private bool _canManageSchemes;
		private readonly DesignerMainViewModel _designerMainViewModel;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="designerMainViewModel">DesignerMainViewModel wrapping the model's underlying view-model</param>
		public DesignerOptionsTabViewModel(DesignerMainViewModel designerMainViewModel)
		{
			_designerMainViewModel = designerMainViewModel;
			// Avoid extra checks when switching tabs
			_canManageSchemes = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageSchemes);

			ConfigureReportCategoriesCommand = new DelegateCommand(
				ConfigureReportCategories);

			ConfigureReportBlockCategoriesCommand = new DelegateCommand(
				ConfigureReportBlockCategories);

			ConfigureSharedParametersCommand = new DelegateCommand(
				ConfigureSharedParameters);

			ConfigureSharedSettingsCommand = new DelegateCommand(
				ConfigureSharedSettings);

			ConfigureSharedStylesCommand = new DelegateCommand(
				ConfigureSharedStyles);

			// Scheme categories and schemes share one CanExecute, so both are enabled or disabled
			// together by the single ManageSchemes permission.
			ConfigureSchemeCategoriesCommand = new DelegateCommand(
				ConfigureSchemeCategories,
				CanConfigureSchemeData);

			ConfigureSchemesCommand = new DelegateCommand(
				ConfigureSchemes,
				CanConfigureSchemeData);

			ConfigureTaskGalleriesCommand = new DelegateCommand(
				ConfigureTaskGalleries);

			ConfigureTasksCommand = new DelegateCommand(
				ConfigureTasks);

			ManageSharedImagesCommand = new DelegateCommand(
				ManageSharedImages);

			ConfigurePageSizesCommand = new DelegateCommand(
				ConfigurePageSizes);

			ManageLogicalPrintersCommand = new DelegateCommand(
				ManageLogicalPrinters);

			MapLogicalPrintersCommand = new DelegateCommand(
				MapLogicalPrinters);

			ManageLogicalProgramsCommand = new DelegateCommand(
				ManageLogicalPrograms);

			MapLogicalProgramsCommand = new DelegateCommand(
				MapLogicalPrograms);

			ConfigureItemVisibilityCommand = new DelegateCommand(
				ConfigureItemVisibility);

			ConfigureItemTranslationsCommand = new DelegateCommand(
				ConfigureItemTranslations);

			ConfigureSystemCommand = new DelegateCommand(
				ConfigureSystemSettings);
		}

		/// <summary>
		/// Exposed so the page bindings and the helper calls that need the designer state can reach
		/// the main view-model.
		/// </summary>
		public DesignerMainViewModel DesignerMainViewModel
		{
			get
			{
				return _designerMainViewModel;
			}
		}

		/// <summary>
		/// Indicates whether the user has the permissions to configure schemes. 
		/// </summary>
		public bool AllowSchemeOptions
		{
			get
			{
				return _canManageSchemes;
			}
		}

		#region Commands

		/// <summary>
		/// Command for the configure categories option on the options page.
		/// </summary>
		public ICommand ConfigureReportCategoriesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure report block categories option on the options page.
		/// </summary>
		public ICommand ConfigureReportBlockCategoriesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure shared parameters option on the options page.
		/// </summary>
		public ICommand ConfigureSharedParametersCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure shared settings option on the options page.
		/// </summary>
		public ICommand ConfigureSharedSettingsCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the setup shared styles option on the options page.
		/// </summary>
		public ICommand ConfigureSharedStylesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure scheme categories option on the options page.
		/// </summary>
		public ICommand ConfigureSchemeCategoriesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure schemes option on the options page.
		/// </summary>
		public ICommand ConfigureSchemesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure task galleries option on the options page.
		/// </summary>
		public ICommand ConfigureTaskGalleriesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure tasks option on the options page.
		/// </summary>
		public ICommand ConfigureTasksCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the manage shared images option on the options page.
		/// </summary>
		public ICommand ManageSharedImagesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the configure page sizes option on the options page.
		/// </summary>
		public ICommand ConfigurePageSizesCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the manage logical printers option on the options page.
		/// </summary>
		public ICommand ManageLogicalPrintersCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the map logical printers option on the options page.
		/// </summary>
		public ICommand MapLogicalPrintersCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the manage logical programs option on the options page.
		/// </summary>
		public ICommand ManageLogicalProgramsCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the map logical programs option on the options page.
		/// </summary>
		public ICommand MapLogicalProgramsCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the application option on the options page.
		/// </summary>
		public ICommand ConfigureItemVisibilityCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the application option on the options page.
		/// </summary>
		public ICommand ConfigureItemTranslationsCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command for the system option on the options page.
		/// </summary>
		public ICommand ConfigureSystemCommand
		{
			get;
			private set;
		}

		#endregion

		#region Command execution logic

		private void ConfigureReportCategories(object parameter)
		{
			DesignerOptionsHelper.ConfigureReportCategories();
		}

		private void ConfigureReportBlockCategories(object parameter)
		{
			DesignerOptionsHelper.ConfigureReportBlockCategories();
		}

		/// <summary>
		/// Shared parameters, settings and styles receive the main view-model, unlike the other
		/// options, which the helper handles without designer state.
		/// </summary>
		private void ConfigureSharedParameters(object parameter)
		{
			DesignerOptionsHelper.ConfigureSharedParameters(DesignerMainViewModel);
		}

		private void ConfigureSharedSettings(object parameter)
		{
			DesignerOptionsHelper.ConfigureSharedSettings(DesignerMainViewModel);
		}

		private void ConfigureSharedStyles(object parameter)
		{
			DesignerOptionsHelper.ConfigureSharedStyles(DesignerMainViewModel);
		}

		private bool CanConfigureSchemeData(object parameter)
		{
			// Avoid extra checks when executed
			return _canManageSchemes;
		}

		private void ConfigureSchemeCategories(object parameter)
		{
			DesignerOptionsHelper.ConfigureSchemeCategories();
		}

		/// <summary>
		/// The helper is called with false here; what that argument switches is decided inside
		/// DesignerOptionsHelper.
		/// </summary>
		private void ConfigureSchemes(object parameter)
		{
			DesignerOptionsHelper.ConfigureSchemes(false);
		}

		private void ConfigureTaskGalleries(object parameter)
		{
			DesignerOptionsHelper.ConfigureTaskGalleries();
		}

		private void ConfigureTasks(object parameter)
		{
			DesignerOptionsHelper.ConfigureTasks();
		}

		private void ManageSharedImages(object parameter)
		{
			DesignerOptionsHelper.ManageSharedImages();
		}

		private void ConfigurePageSizes(object parameter)
		{
			// Passes true only when the ruler unit setting is exactly "Centimeters", an ordinal
			// case-sensitive match; any other value, including null, gives false.
			DesignerOptionsHelper.ConfigurePageSizes(ReportDesignerSettings.Instance.MeasurementUnitOfRuler == "Centimeters");
			// Update the values on the ruler controls
			DesignerMainViewModel.UpdatePageSize();
		}

		private void ManageLogicalPrinters(object parameter)
		{
			DesignerOptionsHelper.ManageLogicalPrinters();
		}

		private void MapLogicalPrinters(object parameter)
		{
			DesignerOptionsHelper.MapLogicalPrinters();
		}

		private void ManageLogicalPrograms(object parameter)
		{
			DesignerOptionsHelper.ManageLogicalPrograms();
		}

		private void MapLogicalPrograms(object parameter)
		{
			DesignerOptionsHelper.MapLogicalPrograms();
		}

		private void ConfigureItemVisibility(object parameter)
		{
			DesignerOptionsHelper.ConfigureItemVisibility();
		}

		private void ConfigureItemTranslations(object parameter)
		{
			DesignerOptionsHelper.ConfigureItemTranslations();
		}

		private void ConfigureSystemSettings(object parameter)
		{
			DesignerOptionsHelper.ConfigureSystemSettings();
		}

		#endregion
	}
}
