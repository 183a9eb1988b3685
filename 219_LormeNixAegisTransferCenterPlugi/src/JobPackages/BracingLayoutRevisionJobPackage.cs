/*
 * Fills the revision section for a bracing layout from the request's job properties.
 * BracingLayoutRevisionPropertyManager reads the previous job number, the changes and the truss
 * number.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class BracingLayoutRevisionJobPackage : JobPackage
    {
        public BracingLayoutRevisionJobPackage(SubmittalPackageRequest request)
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

            // A new object is assigned on each call, so any BracingLayoutRevision already on the
            // summary is replaced, not merged with the new values.
            jobSummary.BracingLayoutRevision = new BracingLayoutRevision()
            {
                PreviousJobNumber = BracingLayoutRevisionPropertyManager.GetPreviousJobNumber(properties),
                Changes = BracingLayoutRevisionPropertyManager.GetChanges(properties),
                TrussNumber = BracingLayoutRevisionPropertyManager.GetTrussNumber(properties),
            };
        }
    }
}
