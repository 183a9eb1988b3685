/*
 * Describes the "PreLevel" data set of PreLevelRow objects, which has no query parameters. NewRow
 * creates a blank row, while GetNewCopiedRow copies a PreLevelRow and adds the copy to this table.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class PreLevelTable : OfsDataProvider.BaseReportingTable
    {
        public override string DataSetName { get { return "PreLevel"; } }
        public override string DataSetDisplayName { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_PreLevelName); } }
        public override string DataSetDescription { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_PreLevelDescription); } }
        public override string DataSetCategory { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_PreLevelCategory); } }
        /// <summary>
        /// Always false with no license option checked, unlike the Bundle tables, which ask
        /// SecurityChecker about the Manufacturing option.
        /// </summary>
        public override bool ValidLicensing { get { return false; } }
        public override bool IsVisible { get { return true; } }
        /// <summary>
        /// A new, empty list on each read.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters { get { return new List<QueryParameterDescriptor>() { }; } }

        public PreLevelTable()
        {
        }

        public override OfsDataProvider.IDataRow NewRow()
        {
            return new PreLevelRow();
        }

        /// <summary>
        /// A null or non-PreLevelRow argument gives null and leaves the table unchanged.
        /// </summary>
        public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
        {
            var sourceRow = rowToCopy as PreLevelRow;
            if (sourceRow != null)
            {
                var copiedRow = new PreLevelRow(sourceRow);
                Add(copiedRow);
                return copiedRow;
            }
            return null;
        }
    }
}
