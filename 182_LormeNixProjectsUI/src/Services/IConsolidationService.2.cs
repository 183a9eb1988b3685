/*
 * Consolidation operations on the items of an order transaction. They accumulate an entity's
 * individual items into sets under an accumulation scheme and aggregate items under a parent. They
 * also check and filter items already in a group, remove sets, unconsolidate a structure, and
 * refresh consolidated sets after a model sync. CreateAccumulationSets and FillAggregateParents
 * take an IPricingEngine, and several methods return extra results through out parameters.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.Items.UserControls;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services
{
    public interface IConsolidationService
    {
        void AccumulateToEntity(BaseEntity entity, OrderTransaction transaction, System.Guid accumulationSchemeId, List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems);
        void AggregateToEntity(BaseEntity parent, OrderTransaction transaction, bool onImport);
        bool AreAnyItemsInAGroup(Structure structure, OrderTransaction transaction);

        /// <summary>
        /// Returns a list of tuples that pair each aggregate set with its accumulation result, and
        /// passes the individual items out through items.
        /// </summary>
        List<(AggregateSet aggregateSet, AccumulationResult accumulationResult)> CreateAccumulationSets(BaseEntity entity, OrderTransaction transaction, System.Guid accumulationSchemeId, List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems, IPricingEngine pricingEngine, out List<IndividualItem> items);
        /// <summary>
        /// Maps each aggregate set to its items, and passes wrappers out through aggregateSets.
        /// </summary>
        Dictionary<AggregateSet, IEnumerable<Item>> FillAggregateParents(OrderTransaction orderTransaction, BaseEntity parent, IEnumerable<IndividualItem> availableItems, IPricingEngine pricingEngine, out List<AggregateItemWrapper> aggregateSets);

        IEnumerable<IndividualItem> FilterOutGroupItems(Structure structure, OrderTransaction transaction, IEnumerable<IndividualItem> consolidationItems, bool suppressDialog);
        /// <summary>
        /// Also returns a Structure through the out parameter structure.
        /// </summary>
        IEnumerable<IndividualItem> GetAvailableItemsForAggregation(OrderTransaction orderTransaction, BaseEntity parent, out Structure structure, bool onImport);
        void RemoveSets(IEnumerable<System.Guid> setIds, BaseEntity entity, OrderTransaction transaction);
        bool UnConsolidateStructure(Structure structure, OrderTransaction transaction, ApplicationSelectionListItemType type);
        void RefreshConsolidatedItemsSetsAfterModelSync(OrderTransaction orderTransaction, Structure structure);
        bool? ShowReviewMaterialsDialog(System.Guid structureGuidId, long structureDbId);
    }
}
