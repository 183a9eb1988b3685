/*
 * Declares the matching and filling steps that turn model or bill-of-material entries into items
 * inside a container or package. The populate methods return their problems as a list of
 * BrokenRule values. They share an idToItem dictionary, keyed by Guid, for looking up existing
 * items. The Similar, Reference and UseModelQuantity predicates decide whether an existing item
 * matches a model entry and which quantity applies. The two Reset methods take no arguments and
 * return nothing, so whatever they reset must live on the implementing instance between calls.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IItemContainerPopulator
    {
        bool IsItemInWall(IModelEntityItem wall, Item item);
        /// <summary>
        /// Fills the container from a consolidation group rather than from model entity items.
        /// importNotes is a required flag.
        /// </summary>
        IList<BrokenRule> PopulateContainerWithBOMItem(IConsolidationGroup consolidationGroup, Structure structure, IItemContainer itemContainer, IDictionary<Guid, Item> idToItem, IPricingEngine pricingEngine, bool importNotes);
        /// <summary>
        /// path is nullable here but non-nullable in PopulatePackageWithItems. The two Guid lists
        /// carry hanger fastener ids to exclude and to include.
        /// </summary>
        IList<BrokenRule> PopulateContainerWithItems(IGroup group, ApplicationCategoryNode appCatNode, Structure structure, IItemContainer itemContainer, string? path, IDictionary<Guid, Item> idToItem, StructureModel structureModel, IPricingEngine pricingEngine, IList<Guid> excludedCustomHangerFastenerIds, IList<Guid> includedNailedHangerFastenerIds);
        IList<BrokenRule> PopulatePackageWithItems(Package package, IEnumerable<FabricatedItems.IEntityItem> modelPackageItems, StructureModel structureModel, Structure structure, IDictionary<Guid, Item> idToItem, string path, IPricingEngine pricingEngine, IList<Guid> excludedCustomHangerFastenerIds, IList<Guid> includedNailedHangerFastenerIds);
        /// <summary>
        /// itemIsInCategories is an optional nullable bool. A caller that already knows the
        /// category test result can pass it; the default is null.
        /// </summary>
        bool ReferenceCorrespondToModelItem(FramingModelReference reference, IModelEntityItem modelItem, Item item, StructureModel structureModel, bool? itemIsInCategories = null);
        void SetBOMItemQuantityAndPrice(Item item, IConsolidationGroup consolidationGroupItem);
        void SetItemQuantity(Item item, bool useModelQuantity);
        bool SimilarBOMItems(Item item, IConsolidationGroup consolidationGroupItem);
        bool SimilarItems(Item item, IModelEntityItem modelItem, StructureModel structureModel, bool? itemIsInCategories = null);
        bool UseModelQuantity(IModelEntityItem modelItem, IEnumerable<IModelEntityItem> allModelItems);
        /// <summary>
        /// No parameters and no result, so the option it resets must be state kept by the
        /// implementation.
        /// </summary>
        void ResetImportAllFailedOrUndesignedItemsOption();

        void ResetHangerHolddownFastenerParentSetCandidateItemsList();
    }
}
