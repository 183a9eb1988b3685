/*
 * Reports the job's roof chord design loads as a single row. The top and bottom chord live and
 * dead loads are read from the building code of the job's engineering setup and converted into the
 * report's internal pressure units.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.Truss
{
    public class JobSettingQuery : BaseQuery
    {
        #region Public functions

        public override string ReportingEngineKey
        {
            get
            {
                return "Truss.JobSettings";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            // An empty preferred-type list; DoQuery draws on job-wide settings and never reads the
            // context parts.
            get { return new DataContextType[] { }; }
        }

        public override bool IsLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.CommonReportingInterface);
            }
        }

        public override IReportingTable CreateTable()
        {
            return new SettingInfoTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var settingInfoTable = (SettingInfoTable)dataTable;
            IJobPortalEx portal;
            IJob modelJob;
            string parentID;
            // Only the job is used; the portal and parent ID outputs are ignored.
            JobUtils.GetJobInfo(out portal, out modelJob, out parentID);

            var row = new SettingInfoRow();
            // Each load is first read from suite units with the default units instance, then
            // converted for the report with the units field, which holds that same default
            // instance.
            row.RoofLoadingTopChordLiveLoad = ConvertUtils.ConvertPressureToReportInternal(units, UnitsFactory.DefaultInstance.PressureFromSuite(modelJob.EngineeringSetup.BuildingCode.RoofTopChordLiveLoad));
            row.RoofLoadingTopChordDeadLoad = ConvertUtils.ConvertPressureToReportInternal(units, UnitsFactory.DefaultInstance.PressureFromSuite(modelJob.EngineeringSetup.BuildingCode.RoofTopChordDeadLoad));
            row.RoofLoadingBottomChordLiveLoad = ConvertUtils.ConvertPressureToReportInternal(units, UnitsFactory.DefaultInstance.PressureFromSuite(modelJob.EngineeringSetup.BuildingCode.RoofBottomChordLiveLoad));
            row.RoofLoadingBottomChordDeadLoad = ConvertUtils.ConvertPressureToReportInternal(units, UnitsFactory.DefaultInstance.PressureFromSuite(modelJob.EngineeringSetup.BuildingCode.RoofBottomChordDeadLoad));
          
            // Exactly one row is added per run, whatever parts are passed.
            settingInfoTable.Add(row);
        }

        private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

        #endregion Public functions
    }
}
