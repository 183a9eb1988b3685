/*
 * Fills the FEMFloorSystem table with one row per building level, taken from the engineering
 * process manager's floor performance data. The engine gets the table from CreateTable and passes
 * it to DoQuery, which casts it back to that type. DoQuery looks up the job portal, finds the
 * manager by interface type and walks its LevelList. For each level it copies the modeled and
 * selected material, rating, cost change and percent change values for both the floor system and
 * the decking.
 */
using System.Collections.Generic;
using System.Data;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.DataSets.Job_Queries
{
    class FEMFloorSystemsQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            // The engine looks up this query under this key.
            get { return "FEMFloorSystems_Master"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                // Only the model-service data context is offered as the preferred source.
                return new DataContextType[] { DataContextType.ModelService };
            }
        }

        public override IReportingTable CreateTable()
        {
            return new DataSet.FEMFloorSystemTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            // DoQuery relies on being handed the table that CreateTable made, so this cast finds
            // the expected type.
            DataSet.FEMFloorSystemTable table = dataTable as DataSet.FEMFloorSystemTable;
            IJob job;
            string jobName;
            IJobPortalEx portal;
            JobUtils.GetJobInfo(out portal, out job, out jobName);
            // The manager is found by asking the portal's manager collection for this interface
            // type.
            IEngineeringProcessManager processManager = portal.Managers.FindManager(typeof(IEngineeringProcessManager)) as IEngineeringProcessManager;

            // The job-wide totals go only on the first row. For three levels, only the first
            // level's row gets TotalCostChange and TotalPercentageChange, and the other two leave
            // them unset, so the report shows the total once.
            bool setCostChange = false;
            foreach (Daldaren.Shared.FloorPerformanceReportPropertiesData item in processManager.LevelList)
            {
                DataSet.FEMFloorSystemRow row = new DataSet.FEMFloorSystemRow();
                row.LevelName = item.LevelName;
                row.FloorSystems = item.FloorSystems;
                row.ModeledMaterials = item.ModeledMaterials;
                row.Rating = item.ModeledMaterialRating;
                row.SelectedMaterials = item.SelectedMaterial;
                row.SelectedMaterialRating = item.SelectedMaterialRating;
                row.CostChange = item.CostChange;
                row.PercentChange = item.PercentChange;
                row.ModeledMaterialsDecking = item.ModeledMaterialsDecking;
                row.RatingDecking = item.ModeledMaterialRatingDecking;
                row.SelectedMaterialRatingDecking = item.SelectedMaterialRatingDecking;
                row.SelectedMaterialsDecking = item.SelectedMaterialsDecking;
                row.CostChangeDecking = item.CostChangeDecking;
                row.PercentChangeDecking = item.PercentChangeDecking;

                if (!setCostChange)
                {
                    row.TotalCostChange = item.TotalCostChange;
                    row.TotalPercentageChange = item.TotalPercentageChange;
                    setCostChange = true;
                }

                table.Add(row);
            }
        }
    }
}
