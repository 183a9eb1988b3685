/*
 * Fills the repair section of a job summary from the submitted request's job properties.
 * RepairPropertyManager supplies each of the six fields, from OriginalNumbers through AsBuiltInfo.
 * The result replaces any Repair object already on the summary.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class RepairJobPackage : JobPackage
    {
        public RepairJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            // The collection is read once into a local so every getter below works on the same
            // property collection.
            var properties = Request.JobInfo.Properties;

            jobSummary.Repair = new Repair()
            {
                OriginalNumbers = RepairPropertyManager.GetOriginalNumbers(properties),
                RepairTrussProvided = RepairPropertyManager.GetRepairTrussProvided(properties),
                AvailableRepairMaterial = RepairPropertyManager.GetAvailableRepairMaterial(properties),
                OtherRepairMaterial = RepairPropertyManager.GetOtherRepairMaterial(properties),
                ConditionDescription = RepairPropertyManager.GetConditionDescription(properties),
                AsBuiltInfo = RepairPropertyManager.GetAsBuiltInfo(properties)
            };
        }
    }
}
