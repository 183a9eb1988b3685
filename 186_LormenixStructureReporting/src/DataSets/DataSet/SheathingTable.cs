/*
 * Describes the sheathing data set to the report engine: its fixed name, its localized display
 * text, the three query parameters it takes, and how to make empty or copied SheathingRow rows.
 * Whether the set is licensed is decided by a security check rather than fixed.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class SheathingTable : BaseReportingTable
    {
        public override string DataSetName => "Sheathing";

        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.Entity_Sheathing);

        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.Entity_SheathingDescription);

        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.Entity_SheathingCategory);

        /// <summary>
        /// This is evaluated on each read, so the answer follows the current state of the license
        /// option instead of being cached when the table is built.
        /// </summary>
        public override bool ValidLicensing => SecurityChecker.IsOptionSelected(LicenseCategory.CategoryWitness);

        public override bool IsVisible => true;

        /// <summary>
        /// A fresh list of three descriptors is built on every read, so changes a caller makes to
        /// it are not seen by later reads.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>
        {
	        new QueryParameterDescriptor("GroupBySelected", ReportStrings.Text(ReportStrings.ID.QueryParameter_SheathingGroupBySelected), ReportStrings.Text(ReportStrings.ID.QueryParameterDescription_SheathingGroupBySelected)),
            new QueryParameterDescriptor("IncludeWallTypes", ReportStrings.Text(ReportStrings.ID.QueryParameter_SheathingIncludeWallTypes), ReportStrings.Text(ReportStrings.ID.QueryParameterDescription_SheathingIncludeWallTypes)),
            new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.QueryParameter_SheathingOutputCostingAs), ReportStrings.Text(ReportStrings.ID.QueryParameterDescription_SheathingOutputCostingAs))
        };

        public SheathingTable() { }

        public override IDataRow NewRow() => new SheathingRow();

        /// <summary>
        /// A null or non-SheathingRow argument yields null, and nothing is added. Otherwise the
        /// copy is appended to this table and returned.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
	        if (rowToCopy is not SheathingRow) return null;
	        var row = new SheathingRow(rowToCopy as SheathingRow);
	        Add(row);
	        return row;
        }

    }
}
