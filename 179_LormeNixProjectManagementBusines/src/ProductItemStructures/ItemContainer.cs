/*
 * Declares what can hold items: a parent known only by its id, and a cloneable container that also
 * knows its database, parent and structure ids.
 */
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using System;
using System.Collections.Generic;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public interface IItemParent
    {
        Guid Id { get; }
    }

    public interface IItemContainer : IItemParent, ICloneable
    {
        long? DatabaseId { get; }
        Guid ParentId { get; }
        Guid StructureId { get; }
        System.Collections.Generic.IEnumerable<Item> Items { get; }
        /// <summary>
        /// Items gives a plain sequence, while GetItems and GetSets return entity collections; sets
        /// are reachable only through GetSets.
        /// </summary>
        EntityCollection<Item> GetItems();
        EntityCollection<Set> GetSets();
    }
}
