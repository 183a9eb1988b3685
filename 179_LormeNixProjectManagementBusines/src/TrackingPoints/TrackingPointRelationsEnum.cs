/*
 * Relations used with tracking points: the same one, a parent or child, or the one before or after
 * it. Values are implicit, from Self at 0 to Successor at 4. An unset field therefore reads as
 * Self, and a relation must be assigned before it means a parent or successor.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Configuration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingPoints
{
    public enum TrackingPointRelationsEnum
    {
        Self,
        Parent,
        Child,
        Predecessor,
        Successor
    }
}
