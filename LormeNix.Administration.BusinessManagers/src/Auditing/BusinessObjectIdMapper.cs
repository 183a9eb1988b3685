using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;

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
    }
}
