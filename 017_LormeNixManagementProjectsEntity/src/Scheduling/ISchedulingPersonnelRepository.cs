/*
 * Declares personnel lookups for scheduling: structure personnel by order transaction or by id,
 * estimator and designer selection lists, personnel with a skill, and facility Guids.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Management.Projects.EntityFramework.Models;
	using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;

	public interface ISchedulingPersonnelRepository
	{
		IEnumerable<StructurePersonnelModel> GetStructurePersonnelByOrderTransaction(long id);
		StructurePersonnelModel GetById(long id);
		ApplicationSelectionListModel GetEstimatorSelectionList();
		ApplicationSelectionListModel GetDesignerSelectionList();
		/// <summary>
		/// Returns an untyped DataTable rather than a model type, so callers work with its columns
		/// directly.
		/// </summary>
		DataTable GetPersonnelWithSkill(Guid skillId);
		/// <summary>
		/// Takes a collection of long database ids together with a relation entity type and a
		/// facility type, and returns facility Guids.
		/// </summary>
		IEnumerable<Guid> GetFacilitiesByIdsAndType(
			IEnumerable<long> databaseIds,
			FacilityRelationEntityType type,
			FacilityTypes facilityType);
	}
}
