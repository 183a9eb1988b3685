/*
 * A view model for assigning pieces of the current order transaction to a supplier group, keeping
 * an available list and an assigned list in step with the group entity. The constructor reads the
 * price and cost privileges, the special-orders-only setting and the supplier list, then calls
 * RefreshView. RefreshView reloads both lists through GroupManagerBC, then copies order and
 * quantity from the assigned models back onto Group.GroupItems and drops entity items that are no
 * longer assigned. The add, remove and move overrides act on Group.GroupItems directly. The
 * available view is filtered by the special-order flag that SetSpecialOrderFlags computes from
 * facility part codes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Prism.Events;

using DevExpress.Xpf.Grid;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Defaults.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Groups
{
    public sealed class SupplierGroupViewModel : GroupViewModel
    {
        #region Attributes

        private readonly ManagementUserSettings _managementUserSettings;
        private readonly OrderTransaction _orderTransaction;

        /// <summary>
        /// Set once in the constructor from user privileges and the facility, so they stay fixed
        /// for the life of the view model.
        /// </summary>
        private readonly bool _isPriceChoosable;
        private readonly bool _isCostChoosable;
        private readonly bool _isShippingVolumeChoosable;

        /// <summary>
        /// Available models are rebuilt with new Guids on every reload, while assigned models come
        /// straight from the manager.
        /// </summary>
        private readonly ObservableCollection<GroupPieceModel> _availableGroupPieces = new ObservableCollection<GroupPieceModel>();
        private readonly ObservableCollection<GroupPieceModel> _assignedGroupPieces = new ObservableCollection<GroupPieceModel>();

        /// <summary>
        /// Wraps _availableGroupPieces so the special-orders-only filter can hide entries without
        /// changing the underlying collection.
        /// </summary>
        private readonly System.Windows.Data.ListCollectionView _availableGroupPiecesView;
        /// <summary>
        /// Replaced with a new view, not refilled, each time GetSuppliersList runs.
        /// </summary>
        private System.Windows.Data.ListCollectionView _suppliers;

        #endregion Attributes

        #region Constructors

        public SupplierGroupViewModel(IProjectsController controller, IStructureService structureService, IProjectsDialogService projectsDialogService, ICommonDialogService commonDialogService, IEventAggregator eventAggregator,
            NewService newService, UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService, ManagementUserSettings managementUserSettings, AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger)
        : base(controller, structureService, eventAggregator, commonDialogService, projectsDialogService, newService, Resource.SupplierGroups_AvailablePiecesHeader,
            Resource.SupplierGroups_AssignedPiecesHeader, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
        {
            _managementUserSettings = managementUserSettings;
            // Every later reload walks this transaction's structures and reads its
            // DatabaseId.Value, so that id must be set.
            _orderTransaction = Controller.ClonedCurrentOrderTransaction;

            var canUserChoosePrice = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChoosePrice, Facility);
            // The feature is choosable only if the returned flags include Execute; if the Execute
            // bit is absent, the AND yields zero and the result is false.
            _isPriceChoosable = (canUserChoosePrice & Infrastructure.Entity.Privilege.Execute) == Infrastructure.Entity.Privilege.Execute;

            var canUserChooseCost = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChooseCost, Facility);
            _isCostChoosable = (canUserChooseCost & Infrastructure.Entity.Privilege.Execute) == Infrastructure.Entity.Privilege.Execute;

            _isShippingVolumeChoosable = Facility.CalculateVolumePerItem;

            // At this point the value equals the stored setting, so the setter skips its Refresh
            // call and never touches _availableGroupPiecesView, which is still null.
            ShowSpecialOrdersOnly = _managementUserSettings.SupplierGroupsShowSpecialOrdersOnly;

            // Must exist before RefreshView runs, because that call assigns the view's Filter.
            this._availableGroupPiecesView = new System.Windows.Data.ListCollectionView(this._availableGroupPieces);
            GetSuppliersList();
            RefreshView();
        }

        #endregion Constructors

        #region Properties

        public bool IsPriceChoosable
        {
            get { return _isPriceChoosable; }
        }

        public bool IsCostChoosable
        {
            get { return _isCostChoosable; }
        }

        public bool IsShippingVolumeChoosable
        {
            get { return _isShippingVolumeChoosable; }
        }

        public System.Windows.Data.ListCollectionView Suppliers
        {
            get { return _suppliers; }
        }

        public System.Windows.Data.ListCollectionView AvailableGroupPieces
        {
            get { return _availableGroupPiecesView; }
        }

        public ObservableCollection<GroupPieceModel> AssignedGroupPieces
        {
            get { return _assignedGroupPieces; }
        }

        public override bool ShowSpecialOrdersOnly
        {
            get
            {
                return base.ShowSpecialOrdersOnly;
            }
            set
            {
                base.ShowSpecialOrdersOnly = value;
                // Only a real change is written to the user settings and triggers a re-filter; the
                // filter lambda reads ShowSpecialOrdersOnly when it runs, so refreshing the view
                // is enough.
                if (_managementUserSettings.SupplierGroupsShowSpecialOrdersOnly != value)
                {
                    _managementUserSettings.SupplierGroupsShowSpecialOrdersOnly = value;
                    _availableGroupPiecesView.Refresh();
                }
            }
        }

        #endregion Properties

        #region Methods

        public override void Refresh()
        {
            RefreshView();
        }

        public void OnAssignedItemsGridColumnSorted(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sort order is copied back only when the sender is a grid with a bound source; any
            // other sender is ignored.
            if (sender is GridControl gridControl && gridControl.ItemsSource != null)
            {
                GroupPieceModel.SynchronizeSortOrderWithEntity(_assignedGroupPieces, Group);
            }
        }

        protected override void RefreshView()
        {
            // Both lists are reloaded first, so the loop below compares the entity against fresh
            // assigned data.
            GetAvailableAndAssignedGroupPieces();
            // Copied to an array because items are removed from Group.GroupItems inside the loop.
            IGroupItem[] deleteList = Group.GroupItems.Cast<IGroupItem>().ToArray();
            foreach (IGroupItem item in deleteList)
            {
                var updatedItem = _assignedGroupPieces.FirstOrDefault(g => g.GroupItemId == item.EntityId);
                // An entity item with no assigned model of the same GroupItemId is removed from
                // the group.
                if (updatedItem == null)
                {
                    Group.GroupItems.Remove(item);
                }
                else
                {
                    item.ItemOrder = updatedItem.ItemOrder;
                    if (item is GroupPiece piece)
                    {
                        // The int cast drops any fractional part of the model's quantity.
                        piece.Quantity = (int)updatedItem.Quantity;
                    }
                }
            }
            ((IOrderedEntityCollection)Group.GroupItems).Sort();
            RefreshUserDefinedValues();
        }

        private void GetSuppliersList()
        {
            var suppliers = ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.InquiriesQuotesOrders.CompanyProfileManagerBC, Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile>().GetActiveSuppliersAtOrganization(Facility);
            _suppliers = new System.Windows.Data.ListCollectionView(suppliers);
            // Suppliers are listed by their Value property in ascending order.
            _suppliers.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));

            // The cast requires Group to be a SupplierGroup; if no supplier has the group's
            // SuppliersId, groupSupplier is null and no supplier becomes current.
            var groupSupplier = suppliers.FirstOrDefault(s => s.Id == ((SupplierGroup)Group).SuppliersId);
            _suppliers.MoveCurrentTo(groupSupplier);
        }

        private void GetAvailableAndAssignedGroupPieces()
        {
            // The cursor is reset when this method ends, whether or not an exception occurs.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {

            _assignedGroupPieces.Clear();
            GroupManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            Array.ForEach(managerBC.GetAssignedGroupPieces((SupplierGroup)Group), p => _assignedGroupPieces.Add(p));

            // These ids cover pieces assigned to any supplier group in the transaction, not only
            // this one, so a piece held by another supplier group is also left out of the
            // available list.
            long[] allAssignedPieces = managerBC.GetAllAssignedPieceIdsForSupplierGroupsInTransaction(_orderTransaction.DatabaseId.Value);

            _availableGroupPieces.Clear();
            foreach (Item item in GetAllItemsInTransaction())
                foreach (Piece piece in item.GetAllPieces())
                {
                    // Each piece is checked by a linear scan of the id array; a piece whose
                    // DatabaseId appears there is skipped.
                    if (!allAssignedPieces.Any(gp => gp == piece.DatabaseId))
                        _availableGroupPieces.Add(new GroupPieceModel(Guid.NewGuid(), -1, piece.ItemsId, piece.ItemsDbId, piece.Id, piece.DatabaseId.Value, 0.0f, 0));
                }

            // Runs before the flags are set, because SetSpecialOrderFlags reads gp.Item and
            // gp.Piece and skips models where either is null.
            _groupService.RealizeGroupPieceDisplayProperties(_orderTransaction, _availableGroupPieces);
            _groupService.RealizeGroupPieceDisplayProperties(_orderTransaction, _assignedGroupPieces);

            // With the flag off, every model passes; with it on, only models whose Piece is
            // non-null and marked IsSpecialOrder pass.
            _availableGroupPiecesView.Filter = gp => !ShowSpecialOrdersOnly || (gp != null && ((GroupPieceModel)gp).Piece != null && ((GroupPieceModel)gp).Piece.IsSpecialOrder);

            // The Where is lazy, so it is evaluated again inside each Any call in
            // SetSpecialOrderFlags.
            var specialOrderPartCodes = DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(Facility.Id).Where(fpc => fpc.PartCode.IsSpecialOrder.Value);
            SetSpecialOrderFlags(specialOrderPartCodes, _availableGroupPieces);
            SetSpecialOrderFlags(specialOrderPartCodes, _assignedGroupPieces);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Sets Piece.IsSpecialOrder on each model that has both an item and a piece; models
        /// missing either are left as they are.
        /// </summary>
        private void SetSpecialOrderFlags(IEnumerable<FacilityPartCodeModel> specialOrderPartCodes, IEnumerable<GroupPieceModel> groupPieces)
        {
            foreach (var gp in groupPieces)
            {
                var item = gp.Item;
                var piece = gp.Piece;
                if (item != null && piece != null)
                {
                    // A material piece without a MaterialId can't match any part code, so it takes
                    // the item's flag instead.
                    if (piece.PieceType == ItemAndPieceType.Material && !piece.MaterialId.HasValue)
                    {
                        piece.IsSpecialOrder = item.IsSpecialOrder;
                        continue;
                    }

                    // Otherwise the piece is a special order if some part code has its material
                    // and either no defined stock length or one within tolerance of the piece's;
                    // for example, a code with defined length 6 matches a piece of 6 but not one
                    // of 8.
                    piece.IsSpecialOrder = specialOrderPartCodes.Any(y => y.MaterialKey.EntityID == piece.MaterialId
                                                                                && (y.StockLength == null || !y.StockLength.IsDefinedLength || Tolerance.IsNearZero((double)(piece.StockLength - y.StockLength.Length))));
                }
            }
        }

        /// <summary>
        /// Gathers items from every structure in the transaction, descending through sets and their
        /// nested subsets.
        /// </summary>
        private List<Item> GetAllItemsInTransaction()
        {
            List<Item> itemList = new List<Item>();

            foreach (Structure strct in _orderTransaction.Structures)
            {
                AddStructureItemsToList(itemList, strct);
            }

            return itemList;
        }

        private void AddStructureItemsToList(List<Item> itemList, Structure structure)
        {
            AddItemsToList(itemList, structure.Items);
            foreach (Set set in structure.Sets)
            {
                AddSetItemsToList(itemList, set);
            }
        }

        /// <summary>
        /// Recursion goes as deep as the set nesting, and each set adds its own items before those
        /// of its subsets.
        /// </summary>
        private void AddSetItemsToList(List<Item> itemList, Set set)
        {
            AddItemsToList(itemList, set.Items);
            foreach (Set nestedSet in set.SubSets)
            {
                AddSetItemsToList(itemList, nestedSet);
            }
        }

        private void AddItemsToList(List<Item> itemList, IEnumerable<Item> items)
        {
            // The non-aggregated items don't have references to their pieces because this gets
            // really funky, so we have to exclude items that are part of an aggregate - they are
            // the children. When the parent item is returned, we'll get the aggregated pieces with it.
            foreach (var item in items.Where(i => !(i is IAggregateItem agi) || (agi.AggregateSetId == null)))
            {
                itemList.Add(item);
            }
        }

        /// <summary>
        /// The move goes through the manager on the entity only; the observable lists are not
        /// touched here.
        /// </summary>
        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
            ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().MoveItem(Group, moveIndexes.Item1, moveIndexes.Item2);
            HasChanges = true;
        }

        /// <summary>
        /// Builds a GroupPiece entity from the dropped model's ids, name, quantity and order.
        /// </summary>
        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            GroupPieceModel groupPiece = (GroupPieceModel)groupAndIndex.Item1;
            GroupPiece newGroupPiece = GroupPieceBC.CreateGroupPiece(Group,
                                                groupPiece.GroupItemId,
                                                groupPiece.PieceId,
                                                groupPiece.PieceDbId,
                                                groupPiece.Piece.Name,
                                                groupPiece.ItemId,
                                                groupPiece.ItemDbId,
                                                (int)groupPiece.Quantity,
                                                groupPiece.ItemOrder);

            // Item2 is the target index within Group.GroupItems.
            Group.GroupItems.Insert(groupAndIndex.Item2, newGroupPiece);
        }

        protected override void RemoveFromAssignedGroup(object o)
        {
            var currentGroupPieceModel = o as GroupPieceModel;
            // Any object that isn't a GroupPieceModel is ignored.
            if (currentGroupPieceModel == null) return;

            // The match is by PieceId, so the first GroupPiece for that piece is removed; if none
            // matches, null is passed to Remove.
            var groupPieceToRemove = Group.GroupItems.OfType<GroupPiece>().FirstOrDefault(p => p.PieceId == currentGroupPieceModel.PieceId);
            Group.GroupItems.Remove(groupPieceToRemove);
            HasChanges = true;
        }

        protected override void HandleShowSpecialOrdersOnly(bool? showSpecialOrdersOnly)
        {
            // A null value leaves the current setting unchanged.
            if (showSpecialOrdersOnly.HasValue)
            {
                ShowSpecialOrdersOnly = showSpecialOrdersOnly.Value;
            }
        }

        #endregion Methods
    }
}
