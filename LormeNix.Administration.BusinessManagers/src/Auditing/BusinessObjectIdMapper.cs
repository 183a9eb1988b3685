using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Administration.BusinessManagers.Auditing
{
    /// <summary>
    /// The business object (metadata id) that stands for each level of business object type, as
    /// audit tracking and scheduling name them.
    /// </summary>
    public static class BusinessObjectIdMapper
    {
        private static readonly Dictionary<BusinessObjectType, Guid> _businessObjectIds = new Dictionary<BusinessObjectType, Guid>
        {
            { BusinessObjectType.OrderTransaction, Metadata.BusinessObjectOrderTransaction },
            { BusinessObjectType.Structure, Metadata.BusinessObjectStructure },
            { BusinessObjectType.ProjectDeliveryGroup, Metadata.BusinessObjectDeliveryGroup },
            { BusinessObjectType.StructureDeliveryGroup, StructureDeliveryGroupBusinessObjectMap.StructureDeliveryGroupBusinessObjectId },
            { BusinessObjectType.BandingPack, Metadata.BusinessObjectBandingPack },
            { BusinessObjectType.ProjectProductionGroup, Metadata.BusinessObjectProductionGroup },
            { BusinessObjectType.StructureProductionGroup, StructureProductionGroupBusinessObjectMap.StructureProductionGroupBusinessObjectId },
            { BusinessObjectType.Item, Metadata.BusinessObjectItem },
            { BusinessObjectType.InvoiceGroup, Metadata.BusinessObjectInvoiceGroup },
            { BusinessObjectType.MultiQuote, Metadata.BusinessObjectMultiQuote },
            { BusinessObjectType.SealGroup, Metadata.BusinessObjectSealGroup },
            { BusinessObjectType.SupplierGroup, Metadata.BusinessObjectSupplierGroup },
            { BusinessObjectType.Project, Metadata.BusinessObjectProject },
            { BusinessObjectType.Facility, Metadata.BusinessObjectFacility }
        };

        /// <summary>
        /// The business object of the type; Guid.Empty for a type that has none.
        /// </summary>
        public static Guid ToBusinessObjectId(this BusinessObjectType businessObjectType)
        {
            return _businessObjectIds.TryGetValue(businessObjectType, out Guid businessObjectId) ? businessObjectId : Guid.Empty;
        }

        /// <summary>
        /// The type whose business object this is; null for a business object no type stands for.
        /// </summary>
        public static BusinessObjectType? ToBusinessObjectType(Guid businessObjectId)
        {
            return _businessObjectIds.Where(pair => pair.Value == businessObjectId).Select(pair => (BusinessObjectType?)pair.Key).FirstOrDefault();
        }

        /// <summary>
        /// The type of the owner of a pricing record (as event-based audit records keep it); null
        /// for an owner with no business object type (sets, transaction services, options).
        /// </summary>
        public static BusinessObjectType? ToBusinessObjectType(PricingOwnerType ownerType)
        {
            switch (ownerType)
            {
                case PricingOwnerType.Project: return BusinessObjectType.Project;
                case PricingOwnerType.OrderTransaction: return BusinessObjectType.OrderTransaction;
                case PricingOwnerType.Structure: return BusinessObjectType.Structure;
                case PricingOwnerType.Item: return BusinessObjectType.Item;
                case PricingOwnerType.InvoiceGroup: return BusinessObjectType.InvoiceGroup;
                case PricingOwnerType.Facility: return BusinessObjectType.Facility;
                default: return null;
            }
        }
    }
}
