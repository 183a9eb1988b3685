/*
 * Opens one of eight output-related configuration dialogs, chosen by the string parameter passed
 * to ConfigureCommand. Each recognised string builds a view model together with its window, binds
 * the view model as the window's DataContext and shows the window modally. The permission to
 * manage schemes is read once at construction and exposed through CanManageSchemes.
 */
using System;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The view model for logical output configuration usage within the designer.
    /// </summary>
    public class UserOptionsViewModel : BaseViewModel
    {
        private bool _canManageSchemes;
        
        /// <summary>
        /// Gets a value indicating whether scheme management is allowed for current user.
        /// </summary>
        public bool CanManageSchemes
        {
            get
            {
                return this._canManageSchemes;
            }
        }

        /// <summary>
        /// Gets the command that displays the related configuration window.
        /// </summary>
        public ICommand ConfigureCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserOptionsViewModel"/> class.
        /// </summary>
        public UserOptionsViewModel()
            : base()
        {
            // CanManageSchemes has no setter and raises no notification, so this value is computed
            // only once for the lifetime of the view model.
            this._canManageSchemes = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.CustomOutput);
            this.ConfigureCommand = new DelegateCommand(this.OnConfigure);
        }

        /// <summary>
        /// Event handler for configureCommand - to display the specified configuration window.
        /// </summary>
        private void OnConfigure(Object parameter)
        {
            String commandType = parameter as String;
            // A null parameter, a non-string parameter, or an empty or whitespace-only string
            // opens nothing.
            if (!String.IsNullOrWhiteSpace(commandType))
            {
                ViewModel.BaseViewModel viewModel = null;
                BaseWindow configurationWindow = null;
                // Matching is exact and case-sensitive. An unrecognised string leaves both locals
                // null, so the check below shows no window.
                switch (commandType)
                {
                    case "SchemeCategories":
                        // Scheme categories are opened in View mode around a newly created
                        // SchemeCategory.
                        viewModel = new SchemeCategoriesConfigurationViewModel(new SchemeCategory(), EditMode.View);
                        configurationWindow = new SchemeCategoriesConfigurationWindow();
                        break;
                    case "ManageSchemes":
                        viewModel = new ConfigureOutputSchemesViewModel(true);
                        configurationWindow = new ConfigureOutputSchemesWindow();
                        break;
                    case "TaskGalleries":
                        viewModel = new TaskGalleryConfigurationViewModel();
                        configurationWindow = new TaskGalleryConfigurationWindow();
                        break;
                    case "Tasks":
                        viewModel = new SelectOutputTaskViewModel(true);
                        configurationWindow = new ConfigureOutputTasksWindow();
                        break;
                    case "LogicalPrinters":
                        configurationWindow = new LogicalPrintersListConfigurationWindow();
                        viewModel = new LogicalPrintersListConfigurationViewModel();
                        break;
                    case "MapPrinters":
                        viewModel = new PrinterMappingViewModel();
                        configurationWindow = new PrinterMappingWindow(false);
                        break;
                    case "LogicalPrograms":
                        configurationWindow = new LogicalProgramsListConfigurationWindow();
                        viewModel = new LogicalProgramsListConfigurationViewModel();
                        break;
                    case "MapPrograms":
                        viewModel = new ProgramMappingViewModel();
                        configurationWindow = new ProgramMappingWindow(false);
                        break;
                }
                // A window is shown only when both the view model and the window were set by a
                // recognised case.
                if (viewModel != null && configurationWindow != null)
                {
                    configurationWindow.DataContext = viewModel;
                    // The call blocks until the dialog closes, and its result is not used.
                    configurationWindow.ShowDialog();
                }
            }
        }
    }
}
