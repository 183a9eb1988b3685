/*
 * Fills the revision section for a TheWorks job with PreviousWorksJobLNumber and
 * WhatAreTheChanges. TheWorksRevisionPropertyManager reads both from the submitted request's job
 * properties.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class TheWorksRevisionJobPackage : JobPackage
    {
        public TheWorksRevisionJobPackage(SubmittalPackageRequest request)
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

            // A fresh TheWorksRevision replaces whatever the summary held, so calling this twice
            // leaves only the second result.
            jobSummary.TheWorksRevision = new TheWorksRevision()
            {
                PreviousWorksJobLNumber = TheWorksRevisionPropertyManager.GetPreviousWorksJobLNumber(properties),
                WhatAreTheChanges = TheWorksRevisionPropertyManager.GetWhatAreTheChanges(properties)
            };
        }
    }
}
