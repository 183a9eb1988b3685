/*
 * Looks up one structure in the job-site context by its numeric DatabaseId, loading its job-site
 * info and that info's site in the same query.
 */
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Data.Entity;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class JobSiteStructureRepository : BaseRepository<JobSiteInfoDataContext>, IJobSiteStructureRepository
    {
        public JobSiteStructureRepository(JobSiteInfoDataContext context) : base(context) { }

        /// <summary>
        /// Returns null when no structure has the given DatabaseId; both includes are eager loads,
        /// so JobSiteInfo.Site arrives already filled.
        /// </summary>
        public IStructureJobInfo GetStructure(long databaseId)
        {
            return DataContext.Structures
                .Include(x => x.JobSiteInfo)
                .Include(x => x.JobSiteInfo.Site)
                .FirstOrDefault(x => x.DatabaseId == databaseId);
        }
    }
}
