/*
 * Describes the HeaderJack data set to the report engine: a fixed internal name, localized display
 * texts, a license check and three query parameters. It also creates new HeaderJackRow instances
 * and copies existing ones.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class HeaderJackTable : BaseReportingTable
    {
        #region DataSet Properties

        /// <summary>
        /// Returned as a literal rather than through ReportStrings, so it does not change with
        /// language, unlike the display name, description and category.
        /// </summary>
        public override string DataSetName
        {
            get { return "HeaderJack"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSN_HEADER_JACK); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSD_HEADER_JACK); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSC_LIST); }
        }

        #region licenses
        public override bool ValidLicensing
        {
            // The data set counts as licensed only when the Desktop_Wall option is selected.
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.Desktop_Wall); }
        }
        #endregion

        #region visibility
        public override bool IsVisible { get { return true; } }
        #endregion

        #region query parameters
        public override List<QueryParameterDescriptor> QueryParameters
        {
            // Builds a new list on every read, so a caller that changes it does not affect later
            // reads.
            get
            {
                return new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("IncludePads", ReportStrings.Text(ReportStrings.ID.DSH_OPT_INCLUDE_PADS), ReportStrings.Text(ReportStrings.ID.DSH_OPT_INCLUDE_PADS)),
                    new QueryParameterDescriptor("GroupByBundle", ReportStrings.Text(ReportStrings.ID.DSP_OPT_GROUP_BY_BUNDLE), ReportStrings.Text(ReportStrings.ID.DSH_OPT_GROUP_BY_BUNDLE)),
                    new QueryParameterDescriptor("WallTypes", ReportStrings.Text(ReportStrings.ID.DSP_OPT_WALL_TYPES), ReportStrings.Text(ReportStrings.ID.DSH_OPT_WALL_TYPES))
                };
            }
        }
        #endregion

        #endregion // DataSet Properties


        public HeaderJackTable() : base()
        {
        }

        #region constructor/copy methods

        /// <summary>
        /// Returns a blank row holding HeaderJackRow's defaults without adding it to this table,
        /// unlike GetNewCopiedRow.
        /// </summary>
        public override IDataRow NewRow()
        {
            var row = new HeaderJackRow();
            return row;
        }

        /// <summary>
        /// Copies only a HeaderJackRow, adds the copy to this table and returns it; any other row
        /// type, or null, returns null and leaves the table unchanged.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            var headerAndJackRowToCopy = rowToCopy as HeaderJackRow;
            if (headerAndJackRowToCopy != null)
            {
                var row = new HeaderJackRow(headerAndJackRowToCopy);
                this.Add(row);
                return row;
            }
            return null;
        }
        #endregion
    }
}
