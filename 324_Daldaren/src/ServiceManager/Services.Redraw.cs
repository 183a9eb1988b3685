using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

// The redraw of every open job's views after a display setting changed (part 020's explorer asks
// for it when its status icons are switched; written from that caller, no part declares it).
namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// Draws every view of every job the services opened anew.
        /// </summary>
        public void RedrawJobs()
        {
            foreach (var job in openedJobs.ToList())
            {
                IJobPortalEx jobPortal = (job.ViewRouter as IViewRouterEx)?.JobPortal;
                if (jobPortal != null)
                    jobPortal.UpdateAllViewRouters();
            }
        }
    }
}
