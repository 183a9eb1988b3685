/*
 * Queries the scheduling units of one owner and eagerly loads each unit's calendar.
 */
using System.Data.Entity;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
    public sealed class SchedulingUnitRepository : BaseRepository<SchedulingDataContext>, ISchedulingUnitRepository
    {
        public SchedulingUnitRepository(SchedulingDataContext context) : base(context)
        {
        }

        public IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long ownerDatabaseId, BusinessObjectType ownerType)
        {
            // The owner must match on both its database id and its type, compared as a byte. The
            // result is a deferred query, so it runs against the context only when enumerated.
            return this.DataContext.SchedulingUnits.Include(x => x.Calendar)
                .Where(x => x.DatabaseId == ownerDatabaseId && x.OwnerTypeByte == (byte)ownerType);
        }
    }
}
