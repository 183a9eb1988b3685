/*
 * Holds six string lists, for release, production and delivery groups, levels, packages and BOM
 * shopping cart groups. This is the filter set that the change accessor extends.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IModelSyncFilters
    {
        List<string> ReleaseGroups { get; }
        List<string> ProductionGroups { get; }
        List<string> DeliveryGroups { get; }
        List<string> Levels { get; }
        List<string> Packages { get; }
        List<string> BOMShoppingCartGroups { get; }
    }
}
