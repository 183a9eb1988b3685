/*
 * Predicates that take an untyped object and return true for anything that is not of the entity or
 * relation type they inspect. This lets them act as filters over mixed collections, hiding only
 * inactive entities, or relations whose target is inactive or not allowed.
 */
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.ViewModel
{
	public static class LormeNixOwnershipHelper
	{
		/// <summary>
		/// Checks the owned-entity type first, then the owned-list-entity type; any other object,
		/// including null, counts as active.
		/// </summary>
		public static bool IsEntityActive(object entity)
		{
			if (entity is BaseLormeNixOwnedEntity baseLormeNixOwnedEntity)
			{
				return baseLormeNixOwnedEntity.IsActive;
			}
			if (entity is BaseLormeNixOwnedListEntity baseLormeNixOwnedListEntity)
			{
				return baseLormeNixOwnedListEntity.IsActive;
			}
			return true;
		}

		public static bool IsReportCategoryRelationActiveAndAllowed(object entity)
		{
			// Both IsActive and IsAllowed must be true. A relation with no report definition is
			// kept.
			if (entity is ReportDefinitionCategoryRelation reportDefinitionCategoryRelation && reportDefinitionCategoryRelation.ReportDefinition != null)
			{
				return reportDefinitionCategoryRelation.ReportDefinition.IsActive && reportDefinitionCategoryRelation.ReportDefinition.IsAllowed;
			}
			return true;
		}

		public static bool IsSchemeCategoryRelationActiveAndAllowed(object entity)
		{
			// Same rule as for report relations, applied to the output scheme; a relation with no
			// scheme is kept.
			if (entity is SchemeCategoryRelation schemeCategoryRelation && schemeCategoryRelation.OutputScheme != null)
			{
				return schemeCategoryRelation.OutputScheme.IsActive && schemeCategoryRelation.OutputScheme.IsAllowed;
			}
			return true;
		}
	}
}
