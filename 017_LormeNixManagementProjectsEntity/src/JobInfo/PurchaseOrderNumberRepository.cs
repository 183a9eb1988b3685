/*
 * Adds purchase order numbers to the job-info context; Add only queues the insert in the change
 * tracker and marks the model as no longer new, so nothing is written until the context is saved.
 */
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
    public sealed class PurchaseOrderNumberRepository : BaseRepository<JobInfoDataContext>, IPurchaseOrderNumberRepository
    {
        public PurchaseOrderNumberRepository(JobInfoDataContext dataContext) : base(dataContext) { }

        public void Add(PurchaseOrderNumberModel model)
        {
            DataContext.PurchaseOrderNumbers.Add(model);
            model.IsNew = false;
        }
    }
}
