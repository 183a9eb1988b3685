/*
 * Fills the bracing-layout section of a job summary from the property collection in the submitted
 * request's job info. Each value is read through a static BracingLayoutPropertyManager getter, so
 * the parsing rules for each field live there rather than here.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class BracingLayoutJobPackage : JobPackage
    {
        public BracingLayoutJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            // The null check runs before anything is read, so a null target fails with an argument
            // exception instead of a null-reference error partway through.
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            var properties = Request.JobInfo.Properties;

            jobSummary.BracingLayout = new BracingLayout()
            {
                TrussNumber = BracingLayoutPropertyManager.GetTrussNumber(properties),
                TopChordBracing = BracingLayoutPropertyManager.GetTopChordBracing(properties),
                BottomChordAndWebBracing = BracingLayoutPropertyManager.GetBottomChordAndWebBracing(properties),
                ValleyTrussAttachment = BracingLayoutPropertyManager.GetValleyTrussAttachment(properties),
                NumberOfTrusses = BracingLayoutPropertyManager.GetNumberOfTrusses(properties),
            };
        }
    }
}
