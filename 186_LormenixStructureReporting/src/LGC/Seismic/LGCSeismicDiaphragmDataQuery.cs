/*
 * Feeds the seismic report tables for LGC lateral design from job data. The per-diaphragm query
 * walks the level output holders found under the context parts and writes one row for each level.
 * The site-wide query reads only the first site output holder in the job and writes at most one
 * row. Both queries first swap their default units for the job's own units, then convert weights,
 * heights, forces and periods into report units, and copy dimensionless coefficients unchanged.
 * The level rows also carry ASD X and Y loads when the holder supplies them.
 */
using LormeNix.Reporting.OBJProvider;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Framework;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Collections.Generic;
using System.Linq;
using UnitConvert;
using ConvertUtils = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils;

namespace LormeNix.Structure.Reporting.LGC.Seismic
{
    /// <summary>
    /// Writes one seismic row for each lateral level, with per-level weights, heights, vertical
    /// distribution factors and forces in both directions.
    /// </summary>
    internal class LGCSeismicPerDiaphragmDataQuery : BaseQuery
    {
        /// <summary>
        /// Starts as the default units but is replaced by the job's units at the start of every
        /// DoQuery, so conversions never use this initial value; the field is per instance and is
        /// overwritten on each run.
        /// </summary>
        private Daldaren.Shared.Units units = UnitsFactory.DefaultInstance;
        public override string ReportingEngineKey => "Seismic.LGC.PerDiaphragm";

        /// <summary>
        /// Declares the Job context as preferred, even though the rows come from the entities under
        /// the given parts.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType => new[]
        {
            DataContextType.Job //Job
        };

        public override IReportingTable CreateTable()
        {
            return new LGCPerDiaphragmSeismicTable();
        }

        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
            // Direct cast: passing any table other than the LGCPerDiaphragmSeismicTable from
            // CreateTable throws InvalidCastException at once.
            var dataTable = (LGCPerDiaphragmSeismicTable)table;

            IJobPortalEx jobPortal;
            IJob job;
            string serialNumber;

            // Only the job is used here; the portal output is ignored, and the third output is not
            // used as a serial number.
            Utils.JobUtils.GetJobInfo(out jobPortal, out job, out serialNumber);

            // Must run before any conversion below, because every Convert call reads this.units.
            this.units = job.UnitConvert;

            // Gathers the entities under the context parts that are requested as
            // ILateralLevelParameterOutputHolder; each result's Item1 is the entity itself.
            var allEntities = Utils.JobUtils.GetEntitiesFromParent(allParts, typeof(ILateralLevelParameterOutputHolder));
            foreach (var keys in allEntities)
            {
                // Hard cast: any Item1 that does not implement the holder interface throws
                // InvalidCastException and stops the whole query.
                var seismicOut = ((ILateralLevelParameterOutputHolder)keys.Item1).GetLevelSeismicParameterOutput();

                var dataRow = new LGCPerDiaphragmSeismicRow();

                // ID and level are stored as strings, so the report sorts and compares them as
                // text, for example "10" before "2".
                dataRow.LevelID = seismicOut.LevelID.ToString();
                dataRow.Level = seismicOut.Level.ToString();

                // Distribution factors are dimensionless and are copied without unit conversion.
                dataRow.CvX = seismicOut.CvX;
                dataRow.CvY = seismicOut.CvY;

                // Weights go through the mass conversion and H1 through the distance conversion;
                // every F, Eq and Fp value below, including the m3d variants, goes through the
                // force conversion.
                dataRow.CumulativeWeight = ConvertUtils.ConvertMassToReportInternal(this.units, seismicOut.CumulativeWeight);
                dataRow.LevelWeight = ConvertUtils.ConvertMassToReportInternal(this.units, seismicOut.LevelWeight);
                dataRow.H1 = ConvertUtils.ConvertDistanceToReportInternal(this.units, seismicOut.H1);

                dataRow.Fx = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.FX);
                dataRow.FxM3D = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.FXm3d);

