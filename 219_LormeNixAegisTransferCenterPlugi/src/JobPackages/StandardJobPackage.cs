/*
 * Fills the standard-request section of a job summary. Three flags are read first from the
 * request's job properties. Each dependent field is then looked up only when its flag is set, and
 * an empty list or empty string stands in otherwise.
 */
using System;
using System.Collections.Generic;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class StandardJobPackage : JobPackage
    {
        public StandardJobPackage(SubmittalPackageRequest request)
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

            // Each flag is read once and used twice: it is stored as a field and it decides
            // whether the lookups below run. For example, with only IsOtherStandard true, the
            // three PreApproved fields come out empty and only the request description is read.
            var isPreApprovedLabeledStandard = StandardPropertyManager.IsPreApprovedLabeledStandard(properties);
            // IsWizardStandard is stored but does not guard any extra lookup in this method.
            var isWizardStandard = StandardPropertyManager.IsWizardStandard(properties);
            var isOtherStandard = StandardPropertyManager.IsOtherStandard(properties);

            jobSummary.Standard = new Schema.Standard()
            {
                IsPreApprovedLabeledStandard = isPreApprovedLabeledStandard,
                IsWizardStandard = isWizardStandard,
                IsOtherStandard = isOtherStandard,

                PreApprovedSelectedStandardCodeNumbers = isPreApprovedLabeledStandard ? StandardPropertyManager.GetSelectedPreApprovedStandardCodeNumbers(properties) : new List<string>(),
                PreApprovedCustomDetailLabelNames = isPreApprovedLabeledStandard ? StandardPropertyManager.GetCustomDetailLabelNames(properties) : string.Empty,
                PreApprovedJobName = isPreApprovedLabeledStandard ? StandardPropertyManager.GetJobName(properties) : string.Empty,

                OtherStandardRequestDescription = isOtherStandard ? StandardPropertyManager.GetOtherStandardRequestDescription(properties) : string.Empty
            };
        }
    }
}
