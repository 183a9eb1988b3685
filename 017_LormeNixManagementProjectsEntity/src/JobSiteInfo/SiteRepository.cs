/*
 * Lists all sites from the job-site context; GetSites loads the whole table into memory with
 * ToList and returns an empty list when there are no rows.
 */
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class SiteRepository : BaseRepository<JobSiteInfoDataContext>, ISiteRepository
    {
        public SiteRepository(JobSiteInfoDataContext context) : base(context) { }

        public IEnumerable<SiteModel> GetSites()
        {
            return DataContext.Sites.ToList();
        }
    }
}
