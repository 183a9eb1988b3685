/*
 * Declares reads and deletes for production groups and the lookups around them. These cover group
 * types, selection list items, workstations of a facility, cutting schemes, scheduling units of a
 * group, and a group count per structure.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models;
	using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
	using LormeNix.Management.Projects.EntityFramework.Models.Batching;
	using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;

	public interface IProductionGroupRepository
	{
		/// <summary>
		/// Overloaded on key type: a long structure database id returns a collection of groups.
		/// </summary>
		IEnumerable<ProductionGroupModel> GetProductionGroupsForStructure(long structureDatabaseId);

		/// <summary>
		/// A Guid production group id selects the other overload, which returns a single group
		/// despite sharing the name.
		/// </summary>
		ProductionGroupModel GetProductionGroupsForStructure(Guid productionGroupId);

		IEnumerable<ApplicationSelectionListModel> GetAvailableProductionGroupTypes();

		ApplicationSelectionListModel GetApplicationSelectionListItem(Guid itemId);

		IEnumerable<WorkstationFacilityModel> GetWorkstationsForFacility(Guid facilityId);

		IEnumerable<CuttingSchemesModel> GetCuttingSchemes();

		ProductionGroupModel GetProductionGroupByDatabaseId(long newDatabaseId);

		IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long groupDatabaseId);

		void DeleteProductionGroups(List<ProductionGroupModel> productionGroups);

		/// <summary>
		/// Returns the number of production groups as an int for a structure's long database id.
		/// </summary>
		int GetProductionGroupCountByStructureId(long structureDbId);
	}
}
