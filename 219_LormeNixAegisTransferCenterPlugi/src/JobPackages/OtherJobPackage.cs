/*
 * Fills the Other section of a job summary with RequestType, DetailLabel, TrussANumbers,
 * LayoutProvided and BearingMaterial. OtherPropertyManager reads all of them from the request's
 * job properties.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class OtherJobPackage : JobPackage
    {
        public OtherJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            // A null summary is rejected up front. Otherwise the method writes only the Other
            // property and leaves every other section of the summary as it was.
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            var properties = Request.JobInfo.Properties;

            jobSummary.Other = new Other()
            {
                RequestType = OtherPropertyManager.GetRequestType(properties),
                DetailLabel = OtherPropertyManager.GetDetailLabel(properties),
                TrussANumbers = OtherPropertyManager.GetTrussANumbers(properties),
                LayoutProvided = OtherPropertyManager.GetLayoutProvided(properties),
                BearingMaterial = OtherPropertyManager.GetBearingMaterial(properties)
            };
        }
    }
}
