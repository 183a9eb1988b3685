using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Handles consolidation and unconsolidation of a OrderTransaction
    /// </summary>
    public interface IConsolidationService
    {
        /// <summary>
        /// Refreshes existing consoidated items in sets after an item is removed or added
        /// </summary>
        /// <param name="orderTransaction">OrderTransaction to be processed.</param>
        /// <param name="structure">Structures to be modified with the items.</param>
        void RefreshConsolidatedItemsSetsAfterModelSync(OrderTransaction orderTransaction, Structure structure);

        /// <summary>
        /// Accumulates to <see cref="BaseEntity"/> entity
        /// </summary>
        /// <param name="entity">The <see cref="BaseEntity"/> object</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="accumulationSchemeId"></param>
        /// <param name="accumulationGroupSettings"></param>
        /// <param name="accumulateOnlyModelItems"></param>
        /// <param name="excludeAccumulatedItems"></param>
        void AccumulateToEntity(BaseEntity entity, OrderTransaction transaction, System.Guid accumulationSchemeId, System.Collections.Generic.List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems);

        /// <summary>
        /// Creates accumulation data for <see cref="BaseEntity"/> entity
        /// </summary>
        /// <param name="entity">The <see cref="BaseEntity"/> object</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="accumulationSchemeId"></param>
        /// <param name="accumulationGroupSettings"></param>
        /// <param name="accumulateOnlyModelItems"></param>
        /// <param name="excludeAccumulatedItems"></param>
        /// <param name="pricingEngine"></param>
        /// <param name="items"></param>
        System.Collections.Generic.List<(AggregateSet Set, AccumulationResult AccumulationResult)> CreateAccumulationSets(BaseEntity entity, OrderTransaction transaction, System.Guid accumulationSchemeId, System.Collections.Generic.List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems, IPricingEngine pricingEngine, out System.Collections.Generic.List<IndividualItem> items);

        /// <summary>
        /// Removes sets from the <see cref="Structure"/> and <see cref="OrderTransaction"/>
        /// </summary>
        /// <param name="setIds">The collection of <see cref="Set"/> guid ids to be removed</param>
        /// <param name="entity">The <see cref="BaseEntity"/> to remove from the <see cref="OrderTransaction"/></param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        void RemoveSets(System.Collections.Generic.IEnumerable<System.Guid> setIds, BaseEntity entity, OrderTransaction transaction);

        /// <summary>
        /// Unconsolidates <see cref="BaseEntity"/> in structure
        /// </summary>
        /// <param name="structure">The <see cref="Structure"/> whose child <see cref="Set"/> items are to be removed</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="type"></param>
        /// <returns>Is the structure unconsolidated</returns>
        bool UnConsolidateStructure(Structure structure, OrderTransaction transaction, ApplicationSelectionListItemType type);

        /// <summary>
        /// Gets a value indicating whether any items in a structure are in a delivery group
        /// </summary>
        /// <param name="structure">The structure to retrieve relevant groups from</param>
        /// <param name="transaction">The transaction object being interacted with</param>
        /// <returns>True if any items in structure belong to a delivery group</returns>
        bool AreAnyItemsInAGroup(Structure structure, OrderTransaction transaction);

        /// <summary>
        /// Aggregates the Item data to the BaseEntity provided
        /// </summary>
        /// <param name="parent">The <see cref="BaseEntity"/> parent</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/></param>
        /// <param name="onImport"></param>
        void AggregateToEntity(BaseEntity parent, OrderTransaction transaction, bool onImport);
        /// <summary>
        /// Get a list of all the available items for aggregation
        /// </summary>
        /// <param name="orderTransaction">The order transaction</param>
        /// <param name="parent">The parent items are found from</param>
        /// <param name="structure">The structure of the parent</param>
        /// <param name="onImport"></param>
        /// <returns>An IEnumerable of all available items</returns>
        System.Collections.Generic.IEnumerable<IndividualItem> GetAvailableItemsForAggregation(OrderTransaction orderTransaction, BaseEntity parent, out Structure structure, bool onImport);
        /// <summary>
        /// Used to fill in the aggregateParents
        /// </summary>
        /// <param name="orderTransaction">The order transaction</param>
        /// <param name="parent">The parent items are added to</param>
        /// <param name="availableItems">The available items for aggregation</param>
        /// <param name="pricingEngine">The pricing engine to use for updating material cost</param>
        /// <param name="aggregateSets"></param>
        /// <returns>The aggregateSets with the items</returns>
        System.Collections.Generic.Dictionary<AggregateSet, System.Collections.Generic.IEnumerable<Item>> FillAggregateParents(OrderTransaction orderTransaction, BaseEntity parent, System.Collections.Generic.IEnumerable<IndividualItem> availableItems, IPricingEngine pricingEngine, out System.Collections.Generic.List<LormeNix.Projects.UI.Items.UserControls.AggregateItemWrapper> aggregateSets);

        /// <summary>
        /// Checks against the items in the selected groups, and filters out the items already in a group from the items to be consolidated
        /// </summary>
        /// <param name="structure">The structure to retrieve relevant groups from</param>
        /// <param name="transaction">The transaction object being interacted with</param>
        /// <param name="consolidationItems">The items to be consolidated</param>
        /// <param name="suppressDialog">Value indicating if a message dialog should be shown when items are removed</param>
        /// <returns>An IEnumerable of the items to be consolidated after items already in groups are accounted for</returns>
        System.Collections.Generic.IEnumerable<IndividualItem> FilterOutGroupItems(Structure structure, OrderTransaction transaction, System.Collections.Generic.IEnumerable<IndividualItem> consolidationItems, bool suppressDialog);
        
        /// <summary>
        /// Shows the review materials dialog
        /// </summary>
        /// <returns>Result of the dialog</returns>
        bool? ShowReviewMaterialsDialog(System.Guid structureGuidId, long structureDbId);
    }
}
