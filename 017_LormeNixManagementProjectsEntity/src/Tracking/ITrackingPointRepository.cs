/*
 * Declares one read of an owner's tracking points, returned as a concrete List rather than
 * IEnumerable.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
	using System.Collections.Generic;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

	public interface ITrackingPointRepository
	{
		List<TrackingPointModel> GetTrackingPoints(long ownerId, BusinessObjectType ownerType);
	}
}
