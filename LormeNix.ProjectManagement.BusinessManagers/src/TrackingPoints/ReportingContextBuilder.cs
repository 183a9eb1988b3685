using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Builds the reporting context part of a Management entity: the report context type of its
    /// business object type, with the entity's id as value, handled by Management's context
    /// manager.
    /// </summary>
    public class ReportingContextBuilder : IReportingContextBuilder
    {
        /// <summary>
        /// The context of the entity of the type with the id (its database id, or its unique id
        /// where it has none yet); null for a type that reports have no context for.
        /// </summary>
        public DataContextPart BuildDataContext(string id, BusinessObjectType businessObjectType)
        {
            DataContextType? contextType = GetDataContextType(businessObjectType);
            if (contextType == null || string.IsNullOrEmpty(id))
            {
                return null;
            }

            return ReportingContextHelper.CreateManagementDataContextPart(contextType.Value, id);
        }

        /// <summary>
        /// The context of the stored entity of the type; null where it is not stored yet.
        /// </summary>
        public DataContextPart BuildDataContext(BusinessObjectType businessObjectType, long? databaseId)
        {
            return databaseId.HasValue ? BuildDataContext(databaseId.Value.ToString(), businessObjectType) : null;
        }

        /// <summary>
        /// The report context type of a business object type: the delivery and production groups
        /// of projects and structures share the group contexts, the others have a context of
        /// their own name.
        /// </summary>
        private static DataContextType? GetDataContextType(BusinessObjectType businessObjectType)
        {
            switch (businessObjectType)
            {
                case BusinessObjectType.ProjectDeliveryGroup:
                case BusinessObjectType.StructureDeliveryGroup:
                    return DataContextType.DeliveryGroup;
                case BusinessObjectType.ProjectProductionGroup:
                case BusinessObjectType.StructureProductionGroup:
                    return DataContextType.ProductionGroup;
                default:
                    return Enum.TryParse(businessObjectType.ToString(), out DataContextType contextType) ? contextType : null;
            }
        }
    }
}
