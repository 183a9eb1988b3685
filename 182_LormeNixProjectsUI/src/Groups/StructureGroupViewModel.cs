/*
 * Backs the editor for one structure group, delivery or production, inside the current order
 * transaction. It lets the user move items between an available list and an assigned list, and it
 * manages the transaction's customer purchase order numbers. The constructor subscribes to model
 * sync, import, removal and data-changed events, reads privileges and facility settings, and loads
 * purchase order numbers; Cleanup must run later to drop those subscriptions and close any image
 * window. RefreshView reloads both item lists and then rewrites Group.GroupItems to match the
 * assigned models. The assignment overrides edit Group.GroupItems directly, hold edit locks on
 * banding packs while assigned, and set HasChanges.
 */
namespace LormeNix.Projects.UI.Groups
{
    using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
    using Events;
    using Services;
    using Shared;
    using Administration.BusinessEntities;
    using Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using Administration.BusinessEntities.InquiriesQuotesOrders;
    using Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
    using Common.UI.Events;
    using Common.UI.Services;
    using Common.UI.UserControls.Formulas;
    using Foundation.UI.Controls;
    using Foundation.UI.Interfaces;
    using Infrastructure.AuditTracking;
    using Infrastructure.Entity;
    using Infrastructure.ManagerBC;
    using Infrastructure.SoftLocking.Entity;
    using ManagementApp.Interfaces.Production;
    using ProjectManagement.BusinessEntities.Groups;
    using ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using ProjectManagement.BusinessEntities.ProductItemStructures;
    using ProjectManagement.BusinessEntities.SecurityLogic;
    using ProjectManagement.BusinessLogic.Groups;
    using ProjectManagement.BusinessManagers.Groups;
    using ProjectManagement.Resources;
    using Prism.Events;
    using Prism.Commands;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

    public sealed partial class StructureGroupViewModel : SchedulableGroupViewModel, ICleanupable
    {
        #region Fields

        /// <summary>
        /// Edit locks taken when banding packs are dragged into the assigned list. Every lock
        /// attempt is appended, whether or not it was granted. RemoveFromAssignedGroup releases and
        /// drops the entries for a pack when it is unassigned.
        /// </summary>
        private readonly List<EntityLock> _bandingPackLocks = new List<EntityLock>();

        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;

        /// <summary>
        /// Cleared and refilled in place by GetAvailableAndAssignedGroupItems, so the view keeps
        /// binding to the same collection instance.
        /// </summary>
        private readonly ObservableCollection<GroupItemModel> _availableGroupItems = new ObservableCollection<GroupItemModel>();

        /// <summary>
        /// Same refill pattern as the available list. RefreshView also reads it as the source of
        /// truth for which entity items stay in the group, and in what order and quantity.
        /// </summary>
        private readonly ObservableCollection<GroupItemModel> _assignedGroupItems = new ObservableCollection<GroupItemModel>();

        /// <summary>
        /// Read once per group in the constructor and passed to the group service each time
        /// associated items are moved.
        /// </summary>
        private readonly AlwaysNeverPromptOption _moveAssociatedItemsOption;

        /// <summary>
        /// Contents of the currently selected banding pack. It is rebuilt by
        /// RefreshBandingPackDetails, and only for delivery groups.
        /// </summary>
        private readonly ObservableCollection<GroupItemModel> _bandingPackItems = new ObservableCollection<GroupItemModel>();

        /// <summary>
        /// Cache of banding pack contents keyed by pack database id. GetBandingPackItems fills it
        /// lazily, and RefreshView empties it so pack contents are re-queried after model changes.
        /// </summary>
        private readonly Dictionary<long, IEnumerable<GroupItemModel>> _bandingPacks = new Dictionary<long, IEnumerable<GroupItemModel>>();

        /// <summary>
        /// Recomputed each time the item lists are reloaded. It feeds the associated-items commands
        /// so they see the same associations as the lists on screen.
        /// </summary>
        private Dictionary<Guid, IList<ItemsAssociation>> _itemsAssociationMappings;

        /// <summary>
        /// Price, cost and shipping volume flags are fixed at construction; a change of privilege
        /// or facility setting is not seen until a new view model is built.
        /// </summary>
        private readonly bool _isPriceChoosable;

        private readonly bool _isCostChoosable;

        private readonly bool _isShippingVolumeChoosable;

        /// <summary>
        /// Subscription tokens are kept so Cleanup can unsubscribe each handler.
        /// </summary>
        private readonly SubscriptionToken _modelSyncToken;

        private readonly SubscriptionToken _structureImportedModelToken;

        private readonly SubscriptionToken _structureRemovedModelToken;

        private readonly SubscriptionToken _groupDetailsChangedToken;

        /// <summary>
        /// Only created for delivery groups. For production groups this and the remove command stay
        /// null, so the exposed command properties return null.
        /// </summary>
        private readonly DelegateCommand<IList> _addAssociatedItemsCommand;

        private readonly DelegateCommand<IList> _removeAssociatedItemsCommand;

        /// <summary>
        /// Replaced in the constructor by one (name, work type) pair per labor work type, for the
        /// work type dropdown.
        /// </summary>
        private readonly ObservableCollection<Tuple<string, object>> _laborWorkTypesColumnData = new ObservableCollection<Tuple<string, object>>();

        private GroupItemModel _selectedGroupItemModel;

        private readonly DelegateCommand _groupTypeChangedCommand;

        /// <summary>
        /// Pairs the group type with the parent database id, and is exposed internally as
        /// GroupTypeKey.
        /// </summary>
        private readonly Tuple<GroupType, long> _groupTypeKey;

        private bool _isAssociatedGroupColumnVisible;

        /// <summary>
        /// True when the group's production status is Accepted. It is set at construction and kept
        /// current by OnGroupDetailsChanged, and it makes the reference read-only.
        /// </summary>
        private bool _isGroupAcceptedInProduction;

        private readonly DelegateCommand _addPurchaseOrderNumberCommand;

