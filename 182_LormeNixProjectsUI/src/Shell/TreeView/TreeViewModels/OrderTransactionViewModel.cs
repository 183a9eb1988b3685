/*
 * Tree node view model for one OrderTransaction in the project tree. It keeps two sets of its own
 * structures: those checked out, keyed by structure Guid Id, and those needing a model sync, keyed
 * by long DatabaseId. Both sets are filled by event aggregator subscriptions filtered to this
 * transaction's structures, or rebuilt in full by UpdateStructureCheckedOut and
 * UpdateStructureSyncRequired. Each change ends in a Raise method that also notifies the child
 * StructureViewModels. Property changes on the transaction and its first purchase order number,
 * job site info and pricing are relayed to its bound properties, refresh tree labels and publish
 * ProjectTreeEntityInfoChangedEvent. Dispose detaches those listeners and unsubscribes every
 * event.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers;
using ProjectsAssociatesProvider = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.Management.Common.UI.Events;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Events;
using ICommand = System.Windows.Input.ICommand;
using ProductSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;
#endregion

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Acts as the tree node for an order transaction, exposes its check-out and sync state to the
    /// tree, and reports multi-quote state through IMultiQuoteProvider.
    /// </summary>
    public class OrderTransactionViewModel : BaseStructureAwareTreeViewModel, ISelectedAware, IMultiQuoteProvider
    {
        /// <summary>
        /// Holds every token created in the constructor so that Dispose can unsubscribe them all in
        /// one call.
        /// </summary>
        private readonly SubscriptionTokenCollection _subscriptions;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// These four names are compared with PropertyChangedEventArgs.PropertyName in
        /// OnOrderTransactionPropertyChanged, so they must match the entity's property names
        /// exactly.
        /// </summary>
        private const string NameProperty = "Name";
        private const string ReferenceProperty = "Reference";
        private const string TransactionStatusesIdProperty = "TransactionStatusesId";
        private const string IsArchivedProperty = "IsArchived";
        /// <summary>
        /// Keyed by Structure.Id, so IsSpecificStructureCheckedOut takes a Guid.
        /// </summary>
        private readonly HashSet<Guid> _structuresCheckedOut = new HashSet<Guid>();
        /// <summary>
        /// Keyed by Structure.DatabaseId, so IsSpecificStructureSyncRequired takes a long, unlike
        /// the checked-out set.
        /// </summary>
        private readonly HashSet<long> _structuresRequiringSync = new HashSet<long>();

        private OrderTransaction _orderTransaction;
        /// <summary>
        /// When true, Name and Reference get a "-" plus status name suffix.
        /// </summary>
        private readonly bool _isVersioned;
        private readonly Guid _shellId;
        private readonly TreeLabelHelper _labelHelper;
        private readonly IProjectsController _projectsController;
        private readonly IProjectTreeDeleteService _projectTreeDeleteService;
        private readonly NewService _newService;
        private HistoryViewModel _historyViewModel;
        private bool _isSelected;
        private bool _childrenAreLoaded;
        /// <summary>
        /// Starts as a copy of the entity's IsMaster. Assigning IsMaster later changes only this
        /// copy, not the entity.
        /// </summary>
        private bool _isMaster;
        private bool _isEntitiesNotIncludedInProductionGroups;
        /// <summary>
        /// Loaded once in the constructor and never reloaded. TransactionStatusIsException searches
        /// this list.
        /// </summary>
        private readonly IEnumerable<TransactionStatusIdValuePair> _transactionStatusBlockInfo;
        private bool _isMultiFamily;

        /// <summary>
        /// Parent is required. isVersioned turns on the status suffix in Name, Reference and
        /// CategorySetting.
        /// </summary>
        public OrderTransactionViewModel(
            IEventAggregator eventAggregator,
            OrderTransaction orderTransaction,
            TreeViewModel parent,
            Guid shellId,
            TreeLabelHelper labelHelper,
            IProjectsController projectsController,
            IProjectTreeDeleteService projectTreeDeleteService,
            NewService newService,
            bool isVersioned = false,
            bool isMultiFamily = false)
            : base(orderTransaction, parent)
        {
            // The check runs only after the base constructor has already received the parent.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            _eventAggregator = eventAggregator;
            _newService = newService;
            _orderTransaction = orderTransaction;
            _isMaster = _orderTransaction.IsMaster;
            _labelHelper = labelHelper;
            _shellId = shellId;
            _isVersioned = isVersioned;
            _projectsController = projectsController;
            _projectTreeDeleteService = projectTreeDeleteService;
            // Must come after _orderTransaction and _projectsController are assigned, because the
            // lookup reads OrderTransaction.TransactionStatusesId and
            // CachedCurrentProject.Facility.
            _transactionStatusBlockInfo = GetTransactionStatusIsExceptionInfo();
            _isMultiFamily = isMultiFamily;

            // The delete item captures the constructor argument orderTransaction. Its can-execute
            // delegate asks the delete service each time the command state is queried.
            ContextMenuItems.Add(new ContextMenuViewModel(
                                     Resource.ProjectTree_DeleteOT,
                                     new DelegateCommand(() => DeleteTransaction(orderTransaction, _shellId),
                                                         () => _projectTreeDeleteService.CanDelete(orderTransaction, null, _shellId))));

            // Each Prism subscription runs on the UI thread with keepSubscriberReferenceAlive
            // false, so the aggregator holds this node weakly. The filter predicate means a
            // handler runs only when the event concerns one of this transaction's structures.
            // StructureImportedModelEvent is subscribed twice. One handler flags structures whose
            // LinkedStructureId is the imported structure. The other refreshes labels when the
            // imported structure belongs to this transaction.
            _subscriptions = new SubscriptionTokenCollection([
                _eventAggregator.GetEvent<ModelSavedEvent>().Subscribe(HandleModelSavedEvent, ThreadOption.UIThread, false,
                    e => _orderTransaction.Structures.Any(s => e.ModelId == s.ModelId && s.DatabaseId.HasValue && !e.SmartSyncExcludedStructureIds.Contains(s.DatabaseId.Value))),
                _eventAggregator.GetEvent<StructureImportPatternChangedEvent>().Subscribe(HandleImportPatternChangedEvent, ThreadOption.UIThread, false,
                    e =>
                    {
                        // Resolved again on every evaluation of the filter, so each published
                        // import-pattern event costs one lookup.
                        StructureManagerBC smbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                        // An import-pattern change counts only for a structure that is associated
                        // with a model.
                        return _orderTransaction.Structures.Any(s => e.StructureId == s.Id && smbc.IsStructureAssociatedWithAModel(s));
                    }),
                _eventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(HandleStructureImportedModelEventForLinkedStructures, ThreadOption.UIThread, false,
                    e => _orderTransaction.Structures.Any(s => e.StructureId == s.LinkedStructureId)),
                _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(HandleModelSyncEvent, ThreadOption.UIThread, false, 
                    e => _orderTransaction.Structures.Any(s => e.StructureId == s.Id)),
                _eventAggregator.GetEvent<ModelCheckOutEvent>().Subscribe(HandleModelCheckedOutEvent, ThreadOption.UIThread, false, 
                    e => _orderTransaction.Structures.Any(s => e.ModelId == s.ModelId)),
                _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Subscribe(e => SetEntitiesNotIncludedInProductionGroups(), ThreadOption.UIThread, false, e => e.EntityId == _orderTransaction.Id),
                _eventAggregator.GetEvent<SyncIsRequiredNotificationEvent>().Subscribe(HandleSyncIsRequiredNotificationEvent, ThreadOption.UIThread, false, e => _orderTransaction.Structures.Any(s => e.StructuresId == s.Id || (e.ModelId.HasValue && e.ModelId == s.ModelId))),
                _eventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(HandleModelImportEvent, ThreadOption.UIThread, false, e => _orderTransaction.Structures.Any(st => e.StructureId == st.Id))
                ]);
        }

        /// <summary>
        /// First throws InvalidOperationException when the current TransactionStatusesId has no
        /// pair in the list loaded at construction.
        /// </summary>
        public bool TransactionStatusIsException
        {
            get { return _transactionStatusBlockInfo.First(pair => pair.Id == OrderTransaction.TransactionStatusesId).IsException; }
        }

        public string Name
        {
            // For example, name "A1" with status name "Won" gives "A1-Won" when versioned. The
            // status is fetched from the manager on every read.
            get { return _isVersioned ? (_orderTransaction.Name + CreateStatusSuffix()) : _orderTransaction.Name; }
        }

        public string CategorySetting
        {
            get
            {
                string catSetting;
                // A display value from the label helper takes precedence. Otherwise the result is
                // the same text that Reference returns.
                return _labelHelper.TryGetDisplayValue(TreeBusinessObjectType.OrderTransaction, _orderTransaction.Id, out catSetting)
                    ? catSetting
                    : _orderTransaction.Reference + (IsVersioned ? CreateStatusSuffix() : string.Empty);
            }
        }

        /// <summary>
        /// Returns null when ContextMenuItems holds no item of this type.
        /// </summary>
        public OrderTransactionViewContextMenuViewModel CategoryViewModel => ContextMenuItems.OfType<OrderTransactionViewContextMenuViewModel>().FirstOrDefault();

        public string Reference
        {
            // The suffix is built by the same status lookup that Name uses, so both stay
            // consistent for a versioned node.
            get { return _orderTransaction.Reference + (IsVersioned ? CreateStatusSuffix() : string.Empty); }
        }

        public bool IsVersioned
        {
            get { return _isVersioned; }
        }

        public bool IsEntitiesNotIncludedInProductionGroups
        {
            get { return _isEntitiesNotIncludedInProductionGroups; }
            // The private setter is changed only through SetEntitiesNotIncludedInProductionGroups,
            // which derives the value from the children.
            private set { Set(ref _isEntitiesNotIncludedInProductionGroups, value); }
        }

        public bool IsMaster
        {
            get { return _isMaster; }
            set { Set(ref _isMaster, value); }
        }

        public bool IsArchived
        {
            get
            {
                // Read straight from the entity. Bindings are told of changes through the
                // IsArchivedProperty case in the property-changed handler.
                return _orderTransaction.IsArchived;
            }
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public bool ChildrenAreLoaded
        {
            get { return _childrenAreLoaded; }
            // Plain flag with no change notification. This class stores it but never sets it.
            set { _childrenAreLoaded = value; }
        }

        public bool IsMultiFamily => _isMultiFamily;

        /// <summary>
        /// True while at least one structure of this transaction is recorded as checked out.
        /// </summary>
        public override bool IsStructureCheckedOut => _structuresCheckedOut.Any();

        /// <summary>
        /// True while at least one structure's DatabaseId is in the sync-required set.
        /// </summary>
        public override bool IsStructureSyncRequired => _structuresRequiringSync.Any();

        public override object GetModel()
        {
            return _orderTransaction;
        }

        public void UpdateIsSelected(bool isSelected)
        {
            // Stores the value without raising any property change.
            _isSelected = isSelected;
        }

        public override string ToString()
        {
            // Shows the reference, including the status suffix when versioned.
            return Reference;
        }

        public bool IsMultiQuoteActive => OrderTransaction.IsMultiQuote;

        /// <summary>
        /// Replaces any earlier history node. The old collection's handler is detached first so
        /// that it can no longer add or remove nodes here. The new node enters Children only if it
        /// already has children. After that, the CollectionChanged handler keeps it shown or
        /// hidden.
        /// </summary>
        public void AddHistoryViewModel(HistoryViewModel historyViewModel)
        {
            if (historyViewModel == null)
            {
                throw new ArgumentNullException("historyViewModel");
            }

            if (_historyViewModel != null)
            {
                _historyViewModel.Children.CollectionChanged -= Children_CollectionChanged;
            }

            _historyViewModel = historyViewModel;

            if (_historyViewModel.Children.Count > 0)
            {
                Children.Add(_historyViewModel);
            }

            _historyViewModel.Children.CollectionChanged += Children_CollectionChanged;
        }

        public void SetEntitiesNotIncludedInProductionGroups()
        {
            // Aggregated only from direct StructureViewModel children. The result is then pushed
            // up so the owning ProjectViewModel recomputes its own flag.
            IsEntitiesNotIncludedInProductionGroups = Children.OfType<StructureViewModel>().Any(stvm => stvm.IsEntitiesNotIncludedInProductionGroups);
            if (Parent is ProjectViewModel pvm)
            {
                pvm.SetEntitiesNotIncludedInProductionGroups();
            }
        }
        public bool IsSpecificStructureCheckedOut(Guid structureId) => _structuresCheckedOut.Contains(structureId);

        public bool IsSpecificStructureSyncRequired(long structureDbId) => _structuresRequiringSync.Contains(structureDbId);

        public override void RaiseHasCheckedOutStructureChanged()
        {
            // The base notification runs first, then each child structure refreshes its own
            // checked-out indicator.
            base.RaiseHasCheckedOutStructureChanged();

            foreach (StructureViewModel structureViewModel in Children.OfType<StructureViewModel>())
            {
                structureViewModel.RaiseIsCheckedOutChanged();
            }
        }
        /// <summary>
        /// Same pattern as the check-out variant: base first, then each child structure's sync
        /// indicator.
        /// </summary>
        public override void RaiseHasStructureWithSyncRequiredChanged()
        {
            base.RaiseHasStructureWithSyncRequiredChanged();

            foreach (StructureViewModel structureViewModel in Children.OfType<StructureViewModel>())
            {
                structureViewModel.RaiseIsSyncRequiredChanged();
            }
        }

        /// <summary>
        /// Rebuilds the checked-out set from the structure manager instead of from events, for
        /// example after the structures were reloaded.
        /// </summary>
        public void UpdateStructureCheckedOut()
        {
            // Cleared first so that structures no longer checked out drop out of the set.
            _structuresCheckedOut.Clear();

            StructureManagerBC smbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            foreach (Structure structure in OrderTransaction.Structures)
            {
                if (smbc.IsStructureCheckedOut(structure, true))
                {
                    _structuresCheckedOut.Add(structure.Id);
                }
            }

            // Raised once after the whole set is rebuilt, not once per structure.
            RaiseHasCheckedOutStructureChanged();
        }

        /// <summary>
        /// Rebuilds the sync-required set in full. Every structure must have a DatabaseId, because
        /// Nullable.Value throws InvalidOperationException when it is empty.
        /// </summary>
        public void UpdateStructureSyncRequired()
        {
            // Clear and maintain the sync status.
            _structuresRequiringSync.Clear();

            // Collects the DatabaseIds that need a database check, so one batch call answers for
            // all of them.
            List<long> structuresToCheckSync = new List<long>();

            // Structures with ImportPattern changed will always be out-of-date
            // Prepare a list of structures to check if the sync is out-of-date for the others
            foreach (Structure structure in OrderTransaction.Structures)
            {
                if (structure.HasImportPatternChangedSinceLastSync)
                {
                    _structuresRequiringSync.Add(structure.DatabaseId.Value);
                }
                else
                {
                    structuresToCheckSync.Add(structure.DatabaseId.Value);
                }
            }

            // Skips the manager call when every structure was already flagged by an import-pattern
            // change, or when there are no structures.
            if (structuresToCheckSync.Any())
            {
                // Only the ids the manager returns as out of date are added. For example, if ids 5
                // and 7 are checked and only 7 is returned, 7 is added and 5 stays clear.
                foreach (long structureId in ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructureIdsWithSyncOutofDate(structuresToCheckSync))
                {
                    _structuresRequiringSync.Add(structureId);
                }
            }

            RaiseHasStructureWithSyncRequiredChanged();
            foreach (StructureViewModel structureViewModel in Children.OfType<StructureViewModel>())
            {
                structureViewModel.RaiseIsSyncRequiredChanged();
            }
        }

        #region Private helper methods

        /// <summary>
        /// Gets the facility's OT status configuration block and passes its id, together with the
        /// transaction's status id, to the associates provider. The entry under
        /// typeof(TransactionStatus) gives the id and IsException pairs. This requires
        /// CachedCurrentProject to be set when the node is built.
        /// </summary>
        private IEnumerable<TransactionStatusIdValuePair> GetTransactionStatusIsExceptionInfo()
        {
            IConfigurationBlock transactionStatusBlock = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(_projectsController.CachedCurrentProject.Facility.Id);
            Type[] supplyTypes = new[] { typeof(TransactionStatus) };
            OrderTransactionAssociatesParameter parameter = new() { OrderTransactionStatusId = OrderTransaction.TransactionStatusesId };
            parameter.BusinessLevelParameter = new BusinessLevelAssociatesParameter() { TransactionStatusConfigBlockId = transactionStatusBlock.Id };
            return ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(supplyTypes, parameter)[typeof(TransactionStatus)];
        }
        /// <summary>
        /// Every listener uses OnOrderTransactionPropertyChanged, so changes on the transaction,
        /// the first purchase order number, job site info and pricing all go through one handler.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Listen to change of property of the model
            EventManager.AddPropertyChangedListener(_orderTransaction, OnOrderTransactionPropertyChanged);
            // When purchase order numbers exist, only the first one's properties are watched. When
            // none exist, the collection is watched so the first one added can be picked up.
            if (_orderTransaction.PurchaseOrderNumbers.Count() > 0)
            {
                EventManager.AddPropertyChangedListener(_orderTransaction.PurchaseOrderNumbers.ElementAt(0), OnOrderTransactionPropertyChanged);
            }
            else
            {
                EventManager.AddCollectionChangedListener(_orderTransaction.GetPurchaseOrderNumbers(), OnOrderTransactionCollectionPropertyChanged);
            }
            
            // Job site info and pricing are optional. They are watched only when present at this
            // point.
            if (_orderTransaction.JobSiteInfo != null)
            {
                EventManager.AddPropertyChangedListener(_orderTransaction.JobSiteInfo, OnOrderTransactionPropertyChanged);
            }

            if (_orderTransaction.Pricing != null)
            {
                EventManager.AddPropertyChangedListener(_orderTransaction.Pricing, OnOrderTransactionPropertyChanged);
            }
        }

        /// <summary>
        /// Removes the same listeners InitializeEvents may have attached: the transaction, the
        /// purchase order collection and its first item, job site info and pricing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_orderTransaction);
                EntityCollection<PurchaseOrderNumber> purchaseOrderNumberCollection = _orderTransaction.GetPurchaseOrderNumbers();
                if (purchaseOrderNumberCollection != null)
                {
                    EventManager.RemoveListeners(purchaseOrderNumberCollection);
                    if (purchaseOrderNumberCollection.Count > 0)
                    {
                        EventManager.RemoveListeners(purchaseOrderNumberCollection[0]);
                    }
                }
                EventManager.RemoveListeners(_orderTransaction.JobSiteInfo);
                EventManager.RemoveListeners(_orderTransaction.Pricing);
                // The history node is disposed here only when it is not currently among Children.
                if (_historyViewModel != null && !Children.Contains(_historyViewModel))
                {
                    _historyViewModel.Dispose();
                }

                // Unsubscribing all aggregator events stops the structure-state handlers from
                // running on a disposed node.
                _subscriptions.Unsubscribe();
            }
            // Base disposal runs last, after this node's own listeners and subscriptions are gone.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the history node only while it has children. The Contains check stops it from
        /// being added twice when several items arrive.
        /// </summary>
        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_historyViewModel.Children.Count == 0)
            {
                Children.Remove(_historyViewModel);
            }
            else
            {
                if (!Children.Contains(_historyViewModel))
                {
                    Children.Add(_historyViewModel);
                }
            }
        }

        /// <summary>
        /// On Add only the first new item gets a property listener, and on Remove only the first
        /// old item loses its listeners. Other actions such as Reset or Replace only refresh the
        /// label.
        /// </summary>
        private void OnOrderTransactionCollectionPropertyChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Listener for order transaction changes
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // The cast requires the added item to implement INotifyPropertyChanged. It throws
                // InvalidCastException otherwise.
                EventManager.AddPropertyChangedListener((INotifyPropertyChanged)e.NewItems[0], OnOrderTransactionPropertyChanged);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                EventManager.RemoveListeners(e.OldItems[0]);
            }

            RefreshNodeLabel();
        }

        /// <summary>
        /// The switch does not check the sender, so a property named Name or Reference on a
        /// purchase order number or job site info is also forwarded as this node's property.
        /// </summary>
        private void OnOrderTransactionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Listen for property changes and update the information accordingly
            switch (e.PropertyName)
            {
                case NameProperty:
                    OnPropertyChanged(NameProperty);
                    break;
                case ReferenceProperty:
                    OnPropertyChanged(ReferenceProperty);
                    break;
                case TransactionStatusesIdProperty:
                    // A status change can flip the exception flag, so the dependent
                    // TransactionStatusIsException is raised instead of the raw id.
                    OnPropertyChanged(() => TransactionStatusIsException);
                    break;
                case IsArchivedProperty:
                    OnPropertyChanged(IsArchivedProperty);
                    break;
            }

            // Changes from any sender except Pricing always refresh labels and publish. For
            // Pricing, only UnitSellingPrice does, so a change to another pricing property skips
            // both.
            if (sender is not LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Pricing || e.PropertyName == nameof(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Pricing.UnitSellingPrice))
            {
                RefreshNodeLabel();

                // Tells other listeners that this transaction changed under its project, along
                // with the project ids and this shell's id.
                _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(
                new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged,
                                                          typeof(OrderTransaction),
                                                          typeof(Project),
                                                          _orderTransaction,
                                                          _orderTransaction.ProjectId,
                                                          _shellId,
                                                          _orderTransaction.ProjectDbId));
                }
            // Raised for every relayed change, because the label helper's display value may depend
            // on any field.
            OnPropertyChanged(() => CategorySetting);
        }

        /// <summary>
        /// A model import into one of this transaction's own structures can change its tree label,
        /// so the labels are refreshed here.
        /// </summary>
        private void HandleModelImportEvent(StructureImportedModelEventArgs eventArgs)
        {
            RefreshNodeLabel();
            OnPropertyChanged(() => CategorySetting);
        }

        /// <summary>
        /// Refreshes both the order transaction level and the project level for the current
        /// project. It does nothing when no project is cached.
        /// </summary>
        private void RefreshNodeLabel()
        {
            if (_projectsController.CachedCurrentProject != null)
            {
                _labelHelper.RefreshGroupTypeLevel(TreeBusinessObjectType.OrderTransaction, _projectsController.CachedCurrentProject.Id);
                _labelHelper.RefreshGroupTypeLevel(TreeBusinessObjectType.Project, _projectsController.CachedCurrentProject.Id);
            }
        }

        /// <summary>
        /// Makes one manager lookup per call. The result is "-" followed by the status name.
        /// </summary>
        private string CreateStatusSuffix()
        {
            var statusInfo = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().Get(_orderTransaction.TransactionStatusesId);
            return "-" + statusInfo.StatusName;
        }

        /// <summary>
        /// Every structure on the checked-out or checked-in model is added or removed. HashSet
        /// ignores a duplicate add or the removal of an id that is not in the set.
        /// </summary>
        private void HandleModelCheckedOutEvent(ModelCheckOutEventArgs eventArgs)
        {
            if (eventArgs.IsCheckOut)
            {
                foreach (Structure structure in _orderTransaction.Structures.Where(x => x.ModelId == eventArgs.ModelId))
                {
                    _structuresCheckedOut.Add(structure.Id);
                }
            }
            else
            {
                foreach (Structure structure in _orderTransaction.Structures.Where(x => x.ModelId == eventArgs.ModelId))
                {
                    _structuresCheckedOut.Remove(structure.Id);
                }
            }

            // Raised even when the set did not change, so children always recheck their state
            // after the event.
            RaiseHasCheckedOutStructureChanged();
        }

        private void HandleModelSyncEvent(StructureSyncedWithModelEventArgs eventArgs)
        {
            // A completed sync clears the flag for that one structure only.
            SetSyncRequired(eventArgs.StructureId, false);
        }

        private void HandleImportPatternChangedEvent(StructureImportPatternChangedEventArgs eventArgs)
        {
            // A changed import pattern always makes the structure out of date.
            SetSyncRequired(eventArgs.StructureId, true);
        }

        /// <summary>
        /// Uses the same condition as the subscription filter. Structures excluded from smart sync
        /// by DatabaseId are left unflagged.
        /// </summary>
        private void HandleModelSavedEvent(ModelSavedEventArgs eventArgs)
        {
            // Find the structure associated with the model
            bool status = false;
            foreach (var structure in _orderTransaction.Structures.Where(x => x.ModelId == eventArgs.ModelId && x.DatabaseId.HasValue && !eventArgs.SmartSyncExcludedStructureIds.Contains(x.DatabaseId.Value)))
            {
                _structuresRequiringSync.Add(structure.DatabaseId.Value);
                status = true;
            }

            // Raises only when at least one structure was flagged.
            if (status)
            {
                RaiseHasStructureWithSyncRequiredChanged();
            }
        }
        
        /// <summary>
        /// Flags structures linked to the imported one. Unlike the saved-model handler, this
        /// assumes they have a DatabaseId.
        /// </summary>
        private void HandleStructureImportedModelEventForLinkedStructures(StructureImportedModelEventArgs eventArgs)
        {
            // Find the structures linked to the imported structure
            bool status = false;
            foreach (var structure in _orderTransaction.Structures.Where(x => x.LinkedStructureId == eventArgs.StructureId))
            {
                _structuresRequiringSync.Add(structure.DatabaseId.Value);
                status = true;
            }

            if (status)
            {
                RaiseHasStructureWithSyncRequiredChanged();
            }
        }

        /// <summary>
        /// Flags the named structure, then every other structure on the same model that has a
        /// DatabaseId. Each SetSyncRequired call raises its own notification, so three matching
        /// structures raise three times.
        /// </summary>
        private void HandleSyncIsRequiredNotificationEvent(SyncIsRequiredNotificationEventArgs eventArgs)
        {
            SetSyncRequired(eventArgs.StructuresId, true);
            if (eventArgs.ModelId.HasValue)
            {
                foreach (var structure in _orderTransaction.Structures.Where(s => s.Id != eventArgs.StructuresId && s.ModelId == eventArgs.ModelId && s.DatabaseId.HasValue))
                {
                    SetSyncRequired(structure.Id, true);
                }
            }
        }

        /// <summary>
        /// Finds the structure by Guid but stores its DatabaseId. An id that is not among this
        /// transaction's structures is ignored without a notification.
        /// </summary>
        private void SetSyncRequired(Guid structureId, bool syncRequired)
        {
            var selectedStructure = _orderTransaction.Structures.FirstOrDefault(x => x.Id == structureId);

            if (selectedStructure != null)
            {
                if (syncRequired)
                {
                    _structuresRequiringSync.Add(selectedStructure.DatabaseId.Value);
                }
                else
                {
                    _structuresRequiringSync.Remove(selectedStructure.DatabaseId.Value);
                }
                
                RaiseHasStructureWithSyncRequiredChanged();
            }
        }

        /// <summary>
        /// True only when the current project's category is Tract. It reads CachedCurrentProject
        /// without a null check.
        /// </summary>
        private bool CanCreateTractRelease()
        {
            return _projectsController.CachedCurrentProject.Category.ApplicationSelectionListItemType == ProductSelectionListItemType.Tract;
        }

        /// <summary>
        /// The tract-quote check comes first. If it fails, an error message is shown and nothing is
        /// deleted. After a successful delete, the transaction is also removed from its level, but
        /// only for Telescopic or Open project categories.
        /// </summary>
        private void DeleteTransaction(OrderTransaction transaction, Guid shellId)
        {
            if (_projectTreeDeleteService.CanDeleteTractQuote(transaction))
            {
                if (_projectTreeDeleteService.Delete(transaction, null, shellId))
                {
                    if ((_projectsController.CachedCurrentProject.Category.ApplicationSelectionListItemType == ProductSelectionListItemType.Telescopic
                        || _projectsController.CachedCurrentProject.Category.ApplicationSelectionListItemType == ProductSelectionListItemType.Open))
                    {
                        _projectsController.RemoveOTFromLevel(transaction);
                    }
                }
            }
            else
            {
                MessageBoxEx.ShowErrorMessage(Resource.Transaction_CannotDeleteTractQuote, null);
            }
        }

        #endregion
    }
}