                dataRow.Fy = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.FY);
                dataRow.FyM3D = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.FYm3d);

                dataRow.EqX = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.EQX);
                dataRow.EqXM3D = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.EQXm3d);

                dataRow.EqY = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.EQY);
                dataRow.EqYM3D = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.EQYm3d);

                dataRow.FpMin = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.MinimumDesignForce);
                dataRow.FpMax = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.MaximumDesignForce);

                dataRow.FpxCalc = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.DesignForceX);
                dataRow.FpxUsed = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.GoverningDesignForceX);

                dataRow.FpyCalc = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.DesignForceY);
                dataRow.FpyUsed = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOut.GoverningDesignForceY);

                // ASD
                var levelSeismicLoadHolder = keys.Item1 as ILateralLevelLoadOutputHolder;
                // ASD loads are optional: when the entity is not also a load output holder, or its
                // load output is null, EqXASD and EqYASD keep the row's default values instead of
                // causing an error.
                if (levelSeismicLoadHolder != null)
                {
                    var seismicOutLoad = levelSeismicLoadHolder.GetLevelSeismicLoadOutput();
                    if (seismicOutLoad != null)
                    {
                        dataRow.EqXASD = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOutLoad.EqX);
                        dataRow.EqYASD = ConvertUtils.ConvertForceToReportInternal(this.units, seismicOutLoad.EqY);
                    }
                }

                // The row is added only after all fields are set, so each level gets exactly one
                // row whether or not it has ASD data.
                dataTable.Add(dataRow);
            }
        }
    }

    /// <summary>
    /// Writes the single site-wide seismic row, with site coefficients, spectral values, periods,
    /// total weight, height and base shears.
    /// </summary>
    internal class LGCSeismicJobDataQuery : BaseQuery
    {
        public override string ReportingEngineKey => "Seismic.LGC.SiteWide";

        /// <summary>
        /// Same pattern as the per-diaphragm query: overwritten by the job's units before any
        /// conversion is done.
        /// </summary>
        private Daldaren.Shared.Units units = UnitsFactory.DefaultInstance;

        protected override IEnumerable<DataContextType> PreferredReportingType => new[]
        {
            DataContextType.Job //Job
        };

        public override IReportingTable CreateTable()
        {
            return new LGCSiteWideSeismicTable();
        }

        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
            var dataTable = (LGCSiteWideSeismicTable)table;

            IJobPortalEx jobPortal;
            IJob job;
            string serialNumber;

            Utils.JobUtils.GetJobInfo(out jobPortal, out job, out serialNumber);

            this.units = job.UnitConvert;

            // Only the first matching site holder is used; any others in the job are ignored, and
            // when none exist FirstOrDefault yields null.
            var results = EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(ILateralSiteParameterOutputHolder), false).FirstOrDefault();
            // Casting null to the interface succeeds, and the null-conditional call then yields
            // null instead of throwing, so a job without a site holder reaches the check below
            // with a null output.
            var siteSeismicOut = ((ILateralSiteParameterOutputHolder)results)?.GetSiteSeismicParameterOutput();

            // With no site output, no row is added, and the table stays empty rather than holding
            // a row of defaults.
            if (siteSeismicOut != null)
            {
                var dataRow = new LGCSiteWideSeismicRow();

                // The job ID comes from its common settings container; the cast throws when the
                // job does not implement ISettingsContainer<ICommonJobSettings>.
                dataRow.JobID = ((ISettingsContainer<ICommonJobSettings>)job).Id.ToString();

                // Response coefficients, site factors, R values, spectral accelerations and the
                // exponents below are dimensionless and copied unchanged; only weight, height,
                // periods and shears are converted.
                dataRow.CsMaxX = siteSeismicOut.CsMaxX;
                dataRow.CsMaxY = siteSeismicOut.CsMaxY;
                dataRow.CsMinX = siteSeismicOut.CsMinX;
                dataRow.CsMinY = siteSeismicOut.CsMinY;

                dataRow.CsX = siteSeismicOut.Csx;
                dataRow.CsY = siteSeismicOut.Csy;

                dataRow.CtX = siteSeismicOut.Ctx;
                dataRow.CtY = siteSeismicOut.Cty;

                dataRow.Cu = siteSeismicOut.Cu;
                dataRow.Fa = siteSeismicOut.Fa;
                dataRow.Fv = siteSeismicOut.Fv;

                dataRow.Kx = siteSeismicOut.Kx;
                dataRow.Ky = siteSeismicOut.Ky;

                dataRow.RiskCategory = siteSeismicOut.RiskCategoryString;
                dataRow.Rx = siteSeismicOut.Rx;
                dataRow.Ry = siteSeismicOut.Ry;

                dataRow.Sa = siteSeismicOut.Sa;
                dataRow.Sd1 = siteSeismicOut.Sd1;

                dataRow.SdsUsedX = siteSeismicOut.SdsUsedX;
                dataRow.SdsUsedY = siteSeismicOut.SdsUsedY;

                dataRow.SiteClass = siteSeismicOut.SiteClass;

                dataRow.Sm1 = siteSeismicOut.Sm1;
                dataRow.Sms = siteSeismicOut.Sms;

                dataRow.SpectrumType = siteSeismicOut.SpectrumType;
                // The report's Ss column takes the used value, SsUsed, not a raw mapped value.
                dataRow.Ss = siteSeismicOut.SsUsed;
                dataRow.TotalWeight = ConvertUtils.ConvertMassToReportInternal(this.units, siteSeismicOut.TotalWeight);

                dataRow.Hn = ConvertUtils.ConvertDistanceToReportInternal(this.units, siteSeismicOut.Hn);

                // All period values, approximate, maximum, used and computed, go through the time
                // conversion so they share one report unit.
                dataRow.TaX = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.Tax);
                dataRow.TaY = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.Tay);

                dataRow.TMaxX = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.TMaxX);
                dataRow.TMaxY = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.TMaxY);

                dataRow.TUsedX = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.TUsedX);
                dataRow.TUsedY = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.TUsedY);

                dataRow.Tx = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.Tx);
                dataRow.Ty = ConvertUtils.ConvertTimeToReportInternal(this.units, siteSeismicOut.Ty);

                dataRow.Vx = ConvertUtils.ConvertForceToReportInternal(this.units, siteSeismicOut.Vx);
                dataRow.Vy = ConvertUtils.ConvertForceToReportInternal(this.units, siteSeismicOut.Vy);

                dataRow.Xx = siteSeismicOut.Xx;
                dataRow.Xy = siteSeismicOut.Xy;

                dataTable.Add(dataRow);
            }
        }
    }
}
