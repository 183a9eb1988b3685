/*
 * Fills a job estimation table with one row for each estimate entry that GetJobEstimateData
 * returns. The first data context part chooses the scope: a Job part estimates the whole job, and
 * anything else limits the estimate to the entities taken from every part. Each row copies
 * display, formula and grouping fields from its entry and gets the job name and a new GUID. The
 * query runs only when the Estimate license option is selected.
 */
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using static Daldaren.Estimation.EstimationUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Log;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.Estimation
{
    public class EstimationQuery : BasePanelQuery
    {
        public override string ReportingEngineKey => "Estimation";

        public override bool IsLicensed
        {
            // Re-evaluated on every read, so a license change takes effect without recreating the
            // query.
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.Estimate); }
        }

        /// <summary>
        /// An empty array declares no preferred context type for this query.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType => new DataContextType[0];

        public override IReportingTable CreateTable()
        {
            return new JobEstimationTable();
        }
        
        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
            // The table must be the JobEstimationTable made by CreateTable; with any other type
            // the as-cast yields null and the first Add below fails.
            var jobEstimationTable = table as JobEstimationTable;

            IJob job;
            string jobName;
            IJobPortalEx jobPortal;

            // Only the job and its name are used below; the portal output is ignored.
            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);

            JobEstimationDataOptions options;

            // If this is a Job data part, then return pertinent calculation
            if (allParts.First().ContextType == DataContextType.Job)
            {
                // Only the first part is checked, so the scope depends on order, and an empty
                // allParts makes First throw InvalidOperationException before any options are
                // built.
                options = new JobEstimationDataOptions(EstimationDataGroupType.Job, true);
            }
            else
            {
                // Builds the entity set from every part, including the first; ApplicationData that
                // is not an IEntity is added as a null entry rather than skipped.
                List<IEntity> restrictedEntitySet = new List<IEntity>();
                
                foreach (var dataContextPart in allParts)
                {
                    restrictedEntitySet.Add(dataContextPart.ApplicationData as IEntity);
                }
                options = new JobEstimationDataOptions(restrictedEntitySet, true);
            }

            var entries = GetJobEstimateData(job, options);
            foreach (var entry in entries)
            {
                var estimationRow = new JobEstimationRow();
                // The row is added before its fields are filled in; because the table holds the
                // row object itself, the assignments below still reach it.
                jobEstimationTable.Add(estimationRow);

                estimationRow.EstimationName = entry.DisplayName;
                estimationRow.EstimationCategory = entry.FormulaClassification;
                estimationRow.EstimationBreakup = entry.EstimateGroupingOrder;
                estimationRow.FormulaName = entry.FormulaName;
                estimationRow.FormulaCalculation = entry.DisplayValue;
                estimationRow.FormulaCalculationUnit = entry.DisplayValueUnit;
                estimationRow.MBAID = entry.MBAAssociationID;
                estimationRow.JobName = jobName;
                // A new GUID is made for each row on each run, so estimation IDs differ between
                // runs even when the job has not changed.
                estimationRow.EstimationID = Guid.NewGuid();
                estimationRow.Selection = entry.EntitySelection;
            }
        }
    }
}
