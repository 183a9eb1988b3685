/*
 * Describes the "Bundle" report data set and creates BundleRow objects for it. NewRow makes a
 * blank row, while GetNewCopiedRow makes a copy and also adds it to this table. The data set is
 * offered only under the Manufacturing license option and declares two query parameters.
 */
using System.Collections.Generic;
using Daldaren.Security;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class BundleTable : OfsDataProvider.BaseReportingTable
    {
        /// <summary>
        /// A fixed, unlocalized identifier, while the display name, description and category below
        /// are looked up through ReportStrings.
        /// </summary>
        public override string DataSetName { get { return "Bundle"; } }
        public override string DataSetDisplayName { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundleName); } }
        public override string DataSetDescription { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundleDescription); } }
        public override string DataSetCategory { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundleCategory); } }
        public override bool ValidLicensing { get { return SecurityChecker.IsOptionSelected(LicenseCategory.Manufacturing); } }
        public override bool IsVisible { get { return true; } }
        /// <summary>
        /// Built anew on each read, so each caller gets its own list. It holds two parameters,
        /// IncludePlacement and IncludeSummary, each with localized name and description text.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                return new List<QueryParameterDescriptor>()
                {
                    new QueryParameterDescriptor("IncludePlacement", ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludePlacementName), ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludePlacementDescription)),
                    new QueryParameterDescriptor("IncludeSummary", ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeSummaryName), ReportStrings.Text(ReportStrings.ID.QueryParameter_IncludeSummaryDescription))
                };
            }
        }

        public BundleTable()
        {
        }

        public override OfsDataProvider.IDataRow NewRow()
        {
            return new BundleRow();
        }

        /// <summary>
        /// Returns null and adds nothing unless rowToCopy is a BundleRow, which rules out null. The
        /// copy comes from BundleRow's copy constructor, so its ThisRow refers to the copy.
        /// </summary>
        public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
        {
            var sourceRow = rowToCopy as BundleRow;
            if (sourceRow != null)
            {
                var copiedRow = new BundleRow(sourceRow);
                Add(copiedRow);
                return copiedRow;
            }
            return null;
        }
    }
}
