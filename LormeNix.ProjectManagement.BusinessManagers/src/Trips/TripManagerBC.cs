using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.DataAccess.Trips;

namespace LormeNix.ProjectManagement.BusinessManagers.Trips
{
    /// <summary>
    /// The manager controller of trips.
    /// </summary>
    public partial class TripManagerBC : RootEntityManagerBC<Trip, TripManagerBC>, ITripManagerBC
    {
        protected override bool Realize(Trip entity)
        {
            return true;
        }

        /// <summary>
        /// The stored trips that carry the scheduled entities (part 117's DAC).
        /// </summary>
        public IList<Trip> GetTripsByScheduledEntitiesId(List<long> scheduledEntitiesIds)
        {
            return ((TripDAC)DAC).GetTripsByScheduledEntitiesId(scheduledEntitiesIds);
        }

        /// <summary>
        /// Reads the trips' totals (weight, alternate height, contract price) again from what they
        /// carry, each trip at its own scheduling level (part 117's DAC takes one level a call).
        /// </summary>
        public void UpdateRollupValues(IList<Trip> trips)
        {
            if (trips == null)
            {
                return;
            }

            foreach (IGrouping<BusinessObjectType, Trip> level in trips.Where(trip => trip != null).GroupBy(trip => trip.SchedulingLevel))
            {
                ((TripDAC)DAC).UpdateGroupLevelTripRollupValues(level.ToList(), level.Key);
            }
        }
    }
}
