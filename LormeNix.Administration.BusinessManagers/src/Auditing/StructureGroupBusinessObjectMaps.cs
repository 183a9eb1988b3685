using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessManagers.Auditing
{
    /// <summary>
    /// The audit business object of a structure's production groups.
    /// </summary>
    public static class StructureProductionGroupBusinessObjectMap
    {
        public static readonly Guid StructureProductionGroupBusinessObjectId = Metadata.BusinessObjectProductionGroup;
    }

    /// <summary>
    /// The audit business object of a structure's delivery groups.
    /// </summary>
    public static class StructureDeliveryGroupBusinessObjectMap
    {
        public static readonly Guid StructureDeliveryGroupBusinessObjectId = Metadata.BusinessObjectDeliveryGroup;
    }
}
