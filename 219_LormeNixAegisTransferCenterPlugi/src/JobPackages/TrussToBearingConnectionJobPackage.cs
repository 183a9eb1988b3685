/*
 * Fills the truss-to-bearing connection section of a job summary with a single Details value.
 * TrussToBearingConnectionPropertyManager builds that value from the request's job properties.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class TrussToBearingConnectionJobPackage : JobPackage
    {
        public TrussToBearingConnectionJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            // The properties are passed straight from Request.JobInfo without a local, because
            // only one getter uses them.
            jobSummary.TrussToBearingConnection = new TrussToBearingConnection()
            {
                Details = TrussToBearingConnectionPropertyManager.GetTrussToBearingConnectionDetails(Request.JobInfo.Properties)
            };
        }
    }
}
