/*
 * Supplies the project overview grid's columns, rows and selected row from the overview service.
 * On each ServiceReloaded, columns and rows are built only while Rows is empty, and only the
 * selected row is refreshed after that. A selection made in the grid is passed back to the
 * service. The register and unregister commands pass view types straight to the service.
 */
using System;
using System.Dynamic;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Represents the view model for the project overview control.
    /// </summary>
    public class ProjectOverviewViewModel : EmptyViewModel
    {
        private readonly IProjectOverviewService _projectOverviewService;
        private ExpandoObject _selectedRow;

        /// <summary>
        /// This is a public delegate field rather than an event, so holders can invoke or replace
        /// it as well as add handlers with +=. It is raised with a null sender.
        /// </summary>
        public EventHandler ColumnsChanged;

        public EnhancedObservableCollection<ProjectOverviewGridColumn> Columns { get; } =
            new EnhancedObservableCollection<ProjectOverviewGridColumn>();

        public EnhancedObservableCollection<ExpandoObject> Rows { get; } =
            new EnhancedObservableCollection<ExpandoObject>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectOverviewViewModel"/> class.
        /// </summary>
        /// <param name="projectOverviewService">The project overview service.</param>
        public ProjectOverviewViewModel(IProjectOverviewService projectOverviewService)
        {
            _projectOverviewService = projectOverviewService;
            _projectOverviewService.ServiceReloaded += OnServiceReloaded;

            RegisterViewCommand = new DelegateCommand<Type>(RegisterView);
            UnregisterViewCommand = new DelegateCommand<Type>(UnregisterView);
        }

        /// <summary>
        /// Gets the register view command.
        /// </summary>
        public System.Windows.Input.ICommand RegisterViewCommand { get; }

        /// <summary>
        /// Gets the un-register view command.
        /// </summary>
        public System.Windows.Input.ICommand UnregisterViewCommand { get; }

        public ExpandoObject SelectedRow
        {
            get => _selectedRow;
            set
            {
                // The service is told only when the selection actually changes.
                if (Set(ref _selectedRow, value, nameof(SelectedRow)))
                {
                    _projectOverviewService.ChangeSelectedEntity(_selectedRow);
                }
            }
        }

        private void OnServiceReloaded(object sender, EventArgs e)
        {
            // Once rows exist, later reloads never rebuild the columns or rows. If the service
            // returns no rows, the next reload tries again.
            if (!Rows.Any())
            {
                Columns.Reset(_projectOverviewService.GetGridColumns());
                // Rows are built from the Columns collection just reset, so they are created
                // against the same column objects the grid shows.
                Rows.Reset(_projectOverviewService.GetGridRows(Columns));

                ColumnsChanged?.Invoke(null, System.EventArgs.Empty);
            }

            // The backing field is set directly, bypassing the setter, so the service's own
            // selection is not sent back to it through ChangeSelectedEntity. The cast yields null
            // when the result is not an ExpandoObject.
            _selectedRow = _projectOverviewService.GetSelectedRow(Rows) as ExpandoObject;

            // The change is raised by hand because the setter was skipped.
            OnPropertyChanged(nameof(SelectedRow));
        }

        private void RegisterView(Type view)
        {
            _projectOverviewService.RegisterView(view);
        }

        private void UnregisterView(Type view)
        {
            _projectOverviewService.UnregisterView(view);
        }
    }
}
