/*
 * Marks a job summary as a seals submittal by attaching a new Seals object. Unlike the other
 * packages here, it reads nothing from the request's job properties.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class SealsJobPackage : JobPackage
    {
        public SealsJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            jobSummary.Seals = new Seals();
        }
    }
}
