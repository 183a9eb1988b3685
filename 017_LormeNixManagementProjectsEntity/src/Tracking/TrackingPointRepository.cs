/*
 * Fetches the tracking points owned by one object, identified by owner id and owner type, with
 * each point's configuration and that configuration's group loaded.
 */
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
    public sealed class TrackingPointRepository : BaseRepository<TrackingDataContext>, ITrackingPointRepository
    {
        public TrackingPointRepository(TrackingDataContext context) : base(context)
        {
        }

        public List<TrackingPointModel> GetTrackingPoints(long ownerId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType)
        {
            // The enum is converted once outside the expression, so the query compares the
            // OwnerTypeByte column with a plain byte value.
            byte ownerTypeByte = (byte)ownerType;
            return DataContext.TrackingPoints
                .Include(x => x.ConfigureTrackingPoint)
                .Include(x => x.ConfigureTrackingPoint.TrackingPointGroup)
                .Where(x => x.OwnerTypeByte == ownerTypeByte && x.OwnerDatabaseId == ownerId)
                .OrderBy(x => x.ConfigureTrackingPoint.TrackingPointGroup.ListOrder).ThenBy(x => x.ConfigureTrackingPoint.ListOrder)
                .ToList();
        }
    }
}
