/*
 * Looks up a structure navigation node by database id and returns either its attachment's full
 * path or its Guid.
 */
using System;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
    public sealed class StructureNavigationRepository : BaseRepository<NavigationDataContext>, IStructureNavigationRepository
    {
        public StructureNavigationRepository(NavigationDataContext context) : base(context)
        {
        }

        public string GetAttachmentsPath(long databaseId)
        {
            // Returns null when no node matches or the node has no attachment path.
            var result = DataContext.StructureNavigationNodes.FirstOrDefault(x => x.DatabaseId == databaseId);
            return result?.AttachmentPath?.FullPath;
        }

        public Guid GetStructureIdFromDatabaseId(long databaseId)
        {
            // When no node matches, FirstOrDefault yields null, so reading Id throws a
            // NullReferenceException.
            return DataContext.StructureNavigationNodes.FirstOrDefault(x => x.DatabaseId == databaseId).Id;
        }
    }
}
