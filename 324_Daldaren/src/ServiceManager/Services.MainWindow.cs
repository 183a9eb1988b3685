using System.Linq;
using System.Runtime.CompilerServices;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        private readonly ConditionalWeakTable<IJob, BookmarkCollection> jobBookmarks = new ConditionalWeakTable<IJob, BookmarkCollection>();

        /// <summary>
        /// Starts the services: they are the process's (ServicesFactory gives them, as until
        /// ShutDown), and the program's idle time counts from its start.
        /// </summary>
        public void StartUp()
        {
            Daldaren.ServicesFactory.Current = this;
            idleClock.Restart();
        }

        /// <summary>
        /// The program's units (the suite's default units, which its unit settings configure).
        /// </summary>
        public Units Units => UnitsFactory.DefaultInstance;

        /// <summary>
        /// The job's saved views: the job's own list where it is a bookmark collection, else one
        /// collection kept for the job while it is open, begun from the job's saved views. Null for
        /// no job.
        /// </summary>
        public BookmarkCollection GetJobBookmarkCollection(IJobPortal jobPortal)
        {
            IJob job = jobPortal?.Job;
            if (job == null)
                return null;
            if (job.Bookmarks is BookmarkCollection own)
                return own;
            return jobBookmarks.GetValue(job, j => j.Bookmarks == null ? new BookmarkCollection() : new BookmarkCollection(j.Bookmarks));
        }

        /// <summary>
        /// Has the material list manager of every job the services opened build the job's
        /// material lists anew.
        /// </summary>
        public void UpdateJobMaterialLists()
        {
            foreach (var job in openedJobs.ToList())
            {
                IJobPortalEx jobPortal = (job.ViewRouter as IViewRouterEx)?.JobPortal;
                jobPortal?.Managers?.ManagerMaterialList?.RefreshMaterialLists();
            }
        }
    }
}
