/*
 * Backs the ribbon's library group: it wraps operations on the structure service, the sync
 * validator and the external-program validator as Prism commands, and exposes flags that decide
 * whether the group and its buttons are enabled or visible. The constructor first hands one audit
 * manager and one audit structure wrapper to both the structure service and the sync validator,
 * then builds the commands, subscribes to five model events on the UI thread and listens for
 * selection changes. A selection change re-queries the commands and the flag properties, while
 * most model events re-query only the sync command. Cleanup undoes the subscriptions and disposes
 * the audit manager.
 */
using System;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ModelViews;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Settings;
using LormeNix.Daldaren.BusinessEntities.Validation;
using LormeNix.Plugin.Services.SortEngine;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// IHistoryRecordsContainerProvider is met by Container and AuditStructureWrapper, which expose
    /// the same audit manager and wrapper instances handed to the services in the constructor.
    /// </summary>
    public class LibraryGroupViewModel : RestrictableViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IOpenExternalProgramValidator _openExternalProgramValidator;
        /// <summary>
        /// Resolved from the manager mapper once per instance; its only use is the model lookups in
        /// ElevationButtonIsVisible.
        /// </summary>
        private readonly ModelManagerBC _modelMBC = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>();
        private readonly AuditManager _auditManager;
        /// <summary>
        /// Created in the constructor and shared by reference with StructuresService, the sync
        /// validator and the AuditStructureWrapper property, so all of them see one wrapper.
        /// </summary>
        private readonly StructureWrapper _auditStructureWrapper;

        /// <summary>
        /// Held as DelegateCommand rather than ICommand so UpdateData and the event handlers can
        /// call RaiseCanExecuteChanged; the public properties expose them only as ICommand.
        /// </summary>
        private readonly DelegateCommand _openStructureCommand;
        private readonly DelegateCommand _openEngineeringCommand;
        private readonly DelegateCommand _importStructureCommand;
        private readonly DelegateCommand _importTractGroupsCommand;
        private readonly DelegateCommand _importOptionsModelCommand;
        private readonly DelegateCommand _removeModelCommand;
        private readonly DelegateCommand _linkModelCommand;
        private readonly DelegateCommand _unlinkModelCommand;
        private readonly DelegateCommand _openMultilinkModelCommand;
        private readonly DelegateCommand _setTractModelCommand;
        private readonly DelegateCommand _importTrussCommand;
        private readonly DelegateCommand _importTLCommand;
        private readonly DelegateCommand _syncModelCommand;
        private readonly DelegateCommand _updateDesignCommand;
        private readonly DelegateCommand _openElevationCommand;
        private readonly DelegateCommand _exportBCCXMLCommand;

        /// <summary>
        /// Tokens returned by Subscribe; Cleanup needs each one to remove its handler from the
        /// matching event.
        /// </summary>
        private readonly SubscriptionToken _importedModelToken;
        private readonly SubscriptionToken _removedModelToken;
        private readonly SubscriptionToken _syncedWithModelToken;
        private readonly SubscriptionToken _savedModelToken;
        private readonly SubscriptionToken _modelAvailabilityChangedToken;

        public LibraryGroupViewModel(
            IEventAggregator eventAggregator,
            IProjectsController controller,
            IStructureService structureService,
            IModelSyncValidator syncDelegator,
            IOpenExternalProgramValidator openExternalProgramValidator,
            AuditManager auditManager)
            : base(controller, structureService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _openExternalProgramValidator = openExternalProgramValidator;
            _auditManager = auditManager;
            _auditStructureWrapper = new StructureWrapper();

            //Audit Manager
            StructuresService.AuditManager = _auditManager;
            StructuresService.AuditStructureWrapper = _auditStructureWrapper;

            // The sync validator gets the same audit manager and wrapper as StructuresService, and
            // both assignments come before any command is built, so the audit setup is in place by
            // the time AuditThenSyncStructure can run.
            syncDelegator.AuditManager = _auditManager;
            syncDelegator.AuditStructureWrapper = _auditStructureWrapper;

            _importTrussCommand = new DelegateCommand(
                StructuresService.ImportTruss,
                StructuresService.CanImportTruss);

            // TL import reuses CanImportTruss as its predicate, so the TL and truss buttons are
            // enabled and disabled together.
            _importTLCommand = new DelegateCommand(
                StructuresService.ImportTL,
                StructuresService.CanImportTruss);

            _importStructureCommand = new DelegateCommand(
                StructuresService.ImportStructure,
                StructuresService.CanImportStructure);

            _importTractGroupsCommand = new DelegateCommand(
                StructuresService.ImportTractGroups,
                StructuresService.CanImportTractGroups);

            _importOptionsModelCommand = new DelegateCommand(
                StructuresService.ImportOptionsModel,
                StructuresService.CanImportOptionsModel);

            _openStructureCommand = new DelegateCommand(
                _openExternalProgramValidator.OpenStructure,
                _openExternalProgramValidator.CanOpenStructure);

            _removeModelCommand = new DelegateCommand(
                StructuresService.RemoveModel,
                StructuresService.CanRemoveModel);

            _linkModelCommand = new DelegateCommand(
                StructuresService.LinkModel,
                StructuresService.CanLinkModel);

            _unlinkModelCommand = new DelegateCommand(
                StructuresService.UnlinkModel,
                StructuresService.CanUnlinkModel);

            // Built without a predicate, so Prism treats it as always executable; it is also the
            // one command UpdateData does not refresh.
            _openMultilinkModelCommand = new DelegateCommand(
                StructuresService.OpenMultilinkModelDialog);

            _setTractModelCommand = new DelegateCommand(
                StructuresService.SetTractModel,
                StructuresService.CanSetTractModel);

            // Execution goes through the sync validator, which audits before syncing; this is the
            // command the model events below keep re-querying.
            _syncModelCommand = new DelegateCommand(
                syncDelegator.AuditThenSyncStructure,
                syncDelegator.CanSyncStructure);

            _updateDesignCommand = new DelegateCommand(
                StructuresService.UpdateDesign,
                StructuresService.CanUpdateDesign);

            _openEngineeringCommand = new DelegateCommand(
                _openExternalProgramValidator.OpenEngineering,
                _openExternalProgramValidator.CanOpenEngineering);

            _openElevationCommand = new DelegateCommand(
                _openExternalProgramValidator.OpenElevation,
                _openExternalProgramValidator.CanOpenElevation);

            // No predicate here either; the licensing checks for this export sit in
            // ExportBCCXMLIsVisible rather than in a can-execute test.
            _exportBCCXMLCommand = new DelegateCommand(
                StructuresService.ExportTalmeRaXML);

            // An imported model can change which external-program button applies, so this handler
            // also re-raises both visibility properties; the trailing false is Prism's
            // keepSubscriberReferenceAlive argument, so the event holds this subscriber weakly.
            _importedModelToken = _eventAggregator
                .GetEvent<StructureImportedModelEvent>()
                .Subscribe(UpdateSyncCommands, ThreadOption.UIThread, false);

            // Removal, sync and save only affect whether syncing is possible, so these handlers
            // re-query just the sync command.
            _removedModelToken = _eventAggregator
                .GetEvent<StructureRemovedModelEvent>()
                .Subscribe(e => _syncModelCommand.RaiseCanExecuteChanged(), ThreadOption.UIThread);

            _syncedWithModelToken = _eventAggregator
                .GetEvent<StructureSyncedWithModelEvent>()
                .Subscribe(e => _syncModelCommand.RaiseCanExecuteChanged(), ThreadOption.UIThread);

            _savedModelToken = _eventAggregator
                .GetEvent<ModelSavedEvent>()
                .Subscribe(e => _syncModelCommand.RaiseCanExecuteChanged(), ThreadOption.UIThread);

            _modelAvailabilityChangedToken = _eventAggregator
                .GetEvent<ModelAvailabilityChangedEvent>()
                .Subscribe(OnModelAvailabilityChanged, ThreadOption.UIThread);

            // This is a plain .NET event rather than an aggregator event, so Cleanup detaches
            // UpdateCommands with -= instead of a token.
            Controller.SelectedObjectChanged += UpdateCommands;
        }

        #region IHistoryRecordsProvider

        /// <summary>
        /// The Container's History
        /// </summary>
        public IHistoryRecordsContainer Container => _auditManager;

        /// <summary>
        /// The Wrapper for the History
        /// </summary>
        public StructureWrapper AuditStructureWrapper => _auditStructureWrapper;

        #endregion

        // Command for opening the structure.
        public ICommand OpenStructureCommand => _openStructureCommand;

        // Command to open the eng app.
        public ICommand OpenEngineeringCommand => _openEngineeringCommand;

        // command for importing a structure from a parent order
        public ICommand ImportStructureCommand => _importStructureCommand;

        // command for importing a tract group
        public ICommand ImportTractGroupsCommand => _importTractGroupsCommand;

        // command for importing a Option Model model from a parent order
        public ICommand ImportOptionsModelCommand => _importOptionsModelCommand;

        // command for removing a model from the structure
        public ICommand RemoveModelCommand => _removeModelCommand;

        // command to link the selected component to the model
        public ICommand LinkModelCommand => _linkModelCommand;

        /// <summary>
        /// Its predicate, like those of the other selection-dependent commands, is re-queried on
        /// every selection change through UpdateData.
        /// </summary>
        public ICommand UnlinkModelCommand => _unlinkModelCommand;

        public ICommand OpenMultilinkModelCommand => _openMultilinkModelCommand;

        public ICommand SetTractModelCommand => _setTractModelCommand;

        // command to import a truss file into your library
        public ICommand ImportTrussCommand => _importTrussCommand;

        // command to import a truss file into your library
        public ICommand ImportTLCommand => _importTLCommand;

        // command to sync the structure with the design model.
        public ICommand SyncModelCommand => _syncModelCommand;

        // command to update the design.
        public ICommand UpdateDesignCommand => _updateDesignCommand;

        // command to open the Elevation program.
        public ICommand OpenElevationCommand => _openElevationCommand;

        // command to export BCC XML.
        public ICommand ExportBCCXMLCommand => _exportBCCXMLCommand;

        /// <summary>
        /// With a loaded project the group is disabled only for the Ancillary category; a missing
        /// Category turns the comparison into null != Ancillary, which is true, so the group stays
        /// enabled.
        /// </summary>
        public bool IsRibbonGroupEnabled
        {
            get { 
                var project = Controller.CachedCurrentProject;

               // if we don't have a project, what got us here?!?
                if (project == null)
                {
                    return true;
                }

                return project.Category?.ApplicationSelectionListItemType != ApplicationSelectionListItemType.Ancillary;
            }
        }


        /// <summary>
        /// Read from the system setting on every access; it also gates EngineeringButtonIsVisible.
        /// </summary>
        public bool EnableImportComponent => ApplicationModel.SystemSetting.EnableImportComponent;

        /// <summary>
        /// True only when both licence checks pass.
        /// </summary>
        public bool ExportBCCXMLIsVisible => Daldaren.Security.SecurityChecker.IsLicensedForTalmeRaStructure && Daldaren.Security.SecurityChecker.IsLicensedForHeadlessFunctionality;

        public bool IsAlternateTrussDesignLicensed => Daldaren.Security.SecurityChecker.IsAlternateTrussDesignLicensed;

        /// <summary>
        /// Picks a path from the selection: a selected component is checked against its own
        /// structure's model, and otherwise the structure path runs only when the validator reports
        /// that a structure can be opened.
        /// </summary>
        public bool ElevationButtonIsVisible
        {
            get
            {
                var isVisible = false;

                // Has a component.
                if (Controller.ClonedSelectedEntity is ComponentItem item)
                {
                    var mbc = _modelMBC;
                    // Matches the component to its structure by database id; when no structure
                    // matches, Guid.Empty is passed to the model lookup.
                    var structure = Controller.ClonedCurrentOrderTransaction.Structures
                        .FirstOrDefault(x => x.DatabaseId == item.StructureDbId);
                    var model = mbc.Get(
                        structure?.ModelId ?? Guid.Empty,
                        null, false);

                    // The property pattern treats a null model as not a panel, so the button still
                    // shows when the component itself is a wall panel. Example: a model of another
                    // type with IsWallPanel true gives true.
                    isVisible = model is { ModelType: ModelType.Panel } || item.Component.IsWallPanel;
                }
                // Has a model.
                else if (_openExternalProgramValidator.CanOpenStructure())
                {
                    // A selected Structure is used directly; any other selection falls back to the
                    // first structure of the current order transaction, and an empty list leaves
                    // the button hidden.
                    var structure = Controller.ClonedSelectedEntity as Structure ??
                        Controller.ClonedCurrentOrderTransaction.Structures.FirstOrDefault();

                    if (structure != null)
                    {
                        var mbc = _modelMBC;
                        var model = mbc
                            .Get(structure.ModelId ?? Guid.Empty, null, false);

                        isVisible = model is { ModelType: ModelType.Panel };
                    }
                }

                return isVisible;
            }
        }

        /// <summary>
        /// Never true while the elevation button is visible, so the two buttons never show
        /// together; it also needs the import-component setting and an available engineering
        /// plugin.
        /// </summary>
        public bool EngineeringButtonIsVisible =>
            !ElevationButtonIsVisible &&
            EnableImportComponent &&
            StructuresService.IsEngineeringApplicationPluginAvailable;


        /// <summary>
        /// Only a loaded project whose category is Shear can set a tract model.
        /// </summary>
        public bool CanSetTractModel
        {
            get
            {
                var project = Controller.CachedCurrentProject;

                // Like IsRibbonGroupEnabled, this reads Category with a null check, so a project
                // without a category cannot set a tract model.
                var canSet = project != null && 
                             project.Category?.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Shear;

                return canSet;
            }
        }

        /// <summary>
        /// All five aggregator subscriptions are removed with the tokens saved in the constructor
        /// before the audit manager is disposed and the selection handler detached.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            _eventAggregator.GetEvent<StructureImportedModelEvent>().Unsubscribe(_importedModelToken);
            _eventAggregator.GetEvent<StructureRemovedModelEvent>().Unsubscribe(_removedModelToken);
            _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_syncedWithModelToken);
            _eventAggregator.GetEvent<ModelSavedEvent>().Unsubscribe(_savedModelToken);
            _eventAggregator.GetEvent<ModelAvailabilityChangedEvent>().Unsubscribe(_modelAvailabilityChangedToken);

            // This is the audit manager instance the constructor also gave to StructuresService
            // and the sync validator.
            _auditManager.Dispose();
            Controller.SelectedObjectChanged -= UpdateCommands;
        }

        /// <summary>
        /// Adapts the controller's EventHandler signature to UpdateData.
        /// </summary>
        private void UpdateCommands(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Runs on the UI thread for each imported-model event; the event arguments are not read.
        /// </summary>
        private void UpdateSyncCommands(StructureImportedModelEventArgs obj)
        {
            _syncModelCommand.RaiseCanExecuteChanged();

            OnPropertyChanged(nameof(EngineeringButtonIsVisible));
            OnPropertyChanged(nameof(ElevationButtonIsVisible));
        }

        /// <summary>
        /// The arguments are not read; a change in model availability only affects whether syncing
        /// is possible.
        /// </summary>
        private void OnModelAvailabilityChanged(ModelAvailabilityChangedEventArgs args)
        {
            _syncModelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Re-queries every command except the multilink one, including the predicate-less export
        /// command, then raises change notifications for the flags that depend on the selection,
        /// including the inherited IsLockedOrRestricted.
        /// </summary>
        private void UpdateData()
        {
            _importStructureCommand.RaiseCanExecuteChanged();
            _importTractGroupsCommand.RaiseCanExecuteChanged();
            _importOptionsModelCommand.RaiseCanExecuteChanged();
            _linkModelCommand.RaiseCanExecuteChanged();
            _unlinkModelCommand.RaiseCanExecuteChanged();
            _syncModelCommand.RaiseCanExecuteChanged();
            _updateDesignCommand.RaiseCanExecuteChanged();
            _importTrussCommand.RaiseCanExecuteChanged();
            _importTLCommand.RaiseCanExecuteChanged();
            _setTractModelCommand.RaiseCanExecuteChanged();
            _removeModelCommand.RaiseCanExecuteChanged();
            _openStructureCommand.RaiseCanExecuteChanged();
            _openEngineeringCommand.RaiseCanExecuteChanged();
            _openElevationCommand.RaiseCanExecuteChanged();
            _exportBCCXMLCommand.RaiseCanExecuteChanged();

            OnPropertyChanged(nameof(EngineeringButtonIsVisible));
            OnPropertyChanged(nameof(ElevationButtonIsVisible));
            // Uses the expression-based overload instead of nameof; both forms name
            // IsRibbonGroupEnabled.
            OnPropertyChanged(() => IsRibbonGroupEnabled);
            OnPropertyChanged(nameof(CanSetTractModel));
            OnPropertyChanged(nameof(IsLockedOrRestricted));
        }
    }
}
