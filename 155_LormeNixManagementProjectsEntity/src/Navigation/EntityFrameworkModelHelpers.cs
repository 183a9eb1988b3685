/*
 * Maps an Entity Framework model type to its business-entity type by testing assignability against
 * three model types.
 */
using System;
using ProjectManagement = LormeNix.ProjectManagement;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
	public static class EntityFrameworkModelHelpers
	{
		public static Type GetManagementType(this Type modelType)
		{
			Type managementBusinessEntityType = null;
			// The checks run in order and stop at the first match, so a subclass gets the earliest
			// matching branch; an unmatched type, or null, returns null.
			if (typeof(ProjectModel).IsAssignableFrom(modelType))
			{
				managementBusinessEntityType = typeof(ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project);
			}
			else if (typeof(OrderTransactionModel).IsAssignableFrom(modelType))
			{
				managementBusinessEntityType = typeof(ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction);
			}
			else if (typeof(StructureModel).IsAssignableFrom(modelType))
			{
				managementBusinessEntityType = typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure);
			}
			
			return managementBusinessEntityType;

		}
	}
}
