/*
 * Ribbon-group view model that offers one command to open the manual production tracker for the
 * current selection. The command is enabled only while the controller's cached selected object is
 * a Structure. The controller is used as an ISelectionContainer, and its SelectedObjectChanged
 * event makes the command re-check whether it can run. Cleanup removes that subscription again.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using Prism.Events;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Management.ApplicationFramework.Interfaces;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Structure = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// A ViewModel for the ManualProductionTrackerGroup.
    /// </summary>
    public class ManualProductionTrackerGroupViewModel : RestrictableViewModel, ICleanupable
    {
        #region Private Fields

        private readonly IManualProductionService _manualProductionService;
        /// <summary>
        /// Held as the concrete DelegateCommand rather than ICommand so UpdateCommands can call
        /// RaiseCanExecuteChanged on it.
        /// </summary>
        private readonly DelegateCommand _openManualProductionTrackerCommand;

        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualProductionTrackerGroupViewModel"/> class.
        /// </summary>
        /// <param name="manualProductionService">service to open manual production tracker</param>
        /// <param name="eventAggregator">The app wide event aggregator.</param>
        /// <param name="controller">Main Controller.</param>
        /// <param name="structureService">structure service</param>
        public ManualProductionTrackerGroupViewModel(IManualProductionService manualProductionService,
            IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService)
            : base(controller, structureService, eventAggregator)
        {
            _manualProductionService = manualProductionService;
            // The can-execute check reads the cached selection on every query, so selecting
            // anything that is not a Structure disables the ribbon button.
            _openManualProductionTrackerCommand = new DelegateCommand(OpenManualProductionTracker,
                () => (Controller as ISelectionContainer).CachedSelectedObject is Structure);

            (Controller as ISelectionContainer).SelectedObjectChanged += UpdateCommands;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Command to open manual production tracker for selected structure
        /// </summary>
        public ICommand OpenManualProductionTrackerCommand => _openManualProductionTrackerCommand;

        #endregion

        #region Public Methods

        /// <summary>
        /// Cleans up.
        /// </summary>
        public override void Cleanup()
        {
            // After base cleanup, the handler is detached so the controller's event no longer
            // holds a reference to this view model.
            base.Cleanup();

            (Controller as ISelectionContainer).SelectedObjectChanged -= UpdateCommands;
        }

        #endregion

        #region Private Methods
        private void UpdateCommands(object sender, EventArgs e)
        {
            // Makes bound controls query can-execute again; without this the button's enabled
            // state would stay as it was before the selection changed.
            _openManualProductionTrackerCommand.RaiseCanExecuteChanged();
        }

        private void OpenManualProductionTracker()
        {
            // The "as Structure" cast yields null for any other selection; the command's
            // can-execute check is what screens those out.
            _manualProductionService.OpenManualProductionTracker((Controller as ISelectionContainer).CachedSelectedObject as Structure);
        }

        #endregion Private Methods
    }
}
