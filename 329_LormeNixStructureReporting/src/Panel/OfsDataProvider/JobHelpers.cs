using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider
{
    static class JobHelpers
    {
        /// <summary>
        /// Reads the job from the model service found through the broker; when no service is
        /// found, both outputs are null.
        /// </summary>
        public static void GetCachedJob(out IJobPortalEx portal, out IJob job)
        {
            
            LormeNix.Structure.Reporting.OfsDataProvider.OfsModelService modelSvc;
            OutputServiceBroker.TryFindService<OfsModelService>(out modelSvc);
            if (modelSvc == null)
            {
                portal = null;
                job = null;
                return;
            }
            portal = modelSvc.JobPortal;
            job = modelSvc.JobPortal.Job;
        }
    }
}
