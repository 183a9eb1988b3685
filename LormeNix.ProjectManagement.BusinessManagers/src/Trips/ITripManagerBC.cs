using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.Trips;

namespace LormeNix.ProjectManagement.BusinessManagers.Trips
{
    /// <summary>
    /// The trips' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITripManagerBC
    {
        IList<Trip> GetTripsByScheduledEntitiesId(List<long> scheduledEntitiesIds);

        void UpdateRollupValues(IList<Trip> trips);
    }
}
