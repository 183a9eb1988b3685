using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;


namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// Helper class to show view windows from the menus
	/// </summary>
	internal static class DesignerOptionsHelper
	{
		/// <summary>
		/// Never reassigned here, so the shared parameter and settings dialogs always open in their
		/// Ex variants.
		/// </summary>
		private static SettingAndParameterMode _settingsAndParameterMode = SettingAndParameterMode.Legacy;

		/// <summary>
		/// Configures the report categories.
		/// </summary>
		internal static void ConfigureReportCategories()
		{
			ReportDefinitionCategoriesConfigurationWindow window = new ReportDefinitionCategoriesConfigurationWindow();
			ReportDefinitionCategoriesConfigurationViewModel model = new ReportDefinitionCategoriesConfigurationViewModel(typeof(ReportDefinitionCategory));
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the report block categories.
		/// </summary>
		internal static void ConfigureReportBlockCategories()
		{
			ReportDefinitionCategoriesConfigurationWindow window = new ReportDefinitionCategoriesConfigurationWindow();
			ReportDefinitionCategoriesConfigurationViewModel model = new ReportDefinitionCategoriesConfigurationViewModel(typeof(ReportBlockCategory));
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the shared parameters.
		/// </summary>
		/// <param name="mainViewModel">The main ViewModel of the designer UI.</param>
		internal static void ConfigureSharedParameters(DesignerMainViewModel mainViewModel)
		{
			if (mainViewModel != null)
			{
				// Both modes refresh open reports' shared parameter definitions after an OK; only
				// the window and view model differ.
				if (_settingsAndParameterMode == SettingAndParameterMode.Extended)
				{
					ReportParametersWindow window = new ReportParametersWindow();
					ReportParametersViewModel model = new ReportParametersViewModel();
					window.DataContext = model;
					
					// A dialog closed with no result or false counts as cancelled, so open reports
					// are refreshed only after an OK.
					if (window.ShowDialog().GetValueOrDefault())
					{
						WindowManager.Instance.RefreshOpenReportsSharedParametersDefinitions();
					}
				}
				else // (_settingsAndParameterMode == SettingAndParameterMode.CompatibleMode)
				{
					ReportParametersExWindow window = new ReportParametersExWindow();
					ReportParametersExViewModel model = new ReportParametersExViewModel();
					window.DataContext = model;
				
					if (window.ShowDialog().GetValueOrDefault())
					{
						WindowManager.Instance.RefreshOpenReportsSharedParametersDefinitions();
					}
				}
			}
		}

		/// <summary>
		/// Configures the shared settings.
		/// </summary>
		/// <param name="mainViewModel">The main ViewModel of the designer UI.</param>
		internal static void ConfigureSharedSettings(DesignerMainViewModel mainViewModel)
		{
			if (mainViewModel != null)
			{
				// Both modes refresh open reports' shared settings definitions after an OK; only
				// the window and view model differ.
				if (_settingsAndParameterMode == SettingAndParameterMode.Extended)
				{
					ReportSettingsWindow window = new ReportSettingsWindow();
					ReportSettingsViewModel model = new ReportSettingsViewModel();
					window.DataContext = model;
				
					if (window.ShowDialog().GetValueOrDefault())
					{
						WindowManager.Instance.RefreshOpenReportsSharedSettingsDefinitions();
					}
				}
				else // (_settingsAndParameterMode == SettingAndParameterMode.CompatibleMode)
				{
					ReportSettingsExWindow window = new ReportSettingsExWindow();
					ReportSettingsExViewModel model = new ReportSettingsExViewModel();
					window.DataContext = model;
				
					if (window.ShowDialog().GetValueOrDefault())
					{
						WindowManager.Instance.RefreshOpenReportsSharedSettingsDefinitions();
					}
				}
			}
		}

		/// <summary>
		/// Configures the shared styles.
		/// </summary>
		/// <param name="mainViewModel">The main ViewModel of the designer UI.</param>
		internal static void ConfigureSharedStyles(DesignerMainViewModel mainViewModel)
		{
			// Without a main view model nothing opens, as with shared parameters and settings.
			if (mainViewModel != null)
			{
				((System.Windows.Input.ICommand)new DesignerMainViewModel.DesignStylesEditorCmd(mainViewModel)).Execute(false);
			}
		}

		/// <summary>
		/// Configures the scheme categories.
		/// </summary>
		internal static void ConfigureSchemeCategories()
		{
			SchemeCategoriesConfigurationWindow window = new SchemeCategoriesConfigurationWindow();
			SchemeCategoriesConfigurationViewModel model = new SchemeCategoriesConfigurationViewModel(new SchemeCategory(), EditMode.View);
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the schemes.
		/// </summary>
		/// <param name="useComposerMode">if set to <c>true</c> the Composer mode will be used to publish. <c>False</c> will use Output Task mode.</param>
		internal static void ConfigureSchemes(bool useComposerMode)
		{
			ConfigureOutputSchemesWindow window = new ConfigureOutputSchemesWindow();
			// Always passes true to the view model; useComposerMode only decides the
			// ExportUsesComposerSettings value set below.
			ConfigureOutputSchemesViewModel model = new ConfigureOutputSchemesViewModel(true);
			window.DataContext = model;

			// PrimaryMode setting for output window
			model.SetManageMode();
			model.ExportUsesComposerSettings = useComposerMode;

			window.ShowDialog();
		}

		/// <summary>
		/// Configures the task galleries.
		/// </summary>
		internal static void ConfigureTaskGalleries()
		{
			TaskGalleryConfigurationWindow window = new TaskGalleryConfigurationWindow();
			TaskGalleryConfigurationViewModel model = new TaskGalleryConfigurationViewModel();
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the tasks.
		/// </summary>
		internal static void ConfigureTasks()
		{
			ConfigureOutputTasksWindow window = new ConfigureOutputTasksWindow();
			SelectOutputTaskViewModel model = new SelectOutputTaskViewModel(true);
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Pops up the dialog to add and modify shared images.
		/// </summary>
		internal static void ManageSharedImages()
		{
			ManageImageLibraryWindow window = new ManageImageLibraryWindow();
			window.DataContext = new SharedImageViewModel(true);
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the page sizes.
		/// </summary>
		/// <param name="isMetricDefaultUnit">if set to <c>true</c> [is metric default unit].</param>
		internal static void ConfigurePageSizes(bool isMetricDefaultUnit)
		{
			ConfigurePageSizesWindow window = new ConfigurePageSizesWindow();
			// The metric flag is handed straight to the page size dialog; this helper does nothing
			// else with it.
			window.DataContext = new ConfigurePageSizesViewModel(isMetricDefaultUnit);
			window.ShowDialog();
		}

		/// <summary>
		/// Manage the logical printers for the printer mapping page.
		/// </summary>
		internal static void ManageLogicalPrinters()
		{
			LogicalPrintersListConfigurationWindow window = new LogicalPrintersListConfigurationWindow();
			window.DataContext = new LogicalPrintersListConfigurationViewModel();
			window.ShowDialog();
		}

		/// <summary>
		/// Maps the logical printers to the printer in the Print Queues.
		/// </summary>
		internal static void MapLogicalPrinters()
		{
			// Opened with false, as for the program mapping dialog below.
			PrinterMappingWindow window = new PrinterMappingWindow(false);
			window.DataContext = new PrinterMappingViewModel(); 
			window.ShowDialog();
		}

		/// <summary>
		/// Manage the logical programs for the program mapping page.
		/// </summary>
		internal static void ManageLogicalPrograms()
		{
			LogicalProgramsListConfigurationWindow window = new LogicalProgramsListConfigurationWindow();
			window.DataContext = new LogicalProgramsListConfigurationViewModel();
			window.ShowDialog();
		}

		/// <summary>
		/// Maps the logical Program to the Program in the Print Queues.
		/// </summary>
		internal static void MapLogicalPrograms()
		{
			// pure Print/Program mapping:  no need to init a printer...
			ProgramMappingWindow window = new ProgramMappingWindow(false);
			window.DataContext = new ProgramMappingViewModel();
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the item visibility.
		/// </summary>
		internal static void ConfigureItemVisibility()
		{
			EntityVisibilityWindow window = new EntityVisibilityWindow();
			EntityVisibilityViewModel model = new EntityVisibilityViewModel();
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Configures the item translations.
		/// </summary>
		internal static void ConfigureItemTranslations()
		{
			EntityTranslationsWindow window = new EntityTranslationsWindow();
			EntityTranslationsViewModel model = new EntityTranslationsViewModel();
			window.DataContext = model;
			window.ShowDialog();
		}

		/// <summary>
		/// Opens the EditSystemSettingsDesignerDialog.
		/// </summary>
		internal static void ConfigureSystemSettings()
		{
			EditSystemSettingWindow window = new EditSystemSettingWindow();
			EditSystemSettingsViewModel model = new EditSystemSettingsViewModel();
			window.DataContext = model;
			window.ShowDialog();
		}
	}
}
