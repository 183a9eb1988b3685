using System;
using LormeNix.Admin.UI.Services;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Services;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// One item of a structure's quote in the add materials tree (the structure quote item
    /// adapter holds one for each item, and adds and removes them): an item the structure already
    /// has, or a new one made from a material (or a manual entry) of a category under a parent of
    /// the structure, put into the structure when the quote is saved.
    /// </summary>
    public class QuoteItemModel
    {
        private readonly ItemFormulaLookUpViewModel _formulaLookUpViewModel;
        private readonly MaterialService _materialService;
        private readonly ItemCreatorUpdater _itemCreatorUpdater;
        private readonly OrderTransaction _orderTransaction;
        private readonly Structure _structure;
        private readonly PriceService _priceService;
        private readonly IPricingEngine _pricingEngine;
        private readonly IMaterialCostsApi _materialCostsApi;
        private readonly bool _isNew;

        /// <summary>
        /// An item the structure already holds (directly, in a set or in a component item); its
        /// parent is the entity of the structure that holds it.
        /// </summary>
        public QuoteItemModel(ItemFormulaLookUpViewModel formulaLookUpViewModel, MaterialService materialService, ItemCreatorUpdater itemCreatorUpdater,
            OrderTransaction orderTransaction, Structure structure, PriceService priceService, IPricingEngine pricingEngine, Item item, IMaterialCostsApi materialCostsApi)
            : this(formulaLookUpViewModel, materialService, itemCreatorUpdater, orderTransaction, structure, priceService, pricingEngine, materialCostsApi, false)
        {
            Prototype = item ?? throw new ArgumentNullException(nameof(item));
            ParentEntity = (structure == null ? null : ItemBC.GetParentFromStructureByItemId(structure, item.Id) as IItemParent) ?? structure;
        }

        /// <summary>
        /// A new item of the material (a manual entry item of the category where the material is a
        /// manual entry or has no product), a quantity of one, under the parent; priced by the
        /// pricing engine.
        /// </summary>
        public QuoteItemModel(ItemFormulaLookUpViewModel formulaLookUpViewModel, MaterialService materialService, ItemCreatorUpdater itemCreatorUpdater,
            OrderTransaction orderTransaction, Structure structure, PriceService priceService, IPricingEngine pricingEngine, IItemParent parentEntity,
            DisplayMaterial materialModel, DisplayCategoryModel categoryModel, IMaterialCostsApi materialCostsApi)
            : this(formulaLookUpViewModel, materialService, itemCreatorUpdater, orderTransaction, structure, priceService, pricingEngine, materialCostsApi, true)
        {
            if (materialModel == null)
            {
                throw new ArgumentNullException(nameof(materialModel));
            }

            ParentEntity = parentEntity ?? structure;
            Guid orderTransactionId = orderTransaction?.Id ?? structure?.TransactionsId ?? Guid.Empty;
            Guid structureId = structure?.Id ?? Guid.Empty;

            if (materialModel.IsManualEntryItem || materialModel.Material == null)
            {
                Guid? materialCategoryId = materialModel.MaterialCategoriesId ?? (categoryModel == null || categoryModel.IsManualEntry ? (Guid?)null : categoryModel.Id);
                Prototype = _itemCreatorUpdater.CreateManualEntryItem(materialModel.Name, materialCategoryId, 0f, 0f, pricingEngine, orderTransactionId, structureId);
            }
            else
            {
                Prototype = _itemCreatorUpdater.ConvertMaterial2Item(materialModel.Material, 1f, 0f, 0f, materialModel.Name, null, pricingEngine, orderTransactionId, structureId);
            }
        }

        private QuoteItemModel(ItemFormulaLookUpViewModel formulaLookUpViewModel, MaterialService materialService, ItemCreatorUpdater itemCreatorUpdater,
            OrderTransaction orderTransaction, Structure structure, PriceService priceService, IPricingEngine pricingEngine, IMaterialCostsApi materialCostsApi, bool isNew)
        {
            _formulaLookUpViewModel = formulaLookUpViewModel;
            _materialService = materialService;
            _itemCreatorUpdater = itemCreatorUpdater ?? throw new ArgumentNullException(nameof(itemCreatorUpdater));
            _orderTransaction = orderTransaction;
            _structure = structure;
            _priceService = priceService;
            _pricingEngine = pricingEngine;
            _materialCostsApi = materialCostsApi;
            _isNew = isNew;
        }

        /// <summary>
        /// The entity of the structure that holds (or will hold) the item: the structure, a set or a
        /// component item.
        /// </summary>
        public IItemParent ParentEntity { get; }

        /// <summary>
        /// The item: the existing one, or the new one made for the quote.
        /// </summary>
        public Item Prototype { get; }

        /// <summary>
        /// The lookup of the formulas the item's quantities can take.
        /// </summary>
        public ItemFormulaLookUpViewModel FormulaLookUpViewModel => _formulaLookUpViewModel;

        /// <summary>
        /// Whether the item is a new one, not yet in the structure.
        /// </summary>
        public bool IsNew => _isNew;

        /// <summary>
        /// The item in the structure: a new item is added to its parent (once: adding it again to
        /// the same parent leaves it as it is) and its volumes and weight worked out; an existing
        /// item is given back as it stands.
        /// </summary>
        public Item ApplyItemToStructure()
        {
            if (_isNew && ParentEntity != null)
            {
                ItemBC.AddItemToParent(Prototype, ParentEntity);
                ItemManagerBC.CalculateVolumesAndWeight(Prototype);
            }

            return Prototype;
        }
    }
}
