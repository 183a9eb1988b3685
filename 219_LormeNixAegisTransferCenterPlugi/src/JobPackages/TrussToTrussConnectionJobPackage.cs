/*
 * Fills the truss-to-truss connection section of a job summary from the request's job properties.
 * TrussToTrussConnectionPropertyManager supplies the detail label, TieinTrussANumbers,
 * GirderTrussANumbers, the maximum tie-in load, the tie-in angle and whether a layout was
 * provided.
 */
using System;

using LormeNix.Aegis.TransferCenterPlugin.PropertyManagers;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.JobPackages
{
    internal sealed class TrussToTrussConnectionJobPackage : JobPackage
    {
        public TrussToTrussConnectionJobPackage(SubmittalPackageRequest request)
            : base(request)
        {
        }

        public override void UpdateJobSummary(JobSummary jobSummary)
        {
            // A null summary is rejected before the request's properties are touched.
            if (jobSummary == null)
            {
                throw new ArgumentNullException("jobSummary");
            }

            var properties = Request.JobInfo.Properties;

            // Assigning a new object replaces any earlier TrussToTrussConnection on the summary
            // rather than updating it field by field.
            jobSummary.TrussToTrussConnection = new TrussToTrussConnection()
            {
                DetailLabel = TrussToTrussConnectionPropertyManager.GetDetailLabel(properties),
                TieinTrussANumbers = TrussToTrussConnectionPropertyManager.GetTieinTrussANumbers(properties),
                MaxTieinLoad = TrussToTrussConnectionPropertyManager.GetMaxTieinLoad(properties),
                TieinTrussAngle = TrussToTrussConnectionPropertyManager.GetTieinTrussAngle(properties),
                GirderTrussANumbers = TrussToTrussConnectionPropertyManager.GetGirderTrussANumbers(properties),
                LayoutProvided = TrussToTrussConnectionPropertyManager.GetLayoutProvided(properties)
            };
        }
    }
}
