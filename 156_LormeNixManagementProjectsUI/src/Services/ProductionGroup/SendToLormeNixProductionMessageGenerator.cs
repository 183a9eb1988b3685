using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
using LormeNix.Fusion.Resources;

using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    /// <summary>
    /// Used to preform validation checks on a full Project and generate one or more messages.
    /// </summary>
    public class SendToLormeNixProductionMessageGenerator : ISendToLormeNixProductionMessageGenerator
    {
        /// <inheritdoc />
        public SendToLormeNixProductionMessages Generate(IEnumerable<ProductionGroupModel> selectedProductionGroups,
                                                      IEnumerable<ProductionGroupModel> allProductionGroups,
                                                      IEnumerable<ProductionGroupItemWrapper> looseItems,
                                                      string productionQueue)
        {
            // Every check runs on each call; an empty string means that check raised nothing, so
            // callers test for whitespace rather than null.
            return new SendToLormeNixProductionMessages(
                GenerateAllGroupsHaveItemsMessage(allProductionGroups),
                GenerateGroupAlreadySentMessage(selectedProductionGroups),
                GenerateItemDesignStatusMessage(selectedProductionGroups),
                GenerateLooseItemsMessage(looseItems),
                GenerateProductionQueueMessage(productionQueue),
                GenerateSelectedGroupsHaveItemsMessage(selectedProductionGroups));
        }

        /// <summary>
        /// Will generate a message for any instances where all groups don't have items. 
        /// </summary>
        /// <param name="allProductionGroups">The production groups on the job.</param>
        /// <returns>The message.</returns>
        private string GenerateAllGroupsHaveItemsMessage(IEnumerable<ProductionGroupModel> allProductionGroups)
        {
            string message = string.Empty;

            // Runs over every group on the job, not only the selected ones, so an empty group that
            // is not being sent still produces this message.
            var groupsWithoutItems = allProductionGroups.Where(productionGroup => !productionGroup.GroupItems.Any()).Select(productionGroup => productionGroup.Reference);
            // The query is lazy: Any() and string.Join each re-enumerate it, so GroupItems is
            // walked twice when groups are empty.
            if (groupsWithoutItems.Any())
            {
                // References are joined one per line, e.g. groups "A" and "C" empty gives "A\nC"
                // in the resource's placeholder.
                message = string.Format(Resource.SendToProductionApplication_GroupWithUnassignedItems, string.Join("\n", groupsWithoutItems));
            }

            return message;
        }

        /// <summary>
        /// Will generate a message for any selected production groups that have already been
        /// sent to production.
        /// </summary>
        /// <param name="selectedProductionGroups">The production groups being sent to production.</param>
        /// <returns>The message.</returns>
        private string GenerateGroupAlreadySentMessage(IEnumerable<ProductionGroupModel> selectedProductionGroups)
        {
            string message = string.Empty;

            // One message covers all selected groups; which groups were already sent is not
            // listed.
            if (selectedProductionGroups.Any(productionGroup => productionGroup.ProductionStatus == ProductionStatus.Sent))
            {
                message = Resource.SendToProduction_GroupAlreadySent;
            }

            return message;
        }

        /// <summary>
        /// Will generate a message for any groups that have items with failed design status.
        /// </summary>
        /// <param name="selectedProductionGroups">The production groups being sent to production.</param>
        /// <returns>The message.</returns>
        private string GenerateItemDesignStatusMessage(IEnumerable<ProductionGroupModel> selectedProductionGroups)
        {
            string message = string.Empty;

            // Only design status 3 or 4 passes; any other value, including a default of zero,
            // lists the item.
            var failedItems = selectedProductionGroups.SelectMany(productionGroup => productionGroup.GroupItems)
                                                      .Where(groupItem => groupItem.Item.DesignStatus
                                                                != 3
                                                                && groupItem.Item.DesignStatus
                                                                != 4)
                                                      .Select(groupItem => $"{groupItem.StructureGroup.Reference} - {groupItem.Item.Name}");

            // Items from all selected groups are merged, so the same item name can appear under
            // more than one structure group reference.
            if (failedItems.Any())
            {
                message = string.Format(Resource.SendToProductionApplication_FailedDesignStatusMessage, string.Join("\n", failedItems));
            }

            return message;
        }

        /// <summary>
        /// Will generate a message when there are items that have not been assigned to a group.
        /// </summary>
        /// <param name="looseItems">The production group items that have not been assigned to a group.</param>
        /// <returns>The message.</returns>
        private string GenerateLooseItemsMessage(IEnumerable<ProductionGroupItemWrapper> looseItems)
        {
            string message = string.Empty;

            // Only whether any loose item exists matters; the count and names are not reported.
            if (looseItems.Any())
            {
                message = Resource.SendToProductionApplication_LooseItems;
            }

            return message;
        }

        /// <summary>
        /// Will generate a message when a production queue has not been set.
        /// </summary>
        /// <param name="productionQueue">The production queue for the job.</param>
        /// <returns>The message.</returns>
        private string GenerateProductionQueueMessage(string productionQueue)
        {
            string message = string.Empty;
            // Null, empty and whitespace-only queue values are all treated as not set.
            if (string.IsNullOrWhiteSpace(productionQueue))
            {
                message = Resource.SendToProductionApplication_ProductionAddressNotSet;
            }

            return message;
        }

        /// <summary>
        /// Will generate a message for groups that have no items.
        /// </summary>
        /// <param name="selectedProductionGroups">The production groups being sent to production.</param>
        /// <returns>The message.</returns>
        private string GenerateSelectedGroupsHaveItemsMessage(IEnumerable<ProductionGroupModel> selectedProductionGroups)
        {
            string message = string.Empty;

            // Same test as the all-groups check but limited to the selected groups; this one is
            // treated as fatal by the message holder.
            var groupsWithoutItems = selectedProductionGroups.Where(productionGroup => !productionGroup.GroupItems.Any()).Select(productionGroup => productionGroup.Reference);
            if (groupsWithoutItems.Any())
            {
                message = string.Format(Resource.SendToProduction_SendGroupWithUnassignedItems, string.Join("\n", groupsWithoutItems));
            }

            return message;
        }
    }
}
