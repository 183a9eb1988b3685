/*
 * Describes the "BundlePanel" report data set with a fixed name, localized display text, a license
 * check and no query parameters. It builds BundlePanelRow objects either blank or as copies that
 * it adds to itself.
 */
using System.Collections.Generic;
using Daldaren.Security;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class BundlePanelTable : OfsDataProvider.BaseReportingTable
    {
        public override string DataSetName { get { return "BundlePanel"; } }
        public override string DataSetDisplayName { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundlePanelName); } }
        public override string DataSetDescription { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundlePanelDescription); } }
        public override string DataSetCategory { get { return ReportStrings.Text(ReportStrings.ID.DataSetBase_BundlePanelCategory); } }
        /// <summary>
        /// True only while SecurityChecker reports the Manufacturing option as selected, and
        /// checked again on every read.
        /// </summary>
        public override bool ValidLicensing { get { return SecurityChecker.IsOptionSelected(LicenseCategory.Manufacturing); } }
        public override bool IsVisible { get { return true; } }
        public override List<QueryParameterDescriptor> QueryParameters { get { return new List<QueryParameterDescriptor>() { }; } }

        public BundlePanelTable()
        {
        }

        public override OfsDataProvider.IDataRow NewRow()
        {
            return new BundlePanelRow();
        }

        /// <summary>
        /// Returns null and adds nothing when rowToCopy is null or not a BundlePanelRow, since the
        /// as cast yields null for both. Otherwise the copy is added to this table before it is
        /// returned, unlike NewRow, which only creates a row.
        /// </summary>
        public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
        {
            var sourceRow = rowToCopy as BundlePanelRow;
            if (sourceRow != null)
            {
                var copiedRow = new BundlePanelRow(sourceRow);
                Add(copiedRow);
                return copiedRow;
            }
            return null;
        }
    }
}
