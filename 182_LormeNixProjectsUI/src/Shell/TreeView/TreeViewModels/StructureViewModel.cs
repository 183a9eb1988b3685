/*
 * Tree node view model for one structure under an order transaction, exposing its display label,
 * pricing multiplier, archive state, link status, check-out and sync flags, and a production-group
 * alert flag. The constructor adds a delete context-menu command, subscribes to aggregator events
 * that are mostly filtered to this structure's Id, and loads link status, master flag and alert
 * flag from manager objects. InitializeEvents attaches property-change listeners to the structure
 * and its sub-objects; Dispose removes them and ends the subscriptions. Entity property changes
 * are re-raised on this view model, refresh the tree label, and are published as
 * ProjectTreeEntityInfoChangedEvent.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Xpf.Core;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Security;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.UI.UserInterfaceModels;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Management.Common.UI.Helpers;
using Prism.Commands;
using Prism.Events;
using StructureLinkStatus = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructureLinkStatus;
using LormeNix.Projects.UI.Services;
using LormeNix.Common.UI.Events;
using LormeNix.Fusion.Resources;
using LormeNix.Common.ApplicationConstants;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class StructureViewModel : ReportGroupContainerViewModel, ISelectedAware
    {
        /// <summary>
        /// These names match both the entity's property names and this view model's, so
        /// OnStructurePropertyChanged re-raises the same name it receives.
        /// </summary>
        private const string ReferenceProperty = "Reference";
        private const string PricingMultiplierProperty = "PricingMultiplier";
        private const string IsArchivedProperty = "IsArchived";
        /// <summary>
        /// Holds every token created in the constructor so that Dispose can end all subscriptions
        /// with one Unsubscribe call.
        /// </summary>
        private readonly SubscriptionTokenCollection _subscriptions;
        private readonly RemoteUserService _remoteUserService;
        private readonly Structure _structure;
        private readonly Guid _shellId;
        private readonly IEventAggregator _eventAggregator;
        private readonly TreeLabelHelper _labelHelper;
        private readonly IProjectsController _projectsController;
        private readonly IProjectTreeDeleteService _projectTreeDeleteService;
        /// <summary>
        /// Loaded from the order transaction in the constructor and written to the field directly
        /// there, so no change notification fires during construction.
        /// </summary>
        private bool _isMaster;
        /// <summary>
        /// Changed only through UpdateIsSelected and read by Delete and CanDelete; it raises no
        /// property change of its own.
        /// </summary>
        private bool _isSelected;
        private StructureLinkStatus _structureLinkStatus;
        private bool _isEntitiesNotIncludedInProductionGroups;
        /// <summary>
        /// Resolved once per view model and used only for the production-group alert check.
        /// </summary>
        private readonly GroupManagerBC _gmbc =
            ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, LormeNix.ProjectManagement.BusinessEntities.Groups.Group>();

        public StructureViewModel(IEventAggregator eventAggregator, IProjectsController projectsController, Structure structure,
            TreeViewModel parent, RemoteUserService remoteUserService, Guid shellId, TreeLabelHelper labelHelper,
            IProjectTreeDeleteService projectTreeDeleteService, ImportExportService importExportService) : base(structure, parent)
        {
            _eventAggregator = eventAggregator;
            _structure = structure;
            _remoteUserService = remoteUserService;
            _shellId = shellId;
            _labelHelper = labelHelper;
            _projectsController = projectsController;
            _projectTreeDeleteService = projectTreeDeleteService;

            ContextMenuItems.Add(new ContextMenuViewModel(Resource.ProjectTree_DeleteStructure,
                new DelegateCommand(Delete, CanDelete)));

            // Every subscription except OrderTransactionViewChangedEvent is filtered to this
            // structure: most compare StructureId, ItemsImportedEvent compares ParentId and the
            // refresh-alert event compares EntityId. StructureSyncedWithModelEvent and
            // StructureImportedModelEvent are each subscribed twice, once to refresh the label and
            // once to recompute the alert. Passing false for keepSubscriberReferenceAlive makes
            // Prism hold the handlers weakly.
            _subscriptions = new SubscriptionTokenCollection(
                    _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(e => RefreshNodeLabel(),
                        ThreadOption.UIThread, false, e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(e => RefreshNodeLabel(),
                        ThreadOption.UIThread, false, e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>()
                        .Subscribe(HandleStructureLinkStatusChangedEvent, ThreadOption.UIThread, false,
                            e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<OrderTransactionViewChangedEvent>()
                        .Subscribe(HandleOrderTransactionViewChangedEvent),
                    _eventAggregator.GetEvent<StructureSyncedWithModelEvent>()
                        .Subscribe(e => HandleEntitiesIncludedInProductionGroupsAlertEvent(),
                            ThreadOption.UIThread, false, e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<StructureImportedModelEvent>()
                        .Subscribe(e => HandleEntitiesIncludedInProductionGroupsAlertEvent(),
                            ThreadOption.UIThread, false, e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<StructureRemovedModelEvent>()
                        .Subscribe(e => HandleEntitiesIncludedInProductionGroupsAlertEvent(),
                            ThreadOption.UIThread, false, e => e.StructureId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<ItemsImportedEvent>()
                        .Subscribe(e => HandleEntitiesIncludedInProductionGroupsAlertEvent(),
                            ThreadOption.UIThread, false, e => e.ParentId.Equals(_structure.Id)),
                    _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>()
                        .Subscribe(e => HandleEntitiesIncludedInProductionGroupsAlertEvent(),
                            ThreadOption.UIThread, false, e => e.EntityId.Equals(_structure.Id))
                    );

            var structureManagerBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            // Queries the link status only when the structure already has a database id; otherwise
            // the field keeps its default value.
            SetStructureLinkStatus();

            var orderTransaction = StructureManagerBC.GetOrderTransaction(_structure);
            _isMaster = orderTransaction.IsMaster;

            SetIsEntitiesNotIncludedInProductionGroups();
        }
        
        /// <summary>
        /// Uses the label helper's display value when a current project is cached and the helper
        /// has an entry for this structure's Id; in every other case it falls back to the entity's
        /// own Reference.
        /// </summary>
        public string Reference
        {
            get
            {
                string displayValue;
                return (_projectsController.CachedCurrentProject != null && _labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Structure, _structure.Id, out displayValue))
                    ? displayValue
                    : _structure.Reference;
            }
        }
        
        public int PricingMultiplier
        {
            get { return _structure.PricingMultiplier; }
        }

        public bool IsSyncRequired
        {
            // False when the parent is not an OrderTransactionViewModel. The parent is asked by
            // database id here, while IsCheckedOut asks by Id.
            get { return (Parent as OrderTransactionViewModel)?.IsSpecificStructureSyncRequired(_structure.DatabaseId.Value) == true; }
        }

        public bool IsEntitiesNotIncludedInProductionGroups
        {
            get { return _isEntitiesNotIncludedInProductionGroups; }
            private set
            {
                Set(ref _isEntitiesNotIncludedInProductionGroups, value);
            }
        }

        public StructureLinkStatus StructureLinkStatus
        {
            get { return _structureLinkStatus; }
            private set
            {
                // Raises the change only when the value actually differs, so repeated refreshes
                // with the same status stay silent.
                if (_structureLinkStatus != value)
                {
                    _structureLinkStatus = value;
                    OnPropertyChanged(() => StructureLinkStatus);
                }
            }
        }
        
        public bool IsCheckedOut
        {
            get
            {
                var parentOrderTransaction = Parent as OrderTransactionViewModel;
                // False for any parent that is not an OrderTransactionViewModel.
                return  parentOrderTransaction != null && parentOrderTransaction.IsSpecificStructureCheckedOut(_structure.Id);
            }
        }

        public bool IsMaster
        {
            get { return _isMaster; }
            set { Set(ref _isMaster, value); }
        }

        public bool IsArchived
        {
            get { return _structure.IsArchived; }
        }

        public Structure Structure
        {
            get
            {
                // Returns the controller's cloned selection only when it is a restricted Structure
                // with this node's Id. A cloned unrestricted structure with the same Id, or any
                // structure with another Id, yields the tree's own instance.
                var clonedSelectedStructure = _projectsController.ClonedSelectedEntity as Structure;
                return (clonedSelectedStructure != null && _structure.Id == clonedSelectedStructure.Id && clonedSelectedStructure.IsRestricted) ? clonedSelectedStructure : _structure;
            }
        }

        /// <summary>
        /// Raises no PropertyChanged, so bindings on selection are not refreshed; it only gates the
        /// delete command.
        /// </summary>
        public void UpdateIsSelected(bool isSelected)
        {
            _isSelected = isSelected;
        }

        /// <summary>
        /// IsCheckedOut and IsSyncRequired are computed from parent state, so callers raise these
        /// when that state changes.
        /// </summary>
        public void RaiseIsCheckedOutChanged()
        {
            OnPropertyChanged("IsCheckedOut");
        }

        public void RaiseIsSyncRequiredChanged()
        {
            OnPropertyChanged("IsSyncRequired");
        }
        
        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_structure, OnStructurePropertyChanged);

            // Only the first purchase-order number is observed. When there is none, the collection
            // is watched instead, so a listener is attached once an item is added.
            if (_structure.PurchaseOrderNumbers.Count > 0)
            {
                EventManager.AddPropertyChangedListener(_structure.PurchaseOrderNumbers[0], OnStructurePropertyChanged);
            }
            else
            {
                EventManager.AddCollectionChangedListener(_structure.GetPurchaseOrderNumbers(), OnStructureCollectionPropertyChanged);
            }

            if (_structure.JobSiteInfo != null)
            {
                EventManager.AddPropertyChangedListener(_structure.JobSiteInfo, OnStructurePropertyChanged);
            }

            if (_structure.Pricing != null)
            {
                EventManager.AddPropertyChangedListener(_structure.Pricing, OnStructurePropertyChanged);
            }
        }

        /// <summary>
        /// Detaches listeners from the structure, the purchase-order collection and its first item,
        /// JobSiteInfo and Pricing, then ends the aggregator subscriptions, all before base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_structure);
                var poNumbers = _structure.GetPurchaseOrderNumbers();
                if (poNumbers != null)
                {
                    EventManager.RemoveListeners(poNumbers);
                    if (poNumbers.Count > 0)
                    {
                        EventManager.RemoveListeners(poNumbers[0]);
                    }
                }
                EventManager.RemoveListeners(_structure.JobSiteInfo);
                EventManager.RemoveListeners(_structure.Pricing);
                _subscriptions.Unsubscribe();
            }
            base.Dispose(disposing);
        }

        private void OnStructureCollectionPropertyChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first added or removed item is handled. The label is refreshed for every
            // action, including ones other than Add and Remove.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                EventManager.AddPropertyChangedListener((INotifyPropertyChanged)e.NewItems[0], OnStructurePropertyChanged);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                EventManager.RemoveListeners(e.OldItems[0]);
            }
            RefreshNodeLabel();
        }

        private void OnStructurePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only these three names are re-raised; any other name still goes on to the label
            // refresh and the published event below.
            switch (e.PropertyName)
            {
                case ReferenceProperty:
                    OnPropertyChanged(ReferenceProperty);
                    break;
                case PricingMultiplierProperty:
                    OnPropertyChanged(PricingMultiplierProperty);
                    break;
                case IsArchivedProperty:
                    OnPropertyChanged(IsArchivedProperty);
                    break;

            }

            // Pricing changes stop here unless they concern UnitSellingPrice. For example, Pricing
            // raising "UnitSellingPrice" continues, while Pricing raising any other name returns;
            // changes from every other sender always continue.
            if (sender is LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Pricing && e.PropertyName != "UnitSellingPrice")
                return;

            RefreshNodeLabel();

            // Identifies the changed entity by type, owning transaction type, transaction ids and
            // shell id, so listeners can match the change to their own tree or shell.
            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(
                new ProjectTreeEntityInfoChangedEventArgs(
                    ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged, typeof(Structure),
                    typeof(OrderTransaction),
                    _structure, _structure.TransactionsId, _shellId, _structure.TransactionsDbId));
            // Raised unconditionally, even when RefreshNodeLabel already raised it because the
            // helper reported a change.
            OnPropertyChanged(() => Reference);
        }

        private void RefreshNodeLabel()
        {
            // Reference is re-raised only when the helper reports that the structure-level labels
            // were refreshed for the current project.
            if (_labelHelper.RefreshGroupTypeLevel(TreeBusinessObjectType.Structure, _projectsController.CachedCurrentProject.Id))
            {
                OnPropertyChanged(() => Reference);
            }
        }

        private void HandleStructureLinkStatusChangedEvent(StructureLinkStatusChangedEventArgs eventArgs)
        {
            SetStructureLinkStatus();
        }

        /// <summary>
        /// Applies to every structure node, because this subscription has no filter.
        /// </summary>
        private void HandleOrderTransactionViewChangedEvent(OrderTransactionViewChangedEventArgs eventArgs)
        {
            OnPropertyChanged(() => Reference);
        }

        /// <summary>
        /// Recomputes this node's flag first, then asks an order-transaction parent to recompute
        /// its own flag.
        /// </summary>
        private void HandleEntitiesIncludedInProductionGroupsAlertEvent()
        {
            SetIsEntitiesNotIncludedInProductionGroups();
            (Parent as OrderTransactionViewModel)?.SetEntitiesNotIncludedInProductionGroups();
        }

        private void SetStructureLinkStatus()
        {
            if (_structure.DatabaseId.HasValue)
            {
                var structureManagerBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                StructureLinkStatus = structureManagerBc.GetStructuresLinkStatusByStructureID(_structure.DatabaseId.Value);
            }
        }

        private void SetIsEntitiesNotIncludedInProductionGroups()
        {
            // Passes the structure's database id and manufacturing facility id, either of which
            // may be null.
            IsEntitiesNotIncludedInProductionGroups = _gmbc.CheckEntitiesNotIncludedInProductionGroups(_structure?.DatabaseId, _structure?.ManufacturingFacilityId);
        }
        
        private void Delete()
        {
            // Does nothing unless this node is selected; the service acts through the projects
            // controller rather than on this node directly.
            if (_isSelected)
            {
                _projectTreeDeleteService.Delete(_projectsController);
            }
        }

        private bool CanDelete()
        {
            // Requires both local selection and the service's approval based on the controller
            // state.
            return _isSelected && _projectTreeDeleteService.CanDelete(_projectsController);
        }
    }
}
