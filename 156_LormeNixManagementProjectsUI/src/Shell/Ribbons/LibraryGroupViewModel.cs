/*
 * Backs the library ribbon group with two commands that act on the structure selected in
 * navigation. One audits and then synchronizes the structure, and the other opens it in an
 * external program. Whether each command is enabled depends on a structure cached from the sync
 * service's ServiceReloaded event. When a command runs, it instead loads the order transaction
 * from the business manager using the current navigation selection. The view registers and
 * unregisters its type with the sync service through two commands, and Cleanup detaches the reload
 * handler.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public class LibraryGroupViewModel : EmptyViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        private readonly IModelSyncValidator _modelSyncValidator;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly INavigationSelectionService _selectionService;
        private readonly ISaveAndLoadService _saveAndLoadService;
        private readonly IEntityCacheFactory _entityCacheFactory;
        private readonly ISyncService _syncService;
        private readonly ISimpleOpenExternalProgramValidator _openExternalProgramValidator;
        /// <summary>
        /// Last structure taken from the sync service. While it is null, both commands stay
        /// disabled.
        /// </summary>
        private Management.Projects.EntityFramework.Models.StructureModel _structure;

        public LibraryGroupViewModel(AuditManager auditManager, INavigationSelectionService selectionService, IModelSyncValidator modelSyncValidator,
                                     IOrderTransactionManagerBC orderTransactionManagerBC, IFacilityManagerBC facilityManagerBC, ISaveAndLoadService saveAndLoadService,
                                     IEntityCacheFactory entityCacheFactory, ISyncService syncService, ISimpleOpenExternalProgramValidator openExternalProgramValidator)
        {
            // The validator and this view model share one wrapper instance, so
            // AuditStructureWrapper shows the wrapper the validator was given.
            AuditStructureWrapper = new StructureWrapper();
            _modelSyncValidator = modelSyncValidator;
            // The audit manager is stored only on the validator, and Container reads it back from
            // there.
            _modelSyncValidator.AuditManager = auditManager;
            _modelSyncValidator.AuditStructureWrapper = AuditStructureWrapper;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _facilityManagerBC = facilityManagerBC;
            _selectionService = selectionService;
            _saveAndLoadService = saveAndLoadService;
            _entityCacheFactory = entityCacheFactory;
            _syncService = syncService;
            _openExternalProgramValidator = openExternalProgramValidator;
            // The sync service holds a reference to this view model through this handler until
            // Cleanup unsubscribes it.
            _syncService.ServiceReloaded += SyncServiceReloaded;

            OpenStructureCommand = new DelegateCommand(OpenStructure, CanOpenStructure);
            SyncModelCommand = new DelegateCommand(SyncModel, CanSyncModel);
            // Both commands take a Type parameter; the view passes its own type.
            RegisterViewCommand = new DelegateCommand<Type>(RegisterView);
            UnregisterViewCommand = new DelegateCommand<Type>(UnregisterView);
        }

        public ICommand OpenStructureCommand { get; }
        public ICommand SyncModelCommand { get; }
        public ICommand RegisterViewCommand { get; }
        public ICommand UnregisterViewCommand { get; }
        public StructureWrapper AuditStructureWrapper { get; }

        /// <summary>
        /// Call this when the view model is discarded so the sync service stops calling
        /// SyncServiceReloaded.
        /// </summary>
        public void Cleanup()
        {
            _syncService.ServiceReloaded -= SyncServiceReloaded;
        }

        #region IHistoryRecordsContainerProvider Implementation

        public IHistoryRecordsContainer Container => _modelSyncValidator.AuditManager;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Replaces the cached structure each time the sync service reloads.
        /// </summary>
        private void SyncServiceReloaded(object sender, EventArgs e)
        {
            _structure = _syncService.Structure;
        }
        #endregion

        #region Synchronize Structure

        private bool CanSyncModel()
        {
            var canSync = false;

            // With no cached structure the command is disabled. Otherwise the validator decides,
            // using the facility reached through the structure's order transaction and project.
            if (_structure != null)
            {
                canSync = _modelSyncValidator.CanSyncStructure(_structure, _structure.OrderTransaction.Project.Facility);
            }

            return canSync;
        }

        private void SyncModel()
        {
            // Does nothing unless the selected navigation node is a structure node.
            if (_selectionService.SelectedNavigationNode is IStructureNavigationNode)
            {
                // The sync works on a clone of the selected order transaction, found by its
                // database id and id; the out value is discarded.
                var clonedOrderTransaction = _orderTransactionManagerBC.GetClonedOrderTransaction(_selectionService.SelectedOrderTransaction.DatabaseId, out _,
                                                                                                  _selectionService.SelectedOrderTransaction.Id, true, true, true);
                // Single throws unless exactly one structure in the clone has the selected node's
                // database id.
                var structure = clonedOrderTransaction.Structures.Single(s => s.DatabaseId == _selectionService.SelectedNavigationNode.DatabaseId);
                // Here the facility comes from the selection service, not from the cached
                // structure as in CanSyncModel.
                _modelSyncValidator.AuditThenSyncStructure(structure, clonedOrderTransaction, _facilityManagerBC.Get(_selectionService.Facility.Id));

                // The order transaction is evicted from the entity cache by id, then the
                // save-and-load service reloads, so later reads do not reuse the cached entry.
                _entityCacheFactory.GetCache<OrderTransaction>().Remove(clonedOrderTransaction.Id);
                _saveAndLoadService.Reload();
            }
        }
        #endregion

        #region Open Structure

        private bool CanOpenStructure()
        {
            var canOpen = false;

            if (_structure != null)
            {
                // Same rule as CanSyncModel: disabled without a cached structure, otherwise the
                // external-program validator decides using the structure's facility.
                canOpen = _openExternalProgramValidator.CanOpenStructure(_structure, _structure.OrderTransaction.Project.Facility);
            }

            return canOpen;
        }

        private void OpenStructure()
        {
            if (_selectionService.SelectedNavigationNode is IStructureNavigationNode)
            {
                // Unlike SyncModel, this loads the order transaction itself rather than a clone,
                // and no reload follows.
                var orderTransaction = _orderTransactionManagerBC.Get(_selectionService.SelectedOrderTransaction.Id, _selectionService.SelectedOrderTransaction.DatabaseId);
                var structure = orderTransaction.Structures.Single(s => s.DatabaseId == _selectionService.SelectedNavigationNode.DatabaseId);
                _openExternalProgramValidator.OpenStructure(structure, _facilityManagerBC.Get(_selectionService.Facility.Id));

                // After the structure is opened, the order transaction is evicted from the entity
                // cache by id.
                _entityCacheFactory.GetCache<OrderTransaction>().Remove(orderTransaction.Id);
            }
        }
        #endregion

        #region Event Registration

        private void RegisterView(Type viewType)
        {
            _syncService.RegisterView(viewType);
        }

        private void UnregisterView(Type viewType)
        {
            _syncService.UnregisterView(viewType);
        }
        #endregion
    }
}
