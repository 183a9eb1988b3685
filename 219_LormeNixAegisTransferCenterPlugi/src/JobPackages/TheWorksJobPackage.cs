/*
 * Fills the TheWorks section of a job summary with top chord bracing, bottom chord bracing, valley
 * truss attachment and bearing info. TheWorksPropertyManager reads each of them from the request's
 * job properties.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class TheWorksJobPackage : JobPackage
    {
        public TheWorksJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            var properties = Request.JobInfo.Properties;

            jobSummary.TheWorks = new TheWorks()
            {
                TopChordBracing = TheWorksPropertyManager.GetTopChordBracing(properties),
                BottomChordBracing = TheWorksPropertyManager.GetBottomChordAndWebBracing(properties),
                ValleyTrussAttachment = TheWorksPropertyManager.GetValleyTrussAttachment(properties),
                BearingInfo = TheWorksPropertyManager.GetBearingInfo(properties)
            };
        }
    }
}
