/*
 * Returns every sales delivery area in the job-site context, with no filtering or ordering.
 */
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class SalesDeliveryAreaRepository : BaseRepository<JobSiteInfoDataContext>, ISalesDeliveryAreaRepository
    {
        public SalesDeliveryAreaRepository(JobSiteInfoDataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// ToList runs the query at once; an empty table gives an empty list, not null.
        /// </summary>
        public IEnumerable<SalesDeliveryAreaModel> GetSalesDeliveryAreas()
        {
            return DataContext.SalesDeliveryAreas.ToList();
        }
    }
}
