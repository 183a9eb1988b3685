using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider
{
    static class JobHelpers
    {
        /// <summary>
        /// Reads the job from the model service found through the broker; the lookup result is not
        /// checked, so a missing service ends in a null dereference.
        /// </summary>
        public static void GetCachedJob(out IJobPortalEx portal, out IJob job)
        {
            
            LormeNix.Structure.Reporting.OfsDataProvider.OfsModelService modelSvc;
            OutputServiceBroker.TryFindService<OfsModelService>(out modelSvc);
            portal = modelSvc.JobPortal;
            job = modelSvc.JobPortal.Job;
        }
    }
}
