/*
 * Declares one read of scheduling units for an owner identified by a long database id and a
 * BusinessObjectType.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
	using System.Collections.Generic;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;

	public interface ISchedulingUnitRepository
	{
		IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long ownerDatabaseId, BusinessObjectType ownerType);
	}
}
