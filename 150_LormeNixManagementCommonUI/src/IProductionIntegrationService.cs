/*
 * Declares production integration operations: reading a production queue string for a
 * manufacturing facility; sending asynchronous group info, cutting scheme and assembly station
 * requests to endpoints; and reading group ids or a production-values flag from entities.
 */
namespace LormeNix.Management.Common.UI
{
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using LormeNix.Common.BusinessEntities.FilterConfiguration;
	using LormeNix.Management.Common.UI.ManagementHandlers;
	using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

	public interface IProductionIntegrationService
	{
		string GetProductionQueue(System.Guid manufacturingFacilityId);

		Task SendProductionGroupInfoRequest(
			System.Guid manufacturingFacilityId,
			GroupProductionEndpoint endpoint,
			object groupIdSource,
			UserSelectedGadget Settings = null);

		/// <summary>
		/// This overload takes no facility id, so choosing the facility is left to the
		/// implementation.
		/// </summary>
		Task SendProductionGroupInfoRequest(GroupProductionEndpoint endpoint, object groupIdSource, UserSelectedGadget Settings = null);

		Task SendCuttingSchemeRequest(System.Guid manufacturingFacilityId, CuttingSchemeEndpoint endpoint);

		Task SendAssemblyStationsRequest(
			System.Guid manufacturingFacilityId,
			WorkStationEndpoint endpoint);
		List<long> GetGroupIdsFromTrackableEntity(ITrackableEntity trackableEntity);

		bool HasProductionValues(object entitiesList);
	}
}
