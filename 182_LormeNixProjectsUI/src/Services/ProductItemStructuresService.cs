/*
 * Adds material items to a project's structures and sets through dialogs and standard item lists,
 * and commits them with audit records, saving and UI events. Dialog selections, multi-structure
 * selections and standard-list prototypes are all gathered into nested private holders
 * (transaction, then structure, then container, then items). AddMaterialItems walks that tree to
 * attach each item to its container, takes one manual audit snapshot, saves each structure through
 * CommonService and publishes pricing, import and project-tree events. The add and aggregate entry
 * points first require CanAddItemToContainer and a successful shell save. The shared audit
 * wrapper's AddMaterials or Aggregate marker is set only for the length of one audit call and then
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.AddMaterials;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.ViewModels.ImportSync;
using Prism.Events;
using System.Windows.Input;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The _controller, _auditManager and _auditStructureWrapper members, and helpers such as
    /// GetStructure, GetOrderTransaction, GetSourceItemContainer and FindActiveWindow, come from
    /// AuditStructureService.
    /// </summary>
    public sealed class ProductItemStructuresService : AuditStructureService, IProductItemStructuresService
    {
        #region Member Variables

        /// <summary>
        /// Used to resolve dialog windows, sometimes with constructor arguments overridden by
        /// parameter name.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Carries the pricing, items-imported and project-tree events published after a successful
        /// save.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Prices new prototypes and checks the margin threshold after items are added to the
        /// current transaction.
        /// </summary>
        private readonly PriceService _priceService;
        /// <summary>
        /// Supplies stock lengths with wastage and the facility's material cost schemes.
        /// </summary>
        private readonly MaterialService _materialService;
        /// <summary>
        /// Fills delivery groups with newly added items when the facility has AutoPopulateSdg
        /// turned on.
        /// </summary>
        private readonly GroupCreatorUpdater _groupCreatorUpdater;

        /// <summary>
        /// Turns a material entity into an individual or composite Item prototype.
        /// </summary>
        private readonly ItemCreatorUpdater _itemCreatorUpdater;

        /// <summary>
        /// Runs the audit snapshot that must succeed before items are added or aggregated.
        /// </summary>
        private readonly IManualAudit _manualAudit;
        /// <summary>
        /// Loads other transactions for multi-structure adds and records variable and UDF changes
        /// on touched structures.
        /// </summary>
        private readonly OrderTransactionManagerBC _otManagerBC;

        /// <summary>
        /// Answers whether a material is stock-length, and resolves default cost schemes and cost
        /// categories.
        /// </summary>
        private readonly IMaterialCostsApi _materialCostsApi;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The controller, filepath, security, import-sync and business-organization services go to
        /// the base class, and the rest are kept in fields here.
        /// </summary>
        public ProductItemStructuresService(IUnityContainer container, IProjectsController controller,
                                            IEventAggregator eventAggregator, FilepathService filepathService, PriceService priceService,
                                            MaterialService materialService, GroupCreatorUpdater groupCreatorUpdater,
                                            ItemCreatorUpdater itemCreatorUpdater, IManualAudit manualAudit,
                                            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                                            LormeNix.Infrastructure.Entity.ISecurityAPI securityAPI, IImportSyncService importSyncService,
                                            IMaterialCostsApi materialCostApi)
            : base(filepathService, controller, securityAPI, importSyncService, businessOrganizationConfigurationService)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _priceService = priceService;
            _materialService = materialService;
            _groupCreatorUpdater = groupCreatorUpdater;
            _itemCreatorUpdater = itemCreatorUpdater;

            _manualAudit = manualAudit;
            // Taken from the ManagerBCMapper singleton rather than from the injected container.
            _otManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            _materialCostsApi = materialCostApi;
        }

        #endregion Constructors

        #region AddLaborCostCalculationDialog
        /// <summary>
        /// Shows the Add A Labor Cost Calculation Dialog.
        /// </summary>
        /// <returns>true if items were added.</returns>
        public bool? ShowAddLaborCostCalculationDialog(LaborCostCalculation laborCostCalculation)
        {
            var window = _container.Resolve<AddALaborCostCalculationWindow>();

            // The view model is initialized with the calculation before the window is shown, so
            // the dialog opens on that data.
            window.ViewModel.Initialize(laborCostCalculation);
            // Owning the dialog by the active window keeps it modal and on top of the window the
            // user is working in.
            window.Owner = FindActiveWindow();

            return window.ShowDialog();
        }

        /// <summary>
        /// Show dialog to allow user to modify the rate for the given labor cost calculation.
        /// </summary>
        /// <param name="itemCostBreakdown">The selected cost breakdown</param>
        /// <param name="newCost">returns new cost value.</param>
        /// <param name="newWorkUnit">returns new work unit value. </param>
        /// <returns>return true if valid labor cost calculation was OK'd from the dialog.</returns>
        public bool ShowEditLaborCostCalculationDialog(ItemCostBreakdown itemCostBreakdown, ref decimal newCost, ref decimal newWorkUnit)
        {
            // Stays false, and the ref arguments stay untouched, when the breakdown is null.
            bool isItemModified = false;

            if (itemCostBreakdown != null)
            {
                var window = _container.Resolve<EditALaborCostCalculationWindow>();

                window.ViewModel.Initialize(itemCostBreakdown);
                window.Owner = FindActiveWindow();

                var dialogResult = window.ShowDialog();

                // The ref outputs are reset to the breakdown's current values whatever the dialog
                // result. A cancelled dialog on a breakdown at cost 12.5 and 3 work units hands
                // back 12.5 and 3.
                newCost = itemCostBreakdown.UnitCost;
                newWorkUnit = itemCostBreakdown.WorkUnits;

                // Only an OK result may replace the outputs; a null or false result keeps the
                // values read above.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    if (window.ViewModel.IsCostChanged)
                    {
                        // A cost flagged as changed but with no increased value leaves the current
                        // cost in place and does not count as a change.
                        if (window.ViewModel.CostIncreasedValue.HasValue)
                        {
                            newCost = window.ViewModel.CostIncreasedValue.Value;
                            isItemModified = true;
                        }
                    }

                    // Work units follow the same rule as cost: the flag and a value must both be
                    // present.
                    if (window.ViewModel.IsWorkUnitChanged)
                    {
                        if (window.ViewModel.WorkUnitIncreasedValue.HasValue)
                        {
                            newWorkUnit = window.ViewModel.WorkUnitIncreasedValue.Value;
                            isItemModified = true;
                        }
                    }

                    if (isItemModified)
                    {
                        // Only a breakdown that has no source yet is stamped as user-made; an
                        // existing source is kept.
                        if (itemCostBreakdown.SourceType == ItemCostBreakDownSourceType.None)
                        {
                            itemCostBreakdown.SourceType = ItemCostBreakDownSourceType.User;
                        }
                    }
                }
            }


            return isItemModified;
        }
        #endregion AddLaborCostCalculationDialog

        #region Add Item to Container

        /// <summary>
        /// Adding material has the same precondition as adding any item to the selected container.
        /// </summary>
        public bool CanAddMaterial()
        {
            return CanAddItemToContainer();
        }

        #region autoadding Standard Item list

        /// <summary>
        /// Copies a standard list entry's defaults onto a prototype. currentItem must have at least
        /// one piece, because Pieces.First() throws on an empty sequence. The matching application
        /// or material category id must also be present for the relationship lookup at the end.
        /// </summary>
        public static void TransferDefaultsFromStandardListItemToProtoType(Item currentItem, FacilityItemListItem standardListItem)
        {
            currentItem.Note = standardListItem.Note;
            currentItem.ReportGroupId = standardListItem.ItemGroupsId;

            currentItem.ApplicationCategoryId = standardListItem.ApplicationCategoryId;

            currentItem.Pieces.First().IsRoundedToStockLength = standardListItem.IsRoundedToStock;
            currentItem.Pieces.First().IsAlternateLengthCosting = standardListItem.IsAlternateLength;
            // A null label becomes an empty name.
            currentItem.Name = standardListItem.Label != null ? standardListItem.Label : string.Empty;

            currentItem.FormulaId = standardListItem.FormulaId;
            // The item gets its own child formula built from the list's formula, or no formula
            // when the list has none.
            if (standardListItem.Formula == null)
            {
                currentItem.Formula = null;
            }
            else
            {
                currentItem.Formula = FormulaBC.CreateChildFormula(standardListItem.Formula);
            }

            //the calculated quantity on the line might already by updated from a prefined formula
            //since the formula still does a calculation we need to check if the calculated qty is > 0
            //if it is it should take precedent over the Quantity
            float? calculatedQuantity = ItemManagerBC.GetCalculatedQuantityForItem(currentItem);
            // A positive calculated quantity wins over the list quantity. With a formula giving 12
            // and a list quantity of 5 the result is 12; a formula giving 0 or null falls back to
            // 5.
            calculatedQuantity = calculatedQuantity != null && calculatedQuantity > 0 ?  calculatedQuantity : standardListItem.Quantity;
            // This fallback is the list quantity, or 0 when none is set. It is replaced by the
            // chosen quantity when the item is a data provider and a value was found.
            float totalQuantity = standardListItem.Quantity != null ? standardListItem.Quantity.GetValueOrDefault() : 0;

            // Only items that implement IItemDataProvider get a calculated quantity; other items
            // keep only the fallback total.
            IItemDataProvider itemDataProvider = currentItem as IItemDataProvider;
            if (itemDataProvider != null)
            {
                // The chosen quantity is also written back onto the standard list entry.
                standardListItem.CalculatedQuantity = calculatedQuantity;

                if (calculatedQuantity != null)
                {
                    itemDataProvider.CalculatedQuantity = calculatedQuantity.Value;
                    totalQuantity = calculatedQuantity.Value;
                }
                else // Hanlding for Formulas on their own line.
                {
                    // With neither a formula result nor a list quantity, the calculated quantity
                    // is set to zero and the total stays 0.
                    itemDataProvider.CalculatedQuantity = 0.0f;
                }
            }

            // A total quantity already on the item is kept; only a zero total is replaced.
            if (currentItem.TotalQuantity == 0)
            {
                currentItem.TotalQuantity = totalQuantity;
            }

            // The report group relationship is looked up by application category when the entry
            // was picked from one, otherwise by material category. The matching id's .Value throws
            // if that id is null.
            ReportGroupRelationship temp = standardListItem.SelectedFromAnApplicationCategory ? ReportGroupRelationshipManagerBC.GetReportGroupRelationship(standardListItem.ApplicationCategoryId.Value, null, ReportGroupRelationshipType.ApplicationCategory) : ReportGroupRelationshipManagerBC.GetReportGroupRelationship(standardListItem.MaterialCategoryId.Value, null, ReportGroupRelationshipType.MaterialCategory);
            // The item settings stay as they were when no relationship is found.
            if (temp != null)
                currentItem.ItemSettingsId = temp.ItemSettingsId;
        }

        /// <summary>
        /// Adds the items of the specified standard item list.
        /// </summary>
        /// <param name="standardItemList">The standard item list.</param>
        public void AutoAddStandardItemList(FacilityItemList standardItemList)
        {
            // All prototypes go into the currently selected transaction, structure and source
            // container.
            OrderTransaction orderTransaction = GetOrderTransaction();

            Structure structure = GetStructure();

            List<Item> prototypes = new List<Item>();

            foreach (FacilityItemListItem standardListItem in standardItemList.Items)
            {
                if (standardListItem.SelectedFromAnApplicationCategory)
                {
                    var appCatId = standardListItem.ApplicationCategoryId.Value;
                }
                else
                {
                    var materialCatId = standardListItem.MaterialCategoryId.Value;
                }

                // Null prototypes and prototypes whose total quantity is zero are left out, so an
                // entry with no quantity and no formula result adds nothing.
                Item prototype = CreatePrototypeForStandardItemListItem(standardListItem, orderTransaction, structure);
                if (prototype != null)
                {
                    if (prototype.TotalQuantity != 0)
                    {
                        prototypes.Add(prototype);
                    }
                }
            }

            // A single-branch holder tree is built (one transaction, one structure, one container)
            // so the standard-list path reuses the same commit as the dialog path.
            List<AddedMaterialsInTransaction> addedMaterialsInTransactions = new List<AddedMaterialsInTransaction>();
            AddedMaterialsInStructure addedMaterialsInStructure = new AddedMaterialsInStructure(structure);
            AddedMaterialsInContainer addedMaterialsInContainer = new AddedMaterialsInContainer(GetSourceItemContainer());
            addedMaterialsInContainer.Items.AddRange(prototypes);
            addedMaterialsInStructure.MaterialsInContainers.Add(addedMaterialsInContainer);
            AddedMaterialsInTransaction addedMaterialsInTransaction = new AddedMaterialsInTransaction(orderTransaction);
            addedMaterialsInTransaction.MaterialsInStructures.Add(addedMaterialsInStructure);
            addedMaterialsInTransactions.Add(addedMaterialsInTransaction);

            AddMaterialItems(addedMaterialsInTransactions);
        }

        /// <summary>
        /// Returns null when any argument is null; otherwise a priced Item with its structure, cost
        /// category and standard-list defaults applied.
        /// </summary>
        public Item CreatePrototypeForStandardItemListItem(FacilityItemListItem facilityItem, OrderTransaction orderTransaction, Structure structure)
        {
            Item prototype = null;
            float stockLength = 0;
            float rawLength = 0;

            if (facilityItem == null || orderTransaction == null || structure == null)
            {
                return prototype;
            }

            // Non-positive lengths are treated as 0.
            if (facilityItem.Length > 0)
            {
                rawLength = facilityItem.Length;
            }

            // Checked once and reused for the stock length and for the ply count at the end.
            var isStockLengthMaterial = _materialCostsApi.IsStockLengthMaterial(facilityItem.Material);
            IMaterialCostCategoryModel materialCostCategoryModel = GetMaterialCostCategoryModel(structure);

            // The length rounding and wastage scheme comes from the structure when it has one,
            // otherwise from the transaction.
            stockLength = _materialService.GetStockLengthWithWastage(DisplayCategoryModel.Create(LormeNix.Fusion.Resources.Resource.StandardItemList_TypeName), facilityItem.Material, rawLength, materialCostCategoryModel, facilityItem.IsRoundedToStock, structure.LengthRoundingWastageSchemeId ?? orderTransaction.LengthRoundingWastageSchemeId, facilityItem.IsAlternateLength, isStockLengthMaterial);

            // The prototype is created with a piece count of 0; quantities come later from
            // TransferDefaultsFromStandardListItemToProtoType.
            int pieceCount = 0;

            // Convert our light weight Prototype to either an Individaulor Composite Item.
            prototype = _itemCreatorUpdater.ConvertMaterial2Item(facilityItem.Material.Entity,
                pieceCount, stockLength, rawLength, string.Empty,
                _controller.CachedCurrentProject.Facility,
                _controller.PricingEngine,
                orderTransaction.Id, structure.Id
            );

            // Uses the cost category resolved from the structure's scheme, or from the facility
            // default when the structure has none.
            prototype.MaterialCostCategoryId = materialCostCategoryModel.Id;

            // The structure id is assigned before the defaults are copied and before pricing, so
            // both work on an item that already belongs to the structure.
            ItemBC.AssignStructureIdToItem(prototype, structure);

            TransferDefaultsFromStandardListItemToProtoType(prototype, facilityItem);

            CompositeItem compositeItem = prototype as CompositeItem;

            if (compositeItem != null)
            {
                // Formula values on the composite piece are set before pricing so the price uses
                // them.
                CompositePieceManagerBC.SetCalculatedFormulaValuesForCompositePiece(compositeItem, compositeItem.CompositePiece);

                // Actual measurement and cost length are recalculated only in the Both quick-input
                // mode.
                if (compositeItem.QuickInputModeType == QuickInputModeTypes.Both)
                {
                    CompositeItemBC.CalculateActualMeasurementAndCostLength(compositeItem);
                }

                // The composite and individual branches call the same pricing method and differ
                // only in the second boolean argument.
                _priceService.CalculatePriceForIndividualOrCompositeItem(_controller.PricingEngine, compositeItem, orderTransaction, true, true, false, true);
            }
            else
            {
                _priceService.CalculatePriceForIndividualOrCompositeItem(_controller.PricingEngine, prototype, orderTransaction, false, true, false, true);
                IndividualItem individualItem = prototype as IndividualItem;
                if (individualItem != null)
                {
                    // Stock-length materials on individual items always end with a ply count of 1,
                    // set after pricing.
                    if (isStockLengthMaterial)
                    {
                        individualItem.Piece.PlyCount = 1;
                    }
                }
            }


            return prototype;
        }

        #endregion

        /// <summary>
        /// Adds a material to the project tree.
        /// </summary>
        public void AddMaterial()
        {
            // Nothing happens when the selected container cannot take items.
            if (!CanAddMaterial())
            {
                return;
            }

            // The shell must save first; a failed or declined save stops the add before any dialog
            // opens.
            if (!_controller.ExecuteShellSave(false))
            {
                return;
            }

            //refresh the material hash to get any changes that might have been made to the costing schemes
            MaterialApi.Instance.CheckForReset();

            // Captured before the dialog opens: the structure, the selected container and the
            // transaction that the dialog and the holder tree refer to.
            Structure structure = GetStructure();
            IItemContainer selectedItemContainer = GetSourceItemContainer();
            string selectedHierarchy = string.Empty;
            OrderTransaction orderTransaction = GetOrderTransaction();

            // Maps each path string to its container; selectedHierarchy receives the path of the
            // selected container, or stays empty when it is not in the map.
            IDictionary<string, IItemContainer> entityHierarchies = GetSourceEntityHierarchies(structure, selectedItemContainer, ref selectedHierarchy);

            List<AddedMaterialsInTransaction> addedMaterialsInTransactions = null;

            bool? result = ShowAddMaterialsDialog(structure, orderTransaction, selectedHierarchy, _controller.ShellId, entityHierarchies, ref addedMaterialsInTransactions);

            // Items are added only for an OK result with at least one transaction built.
            if (result.HasValue && result.Value)
            {
                if (addedMaterialsInTransactions != null && addedMaterialsInTransactions.Any())
                {
                    AddMaterialItems(addedMaterialsInTransactions);
                }
            }
        }

        /// <summary>
        /// Copies the quote items from one transaction to another.
        /// </summary>
        /// <param name="masterProject">The master project.</param>
        /// <param name="clonedTransaction">the cloned transaction that the quote items should be added to.</param>
        public void AddQuoteItemsToTractQuote(Project masterProject, OrderTransaction clonedTransaction,
                                         IPricingEngine pricingEngine)
        {
            // The shell is saved first, and a failed save skips the dialog.
            if (!_controller.ExecuteShellSave(false))
            {
                return;
            }

            // The arguments are matched to the dialog's constructor by parameter name, so the
            // strings must match those names. The dialog's result is not used.
            _container.Resolve<AddMaterialsTreeViewDialog>(
                new ParameterOverride("masterProject", masterProject),
                new ParameterOverride("orderTransaction", clonedTransaction),
                new ParameterOverride("pricingEngine", pricingEngine)
            ).ShowDialog();
        }

        public bool? ShowEditMaterialsDialog(OrderTransaction orderTransaction, Item item, Guid shellId)
        {
            // The shell id is passed by constructor parameter name; the view model then opens on
            // the given item.
            var window = _container.Resolve<IAddMaterialWindow>(new ParameterOverride("shellId", shellId));
            window.ViewModel.Initialize(orderTransaction, item);
            window.Owner = FindActiveWindow();

            return window.ShowDialog();
        }

        #endregion

        public bool? ShowProductListDialog(Facility facility, OrderTransaction orderTransaction, out IEnumerable<OrderTransactionProduct> products)
        {

            // This window is built directly rather than through the container, and its OK button
            // is wired here to close with a true result.
            ProductsListWindowViewModel vm = new ProductsListWindowViewModel(facility, orderTransaction);
            ProductsListWindow popup = new ProductsListWindow();
            popup.DataContext = vm;
            popup.btnOK.Click +=
                (sender, e) =>
                {
                    popup.DialogResult = true;
                    popup.Close();
                };
            popup.Owner = FindActiveWindow();

            bool? result = popup.ShowDialog();
            
            // The products are read from the view model whatever the result, so callers must check
            // the return value before using them.
            products = vm.Products;
            return result;
        }


        /// <summary>
        /// PropertyChanged handler that recomputes an item's wastage quantity when its calculated
        /// quantity changes.
        /// </summary>
        public static void UpdateWastageQuantity(object sender, PropertyChangedEventArgs args)
        {
            Item item = sender as Item;
            IItemDataProvider itemDataProvider = item as IItemDataProvider;
            // Non-items, items without IItemDataProvider and changes to other properties are
            // ignored. The property name comes from an expression, so it follows a rename of
            // CalculatedQuantity.
            if (itemDataProvider == null || args.PropertyName != ReflectionHelper.GetPropertyName<IItemDataProvider, float>(iDP => iDP.CalculatedQuantity))
            {
                return;
            }

            itemDataProvider.WastageQuantity = ItemManagerBC.GetWastageQuantityForItem(item);
        }

        public static void RemoveItem(OrderTransaction orderTransaction, Item item)
        {
            // Check for refreshed parent/parent entity id

            ItemBC itemBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Item).Name) as ItemBC;
            // The parent is found by item id inside the transaction; when none is found the method
            // does nothing.
            BaseEntity itemParent = ItemBC.GetParentFromOTByItemId(orderTransaction, item.Id);
            if (itemParent != null)
            {
                itemBC.RemoveFromParent(item, itemParent);

                // The item's structure must be in the transaction, because First throws when no
                // structure matches.
                var str = orderTransaction.Structures.First(st => st.Id == item.StructureId);

                // After the removal, components that the structure's remaining items no longer use
                // are pruned.
                ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>()
                    .RemoveUnusedComponents(str, ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetItems(str, true));
            }
        }

        #region Aggregate Item
        public bool CanAggregateItems()
        {
            // Aggregation is allowed wherever items may be added, so several items can be
            // aggregated and then added to a package.
            return CanAddItemToContainer(); //allow multiple items to be aggregated and then added to package
        }

        public void AggregateItems()
        {
            if (!CanAggregateItems())
            {
                return;
            }

            // The shell must save before the audit snapshot; a failed save ends the operation.
            if (!_controller.ExecuteShellSave(false))
            {
                return;
            }

            // Stays null when auditing is off or the audit produced no record; the dialog then
            // receives null.
            HistoryRecord history = null;

            MaterialApi.Instance.CheckForReset();

            IItemContainer selectedItemContainer = GetSourceItemContainer();

            OrderTransaction orderTransaction = GetOrderTransaction();

            //Calculate the checksum before pushing through audit when it is enabled.
            if (_auditManager != null && _auditStructureWrapper != null)
            {
                Structure structure = GetStructure();
                // The wrapper is pointed at the current structure before the audit so the snapshot
                // describes that structure.
                _auditStructureWrapper.SetAuditTrackingInfo(structure, structure.DatabaseId, GetAuditContextInfoReferenceForStructure(orderTransaction, structure), _controller.CachedCurrentProject.FacilityId);
                _auditStructureWrapper.Aggregate = LormeNix.ProjectManagement.Resources.Resource.Project_AggregatePropertyName;

                var auditResult = _manualAudit.PerformManualAuditResult(_auditManager, true);

                // The Aggregate marker is cleared right after the audit so later audits on the
                // shared wrapper do not carry it.
                _auditStructureWrapper.Aggregate = null;

                if (!auditResult.IsSuccess)
                {
                    return; //Exit the operation because the audit permanently failed
                }

                // The record is taken out and the manager's history records are cleared; the
                // record then goes to the aggregation dialog.
                if (auditResult.Record != null)
                {
                    history = auditResult.Record;
                    _auditManager.ClearHistoryRecords();
                }
            }

            // The selected container is cast to BaseEntity, which throws InvalidCastException if
            // it is not one.
            ShowAggregationDialog((BaseEntity)selectedItemContainer, orderTransaction, _controller.ShellId, history);
        }
        #endregion

        /// <summary>
        /// Builds path keys from the structure reference and set names joined by a backslash. A
        /// structure "S1" with set "Walls" holding subset "North" gives "S1", "S1\Walls" and
        /// "S1\Walls\North". Dictionary.Add throws on a duplicate path, such as two sibling sets
        /// with the same name.
        /// </summary>
        private IDictionary<string, IItemContainer> GetSourceEntityHierarchies(Structure structure, IItemContainer selectedItemContainer, ref string selectedHierarchy)
        {
            Dictionary<string, IItemContainer> entityHierarchies = new Dictionary<string, IItemContainer>();

            string currentLevel = structure.Reference;
            // Reference comparison: the selected path is recorded only when the selected container
            // is this exact instance.
            if (structure == selectedItemContainer)
            {
                selectedHierarchy = currentLevel;
            }
            entityHierarchies.Add(currentLevel, structure);
            // The separator is appended once here so every set path below starts with the
            // structure reference and a backslash.
            currentLevel = currentLevel + _pathSeparator;
            //only get IItemContainer children that can have other assigned.
            foreach (Set sourceSet in structure.Sets.Where(s => (s is AggregateSet) == false && (s is Package) == false))
            {
                GetSourceSetHierarchies(sourceSet, entityHierarchies, currentLevel, selectedItemContainer, ref selectedHierarchy);
            }

            return entityHierarchies;
        }

        /// <summary>
        /// Recursively adds this set and its subsets to the map, each under its parent's path plus
        /// its own name.
        /// </summary>
        private void GetSourceSetHierarchies(Set sourceSet, IDictionary<string, IItemContainer> entityHierarchies, string currentLevel, IItemContainer selectedItemContainer, ref string selectedHierarchy)
        {
            currentLevel = currentLevel + sourceSet.Name;

            if (sourceSet == selectedItemContainer)
            {
                selectedHierarchy = currentLevel;
            }
            //point to the same item as what is added the sets dict in the orderTransaction.
            entityHierarchies.Add(currentLevel, sourceSet);
            currentLevel = currentLevel + _pathSeparator;

            // At subset level only aggregate sets are skipped, so packages nested inside sets are
            // still included.
            foreach (Set aSubSet in sourceSet.SubSets.Where(s => (s is AggregateSet) == false))
            {
                GetSourceSetHierarchies(aSubSet, entityHierarchies, currentLevel, selectedItemContainer, ref selectedHierarchy);
            }
        }

        private bool? ShowAddMaterialsDialog(Structure structure, OrderTransaction orderTransaction, string selectedHierarchy, Guid shellId,
            IDictionary<string, IItemContainer> entityHierarchies, ref List<AddedMaterialsInTransaction> addedMaterialsInTransactions)
        {
            var window = _container.Resolve<IAddMaterialWindow>(new ParameterOverride("shellId", shellId));
            // The path keys become the container choices shown in the dialog, with the selected
            // container's path preselected.
            window.ViewModel.ProjectTreeHierarchies = entityHierarchies.Keys;
            window.ViewModel.SelectedProjectTreeHierarchy = selectedHierarchy;
            // The hierarchies are set before Initialize so initialization sees them.
            window.ViewModel.Initialize(structure, orderTransaction);
            window.Owner = FindActiveWindow();
            bool? result = window.ShowDialog();

            if (result.HasValue && result.Value)
            {
                // The list is created only for an OK result; otherwise the caller's reference is
                // left as passed in.
                addedMaterialsInTransactions = new List<AddedMaterialsInTransaction>();

                // The multi-structure selection is used when any of its transactions has items;
                // otherwise the single-structure grid is used.
                if (window.ViewModel.MultipleStructureMaterialsData.Any(msm => msm.HasAnyItems))
                {
                    BuildMultiStructureMaterialHierarchy(window.ViewModel.MultipleStructureMaterialsData, orderTransaction, addedMaterialsInTransactions);
                }
                else
                {
                    // The prototypes and the map from item id to chosen path come from the grid
                    // view model.
                    IList<Item> prototypes = window.ViewModel.AddedMaterialsGridViewModel.AddedItemModelsList.Select(x => x.Item).ToList();

                    IDictionary<Guid, string> itemsProjectTreeHierarchy = window.ViewModel.AddedMaterialsGridViewModel.ItemsProjectTreeHierarchy;

                    AddedMaterialsInStructure addedMaterialsInStructure = new AddedMaterialsInStructure(structure);
                    // One container holder is made per distinct chosen path. Each path must be a
                    // key of entityHierarchies or the indexer throws KeyNotFoundException.
                    foreach (var usedHierarchy in itemsProjectTreeHierarchy.Values.Distinct())
                    {
                        AddedMaterialsInContainer addedMaterialsInContainer = new AddedMaterialsInContainer(entityHierarchies[usedHierarchy]);
                        foreach (KeyValuePair<Guid, string> itemHierarchy in itemsProjectTreeHierarchy.Where(x => x.Value == usedHierarchy))
                        {
                            // Single requires exactly one prototype with the id, so a missing or
                            // repeated id throws.
                            addedMaterialsInContainer.Items.Add(prototypes.Single(i => i.Id == itemHierarchy.Key));
                        }
                        addedMaterialsInStructure.MaterialsInContainers.Add(addedMaterialsInContainer);
                    }

                    AddedMaterialsInTransaction addedMaterialsInTransaction = new AddedMaterialsInTransaction(orderTransaction);
                    addedMaterialsInTransaction.MaterialsInStructures.Add(addedMaterialsInStructure);
                    addedMaterialsInTransactions.Add(addedMaterialsInTransaction);
                }

                // Each touched structure is marked Modified so variable and UDF changes are
                // applied to its transaction before the items are committed.
                foreach (AddedMaterialsInTransaction addedMaterialsInTransaction in addedMaterialsInTransactions)
                {
                    List<ChangedEntity> changedEntities = new List<ChangedEntity>();

                    foreach (AddedMaterialsInStructure addedMaterialsInStructure in addedMaterialsInTransaction.MaterialsInStructures)
                    {
                        changedEntities.Add(new ChangedEntity(addedMaterialsInStructure.Structure, ChangedStatus.Modified));
                    }
                    _otManagerBC.UpdateVariableAndUDFChanges(addedMaterialsInTransaction.OrderTransaction, changedEntities);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the current material cost scheme for the current transaction.
        /// </summary>
        /// <param name="structure"></param>
        /// <returns>Material Cost Scheme</returns>
        private IMaterialCostCategoryModel GetMaterialCostCategoryModel(Structure structure)
        {
            if (_controller == null && _controller.CachedCurrentProject == null && _controller.CachedCurrentOrderTransaction == null)
            {
                return null;
            }

            // Every scheme of the current facility, used to match the structure's scheme id.
            var materialCostSchemes = _materialService.GetMaterialCostSchemes(_controller.CachedCurrentProject.Facility).ToList();

            MaterialCostSchemeHandle materialCostScheme = null;
            if (structure.MaterialCostSchemeId != null)
            {
                // A scheme id on the structure must exist among the facility's schemes, because
                // First throws otherwise.
                materialCostScheme = materialCostSchemes.First(mcs => mcs.Id == structure.MaterialCostSchemeId.Value);
            }

            if (materialCostScheme == null)
            {
                // With no scheme on the structure, the pricing engine's facility default is tried
                // first, then the materials API's default.
                materialCostScheme = _controller.PricingEngine.GetDefaultMaterialCostSchemeInFacility(_controller.CachedCurrentProject.Facility) ??
                                     _materialCostsApi.GetDefaultMaterialCostScheme(_controller.CachedCurrentProject.Facility);
            }

            return _materialCostsApi.GetMaterialCostCategory(materialCostScheme.MaterialCostCategoryId);
        }

        /// <summary>
        /// Adds the given materials to their transactions
        /// </summary>
        /// <param name="addedMaterialsInTransactions"></param>
        private void AddMaterialItems(List<AddedMaterialsInTransaction> addedMaterialsInTransactions)
        {
            // Holds the single audit record, once taken, for the whole call; it is reused for
            // every structure that follows.
            HistoryRecord history = null;
            // True until the first audit runs; it is then cleared, so the audit snapshot is taken
            // once per call across all transactions and structures.
            bool auditRecordCreated = true;
            String auditContextInfoReference = string.Empty;

            ItemManagerBC itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            foreach (AddedMaterialsInTransaction aMIT in addedMaterialsInTransactions)
            {
                foreach (AddedMaterialsInStructure aMIS in aMIT.MaterialsInStructures)
                {
                    //Create the audit record before the Add Materials are inserted into the operation.
                    //Log the operation that it's added all the items in the transaction as one record.
                    if (auditRecordCreated && _auditManager != null && _auditStructureWrapper != null)
                    {
                        auditContextInfoReference = GetAuditContextInfoReferenceForStructure(aMIT.OrderTransaction, aMIS.Structure);
                        _auditStructureWrapper.SetAuditTrackingInfo(aMIS.Structure, aMIS.Structure.DatabaseId, auditContextInfoReference, _controller.CachedCurrentProject.FacilityId);
                        // The AddMaterials marker is set only for this audit call and cleared
                        // right after.
                        _auditStructureWrapper.AddMaterials = LormeNix.ProjectManagement.Resources.Resource.Project_AddMaterialsPropertyName;

                        var auditResult = _manualAudit.PerformManualAuditResult(_auditManager, true);

                        _auditStructureWrapper.AddMaterials = null;

                        if (!auditResult.IsSuccess)
                        {
                            // A failed audit ends the whole call, so no items are added to this or
                            // any later structure.
                            return; //Exit the operation because the audit permanently failed
                        }

                        if (auditResult.Record != null)
                        {
                            history = auditResult.Record;
                            _auditManager.ClearHistoryRecords();
                        }
                        auditRecordCreated = false;
                    }

                    // Item names collected for the audit description of this structure.
                    List<string> addedItems = new List<string>();
                    List<Item> prototypes = new List<Item>();

                    foreach (AddedMaterialsInContainer aMIC in aMIS.MaterialsInContainers)
                    {
                        IItemContainer sourceItemContainer = aMIC.ItemContainer;

                        // When adding Materials, do the following for each item
                        foreach (Item prototype in aMIC.Items)
                        {
                            //add item to transaciton
                            ItemBC.AddItemToParent(prototype, sourceItemContainer);
                            // Setting the tracking points for the item
                            itemManagerBC.SetTrackingPointsForItem(prototype, _controller.CachedCurrentProject.Facility, null,
                                null);

                            // Setting the calculated weights and volumes for the Item.
                            ItemManagerBC.CalculateVolumesAndWeight(prototype);

                            addedItems.Add(prototype.Name);
                        }

                        // Pricing is summed into the transaction after each container, so the
                        // totals include every container handled so far.
                        _controller.PricingEngine.SumPricingToOT(aMIT.OrderTransaction);

                        prototypes.AddRange(aMIC.Items);
                    }

                    // No history record is saved when auditing is off or produced nothing.
                    IEnumerable<HistoryRecord> HistoryRecords = Enumerable.Empty<HistoryRecord>();
                    if (history != null)
                    {
                        // Create the description that will show all items that are being added.
                        StringBuilder itemList = new StringBuilder();
                        addedItems.ForEach(itemName => itemList.Append(itemName + ", "));

                        // The names are joined with ", " and the final separator is cut off. For
                        // "Beam" and "Plate" the builder holds "Beam, Plate, " (13 chars), and
                        // ToString(0, 11) gives "Beam, Plate". With no names the list part is
                        // empty.
                        history.NewValue = string.Format("{0}: {1}", LormeNix.ProjectManagement.Resources.Resource.Project_AddMaterialsPropertyName, itemList.Length > 0 ? itemList.ToString(0, itemList.Length - 2) : string.Empty);

                        //Update the audit make sure the Parent has its audit set.
                        String newAuditContextInfoReference = GetAuditContextInfoReferenceForStructure(aMIT.OrderTransaction, aMIS.Structure);
                        // The same record is rewritten for each structure. Its reference text is
                        // swapped from the previous structure's to this one's, and the tracked
                        // reference moves forward so the next swap finds it.
                        history.Description = history.Description.Replace(auditContextInfoReference, newAuditContextInfoReference);
                        auditContextInfoReference = newAuditContextInfoReference;

                        // The structure must have a database id, because .Value throws on null.
                        history.ChangedEntityDbId = aMIS.Structure.DatabaseId.Value;
                        HistoryRecords = new[] { history };
                    }

                    // Each structure's items are saved as their own update of the transaction,
                    // together with the history record when there is one.
                    var res = new CommonService().Update(aMIT.OrderTransaction, HistoryRecords);
                    if (res.HasError)
                    {
                        // A failed save shows the errors and skips this structure's events, but
                        // the loop goes on with the remaining structures.
                        MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, res.Errors);
                    }
                    else
                    {
                        if (_controller.CachedCurrentProject.Facility.AutoPopulateSdg)
                        {
                            // Delivery groups are filled only after a successful save and only
                            // when the facility enables it.
                            _groupCreatorUpdater.AutoPopulateDeliveryGroup(aMIS.Structure, prototypes, false);
                        }

                        foreach (AddedMaterialsInContainer aMIC in aMIS.MaterialsInContainers)
                        {
                            IItemContainer sourceItemContainer = aMIC.ItemContainer;

                            // Pricing, import and project-tree events go out once per container,
                            // carrying that container's id and the shell id.
                            _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, sourceItemContainer.Id, _controller.ShellId));
                            _eventAggregator.GetEvent<ItemsImportedEvent>().Publish(new ItemsImportedEventArgs(aMIT.OrderTransaction, _controller.ShellId, sourceItemContainer.Id));

                            // Publish a project tree entity info changed event to add newly added item to the project tree
                            ProjectTreeEntityInfoChangedEventArgs projectTreeEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                                typeof(Item),
                                sourceItemContainer.GetType(),
                                aMIC.Items.ToArray(),
                                sourceItemContainer.Id,
                                _controller.ShellId,
                                sourceItemContainer.DatabaseId.Value);
                            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(projectTreeEventArgs);
                        }
                    }
                }

                // The margin check and the update signal run only for the transaction the
                // controller is currently editing, after all its structures are handled.
                if (aMIT.OrderTransaction.Id == _controller.ClonedCurrentOrderTransaction.Id)
                {
                    _priceService.CheckMarginPercentBelowThreshold(_controller.ClonedCurrentOrderTransaction, _controller.ShellId);
                    _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }

            }
        }

        public void ShowAggregationDialog(BaseEntity parentEntity, OrderTransaction orderTransaction, Guid shellId, HistoryRecord historyRecord)
        {
            // The shell id, transaction and parent entity are passed by constructor parameter
            // name.
            var window = _container.Resolve<ItemAggregationWindow>(new ParameterOverride("shellId", shellId),
                                                                   new ParameterOverride("orderTransaction", orderTransaction),
                                                                   new ParameterOverride("parentEntity", parentEntity));
            // The history record is handed to the view model before the dialog opens. The dialog
            // result is not used.
            window.ViewModel.HistoryRecord = historyRecord;
            window.ShowDialog();
        }

        /// <summary>
        /// Separates levels in the path keys built by GetSourceEntityHierarchies.
        /// </summary>
        private static readonly string _pathSeparator = @"\";
        
        /// <summary>
        /// Top of the holder tree: a transaction with the structures receiving materials. The list
        /// is exposed so callers fill it in place.
        /// </summary>
        private class AddedMaterialsInTransaction
        {
            private readonly OrderTransaction _orderTransaction;
            private readonly List<AddedMaterialsInStructure> _materialsInStructures;

            public AddedMaterialsInTransaction(OrderTransaction orderTransaction)
            {
                _orderTransaction = orderTransaction;
                _materialsInStructures = new List<AddedMaterialsInStructure>();
            }

            public OrderTransaction OrderTransaction
            {
                get { return _orderTransaction; }
            }

            public List<AddedMaterialsInStructure> MaterialsInStructures
            {
                get { return _materialsInStructures; }
            }
        }

        /// <summary>
        /// Middle of the holder tree: a structure with the containers, itself or its sets, that
        /// receive items.
        /// </summary>
        private class AddedMaterialsInStructure
        {
            private readonly Structure _structure;
            private readonly List<AddedMaterialsInContainer> _materialsInContainers;

            public AddedMaterialsInStructure(Structure structure)
            {
                _structure = structure;
                _materialsInContainers = new List<AddedMaterialsInContainer>();
            }

            public Structure Structure
            {
                get { return _structure; }
            }

            public List<AddedMaterialsInContainer> MaterialsInContainers
            {
                get { return _materialsInContainers; }
            }
        }

        /// <summary>
        /// Leaf of the holder tree: a container with the prototype items to attach to it.
        /// </summary>
        private class AddedMaterialsInContainer
        {
            private readonly IItemContainer _itemContainer;
            private readonly List<Item> _items;

            public AddedMaterialsInContainer(IItemContainer itemContainer)
            {
                _itemContainer = itemContainer;
                _items = new List<Item>();
            }

            public IItemContainer ItemContainer
            {
                get { return _itemContainer; }
            }

            public List<Item> Items
            {
                get { return _items; }
            }
        }

        /// <summary>
        /// Builds the multi-structure material hierarchy by looking at the the hierarchies selections
        /// in the multiple structure material view models
        /// </summary>
        /// <param name="multipleStructureMaterialsData">The multiple structure material data for the transactions.</param>
        /// <param name="currentOrderTransaction">The current order transaction.</param>
        /// <param name="addedMaterialsInTransactions">The list to populate.</param>
        private void BuildMultiStructureMaterialHierarchy(IEnumerable<MultipleStructureMaterialTransactionDisplayModel> multipleStructureMaterialsData,
            OrderTransaction currentOrderTransaction, List<AddedMaterialsInTransaction> addedMaterialsInTransactions)
        {
            // iterate through all the cloned order transactions and use the hierarchy selections
            // to build up the materials in the selected container or subset.
            foreach (MultipleStructureMaterialTransactionDisplayModel msmtdm in multipleStructureMaterialsData)
            {
                // Transactions whose selection has no items are skipped and get no holder.
                if (msmtdm.HasAnyItems)
                {
                    // Get transaction, if the item is from the current transaction, use that instance of it instead if duplicating a new one.
                    OrderTransaction orderTransaction;
                    // The current transaction's own instance is reused, so additions land on the
                    // object the controller edits.
                    if (msmtdm.EntityId == currentOrderTransaction.Id)
                    {
                        orderTransaction = currentOrderTransaction;
                    }
                    else
                    {
                        // Other transactions are loaded, their shallow load is realized, and a
                        // clone is taken; the items are added to the clone.
                        OrderTransaction loadedOrderTransaction = _otManagerBC.Get(msmtdm.EntityId, null, false);
                        _otManagerBC.RealizeShallowLoadedOrderTransaction(loadedOrderTransaction);
                        orderTransaction = (OrderTransaction)loadedOrderTransaction.Clone();
                    }

                    AddedMaterialsInTransaction addedMaterialsInTransaction = new AddedMaterialsInTransaction(orderTransaction);

                    foreach (MultipleStructureMaterialStructureDisplayModel strModel in msmtdm.Structures)
                    {
                        if (strModel.HasAnyItems)
                        {
                            // Each selected structure must exist in the chosen transaction,
                            // because First throws otherwise.
                            Structure structure = orderTransaction.Structures.First(s => s.Id == strModel.EntityId);
                            addedMaterialsInTransaction.MaterialsInStructures.Add(BuildMultiStructureMaterialHierarchyForAStructure(strModel, structure));
                        }
                    }

                    addedMaterialsInTransactions.Add(addedMaterialsInTransaction);
                }
            }
        }

        /// <summary>
        /// Builds the multi-structure material hierarchy structure.
        /// </summary>
        /// <param name="strModel">The structure model to built hierarchy for.</param>
        /// <param name="structure">The structure to add things items etc to.</param>
        /// <returns>The AMIS.</returns>
        private AddedMaterialsInStructure BuildMultiStructureMaterialHierarchyForAStructure(MultipleStructureMaterialStructureDisplayModel strModel, Structure structure)
        {
            AddedMaterialsInStructure materialsInStructure = new AddedMaterialsInStructure(structure);

            // A structure model without items yields a holder with no containers.
            if (strModel.HasAnyItems)
            {
                // add anything that is directly on the structure first
                if (strModel.Items.Any())
                {
                    // Items placed straight on the structure get a container holder for the
                    // structure itself, added before any set holders.
                    AddedMaterialsInContainer aMIC = new AddedMaterialsInContainer(structure);

                    foreach (MultipleStructureMaterialItemDisplayModel pmHierarchyStrItemModel in strModel.Items)
                    {
                        aMIC.Items.Add(pmHierarchyStrItemModel.ItemModel.Item);
                    }
                    materialsInStructure.MaterialsInContainers.Add(aMIC);
                }
                //NOT all structures will have sets, however if the structure has them
                //traverse them in a hiearhiachy tree structure
                foreach (MultipleStructureMaterialSetDisplayModel pmHierarchySetModel in strModel.Sets)
                {
                    // Top-level sets are resolved against the structure as their parent.
                    BuildMultiStructureMaterialHierarchyForASet(pmHierarchySetModel, structure, structure, materialsInStructure);
                }
            }

            return materialsInStructure;
        }

        /// <summary>
        /// Builds the multi-structure material hierarchy set.
        /// </summary>
        /// <param name="setModel">The set model.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="parentEntity">The parent correspons to the strucuture, or the set that the model is assoicated with.
        /// It is used to find out if the correct parent exists.</param>
        /// <param name="materialsInStructure">The structure to add material.</param>
        private void BuildMultiStructureMaterialHierarchyForASet(MultipleStructureMaterialSetDisplayModel setModel, Structure structure, IItemContainer parentEntity, AddedMaterialsInStructure materialsInStructure)
        {
            // Set models without items are skipped along with all their subsets.
            if (setModel.HasAnyItems)
            {
                //check to see if set exists in the clone. This needs to be done for the cloned since
                //we need a reference to the right set/structure.
                Set set = parentEntity.GetSets().FirstOrDefault(s => s.Id == setModel.EntityId);

                //If the set doesn't exist in the clone, it needs to be in order to copy the material
                //to the set (if one is selected).
                if (set == null)
                {
                    // A missing set is created with the model's name under the parent, as a
                    // Standard selection, and added to the parent's sets so the items and any
                    // subsets have somewhere to go.
                    set = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>().CreateSet(
                        setModel.Name, parentEntity.Id, structure.Id, structure.TransactionsId, structure.DatabaseId.Value,
                        structure.TransactionsDbId, SystemSelectionListItemIds.Standard, _controller.PricingEngine);
                    parentEntity.GetSets().Add(set);
                }

                // add anything that is directly on the set first
                if (setModel.Items.Any())
                {
                    // Items placed straight on this set are collected before its subsets are
                    // visited.
                    AddedMaterialsInContainer aMIC = new AddedMaterialsInContainer(set);

                    foreach (MultipleStructureMaterialItemDisplayModel pmHierarchySetItemModel in setModel.Items)
                    {
                        aMIC.Items.Add(pmHierarchySetItemModel.ItemModel.Item);
                    }
                    materialsInStructure.MaterialsInContainers.Add(aMIC);
                }
                //NOT all structures will have sets, however if the structure has them
                //traverse them in a hiearhiachy tree structure
                foreach (MultipleStructureMaterialSetDisplayModel pmHierarchySetModel in setModel.Sets)
                {
                    // Subsets are resolved against this set as their parent, so missing levels are
                    // created from the top down.
                    BuildMultiStructureMaterialHierarchyForASet(pmHierarchySetModel, structure, set, materialsInStructure);
                }
            }
        }
    }
}