        private readonly DelegateCommand _removePurchaseOrderNumberCommand;

        private readonly DelegateCommand<bool?> _togglePurchaseOrderNumberUsedStateCommand;

        private readonly DelegateCommand<object> _purchaseOrderNumberUpdateCommand;

        /// <summary>
        /// Purchase order numbers of the transaction shown for editing. Adds and removes here are
        /// mirrored on the cloned transaction so they persist when the shell saves.
        /// </summary>
        private IList<PurchaseOrderNumber> _availablePurchaseOrderNumbers;

        private PurchaseOrderNumber _selectedPurchaseOrderNumber;

        private readonly Facility _facility;

        private readonly Func<FormulaPickerViewModel> _formulaPicker;

        private readonly DelegateCommand _showImageWindowCommand;

        /// <summary>
        /// At most one image window at a time. The field is null when none is open and is cleared
        /// by the window's Closed handler.
        /// </summary>
        private IMultipleItemProfileDisplayWindow _itemProfileWindow;

        #endregion

        #region Constructor

        /// <summary>
        /// The base receives the delivery-group headers for the available and assigned lists,
        /// together with the shared services.
        /// </summary>
        public StructureGroupViewModel(IProjectsController controller, IStructureService structureService, IProjectsDialogService projectsDialogService, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, NewService newService, SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel, Shared.UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService, AuditManager auditManager, Shared.Tracking.DefaultTrackingPointMessenger trackingPointMessenger, Func<FormulaPickerViewModel> formulaPicker)
            : base(controller, structureService, eventAggregator, commonDialogService, projectsDialogService, newService, schedulingDetailsGridUCViewModel, Resource.DeliveryGroups_AvailableItemsHeader, Resource.DeliveryGroups_AssignedItemsHeader, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
        {
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _formulaPicker = formulaPicker;

            // Command to notify GroupType change
            _groupTypeChangedCommand = new DelegateCommand(GroupTypeChanged);
            // Handlers run on the UI thread because each one ends in RefreshView, which clears and
            // refills collections bound to the view.
            _modelSyncToken = EventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(HandleModelSyncEvent, ThreadOption.UIThread);
            _structureImportedModelToken = EventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(HandleStructureModelOperationEvent, ThreadOption.UIThread);
            _structureRemovedModelToken = EventAggregator.GetEvent<StructureRemovedModelEvent>().Subscribe(HandleStructureModelOperationEvent, ThreadOption.UIThread);
            // The event is cast to PubSubEvent<DataChangedEventArgs> to reach the Prism overload
            // taking a thread option and keepSubscriberReferenceAlive. Passing false keeps only a
            // weak reference to this handler.
            _groupDetailsChangedToken = ((PubSubEvent<DataChangedEventArgs>)EventAggregator.GetEvent<DataChangedEvent>()).Subscribe(OnGroupDetailsChanged, ThreadOption.UIThread, false);

            // The facility of the cloned transaction scopes the privilege checks below and
            // supplies the per-item volume setting.
            _facility = _businessOrganizationConfigurationService.GetFacility(Controller.ClonedCurrentOrderTransaction);
            // Privilege is a flag set, so masking with Execute tests for that one flag whatever
            // else is granted. For example, Read|Execute masks to Execute and gives true, while
            // Read alone masks to zero and gives false.
            _isPriceChoosable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagementDefaultPricePick, _facility) & Privilege.Execute) == Privilege.Execute;
            _isCostChoosable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.DefaultCostPick, _facility) & Privilege.Execute) == Privilege.Execute;
            _isShippingVolumeChoosable = _facility.CalculateVolumePerItem;

            // Command to notify "Assign Items"/"Unassign Items" Menu item of the Available ListView
            _moveAssociatedItemsOption = _groupService.GetMoveAssociatedItemsOption(Group);

            // The associated-items menu exists only for delivery groups. Both commands call
            // AddAssociatedItemsToSelected and differ only in the direction flag.
            if (Group.GroupType == GroupType.Delivery)
            {
                _addAssociatedItemsCommand = new DelegateCommand<IList>(i => { AddAssociatedItemsToSelected(i, true); });
                _removeAssociatedItemsCommand = new DelegateCommand<IList>(i => { AddAssociatedItemsToSelected(i, false); });
            }

            // Captured once, so it keeps the type the group had at construction even if the group
            // type is changed later.
            _groupTypeKey = new Tuple<GroupType, long>(Group.GroupType, Group.ParentDbId);

            // Loads every labor work type once. Each tuple carries the display name and the entity
            // itself as the selectable value.
            _laborWorkTypesColumnData = new ObservableCollection<Tuple<string, object>>((ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetAllItems() as IList<LaborWorkType>).Select(lwt => new Tuple<string, object>(lwt.Name, lwt)));

            // Groups that are not StructureGroup leave the accepted flag false, which keeps the
            // reference editable as far as this class decides.
            StructureGroup structureGroup = Group as StructureGroup;
            if (structureGroup != null)
                _isGroupAcceptedInProduction = structureGroup.ProductionStatus == ProductionStatus.Accepted;


            // Add is enabled only while the validator reports no errors. Remove depends on the
            // selected number, and that state is re-raised when the selection changes or a used
            // state is toggled.
            _addPurchaseOrderNumberCommand = new DelegateCommand(AddPurchaseOrderNumber, CanAddPurchaseOrderNumber);
            _removePurchaseOrderNumberCommand = new DelegateCommand(RemovePurchaseOrderNumber, CheckPurchaseOrderNumberRemoveable);
            _togglePurchaseOrderNumberUsedStateCommand = new DelegateCommand<bool?>(TogglePurchaseOrderNumberUsedState);
            _purchaseOrderNumberUpdateCommand = new DelegateCommand<object>(UpdatePurchaseOrderNumber);

            // Opening the image window goes through ShowImageWindow, which reuses a window that is
            // already open.
            _showImageWindowCommand = new DelegateCommand(ShowImageWindow);

            _availablePurchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
            // The batch load returns entity batches grouped by type for the transaction's database
            // id; only the PurchaseOrderNumber batch is taken here.
            var pos = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().BatchLoadEntitiesToCalculateInvoicePricing(Controller.ClonedCurrentOrderTransaction.DatabaseId.Value).FirstOrDefault(e => e.EntityType == typeof(PurchaseOrderNumber)).Entities.Cast<PurchaseOrderNumber>();
            ((EntityCollection<PurchaseOrderNumber>)_availablePurchaseOrderNumbers).AddRange(pos);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Constant true, so splitting is always offered for structure groups.
        /// </summary>
        public bool IsSplitEnabled => true;

        public ICommand GroupTypeChangedCommand => _groupTypeChangedCommand;

        /// <summary>
        /// Gets a command to add all Associated Group Items to AssignedGroupView
        /// </summary>
        public ICommand AddAssociatedItemsCommand => _addAssociatedItemsCommand;

        /// <summary>
        /// Gets a command to remove all Associated Group Items to AvailableGroupView
        /// </summary>
        public ICommand RemoveAssociatedItemsCommand => _removeAssociatedItemsCommand;

        /// <summary>
        /// Gets a Observable Collection of Available Item Of A Group
        /// </summary>
        public ObservableCollection<GroupItemModel> AvailableGroupItems => _availableGroupItems;

        /// <summary>
        /// Gets a Observable Collection of Assigned Item Of A Group
        /// </summary>
        public ObservableCollection<GroupItemModel> AssignedGroupItems => _assignedGroupItems;

        /// <summary>
        /// The column shows the other kind of group. A delivery group gets the production group
        /// header, and any other type gets the delivery group header.
        /// </summary>
        public string AssociatedGroupHeader => Group.GroupType != GroupType.Delivery ? Resource.Header_DeliveryGroupColumn : Resource.Header_ProductionGroupColumn;

        /// <summary>
        /// Gets or sets a value indicating whether Associated Groups Column is Visible.
        /// </summary>
        public bool IsAssociatedGroupColumnVisible
        {
            get
            {
                return _isAssociatedGroupColumnVisible;
            }

            set
            {
                // Set returns true only on a real change, so the reload runs only when the flag
                // flips. The flag is passed to the manager, which decides whether the lists carry
                // associated group data.
                if (Set(ref _isAssociatedGroupColumnVisible, value))
                {
                    // Whenever the value of Show Associated Groups Column Visibility is changed,
                    // We need to perform re-display items in Group Available ListView and Group Assigned ListView.
                    GetAvailableAndAssignedGroupItems();
                }
            }
        }

        public bool IsPriceChoosable => _isPriceChoosable;

        public bool IsCostChoosable => _isCostChoosable;

        public bool IsShippingVolumeChoosable => _isShippingVolumeChoosable;

        /// <summary>
        /// Gets the labor work types for the labor work type dropdown
        /// </summary>
        public ObservableCollection<Tuple<string, object>> LaborWorkTypesColumnData => _laborWorkTypesColumnData;

        /// <summary>
        /// Gets or sets a value indicating the selected group item model in the UI
        /// </summary>
        public GroupItemModel SelectedGroupItemModel
        {
            get
            {
                return _selectedGroupItemModel;
            }

            set
            {
                // Reselecting the same item returns false from Set, so the banding pack panel is
                // not reloaded needlessly.
                if (Set(ref _selectedGroupItemModel, value))
                {
                    RefreshBandingPackDetails(_selectedGroupItemModel);
                }
            }
        }

        /// <summary>
        /// Gets the Banding Pack Items collection
        /// </summary>
        public ObservableCollection<GroupItemModel> BandingPackItems => _bandingPackItems;

        internal Tuple<GroupType, long> GroupTypeKey => _groupTypeKey;

        /// <summary>
        /// Gets a value indicating whether the reference is editable
        /// </summary>
        public override bool IsReferenceEditable
        {
            // Adds a rule on top of the base: once production has accepted the group, the
            // reference is locked whatever the base allows.
            get { return base.IsReferenceEditable && !IsGroupAcceptedInProduction; }
        }

        /// <summary>
        /// Gets a value indicating whether a group is linked to a production event or not
        /// </summary>
        public bool IsGroupAcceptedInProduction
        {
            get => _isGroupAcceptedInProduction;
            private set
            {
                // IsReferenceEditable is derived from this flag, so it must be raised here too or
                // the binding keeps the old editability.
                if (Set(ref _isGroupAcceptedInProduction, value))
                {
                    OnPropertyChanged(() => IsReferenceEditable);
                }
            }
        }

        /// <summary>
        /// Gets a command to add a purchase order number
        /// </summary>
        public ICommand AddPurchaseOrderNumberCommand => _addPurchaseOrderNumberCommand;

        /// <summary>
        /// Gets a command to remove the selected purchase order number
        /// </summary>
        public ICommand RemovePurchaseOrderNumberCommand => _removePurchaseOrderNumberCommand;

        /// <summary>
        /// Gets a command to toogle the UsedOnCustomerSidePaperwork state
        /// </summary>
        public ICommand TogglePurchaseOrderNumberUsedStateCommand => _togglePurchaseOrderNumberUsedStateCommand;

        /// <summary>
        /// Gets a command to update the value of Purchase Order Number
        /// </summary>
        public ICommand PurchaseOrderNumberUpdateCommand => _purchaseOrderNumberUpdateCommand;

        /// <summary>
        /// Gets the list of available Purchase Order Numbers.
        /// </summary>
        public IList<PurchaseOrderNumber> AvailablePurchaseOrderNumbers => _availablePurchaseOrderNumbers;

        /// <summary>
        /// Gets or sets the selected purchase order number.
        /// </summary>
        public PurchaseOrderNumber SelectedPurchaseOrderNumber
        {
            get { return _selectedPurchaseOrderNumber; }

            set
            {
                // Removability depends on which number is selected, so the remove command's
                // CanExecute is re-evaluated on each change.
                if (SetObject(ref _selectedPurchaseOrderNumber, value))
                {
                    _removePurchaseOrderNumberCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets the show image window command.
        /// </summary>
        public ICommand ShowImageWindowCommand => _showImageWindowCommand;

        /// <summary>
        /// Gets the Group
        /// </summary>
        public StructureGroup StructureGroup => Group as StructureGroup;

        public Func<FormulaPickerViewModel> FormulaPicker => _formulaPicker;

        /// <summary>
        /// Gets a value indicates the current group has visible item summaries.
        /// </summary>
        public bool HasVisibleItemSummaries => GroupHasVisibleItemSummaries();

        /// <summary>
        /// Gets the item profile image window.
        /// </summary>
        public IMultipleItemProfileDisplayWindow ItemProfileWindow => _itemProfileWindow;

        #endregion

        #region Public methods

        /// <summary>
        /// Called by the view after the user sorts the assigned grid. It writes the grid order back
        /// into the group entity and marks changes only when the sync reports that the order moved.
        /// </summary>
        public void OnAssignedItemsGridColumnSorted(object sender, RoutedEventArgs e)
        {
            if (GroupItemModel.SynchronizeSortOrderWithEntity(_assignedGroupItems, Group))
            {
                HasChanges = true;
            }
        }

        /// <summary>
        /// Base cleanup runs first. Then all four subscriptions are dropped and any open image
        /// window is closed and forgotten, so no handler runs against a disposed view.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            EventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_modelSyncToken);
            EventAggregator.GetEvent<StructureImportedModelEvent>().Unsubscribe(_structureImportedModelToken);
            EventAggregator.GetEvent<StructureRemovedModelEvent>().Unsubscribe(_structureRemovedModelToken);
            EventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_groupDetailsChangedToken);

            if (_itemProfileWindow != null)
            {
                _itemProfileWindow.Close();
                _itemProfileWindow = null;
            }
        }

        /// <summary>
        /// Refresh simply runs RefreshView.
        /// </summary>
        public override void Refresh()
        {
            RefreshView();
        }

        /// <summary>
        /// Keeps an open image window in step with the grid selection. An empty selection clears
        /// the window, and when no window is open nothing happens.
        /// </summary>
        public void UpdateItemSelections(IEnumerable<GroupItemModel> itemModels)
        {
            if (_itemProfileWindow != null)
            {
                // Any() enumerates itemModels once before it is passed on, so a lazy sequence is
                // enumerated twice.
                if (itemModels.Any())
                    _itemProfileWindow.ResetDisplayedItemList(itemModels);

                else
                    _itemProfileWindow.RemoveAllItems();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Changing the group type triggers an immediate shell save with false as its argument,
        /// instead of waiting for OK or Apply.
        /// </summary>
        private void GroupTypeChanged()
        {
            Controller.ExecuteShellSave(false);
        }

        /// <summary>
        /// Intializes the form
        /// </summary>
        protected override void RefreshView()
        {
            // The pack cache is cleared before the reload so banding pack contents reflect the
            // refreshed model.
            _bandingPacks.Clear();
            GetAvailableAndAssignedGroupItems();

            IEnumerable<IGroupItem> itemsAssigned = Group.GroupItems.Cast<IGroupItem>();

            // ToDictionary throws on duplicate keys, so each assigned model must have a distinct
            // GroupItemId.
            Dictionary<Guid, GroupItemModel> groupItemModelLookup = _assignedGroupItems.ToDictionary(g => g.GroupItemId);
            // The loop removes from Group.GroupItems, so it walks an array snapshot rather than
            // the live collection.
            foreach (IGroupItem currentItem in itemsAssigned.ToArray())
            {
                GroupItemModel groupItemModel;
                // Packages are matched by SetsId, because their models carry the set id as
                // GroupItemId (AddToAssignedGroup and RemoveFromAssignedGroup use the same
                // pairing). Any entity with no assigned model is dropped from the group.
                Guid groupItemId = (currentItem is GroupPackage) ? ((GroupPackage)currentItem).SetsId : currentItem.EntityId;
                if (!groupItemModelLookup.TryGetValue(groupItemId, out groupItemModel))
                {
                    Group.GroupItems.Remove(currentItem);
                    continue;
                }

                // Entity order and, for plain items, quantity are copied from the model. For
                // example, a model reordered to position 3 with quantity 2 gives its entity
                // ItemOrder 3 and Quantity 2 before the sort below.
                currentItem.ItemOrder = groupItemModel.ItemOrder;

                var groupItem = currentItem as GroupItem;
                if (groupItem != null)
                {
                    groupItem.Quantity = groupItemModel.Quantity;
                }
            }
            // The collection itself is put in ItemOrder.
            ((IOrderedEntityCollection)Group.GroupItems).Sort();

            // User-defined values are refreshed after the item collection has been reconciled and
            // sorted.
            RefreshUserDefinedValues();
        }

        /// <summary>
        /// Memoized per pack database id. Results are ordered by ItemOrder and materialized with
        /// ToArray, so the cached sequence never hits the manager again. For example, selecting
        /// pack 42 twice queries once, until RefreshView clears the cache.
        /// </summary>
        private IEnumerable<GroupItemModel> GetBandingPackItems(long bandingPackDbId)
        {
            IEnumerable<GroupItemModel> bandingPackItems;
            if (!_bandingPacks.TryGetValue(bandingPackDbId, out bandingPackItems))
            {
                bandingPackItems = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetBandingPackAssignedItems(bandingPackDbId).OrderBy(i => i.ItemOrder).ToArray();
                _bandingPacks.Add(bandingPackDbId, bandingPackItems);
            }

            return bandingPackItems;
        }

        /// <summary>
        /// Both lists are emptied before the manager call, so they stay empty if the call throws.
        /// </summary>
        private void GetAvailableAndAssignedGroupItems()
        {
            _availableGroupItems.Clear();
            _assignedGroupItems.Clear();

            // Key holds the available models and Value the assigned ones. The association mappings
            // are recomputed right after, so they match the fresh lists.
            KeyValuePair<GroupItemModel[], GroupItemModel[]> assignedAndAvailableGroupItems = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetAvailableAndAssignedGroupItems(Group, IsAssociatedGroupColumnVisible);

            Array.ForEach(assignedAndAvailableGroupItems.Key, k => _availableGroupItems.Add(k));
            Array.ForEach(assignedAndAvailableGroupItems.Value, v => _assignedGroupItems.Add(v));
            _itemsAssociationMappings = _groupService.GetItemsAssociationMappings(Group);
        }

        /// <summary>
        /// Reorders the entity collection from index Item1 to Item2 through the manager, so the
        /// group's order follows the drag.
        /// </summary>
        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
            ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().MoveItem(Group, moveIndexes.Item1, moveIndexes.Item2);
            HasChanges = true;
        }

        /// <summary>
        /// Plain items and packages can always be added. A banding pack can be added only when its
        /// edit lock is obtained here, and a refused lock returns false.
        /// </summary>
        protected override bool CanAddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            GroupItemModel groupItemModel = (GroupItemModel)groupAndIndex.Item1;
            return !groupItemModel.IsBandingPack || LockBandingPackWhenAssignedToGroup(new BandingPack(groupItemModel.GroupItemId));
        }

        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            GroupItemModel currentGroupItemModel = (GroupItemModel)groupAndIndex.Item1;

            // Three kinds of model are handled. A banding pack becomes a new pack for this group
            // built from the cached pack, a package becomes a group package, and anything else
            // becomes a plain group item. Each is inserted at the drop index.
            if (currentGroupItemModel.IsBandingPack)
            {
                // The cached pack is looked up by the model's GroupItemId, which holds the pack id
                // for banding packs.
                BandingPack bandingPackApplied = EntityCacheFactory.Instance.GetCache<BandingPack>().GetValue(currentGroupItemModel.GroupItemId);

                BandingPack bandingPack = GroupBC.CreateBandingPack(Group.Id, Group.DatabaseId.Value, currentGroupItemModel.Reference, bandingPackApplied);

                Group.GroupItems.Insert(groupAndIndex.Item2, bandingPack);
            }
            else if (currentGroupItemModel.IsPackage)
            {
                var groupPackage = GroupPackageBC.CreateGroupPackage(Group, currentGroupItemModel.GroupItemId, currentGroupItemModel.GroupItemDbId, currentGroupItemModel.ItemOrder);
                Group.GroupItems.Insert(groupAndIndex.Item2, groupPackage);
            }
            else
            {
                GroupItem itemToBeAssign = GroupItemBC.CreateGroupItem(Group, currentGroupItemModel.GroupItemId, currentGroupItemModel.ItemId, currentGroupItemModel.Quantity, currentGroupItemModel.AssociatedGroupItemDbId, currentGroupItemModel.ItemDbId);

                Group.GroupItems.Insert(groupAndIndex.Item2, itemToBeAssign);

                // This means the group is a production group and the work station is set on it then it needs to assign the work station to the
                // new item only, existing items won't be affected.
                if (Group is StructureProductionGroup)
                {
                    // Only the newly created item gets the production group's workstation. The
                    // group's ParentId is passed as the production group id.
                    Guid? workStationId = (Group as StructureProductionGroup).WorkStationsId;
                    Guid productionGroupId = Group.ParentId;

                    EntityCollection<GroupItem> itemsToBeUpdated = new EntityCollection<GroupItem> { itemToBeAssign };

                    SetAssemblyWorkstationForItem(workStationId, productionGroupId, itemsToBeUpdated);
                }
            }

            HasChanges = true;
        }

        /// <summary>
        /// The order transaction is flagged as updated before the base finishes, so the shell
        /// treats the transaction as changed.
        /// </summary>
        protected override void AfterAssignedGroupChangesCompleted()
        {
            Controller.SignalEntityAsUpdated(typeof(OrderTransaction));
            base.AfterAssignedGroupChangesCompleted();
        }

        /// <summary>
        /// Will be invoked when Associated Items Menu item is clicked in Available ListView of Delivery and Production Group
        /// to add all Corresponded Associated Items to AssignedGroupView 
        /// </summary>
        /// <param name="groupItemModels"> list of assigned or available group items</param>
        /// <param name="toAssigned">true value means associated items will be added to assigned group items</param>
        private void AddAssociatedItemsToSelected(System.Collections.IList groupItemModels, bool toAssigned)
        {
            // The direction flag picks the source list: available items when assigning, assigned
            // items when unassigning. The service moves the associated items using the cached
            // mappings and the prompt option.
            _groupService.AddAssociatedItemsToSelected(Group, toAssigned ? AvailableGroupItems : _assignedGroupItems, groupItemModels, _itemsAssociationMappings, _moveAssociatedItemsOption);
        }

        /// <summary>
        /// Lock the banding pack entity when being assigned from ListBox(Available Items) to ListView(Assigned Items).
        /// </summary>
        /// <param name="bandingPack">The banding pack to lock.</param>
        /// <returns>True if the edit lock was obtained.</returns>
        private bool LockBandingPackWhenAssignedToGroup(BandingPack bandingPack)
        {
            // The lock is an edit lock taken for this shell. Its description follows the pattern
            // "{name} - {reference label} #{reference}", built from resources and the pack's
            // reference.
            EntityLock entityLock = LockHelper.LockEntity(bandingPack.Id, Controller.ShellId.ToString(), bandingPack.GetType(), LockMode.DoEditLock, string.Format("{0} - {1} #{2}", Resource.BandingPack_DisplayName, Resource.ReferencePropertyName, bandingPack.Reference));

            _bandingPackLocks.Add(entityLock);

            // When an edit lock is not granted, LockInfo is passed as the owner name in the error
            // message and the assignment is refused.
            if (!entityLock.IsEditLock)
            {
                ShowCannotLockBandingPackMessage(bandingPack.Reference, entityLock.LockInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the message that the banding pack is locked by another user
        /// </summary>
        /// <param name="referenceNumber">reference Number of the banding pack entity</param>
        /// <param name="ownerLoginName">owner loginName of the banding pack entity</param>
        private void ShowCannotLockBandingPackMessage(string referenceNumber, string ownerLoginName)
        {
            MessageBoxEx.ShowErrorMessage(string.Format(Resource.BandingPack_LockedByUser_Message, referenceNumber, ownerLoginName));
        }

        /// <summary>
        /// Remove GroupItem from AssignedGroup
        /// </summary>
        /// <param name="o">The group item to remove from the AssignedGroup</param>
        protected override void RemoveFromAssignedGroup(object o)
        {
            // A null argument is ignored and leaves HasChanges untouched.
            if (o != null)
            {
                GroupItemModel currentGroupItemModel = (GroupItemModel)o;

                // Packages are found by SetsId, matching how they were created from the model's
                // GroupItemId.
                if (currentGroupItemModel.IsPackage)
                {
                    GroupPackage groupPackage = Group.GroupItems.OfType<GroupPackage>().FirstOrDefault(x => x.SetsId == currentGroupItemModel.GroupItemId);

                    Group.GroupItems.Remove(groupPackage);
                }
                else
                {
                    // Remove from group until we save the group
                    IGroupItem groupItemToRemove = Group.GroupItems.Cast<IGroupItem>().FirstOrDefault(g => g.EntityId == currentGroupItemModel.GroupItemId);
                    // For plain items, another available model for the same item and associated
                    // group absorbs the removed model's quantity, and the removed model is dropped
                    // from the list. For example, an available model with quantity 5 and a removed
                    // one with quantity 3 leave one model with quantity 8.
                    if (!currentGroupItemModel.IsBandingPack)
                    {
                        // if a GroupItem with the same ItemId exists in the available collection then remove this.
                        // This is done to prevent the deprecated item id's from remaining in the available collection.
                        GroupItemModel groupItemModelToReplace =
                            _availableGroupItems.FirstOrDefault(
                                a =>
                                a.ItemId == currentGroupItemModel.ItemId && a != currentGroupItemModel && a.AssociatedGroupItemDbId == currentGroupItemModel.AssociatedGroupItemDbId);

                        if (groupItemModelToReplace != null)
                        {
                            // when replacing the groupItemModel move the existing quantity back into it.
                            groupItemModelToReplace.Quantity += currentGroupItemModel.Quantity;
                            _availableGroupItems.Remove(currentGroupItemModel);
                        }

                        // The model gets a fresh id so it no longer points at the removed entity;
                        // assigning it again creates a new entity.
                        currentGroupItemModel.GroupItemId = Guid.NewGuid();
                    }
                    else if (groupItemToRemove != null)
                    {
                        // The pack is handed back to the group's container by copying its
                        // container ids before removal. Then every lock recorded for that pack id
                        // is released and forgotten.
                        BandingPack bandingPack = (BandingPack)groupItemToRemove;

                        bandingPack.GroupContainerId = Group.GroupContainerId;
                        bandingPack.GroupContainerDbId = Group.GroupContainerDbId;

                        // To Remove only one node in the banding pack tree, we already have lock the banding pack with the LockMode.DoEditLock while it be assigned to banding pack.
                        // We need to unlock it(release the lock) manually after remvoing the node.
                        foreach (var entityLock in _bandingPackLocks.Where(x => x.LockedEntityId == bandingPack.Id).ToList())
                        {
                            LockHelper.UnlockEntity(entityLock);
                            _bandingPackLocks.Remove(entityLock);
                        }
                    }
                    // Runs for banding packs and plain items alike, removing the entity found by
                    // EntityId.
                    Group.GroupItems.Remove(groupItemToRemove);
                }

                // Set for every non-null argument, whichever kind of item was removed.
                HasChanges = true;
            }
        }

        /// <summary>
        /// A model sync rebuilds the whole view rather than patching individual items.
        /// </summary>
        private void HandleModelSyncEvent(StructureSyncedWithModelEventArgs eventArgs)
        {
            RefreshView();
        }

        /// <summary>
        /// Import and removal share one handler and both trigger a full rebuild.
        /// </summary>
        private void HandleStructureModelOperationEvent(StructureModelOperationBaseEventArgs eventArgs)
        {
            RefreshView();
        }

        private bool CanAddPurchaseOrderNumber()
        {
            // With no validator the add command stays disabled.
            return Validator != null && !Validator.Validate().Any();
        }

        /// <summary>
        /// Only customer-type numbers can be removed, and only when no invoice group and no
        /// delivery group in any structure of the transaction references the number by Id. No
        /// selection gives false.
        /// </summary>
        private bool CheckPurchaseOrderNumberRemoveable()
        {
            bool returnValue = false;
            PurchaseOrderNumber po = _selectedPurchaseOrderNumber;

            if (po?.PurchaseOrderNumberTypeValue == PurchaseOrderNumberType.Customer)
            {
                // Determine whether the currently selected Purchase Order number is used in the assigned routes.
                returnValue = !Controller.ClonedCurrentOrderTransaction.InvoiceGroups.Any(iGroup => iGroup.PurchaseOrderNumbers.Any(item => item.Id == po.Id)) && !Controller.ClonedCurrentOrderTransaction.Structures.Any(str => str.DeliveryGroups.Any(dGroup => dGroup.PurchaseOrderNumbers.Any(item => item.Id == po.Id)));
            }

            return returnValue;
        }

        /// <summary>
        /// A new number is owned by the transaction and typed Customer. It goes into both the
        /// available list and the transaction, then becomes the selection, which re-evaluates the
        /// remove command.
        /// </summary>
        private void AddPurchaseOrderNumber()
        {
            var newPO = new PurchaseOrderNumber
            {
                OwnerId = Controller.ClonedCurrentOrderTransaction.Id,
                OwnerDbId = Controller.ClonedCurrentOrderTransaction.DatabaseId.Value,
                PurchaseOrderNumberTypeValue = PurchaseOrderNumberType.Customer
            };

            // Add purchase order number to the transaction till OK/Apply is clicked.
            _availablePurchaseOrderNumbers.Add(newPO);
            Controller.ClonedCurrentOrderTransaction.GetPurchaseOrderNumbers().Add(newPO);

            SelectedPurchaseOrderNumber = newPO;
            HasChanges = true;
        }

        /// <summary>
        /// Nothing happens without a selection. A number with a non-empty value is first handed to
        /// the validator as obsolete data; then the number is removed by Id from the transaction,
        /// from this delivery group and from the available list.
        /// </summary>
        private void RemovePurchaseOrderNumber()
        {
            if (_selectedPurchaseOrderNumber != null)
            {
                List<object> obsoleteData = new List<object>();
                if (!string.IsNullOrEmpty(_selectedPurchaseOrderNumber.PurchaseOrderNumberValue))
                {
                    obsoleteData.Add(_selectedPurchaseOrderNumber);
                    Validator.AddObsoleteDataItems(obsoleteData);
                }

                // remove deleted Item Reference from Transaction Object Model
                PurchaseOrderNumber po1 = Controller.ClonedCurrentOrderTransaction.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);
                Controller.ClonedCurrentOrderTransaction.GetPurchaseOrderNumbers().Remove(po1);

                // remove deleted Item Reference from the assigned delivery group
                PurchaseOrderNumber po2 = (Group as StructureDeliveryGroup).PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);
                (Group as StructureDeliveryGroup).GetPurchaseOrderNumbers().Remove(po2);

                // remove deleted Item Reference from the available list
                _availablePurchaseOrderNumbers.Remove(_selectedPurchaseOrderNumber);

                HasChanges = true;
            }
        }

        /// <summary>
        /// Toggles the selected customer purchase order number's UsedOnCustomerSidePaperwork state in PurchaseOrderNumbers collection for the current delivery group.
        /// </summary>
        /// <param name="isChecked">Whether the new UsedOnCustomerSidePaperwork state should be true</param>
        private void TogglePurchaseOrderNumberUsedState(bool? isChecked)
        {
            // A null state, as from a three-state checkbox, is ignored. Checking adds the selected
            // number to this delivery group unless it is already there, and unchecking removes the
            // group's matching instance. For example, checking twice adds it only once.
            if (_selectedPurchaseOrderNumber != null && isChecked != null)
            {
                var deliveryGroup = Group as StructureDeliveryGroup;
                PurchaseOrderNumber existingPurchaseOrder = deliveryGroup.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);

                if (isChecked.Value && !deliveryGroup.PurchaseOrderNumbers.Contains(existingPurchaseOrder))
                {
                    deliveryGroup.GetPurchaseOrderNumbers().Add(_selectedPurchaseOrderNumber);
                }
                else if (!isChecked.Value && existingPurchaseOrder != null)
                {
                    deliveryGroup.GetPurchaseOrderNumbers().Remove(existingPurchaseOrder);
                }

                // Make sure we refresh the state of the remove delivery group PO
                _removePurchaseOrderNumberCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The view is shared, so only delivery groups show pack contents. The list is cleared on
        /// every call; a selected banding pack appends its reference to the header and loads its
        /// items from the cache.
        /// </summary>
        internal void RefreshBandingPackDetails(GroupItemModel selectedGroupItemModel)
        {
            if (Group.GroupType == GroupType.Delivery) // the view is shared between production and delivery groups
            {
                string itemDetailsHeader = Fusion.Resources.Resource.BandingPackItemsHeader;

                _bandingPackItems.Clear();

                if (selectedGroupItemModel != null && selectedGroupItemModel.IsBandingPack)
                {
                    itemDetailsHeader += " " + selectedGroupItemModel.Reference;

                    foreach (GroupItemModel bandingPackItem in GetBandingPackItems(selectedGroupItemModel.GroupItemDbId))
                    {
                        _bandingPackItems.Add(bandingPackItem);
                    }
                }

                ItemDetailsHeader = itemDetailsHeader;
            }
        }

        /// <summary>
        /// The OnGroupDetailsChanged callback.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        private void OnGroupDetailsChanged(DataChangedEventArgs args)
        {
            // Only StructureGroup data with the same Id as this group is applied. Its production
            // status and timestamp are copied onto the local group, and the accepted flag is
            // updated, which also re-raises reference editability.
            if (args.Data != null)
            {
                var structureGroup = args.Data as StructureGroup;

                if (structureGroup != null && structureGroup.Id == Group.Id)
                {
                    var structureGroupToUpdate = Group as StructureGroup;

                    if (structureGroupToUpdate != null)
                    {
                        structureGroupToUpdate.ProductionStatus = structureGroup.ProductionStatus;
                        structureGroupToUpdate.TimeStamp = structureGroup.TimeStamp;
                        IsGroupAcceptedInProduction = structureGroupToUpdate.ProductionStatus == ProductionStatus.Accepted;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter must be a two-element object array holding the number's Guid and the
        /// edited property name. The edited value is copied from the available list's instance to
        /// the transaction's instance with the same Id. Names other than Description and
        /// PurchaseOrderNumberValue are ignored.
        /// </summary>
        private void UpdatePurchaseOrderNumber(object parameter)
        {
            if (parameter != null)
            {
                // Parameter contains Guid value of PurchaseOrderNumber Id and the edited prop name
                var parameters = parameter as object[];
                if (parameters != null && parameters.Count() == 2)
                {
                    var id = parameters[0] as Guid?;
                    var propName = parameters[1] as string;
                    if (id != null && id.Value != Guid.Empty && !string.IsNullOrEmpty(propName))
                    {
                        var availablePo = AvailablePurchaseOrderNumbers.FirstOrDefault(po => po.Id == id.Value);
                        var cachedPo = Controller.ClonedCurrentOrderTransaction.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == id.Value);
                        if (availablePo != null && cachedPo != null)
                        {
                            if (propName == "Description")
                            {
                                cachedPo.Description = availablePo.Description;
                            }
                            else if (propName == "PurchaseOrderNumberValue")
                            {
                                cachedPo.PurchaseOrderNumberValue = availablePo.PurchaseOrderNumberValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the current structure group has visible item summaries.
        /// </summary>
        /// <returns>True if the current delivery group item summaries have visible values.</returns>
        private bool GroupHasVisibleItemSummaries()
        {
            // The following properties must be included in this list along with their corresponding view layout bindings in  StructureGroupView.xaml:
            // DeliveryGroupItemSummaries.TotalComponentQuantity
            // DeliveryGroupItemSummaries.TotalNumberOfUniqueDesigns
            // DeliveryGroupItemSummaries.MaximumComponentShippingHeight
            // DeliveryGroupItemSummaries.MaximumComponentShippingLength
            // DeliveryGroupItemSummaries.TotalComponentNominalVolume
            // DeliveryGroupItemSummaries.TotalItemWeight
            // DeliveryGroupItemSummaries.TotalSpecialOrderItemQuantity
            // DeliveryGroupItemSummaries.MaximumComponentAlternateShippingHeight
            // DeliveryGroupItemSummaries.MaximumComponentAlternateShippingLength
            var deliveryGroup = Group as StructureDeliveryGroup;
            // A delivery group has visible summaries when any of its nine listed summary values is
            // non-null.
            if (deliveryGroup != null)
            {
                return deliveryGroup.ItemSummaries.TotalComponentQuantity != null ||
                       deliveryGroup.ItemSummaries.TotalNumberOfUniqueDesigns != null ||
                       deliveryGroup.ItemSummaries.MaximumComponentShippingHeight != null ||
                       deliveryGroup.ItemSummaries.MaximumComponentShippingLength != null ||
                       deliveryGroup.ItemSummaries.TotalComponentNominalVolume != null ||
                       deliveryGroup.ItemSummaries.TotalItemWeight != null ||
                       deliveryGroup.ItemSummaries.TotalSpecialOrderItemQuantity != null ||
                       deliveryGroup.ItemSummaries.MaximumComponentAlternateShippingHeight != null ||
                       deliveryGroup.ItemSummaries.MaximumComponentAlternateShippingLength != null;
            }

            // The following properties must be included in this list along with their corresponding view layout bindings  in StructureGroupView.xaml:
            // ProductionGroupItemSummaries.TotalComponentQuantity
            // ProductionGroupItemSummaries.TotalNumberOfUniqueDesigns
            // ProductionGroupItemSummaries.TotalComponentLumberPieces
            // ProductionGroupItemSummaries.MaximumComponentShippingHeight
            // ProductionGroupItemSummaries.MaximumComponentShippingLength
            // ProductionGroupItemSummaries.TotalComponentNominalVolume
            // ProductionGroupItemSummaries.TotalComponentPlateWeight
            // ProductionGroupItemSummaries.TotalWorkUnits
            // ProductionGroupItemSummaries.TotalItemWeight
            // ProductionGroupItemSummaries.MaximumComponentAlternateShippingHeight
            // ProductionGroupItemSummaries.MaximumComponentAlternateShippingLength
            var productionGroup = Group as StructureProductionGroup;
            // A production group checks its eleven listed summary values the same way.
            if (productionGroup != null)
            {
                return productionGroup.ItemSummaries.TotalComponentQuantity != null ||
                       productionGroup.ItemSummaries.TotalNumberOfUniqueDesigns != null ||
                       productionGroup.ItemSummaries.TotalComponentLumberPieces != null ||
                       productionGroup.ItemSummaries.MaximumComponentShippingHeight != null ||
                       productionGroup.ItemSummaries.MaximumComponentShippingLength != null ||
                       productionGroup.ItemSummaries.TotalComponentNominalVolume != null ||
                       productionGroup.ItemSummaries.TotalComponentPlateWeight != null ||
                       productionGroup.ItemSummaries.TotalWorkUnits != null ||
                       productionGroup.ItemSummaries.TotalItemWeight != null ||
                       productionGroup.ItemSummaries.MaximumComponentAlternateShippingHeight != null ||
                       productionGroup.ItemSummaries.MaximumComponentAlternateShippingLength != null;
            }

            // Groups that are neither delivery nor production groups show no summaries.
            return false;
        }

        /// <summary>
        /// Handles the show image window command.
        /// </summary>
        private void ShowImageWindow()
        {
            // The first call creates and shows the window and announces it through the event
            // aggregator. Later calls only bring the existing window to the front.
            if (_itemProfileWindow == null)
            {
                _itemProfileWindow = ProjectsDialogService.CreateMultipleItemProfileDisplayWindow();

                // Declared before it is assigned so the lambda can refer to itself and unsubscribe
                // when the window closes.
                EventHandler eventHandler = null;

                eventHandler = (sender, args) =>
                {
                    if (_itemProfileWindow != null)
                    {
                        // Closing the window detaches this handler and clears the field, so the
                        // next command creates a fresh window.
                        _itemProfileWindow.Closed -= eventHandler;
                        _itemProfileWindow = null;
                    }
                };

                _itemProfileWindow.Closed += eventHandler;
                _itemProfileWindow.Show();

                EventAggregator.GetEvent<MultipleItemProfileDisplayWindowCreatedEvent>().Publish(new MultipleItemProfileDisplayWindowCreatedEventArgs());
            }
            else
            {
                _itemProfileWindow.Activate();
            }
        }

        #endregion
    }
}
