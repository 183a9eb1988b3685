/*
 * Holds the editable quote rows for one structure and turns them back into structure items on
 * save. The constructor loads the structure's current items and wraps each in a QuoteItemModel.
 * AddQuoteItem, RemoveQuoteItem and ModifyProductCategoryQuoteItems then change the observable
 * list, and removing a set row also drops that set from the structure. SaveItems compares the list
 * with the items loaded at construction, deletes the missing ones through the delete service and
 * applies every remaining row to the structure.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StructureQuoteItemAdapter
        : Foundation.Utilities.ObservableObject
    {
        private readonly OrderTransaction _orderTransaction;
        private readonly Structure _structure;
        private readonly IPricingEngine _pricingEngine;
        /// <summary>
        /// Snapshot of the structure's items, taken once in the constructor; SaveItems treats any
        /// of these with no quote row of matching DatabaseId as deleted, so items added to the
        /// structure later are never considered.
        /// </summary>
        private readonly List<Item> _originalItems;
        /// <summary>
        /// Readonly and never replaced, so views bound to QuoteItems keep seeing the same
        /// collection while rows come and go.
        /// </summary>
        private readonly ObservableCollection<QuoteItemModel> _quoteItems = new ObservableCollection<QuoteItemModel>();
        private readonly IProjectTreeDeleteService _deleteService;
        private readonly IUnityContainer _container;
        private readonly MaterialService _materialService;
        private readonly ItemCreatorUpdater _itemCreatorUpdater;
        private readonly string _planName;
        private readonly string _masterElevation;
        private readonly PriceService _priceService;
        private readonly IMaterialCostsApi _materialCostsApi;

        public StructureQuoteItemAdapter(
                                  OrderTransaction orderTransaction,
                                  Structure structure,
                                  IUnityContainer container,
                                  IPricingEngine pricingEngine,
                                  PriceService priceService,
                                  IProjectTreeDeleteService deleteService,
                                  string masterTransactionPlan,
                                  string masterElevation,
                                  IMaterialCostsApi materialCostsApi)
        {
            this._structure = structure;
            this._orderTransaction = orderTransaction;
            this._pricingEngine = pricingEngine;
            this._priceService = priceService;
            this._deleteService = deleteService;
            this._container = container;
            this._planName = masterTransactionPlan;
            this._masterElevation = masterElevation;
            this._materialService = container.Resolve<MaterialService>();
            this._itemCreatorUpdater = container.Resolve<ItemCreatorUpdater>();
            this._materialCostsApi = materialCostsApi;
            // Loads the baseline that SaveItems diffs against; the rows below are built from it,
            // so this must come first.
            this._originalItems = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(this._structure);
            // One row per loaded item, in load order; each row gets its own container resolution
            // of ItemFormulaLookUpViewModel, while the other services are shared by all rows.
            this._originalItems.ForEach(x => this._quoteItems.Add(
                                                    new QuoteItemModel(
                                                        _container.Resolve<ItemFormulaLookUpViewModel>(),
                                                        _materialService,
                                                        _itemCreatorUpdater,
                                                        this._orderTransaction,
                                                        this._structure,
                                                        this._priceService,
                                                        this._pricingEngine,
                                                        x,
                                                        materialCostsApi)));
        }
        public Structure Structure => this._structure;

        public ObservableCollection<QuoteItemModel> QuoteItems => this._quoteItems;

        public string PlanName => this._planName;

        public string Elevation => this._masterElevation;

        internal void AddQuoteItem(DisplayCategoryModel categoryModel, DisplayMaterial materialModel, IItemParent parentEntity = null)
        {
            // With no parent given, the structure itself becomes the new row's parent.
            this._quoteItems.Add(new QuoteItemModel(_container.Resolve<ItemFormulaLookUpViewModel>(), _materialService, _itemCreatorUpdater, _orderTransaction, _structure, _priceService, _pricingEngine, parentEntity ?? _structure, materialModel, categoryModel, _materialCostsApi));
        }

        internal void RemoveQuoteItem(QuoteItemModel itemModel)
        {
            // A set-parented row takes its set out of the structure's sets as well; a row parented
            // by the structure only leaves the list here, and its original item is deleted at
            // save.
            if (itemModel.ParentEntity is Set)
            {
                _structure.GetSets().Remove(itemModel.ParentEntity as Set);
            }
            _quoteItems.Remove(itemModel);
        }

        /// <summary>
        /// Activating adds one row for the named set's first item, matched by exact name;
        /// deactivating removes every set row whose set name matches ignoring case.
        /// </summary>
        internal void ModifyProductCategoryQuoteItems(string setName, bool isActive)
        {
            if (isActive)
            {
                var existingSet = _structure.Sets.FirstOrDefault(x => x.Name == setName);
                // Adds nothing when the set is missing, has no items, or already has a row whose
                // parent Id equals the set's Id, so repeated activation does not duplicate the
                // row.
                if (existingSet != null && existingSet.Items.Any() && !_quoteItems.Any(x => x.ParentEntity.Id == existingSet.Id))
                {
                    _quoteItems.Add(new QuoteItemModel(_container.Resolve<ItemFormulaLookUpViewModel>(),
                                                       _materialService,
                                                       _itemCreatorUpdater,
                                                       _orderTransaction,
                                                       _structure,
                                                       _priceService,
                                                       _pricingEngine,
                                                       _structure.Sets.First(x => x.Name == setName).Items.First(),
                                                       _materialCostsApi));
                }
            }
            else
            {
                // Iterates a ToList copy because RemoveQuoteItem removes from _quoteItems, and
                // changing the collection while enumerating it directly would throw.
                foreach (var itemToDelete in _quoteItems.ToList().Where(x => x.ParentEntity is Set))
                {
                    if (string.Equals((itemToDelete.ParentEntity as Set).Name, setName, StringComparison.OrdinalIgnoreCase))
                    {
                        RemoveQuoteItem(itemToDelete);
                    }
                }
            }
        }
        /// <summary>
        /// The deletions run eagerly when this is called, but the returned sequence is lazy:
        /// ApplyItemToStructure runs for a row only when the caller enumerates the result, and
        /// again on each further enumeration.
        /// </summary>
        internal IEnumerable<Item> SaveItems()
        {
            // Remove deleted Items/Types from Structure.
            foreach (var itemToDelete in this._originalItems.Where(x => !_quoteItems.Any(y => y.Prototype.DatabaseId == x.DatabaseId)))
            {
                // An item with a SetId is deleted through the parent that
                // ItemManagerBC.GetParentByItem returns for it; an item without one is deleted
                // itself.
                this._deleteService.Delete(itemToDelete.SetId.HasValue ?
                   ItemManagerBC.GetParentByItem(itemToDelete) :
                   itemToDelete,
                     this._orderTransaction,
                     Guid.Empty,
                     true);
            }
            return this._quoteItems.Select(x => x.ApplyItemToStructure());
        }
    }
}
