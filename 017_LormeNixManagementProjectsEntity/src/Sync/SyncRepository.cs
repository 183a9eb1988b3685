/*
 * Loads one structure for sync, detached from the context, together with its sync version and its
 * order transaction, project and facility chain.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using System.Data.Entity;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Sync
{
    public class SyncRepository : BaseRepository<SyncDataContext>
    {
        public SyncRepository(SyncDataContext context) : base(context)
        {
        }

        public StructureModel GetCanSyncStructureById(long databaseId)
        {
            // First throws when no structure has the id. The include path also loads the order
            // transaction and project along the way.
            return DataContext.Structures
                .Include(x => x.SyncVersion)
                .Include(x => x.OrderTransaction.Project.Facility)
                .AsNoTracking().First(x => x.DatabaseId == databaseId);
        }
    }
}
