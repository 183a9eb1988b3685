/*
 * Describes the Costing data set for the reporting engine: its fixed internal name, localized
 * display texts, the license option that enables it, its visibility and the query parameters it
 * accepts. Rows are CostingRow objects; NewRow only creates one, while GetNewCopiedRow copies an
 * existing CostingRow and also adds the copy to this table.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Security;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class CostingTable : BaseReportingTable, ICreateLooseMemberRows, ICreateSheathingFastenerCostingRows
    {

        /// <summary>
        /// A fixed identifier that is not localized, unlike the display name, description and
        /// category, which are looked up through ReportStrings.
        /// </summary>
        public override string DataSetName
        {
            get { return "Costing"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.CostingTable_DataSetDisplayName); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.CostingTable_DataSetDescription); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.CostingTable_DataSetCategory); }
        }

        /// <summary>
        /// Available only when the CostingTab license option is selected, checked each time the
        /// property is read.
        /// </summary>
        public override bool ValidLicensing
        {
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.CostingTab); }
        }

        public override bool IsVisible
        {
            get
            {
                // Unconditionally visible, unlike ValidLicensing, which depends on the license
                // check.
                return true;
            }
        }
        /// <summary>
        /// Each read builds a new list of seven descriptors, each with a key, a localized name and
        /// a localized description, so callers can change the returned list without affecting later
        /// reads.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                return new List<QueryParameterDescriptor>()
                {
                    new QueryParameterDescriptor(
                    "IncludeLaborWorkTypes",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeLaborWorkTypes_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeLaborWorkTypes)),
                    new QueryParameterDescriptor(
                    "IncludeWasteFactor",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeWasteFactor_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeWasteFactor)),
                    new QueryParameterDescriptor(
                    "WallTypes",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_WallTypes),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_WallTypes)),
                    new QueryParameterDescriptor(
                    "IncludeBeams",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeBeams_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeBeams)),
                    new QueryParameterDescriptor(
                    "IncludePosts",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludePosts_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludePosts)),
                    new QueryParameterDescriptor(
                    "GroupByBundle",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_GroupByBundle_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_GroupByBundle)),
                    new QueryParameterDescriptor(
                    "OutputCostingAs",
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_OutputCostingAs_Name),
                    ReportStrings.Text(ReportStrings.ID.QueryParameter_OutputCostingAs))
                };
            }
        }

        public CostingTable()
        { }

        /// <summary>
        /// Returns a new empty CostingRow without adding it to the table; the caller must add it.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new CostingRow();
        }

        /// <summary>
        /// Unlike NewRow, this adds the copy to the table before returning it.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only CostingRow instances are copied, through the CostingRow copy constructor.
            if (rowToCopy is CostingRow)
            {
                var newRow = new CostingRow(rowToCopy as CostingRow);
                Add(newRow);
                return newRow;
            }
            // Any other row type, or null, gives null, and nothing is added to the table.
            return null;
        }
    }
}
