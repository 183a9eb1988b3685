/*
 * Structure information of a group: its own ids, the structure's database id and a delivery cost
 * with a setter.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public interface IGroupStructureInfo : Infrastructure.Entity.IParentId
    {
        Guid Id { get; }
        long? DatabaseId { get; }
        long StructuresDbId { get; }
        decimal DeliveryCost { get; set; }
    }
}
