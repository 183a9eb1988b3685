/*
 * Declares one read of tracking point configurations selected by BusinessObjectType alone, with no
 * owner id.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
	using System.Collections.Generic;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

	public interface IConfigureTrackingPointRepository
	{
		IEnumerable<ConfigureTrackingPointModel> GetByBusinessObjectType(BusinessObjectType businessObjectType);
	}
}
