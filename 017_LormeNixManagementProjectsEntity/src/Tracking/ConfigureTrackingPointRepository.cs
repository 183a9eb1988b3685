/*
 * Returns the tracking point configurations whose group matches a business object type, with each
 * group loaded, ordered by each configuration's own list order.
 */
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
    public class ConfigureTrackingPointRepository : BaseRepository<TrackingDataContext>, IConfigureTrackingPointRepository
    {
        public ConfigureTrackingPointRepository(TrackingDataContext context) : base(context)
        {
        }

        public IEnumerable<ConfigureTrackingPointModel> GetByBusinessObjectType(Administration.BusinessEntities.TrackingPoints.BusinessObjectType businessObjectType)
        {
            // Unlike the project overview query, this one does not filter on IsActive and does not
            // order by group. Inactive entries are included, items from different groups
            // interleave by ListOrder alone, and results are tracked.
            return DataContext.ConfigureTrackingPoints
                  .Include(configureTrackingPoint => configureTrackingPoint.TrackingPointGroup)
                  .Where(configureTrackingPoint => configureTrackingPoint.TrackingPointGroup.BusinessObjectType == (short)businessObjectType)
                  .OrderBy(configureTrackingPoint => configureTrackingPoint.ListOrder)
                  .ToList();
        }
    }
}
