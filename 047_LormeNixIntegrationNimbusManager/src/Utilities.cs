/*
 * Extension helpers on IJobPortalEx. One finds the Nimbus browser view among the portal's
 * subscribed views, and the other decides whether the current job can take part in the cloud
 * workflow.
 */
using System.Linq;
using LormeNix.Integration.Nimbus.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus.Manager
{
    internal static class Utilities
    {
        internal static INimbusBrowserView GetNimbusBrowserView(this IJobPortalEx jobPortal)
        {
            // Casts each subscribed view to IViewRouter, which throws if one is not a router, and
            // returns the first view implementing INimbusBrowserView, or null if none does.
            return jobPortal.SubscribedViews.Select(vr => ((IViewRouter)vr).View).OfType<INimbusBrowserView>().FirstOrDefault();
        }
        
        internal static bool IsJobSupportedInCloud(this IJobPortalEx jobPortal)
        {
            if (jobPortal == null || !NimbusIntegrationProperties.IsLicensed)
                return false;

            // Multi-family jobs and jobs whose FullPath has no file on disk are excluded.
            if (jobPortal.Job.IsMultiFamilyJob || !System.IO.File.Exists(jobPortal.Job.FullPath))
                return false;
            return true;
        }
    }
}
