/*
 * Backs the screen for editing one invoice group of an order transaction. It keeps the group's
 * items in an available list and an assigned list, and it recalculates the group's invoicing,
 * delivery cost and price. It also handles payment terms and the custom purchase order numbers
 * shared with the order transaction. The constructor must run in its written order: swap the live
 * group into the order transaction, load purchase orders and item lists, reconcile the group's
 * items, build the PricingWrapper, then recalculate. Drag and drop overrides change
 * Group.GroupItems, and AfterAssignedGroupChangesCompleted then calls PricingChanged.
 * PricingChanged updates invoicing and replaces PricingWrapper with one built from the new
 * pricing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// A view model of the BuildingInvoice.
    /// </summary>
    public sealed class InvoiceGroupViewModel : InvoicingViewModel
    {
        #region Fields

        /// <summary>
        /// Add and remove both call AddAssociatedItemsToSelected. The bound bool picks the list the
        /// items come from: the available list for add, the assigned list for remove.
        /// </summary>
        private readonly DelegateCommand<IList> _addAssociatedItemsCommand;
        private readonly DelegateCommand<IList> _removeAssociatedItemsCommand;

        /// <summary>
        /// Payment term commands. Choosing from the list sets both id and text, while typing free
        /// text clears the id.
        /// </summary>
        private readonly DelegateCommand _pricingChangedCommand;
        private readonly DelegateCommand<IdValuePair> _paymentTermChangedCommand;
        private readonly DelegateCommand _changePaymentTermTextCommand;
        private readonly DelegateCommand<Guid?> _paymentTermsDropDownOpenedCommand;

        /// <summary>
        /// Purchase order commands. Add is guarded by validation, and remove is guarded by
        /// CheckPurchaseOrderNumberRemoveable.
        /// </summary>
        private readonly DelegateCommand _addPurchaseOrderNumberCommand;
        private readonly DelegateCommand _removePurchaseOrderNumberCommand;
        private readonly DelegateCommand<bool?> _togglePurchaseOrderNumberUsedStateCommand;
        private readonly DelegateCommand<object> _purchaseOrderNumberUpdateCommand;

        /// <summary>
        /// Back the bindable Available* properties and are written only through their private
        /// setters.
        /// </summary>
        private decimal _availableDelivery;
        private decimal _availableDeposit;
        private decimal _availableBackCharges;
        private decimal _availablePaidAmount;

        /// <summary>
        /// Holds the result of CalculateInvoiceGroupPriceAndTotals and is refreshed on each
        /// recalculation.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// Read once from the group service in the constructor and passed unchanged to every
        /// associated-items move.
        /// </summary>
        private readonly AlwaysNeverPromptOption _moveAssociatedItemsOption;

        private readonly Country _defaultCountry;

        /// <summary>
        /// Fixed in the constructor from the current user's pricing privilege. It is not
        /// re-evaluated later.
        /// </summary>
        private readonly Visibility _priceFieldsVisibility;
        /// <summary>
        /// Created in the constructor and later refilled in place when the dropdown opens, so
        /// bindings keep the same instance.
        /// </summary>
        private readonly ObservableCollection<IdValuePair> _paymentTerms;

        /// <summary>
        /// The editable list of purchase order numbers for the group's container. Adding and
        /// removing a purchase order changes this list together with the order transaction.
        /// </summary>
        private IList<PurchaseOrderNumber> _availablePurchaseOrderNumbers;
        private PurchaseOrderNumber _selectedPurchaseOrderNumber;

        /// <summary>
        /// Both lists are cleared and refilled by GetAvailableAndAssignedGroupItems rather than
        /// replaced, so bound grids keep their source.
        /// </summary>
        private readonly ObservableCollection<GroupItemModel> _availableGroupItems = new ObservableCollection<GroupItemModel>();
        private readonly ObservableCollection<GroupItemModel> _assignedGroupItems = new ObservableCollection<GroupItemModel>();
        private readonly InvoicingManagerBC _invoicingManagerBC = ManagerBCMapper.Instance.GetManagerBC<InvoicingManagerBC, Invoicing>();
        private readonly PriceManagerBC _priceManagerBC = ManagerBCMapper.Instance.GetManagerBC<PriceManagerBC, Pricing>();
        private readonly IDeliveryCostCalculator _deliveryCostCalculator;
        /// <summary>
        /// Built from the group in the constructor and handed to the group service on each
        /// associated-items move.
        /// </summary>
        private Dictionary<Guid, IList<ItemsAssociation>> _itemsAssociationMappings;
        /// <summary>
        /// Backs SelectedAvailableItem. CanSplitItem reads it.
        /// </summary>
        private GroupItemModel _selectedAvailableItem;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an InvoiceGroupViewModel.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="structureService"></param>
        /// <param name="projectsDialogService"></param>
        /// <param name="commonDialogService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="newService"></param>
        /// <param name="userDefinedValuesHelper"></param>
        /// <param name="groupService"></param>
        /// <param name="transactionTaxCalculator"></param>
        /// <param name="deliveryCostCalculatorFactory"></param>
        /// <param name="auditManager">Audit manager to be forwarded to the view model. Not used directly by invoice group VM</param>
        /// <param name="trackingPointMessenger">Tracking point manager to forward to parent</param>
        public InvoiceGroupViewModel(IProjectsController controller,
                                     IStructureService structureService,
                                     IProjectsDialogService projectsDialogService,
                                     ICommonDialogService commonDialogService,
                                     IEventAggregator eventAggregator,
                                     NewService newService,
                                     UserDefinedValuesHelper userDefinedValuesHelper,
                                     GroupService groupService,
                                     ITransactionTaxCalculator transactionTaxCalculator,
                                     IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory,
                                     LormeNix.Infrastructure.AuditTracking.AuditManager auditManager,
                                     LormeNix.Projects.UI.Shared.Tracking.DefaultTrackingPointMessenger trackingPointMessenger)
            : base(controller, structureService, projectsDialogService, commonDialogService, eventAggregator, transactionTaxCalculator, newService, userDefinedValuesHelper, groupService, deliveryCostCalculatorFactory, auditManager, trackingPointMessenger)
        {
            // The calculator is bound to this view model's order transaction.
            // RecalulatingInvoiceGroupPricingFields uses it, and that method runs at the end of
            // this constructor, so the calculator must exist first.
            _deliveryCostCalculator = deliveryCostCalculatorFactory.Create(OrderTransaction);

            _moveAssociatedItemsOption = _groupService.GetMoveAssociatedItemsOption(Group);

            // Both associated-items commands share one handler. Only the flag differs, and it
            // decides which list is the source.
            _addAssociatedItemsCommand = new DelegateCommand<IList>(x => AddAssociatedItemsToSelected(x, true));
            _removeAssociatedItemsCommand = new DelegateCommand<IList>(x => AddAssociatedItemsToSelected(x, false));

            _pricingChangedCommand = new DelegateCommand(PricingChanged);
            _paymentTermsDropDownOpenedCommand = new DelegateCommand<Guid?>(PaymentTermsDropDownOpened);
            _paymentTermChangedCommand = new DelegateCommand<IdValuePair>(PaymentTermChanged);
            _changePaymentTermTextCommand = new DelegateCommand(PaymentTermTextChanged);

            // The add command's availability depends on validation. The remove command's
            // availability is refreshed from the SelectedPurchaseOrderNumber setter and from the
            // used-state toggle.
            _addPurchaseOrderNumberCommand = new DelegateCommand(AddPurchaseOrderNumber, CanAddPurchaseOrderNumber);
            _removePurchaseOrderNumberCommand = new DelegateCommand(RemovePurchaseOrderNumber, CheckPurchaseOrderNumberRemoveable);
            _togglePurchaseOrderNumberUsedStateCommand = new DelegateCommand<bool?>(TogglePurchaseOrderNumberUsedState);
            _purchaseOrderNumberUpdateCommand = new DelegateCommand<object>(UpdatePurchaseOrderNumber);
            // The initial payment term list holds the active terms of the Facility's organization,
            // plus the extra entry that the helper adds.
            _paymentTerms = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(
                ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().GetActivePaymentTermNamesByOrganization(Facility));

            
            // Ensure the active invoice group is in the collection on the order transaction or
            //  nothing else works.
            var activeInvoiceGroup = Group as InvoiceGroup;
            // First throws if no entry in the collection has the group's Id. The index found is
            // then used to put the Group instance itself in that slot.
            var activeInvoiceGroupIndex = OrderTransaction.InvoiceGroupCollection.IndexOf(OrderTransaction.InvoiceGroupCollection.First(ig => Group.Id == ig.Id));

            // After this assignment, the order transaction's collection holds the same object this
            // view model edits. For example, with entries [A, B, C] and Group sharing B's Id, slot
            // 1 now refers to Group.
            OrderTransaction.InvoiceGroupCollection[activeInvoiceGroupIndex] = (InvoiceGroup)Group;

            // Custom POs
            IEnumerable<PurchaseOrderNumber> availablePurchaseOrderNumbers = ManagerBCMapper
                .Instance
                .GetManagerBC<GroupManagerBC, Group>()
                .BatchLoadEntitiesToCalculateInvoicePricing(activeInvoiceGroup.GroupContainerDbId)
                .FirstOrDefault(e => e.EntityType == typeof(PurchaseOrderNumber))
                .Entities
                .Cast<PurchaseOrderNumber>();

            // The purchase order numbers batch-loaded for the group's container go into a new
            // EntityCollection. This view model then edits that collection as its available list.
            EntityCollection<PurchaseOrderNumber> customPurchaseOrderNumberList = new EntityCollection<PurchaseOrderNumber>();

            customPurchaseOrderNumberList.AddRange(availablePurchaseOrderNumbers);

            _availablePurchaseOrderNumbers = customPurchaseOrderNumberList;

            // Null when no country is flagged as default.
            _defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);

            // The pricing fields privilege is read for the Facility and decides
            // PriceFieldsVisibility below.
            var pricingPrivilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectsGroupsInvoicingPricingFields, Facility);

            // Visible only when every flag in Privilege.RU is granted. For example, if the
            // privilege holds just one of those flags, the masked value differs from RU and the
            // fields collapse.
            _priceFieldsVisibility = Privilege.RU == (pricingPrivilege & Privilege.RU)
                ? Visibility.Visible
                : Visibility.Collapsed;

            // The item lists are filled before the association mappings are built and before
            // RefreshView reconciles Group.GroupItems against the assigned list.
            GetAvailableAndAssignedGroupItems();

            _itemsAssociationMappings = _groupService.GetItemsAssociationMappings(Group);

            RefreshView();

            // The wrapper must exist before the recalculation below, because that method reads
            // PricingWrapper.DeliveryCost from it.
            PricingWrapper = new PricingWrapper(activeInvoiceGroup, Facility.Id);

            // update invoicing pricing from the pricing engine
            RecalulatingInvoiceGroupPricingFields(OrderTransaction.DeliveryCostCalculation);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the price fields visibility.
        /// </summary>
        public Visibility PriceFieldsVisibility
        {
            get { return _priceFieldsVisibility; }
        }

        /// <summary>
        /// Gets the default country.
        /// </summary>
        public Country DefaultCountry
        {
            get { return _defaultCountry; }
        }

        ///<summary>
        /// Gets the command for adding the PO on the order transaction and adding it to the current view model.
        ///</summary>
        public ICommand AddPurchaseOrderNumberCommand
        {
            get { return _addPurchaseOrderNumberCommand; }
        }

        ///<summary>
        /// Gets the command for removing the currently selected PurchaseOrderNumber from the selected invoice group.
        ///</summary>
        public ICommand RemovePurchaseOrderNumberCommand
        {
            get { return _removePurchaseOrderNumberCommand; }
        }

        ///<summary>
        /// Gets the Command for toggling the used-state of the current PurchaseOrderNumber (removing/adding it to the current group).
        ///</summary>
        public ICommand TogglePurchaseOrderNumberUsedStateCommand
        {
            get { return _togglePurchaseOrderNumberUsedStateCommand; }
        }

        ///<summary>
        /// Gets the command to apply changes made to the available PO to the OrderTransaction PO and the assigned PO in the Group.
        ///</summary>
        public ICommand PurchaseOrderNumberUpdateCommand
        {
            get { return _purchaseOrderNumberUpdateCommand; }
        }

        ///<summary>
        /// Gets the Available PurchaseOrderNumbers.
        ///</summary>
        public IList<PurchaseOrderNumber> AvailablePurchaseOrderNumbers
        {
            get { return _availablePurchaseOrderNumbers; }
        }


        /// <summary>
        ///  Gets the SelectedPurchaseOrderNumber for use on the PurchaseOrder tab.
        /// </summary>
        public PurchaseOrderNumber SelectedPurchaseOrderNumber
        {
            get { return _selectedPurchaseOrderNumber; }
            set
            {
                // SetObject reports whether the value actually changed. Only then does the remove
                // command re-check its availability.
                if (SetObject(ref _selectedPurchaseOrderNumber, value))
                {
                    _removePurchaseOrderNumberCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets the command for opening payment term dropdown list.
        /// </summary>
        public ICommand PaymentTermsDropDownOpenedCommand
        {
            get { return _paymentTermsDropDownOpenedCommand; }
        }

        /// <summary>
        /// Gets the payment term change command.
        /// </summary>
        public ICommand PaymentTermChangedCommand
        {
            get { return _paymentTermChangedCommand; }
        }

        /// <summary>
        /// Identify when payment term handle as a list or not.
        /// </summary>
        public bool IsPaymentTermSettingUseList
        {
            get { return ApplicationModel.SystemSetting.IsTermsOfPaymentList; }
        }

        /// <summary>
        /// Gets the change payment term text command.
        /// </summary>
        public ICommand ChangePaymentTermTextCommand
        {
            get { return _changePaymentTermTextCommand; }
        }

        /// <summary>
        /// Gets payment terms.
        /// </summary>
        public ObservableCollection<IdValuePair> PaymentTerms
        {
            get { return _paymentTerms; }
        }

        /// <summary>
        /// Gets the Setter AvailableDelivery.
        /// </summary>
        public decimal AvailableDelivery
        {
            get { return _availableDelivery; }
            private set { Set(ref _availableDelivery, value); }
        }

        /// <summary>
        /// Gets the Setter AvailableDeposit.
        /// </summary>
        public decimal AvailableDeposit
        {
            get { return _availableDeposit; }
            private set { Set(ref _availableDeposit, value); }
        }

        /// <summary>
        /// Gets the Setter AvailableBackCharges.
        /// </summary>
        public decimal AvailableBackCharges
        {
            get { return _availableBackCharges; }
            private set { Set(ref _availableBackCharges, value); }
        }

        /// <summary>
        /// Gets the Setter AvailablePaidAmount.
        /// </summary>
        public decimal AvailablePaidAmount
        {
            get { return _availablePaidAmount; }
            private set { Set(ref _availablePaidAmount, value); }
        }

        /// <summary>
        /// Gets the pricing changed command.
        /// </summary>
        public ICommand PricingChangedCommand
        {
            get { return _pricingChangedCommand; }
        }

        /// <summary>
        /// Gets user managed invoice group.
        /// </summary>
        public bool IsUserManagedInvoiceGroup
        {
            // Decided by the first invoice group alone. It is false when there is no order
            // transaction or it has no invoice groups, and true when that first group's manage
            // level is anything but Full.
            get { return OrderTransaction != null && OrderTransaction.InvoiceGroups.Any() && OrderTransaction.InvoiceGroups.First().SystemManageLevel != GroupManageLevel.Full; }
        }

        /// <summary>
        /// Gets the add associated items command
        /// </summary>
        public ICommand AddAssociatedItemsCommand
        {
            get { return _addAssociatedItemsCommand; }
        }

        /// <summary>
        /// Gets the remove associated items command
        /// </summary>
        public ICommand RemoveAssociatedItemsCommand
        {
            get { return _removeAssociatedItemsCommand; }
        }

        /// <summary>
        /// The available items. The disabled items will be removed on UI projects window.
        /// </summary>
        public ObservableCollection<GroupItemModel> AvailableGroupItems
        {
            get { return _availableGroupItems; }
        }

        /// <summary>
        /// The assigned items.
        /// </summary>
        public ObservableCollection<GroupItemModel> AssignedGroupItems
        {
            get { return _assignedGroupItems; }
        }

        /// <summary>
        /// Access to the header of the associated group drop down column from the resource file.
        /// </summary>
        public string AssociatedGroupHeader
        {
            // Reuses the delivery group column header text from the resources.
            get { return Resource.Header_DeliveryGroupColumn; }
        }

        /// <summary>
        /// Gets and sets the Price.
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            private set { Set(ref _price, value); }
        }

        /// <summary>
        /// Gets or sets the currently selecteditem for the available packages window.
        /// </summary>
        public GroupItemModel SelectedAvailableItem
        {
            // The setter raises a change notification for CanSplitItem, so the split action's
            // state follows the selection.
            get => _selectedAvailableItem;
            set
            {
                _selectedAvailableItem = value;
                OnPropertyChanged(() => CanSplitItem);
            }
        }

        /// <summary>
        /// Gets whether the selected available item can be split, i.e. is not a package.
        /// </summary>
        public bool CanSplitItem
        {
            get
            {
                var current = _selectedAvailableItem;
                // Returns true when nothing is selected, and false only for a selected item whose
                // ItemType is Package.
                return !(current is null) ? current.ItemType != ItemAndPieceType.Package : true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        public override void Refresh()
        {
            // A full refresh reloads both item lists and reconciles the group's items with them.
            RefreshView();
        }

        /// <summary>
        /// Called after a grid column sort. The assigned items' new display order is written back
        /// to the group's entities.
        /// </summary>
        public void OnAssignedItemsGridColumnSorted(object sender, RoutedEventArgs e)
        {
            var gridControl = sender as GridControl;
            if (gridControl != null && gridControl.ItemsSource != null)
            {
                // SynchronizeSortOrderWithEntity returns whether any order changed. Repricing
                // happens only in that case, so a sort that leaves the order unchanged does not
                // set HasChanges.
                var itemOrderChanged = GroupItemModel.SynchronizeSortOrderWithEntity(_assignedGroupItems, Group);

                if (itemOrderChanged) PricingChanged();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        protected override void RefreshView()
        {
            // Reloads both lists from the manager before reconciling, so the assigned list
            // reflects stored state.
            GetAvailableAndAssignedGroupItems();
            // Iterates over an array snapshot because entries may be removed from Group.GroupItems
            // inside the loop.
            foreach (IGroupItem groupItem in Group.GroupItems.Cast<IGroupItem>().ToArray())
            {
                GroupItemModel assignedGroup = null;
                // Packages are matched by SetsId and plain items by EntityId. The same keys are
                // used when items are removed from the assigned group.
                var groupItemId = groupItem is GroupPackage package
                    ? package.SetsId
                    : groupItem.EntityId;

                // A matched entity takes its order, and for plain items its quantity, from the
                // assigned model. An entity with no assigned model is dropped from the group.
                assignedGroup = _assignedGroupItems.FirstOrDefault(g => g.GroupItemId == groupItemId);
                if (assignedGroup != null)
                {
                    groupItem.ItemOrder = assignedGroup.ItemOrder;
                    if (groupItem is GroupItem g) g.Quantity = assignedGroup.Quantity;
                }
                else
                {
                    Group.GroupItems.Remove(groupItem);
                }
            }

            ((IOrderedEntityCollection)Group.GroupItems).Sort();

            // User-defined values are refreshed after the group's items have been reconciled and
            // sorted.
            RefreshUserDefinedValues();
        }
        
        /// <summary>
        /// Refreshes the pricing after having completed a drag and drop operation in the ui
        /// </summary>
        protected override void AfterAssignedGroupChangesCompleted()
        {
            // Repricing runs before the base completion step, so that step sees the updated
            // pricing.
            PricingChanged();

            base.AfterAssignedGroupChangesCompleted();
        }

        ///<summary>
        /// Determines whether we can add any new PO to the transaction. This depends on validation state i.e. no broken rules.
        ///</summary>
        private bool CanAddPurchaseOrderNumber()
        {
            // True only when a validator exists and reports no broken rules.
            return Validator != null && !Validator.Validate().Any();
        }

        /// <summary>
        /// Clearing first keeps repeated calls from duplicating entries. The manager returns a
        /// pair: Key becomes the available list and Value the assigned list.
        /// </summary>
        private void GetAvailableAndAssignedGroupItems()
        {
            _availableGroupItems.Clear();
            _assignedGroupItems.Clear();

            var items = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetAvailableAndAssignedGroupItems((InvoiceGroup)Group, true);
            Array.ForEach(items.Key, k => _availableGroupItems.Add(k));
            Array.ForEach(items.Value, v => _assignedGroupItems.Add(v));
        }

        /// <summary>
        /// The tuple's two indexes are passed to the manager's MoveItem in order, which reorders
        /// the group's items directly.
        /// </summary>
        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
            ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().MoveItem(Group, moveIndexes.Item1, moveIndexes.Item2);
        }

        /// <summary>
        /// Only GroupItemModel entries can be dragged out of the assigned group.
        /// </summary>
        protected override bool CanRemoveFromAssignedGroup(object o)
        {
            return o is GroupItemModel;
        }

        /// <summary>
        /// Item1 is the dragged model and Item2 is the insertion index in Group.GroupItems.
        /// </summary>
        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            var item = (GroupItemModel)groupAndIndex.Item1;
            if (item.IsPackage)
            {
                // A package model becomes a GroupPackage keyed by the model's GroupItemId, with
                // its database id and item order.
                var assignedPackage = GroupPackageBC.CreateGroupPackage(Group, item.GroupItemId, item.GroupItemDbId, item.ItemOrder);
                Group.GroupItems.Insert(groupAndIndex.Item2, assignedPackage);
            }
            else
            {
                // A plain model becomes a GroupItem that carries its quantity and associated group
                // item id.
                var assignedGroupItem = GroupItemBC.CreateGroupItem(Group, item.GroupItemId, item.ItemId, item.Quantity, item.AssociatedGroupItemDbId, item.ItemDbId);
                // OwnerType is Variant when the item type is Package and Item otherwise. This
                // check uses ItemType, a separate flag from IsPackage.
                assignedGroupItem.OwnerType =  item.ItemType == ItemAndPieceType.Package
                                                ? TransactionGroupItemOwnerType.Variant
                                                : TransactionGroupItemOwnerType.Item;
                // If HasHadPricingIncludeNotDistributedItem it should not be set to true.
                if (assignedGroupItem.PricingIncludeNotDistributed && CheckHasHadPricingIncludeNotDistributedGroupItem(assignedGroupItem, OrderTransaction))
                {
                    // At most one invoice group item per ItemId keeps the flag. For example, if
                    // any invoice group on the transaction already holds item X flagged, a newly
                    // assigned X arrives unflagged.
                    assignedGroupItem.PricingIncludeNotDistributed = false;
                }

                Group.GroupItems.Insert(groupAndIndex.Item2, assignedGroupItem);
            }
        }

        /// <summary>
        /// The models are moved with the current association mappings and move option, from the
        /// list chosen by the flag.
        /// </summary>
        private void AddAssociatedItemsToSelected(IList groupItemModels, bool toAssigned)
        {
            _groupService.AddAssociatedItemsToSelected(Group, toAssigned ? _availableGroupItems : _assignedGroupItems, groupItemModels, _itemsAssociationMappings, _moveAssociatedItemsOption);
        }

        /// <summary>
        /// Returns true when any invoice group of the order transaction holds a GroupItem with the
        /// same ItemId and PricingIncludeNotDistributed set. It returns false for null inputs or
        /// when no such item exists.
        /// </summary>
        private bool CheckHasHadPricingIncludeNotDistributedGroupItem(GroupItem assignedGroupItem, OrderTransaction ot)
        {
            bool result = false;
            if (assignedGroupItem == null || ot == null)
            {
                return result;
            }

            foreach (var item in ot.InvoiceGroups)
            {

                // A group with no GroupItems yields null here and is skipped.
                IList<IOrderable> assignedGroupItemCollection = item.GroupItems?.OfType<IOrderable>().ToList();
                if (assignedGroupItemCollection != null)
                {
                    if (assignedGroupItemCollection.OfType<GroupItem>()
                        .Any(gItem => gItem.ItemId == assignedGroupItem.ItemId && gItem.PricingIncludeNotDistributed))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        protected override void RemoveFromAssignedGroup(object o)
        {

            // Objects that are not GroupItemModel are ignored.
            var currentGroupItemModel = o as GroupItemModel;
            if (currentGroupItemModel == null)
            {
                return;
            }

            if (currentGroupItemModel.IsPackage)
            {
                // Packages are located by SetsId, the same key that RefreshView uses.
                var assignedPackageToRemove = Group.GroupItems.OfType<GroupPackage>().FirstOrDefault(x => x.SetsId == currentGroupItemModel.GroupItemId);
                Group.GroupItems.Remove(assignedPackageToRemove);
            }
            else
            {
                // Plain items are located by EntityId equal to the model's GroupItemId.
                var assignedGroupItem = Group.GroupItems.OfType<GroupItem>().FirstOrDefault(g => g.EntityId == currentGroupItemModel.GroupItemId);

                //! Merge quantities for the same item. There is only one available group item per item in an invoice group
                var availableGroupItem = _availableGroupItems.FirstOrDefault(a => a.ItemId == currentGroupItemModel.ItemId && a != currentGroupItemModel && a.AssociatedGroupItemDbId == currentGroupItemModel.AssociatedGroupItemDbId);
                // For example, if the available list already holds item X with quantity 3 in
                // another model, removing an assigned X with quantity 2 leaves one available X
                // with quantity 5. The removed model is then taken out of the available list.
                if (availableGroupItem != null)
                {
                    availableGroupItem.Quantity += currentGroupItemModel.Quantity;
                    _availableGroupItems.Remove(currentGroupItemModel);
                }

                Group.GroupItems.Remove(assignedGroupItem);
                // A fresh GroupItemId detaches the model from the removed entity, so assigning it
                // again creates a new GroupItem under the new id.
                currentGroupItemModel.GroupItemId = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Marks changes and loads the container's DeliveryCostCalculation. It pushes contract
        /// price with delivery and the wrapper's paid, deposit and back charge amounts into
        /// invoicing, then recalculates the group's fields.
        /// </summary>
        private void PricingChanged()
        {
            HasChanges = true;
            // The first entity of the DeliveryCostCalculation batch is the one used for the
            // recalculation.
            var deliveryCostCalculation = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().BatchLoadEntitiesToCalculateInvoicePricing(Group.GroupContainerDbId)
                                    .FirstOrDefault(e => e.EntityType == typeof(DeliveryCostCalculation))
                                    .Entities.First() as DeliveryCostCalculation;


            var activeInvoiceGroup = Group as InvoiceGroup;

            // update pricing from the pricing engine.
            _invoicingManagerBC.UpdateInvoicing(
                activeInvoiceGroup.Invoicing,
                Controller.PricingEngine.CalculateContractPriceWithDelivery(
                    activeInvoiceGroup.Pricing, 1),
                PricingWrapper.PaidAmount,
                PricingWrapper.DepositAmount,
                PricingWrapper.BackChargeAmount);

            // update invoicing pricing from the pricing engine.
            RecalulatingInvoiceGroupPricingFields(deliveryCostCalculation);
        }

        /// <summary>
        /// update invoicing pricing from the pricing engine.
        /// </summary>
        private void RecalulatingInvoiceGroupPricingFields(IDeliveryCostCalculation deliveryCostCalculation)
        {
            // Starts from the wrapper's delivery cost. At group-item distribution that value may
            // be overwritten with a per-item total.
            var activeInvoiceGroup = Group as InvoiceGroup;
            _deliveryCostCalculator.SetDeliveryCost(activeInvoiceGroup.Pricing, PricingWrapper.DeliveryCost);

            if (activeInvoiceGroup != null)
            {
                // Per-item delivery applies only when the distribution level is GroupItem and
                // delivery is not hidden.
                if (activeInvoiceGroup != null
                    && deliveryCostCalculation.DistributionLevel == DistributionLevel.GroupItem
                    && !deliveryCostCalculation.HideDelivery)
                {
                    // Delivery costs are looked up by the items' database ids.
                    var items = activeInvoiceGroup.GroupItems.OfType<GroupItem>().Select(g => g.ItemDbId).ToArray();

                    var itemPricingColl = _priceManagerBC.GetItemDeliveryCost(items);

                    // Items without a delivery cost entry count as zero. For example, item A at
                    // cost 10 with quantity 2 plus an item with no entry gives 10 × 2 + 0 = 20.
                    _deliveryCostCalculator.SetDeliveryCost(activeInvoiceGroup.Pricing, Group.GroupItems.OfType<GroupItem>()
                        .Sum(gItem => (itemPricingColl.Any(i => i.OwnerId == gItem.ItemId) ? itemPricingColl.First(i => i.OwnerId == gItem.ItemId).DeliveryCost : 0) * (decimal)gItem.Quantity));
                }

                // Order transaction fields are recalculated first. The group's price and totals
                // are then taken from the updated transaction.
                Controller.PricingEngine.CalculateOTFields(OrderTransaction);

                Price = Controller.PricingEngine.CalculateInvoiceGroupPriceAndTotals(OrderTransaction, activeInvoiceGroup);

                // A new wrapper is built so the bound pricing fields show the recalculated values.
                PricingWrapper = new PricingWrapper(activeInvoiceGroup, Facility.Id);
            }
        }

        private void PaymentTermsDropDownOpened(Guid? selectedId)
        {
            // Refills the existing collection in place with the current active terms, so edits
            // made elsewhere appear without replacing the bound list.
            CollectionWithAdditionalItemHelper.RefreshCollection(
                CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(
                ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().GetActivePaymentTermNamesByOrganization(Facility)),
                _paymentTerms);

            var invoiceGroup = Group as InvoiceGroup;
            // If the selected id is still in the refreshed list, its current text is copied onto
            // the group. The group's PaymentTermId is left as it was.
            var selectedPaymentTerm = _paymentTerms.FirstOrDefault(p => p.Id == selectedId);
            if (selectedPaymentTerm != null)
                invoiceGroup.PaymentTermText = selectedPaymentTerm.Value;
        }

        private void PaymentTermChanged(IdValuePair pair)
        {
            var invoiceGroup = Group as InvoiceGroup;
            if (pair == null || invoiceGroup == null)
            {
                return;
            }

            // An empty id clears both the term id and its text, leaving the group with no payment
            // term.
            if (pair.Id == Guid.Empty)
            {
                invoiceGroup.PaymentTermId = null;
                invoiceGroup.PaymentTermText = string.Empty;
                return;
            }

            // Any other entry links the group to that term and copies its name as the text.
            invoiceGroup.PaymentTermId = pair.Id;
            invoiceGroup.PaymentTermText = pair.Value;
        }

        private void PaymentTermTextChanged()
        {
            var invoiceGroup = Group as InvoiceGroup;
            if (invoiceGroup != null)
            {
                // Typed text detaches the group from any listed term. Only the id is cleared, and
                // the typed text stays.
                invoiceGroup.PaymentTermId = null;
            }
        }

        private bool CheckPurchaseOrderNumberRemoveable()
        {
            bool result = false;
            var po = _selectedPurchaseOrderNumber;
            var ot = OrderTransaction;

            // Only Custom purchase order numbers can be removed. A null selection or a missing
            // order transaction gives false.
            if (po != null && ot != null && po.PurchaseOrderNumberTypeValue == PurchaseOrderNumberType.Custom)
            {
                // Removal is allowed only when no invoice group and no structure's delivery group
                // references the number by Id. For example, a custom number still checked on any
                // group stays non-removable until it is unchecked.
                result = !ot.InvoiceGroups.Any(iGroup => iGroup.PurchaseOrderNumbers.Any(item => item.Id == po.Id))
                            && !ot.Structures.Any(str =>
                                str.DeliveryGroups.Any(dGroup =>
                                    dGroup.PurchaseOrderNumbers.Any(item => item.Id == po.Id)));
            }
            return result;
        }

        ///<summary>
        ///Behaviour for adding a new PurchaseOrderNumber
        ///</summary>
        private void AddPurchaseOrderNumber()
        {
            // The new number is owned by the order transaction and needs its database id, so
            // DatabaseId must have a value.
            PurchaseOrderNumber newPo = new PurchaseOrderNumber
                {
                    OwnerId = OrderTransaction.Id,
                    OwnerDbId = OrderTransaction.DatabaseId.Value,
                    PurchaseOrderNumberTypeValue = PurchaseOrderNumberType.Custom
                };

            // Added to both the available list and the order transaction. It is then selected,
            // which re-checks the remove command.
            _availablePurchaseOrderNumbers.Add(newPo);
            OrderTransaction.GetPurchaseOrderNumbers().Add(newPo);
            SelectedPurchaseOrderNumber = newPo;
            HasChanges = true;
        }

        ///<summary>
        /// Removes the specified purchase order number
        ///</summary>
        private void RemovePurchaseOrderNumber()
        {
            // Does nothing without a selection.
            if (_selectedPurchaseOrderNumber != null)
            {
                List<object> obsolete = new List<object>();
                // A number that already has a value is handed to the validator as obsolete data
                // before it leaves the collections.
                if (!string.IsNullOrEmpty(_selectedPurchaseOrderNumber.PurchaseOrderNumberValue))
                {
                    obsolete.Add(_selectedPurchaseOrderNumber);
                    Validator.AddObsoleteDataItems(obsolete);
                }
                // Entries are matched by Id and removed from the order transaction, from this
                // invoice group and from the available list.
                PurchaseOrderNumber tempPO = OrderTransaction.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);
                OrderTransaction.GetPurchaseOrderNumbers().Remove(tempPO);

                tempPO = ((InvoiceGroup)Group).PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);
                ((InvoiceGroup)Group).GetPurchaseOrderNumbers().Remove(tempPO);

                _availablePurchaseOrderNumbers.Remove(_selectedPurchaseOrderNumber);
                HasChanges = true;
            }
        }

        ///<summary>
        /// Toggles the used-state of a given PurchaseOrderNumber (adding/removing it to the InvoiceGroup)
        ///</summary>
        ///<param name="isChecked">Wether the PO is supposed to be enabled for the group it's being toggled for</param>
        private void TogglePurchaseOrderNumberUsedState(bool? isChecked)
        {
            // A missing selection or an indeterminate check state changes nothing.
            if (_selectedPurchaseOrderNumber != null && isChecked != null)
            {
                InvoiceGroup group = (InvoiceGroup)Group;
                PurchaseOrderNumber temp = group.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == _selectedPurchaseOrderNumber.Id);

                // Checking adds the selected instance only if the group lacks it. Unchecking
                // removes the group's entry with the same Id, if there is one.
                if (isChecked.Value && !group.PurchaseOrderNumbers.Contains(temp))
                {
                    group.GetPurchaseOrderNumbers().Add(_selectedPurchaseOrderNumber);
                }
                else if (!isChecked.Value && !(temp is null))
                {
                    group.GetPurchaseOrderNumbers().Remove(temp);
                }

                // The remove command's availability depends on group usage, so it is re-checked
                // after each toggle.
                _removePurchaseOrderNumberCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Gets the available delivery cost for a structure by subtracting the assigned delivery cost by the delivery costs of all non-member invoice groups containing the structure.
        /// </summary>
        /// <param name="invoiceGroupCollection"></param>
        /// <param name="structureDbId"></param>
        /// <param name="structurePricing"></param>
        /// <param name="excludedGroup">The group to exclude from the calculation as the optials invoice group should be excluded in the calculation</param>
        /// <returns></returns>
        private decimal GetAvailableDeliveryCostForStructure(IEnumerable<InvoiceGroup> invoiceGroupCollection, long structureDbId, Pricing structurePricing, InvoiceGroup excludedGroup = null)
        {
            // Sums the delivery cost that each invoice group other than the excluded one assigns
            // to the structure, and subtracts the sum from the structure's delivery cost. For
            // example, a structure cost of 100 with groups holding 30 and 20 gives 50; excluding
            // the 20 group gives 70.
            decimal deliveryCost = default(decimal);
            var groupsToUse = excludedGroup == null
                ? invoiceGroupCollection
                : invoiceGroupCollection.Where(iGroup => iGroup.Id != excludedGroup.Id);

            foreach (var item in groupsToUse)
            {
                // A group with no info for this structure adds nothing to the sum.
                var structureInfo = item.GroupStructureInfos.FirstOrDefault(groupInfo => groupInfo.StructuresDbId == structureDbId);
                if (structureInfo is object)
                {
                    deliveryCost = deliveryCost + structureInfo.DeliveryCost;
                }
            }
            return structurePricing.DeliveryCost - deliveryCost;
        }

        /// <summary>
        /// Expects an object array of exactly two elements: a purchase order id and a property
        /// name. Anything else is ignored.
        /// </summary>
        private void UpdatePurchaseOrderNumber(object parameter)
        {
            if (parameter != null)
            {
                var paramArray = parameter as object[];

                if (paramArray != null && paramArray.Count() == 2)
                {
                    Guid? poId = paramArray[0] as Guid?;
                    string property = paramArray[1] as string;
                    // A null or empty id, or an empty property name, stops the update.
                    if (poId != null && poId != Guid.Empty && !string.IsNullOrEmpty(property))
                    {
                        var availablePo = AvailablePurchaseOrderNumbers.FirstOrDefault(po => po.Id == poId.Value);
                        var orderPo = OrderTransaction.PurchaseOrderNumbers.FirstOrDefault(po => po.Id == poId.Value);

                        // Both copies must exist. The named property is copied from the available
                        // list's number to the order transaction's number with the same Id, and
                        // property names other than Description and PurchaseOrderNumberValue
                        // change nothing.
                        if (availablePo != null && orderPo != null)
                        {
                            if (nameof(PurchaseOrderNumber.Description) == property)
                            {
                                orderPo.Description = availablePo.Description;
                            }
                            else if (nameof(PurchaseOrderNumber.PurchaseOrderNumberValue) == property)
                            {
                                orderPo.PurchaseOrderNumberValue = availablePo.PurchaseOrderNumberValue;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
