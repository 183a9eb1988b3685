/*
 * Turns the selected production groups into a SendToLormeNixProductionMessages result for one
 * production queue, with all groups and the loose items also supplied as context.
 */
namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    using LormeNix.Management.Projects.EntityFramework.Models.Batching;
    using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
    using System.Collections.Generic;

    public interface ISendToLormeNixProductionMessageGenerator
    {
        SendToLormeNixProductionMessages Generate(IEnumerable<ProductionGroupModel> selectedProductionGroups, IEnumerable<ProductionGroupModel> allProductionGroups, IEnumerable<ProductionGroupItemWrapper> looseItems, string productionQueue);
    }
}
