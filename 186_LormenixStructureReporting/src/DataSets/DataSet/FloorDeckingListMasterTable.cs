/*
 * Describes the FloorDeckingListMaster data set to the reporting base table and produces its rows.
 * DataSetName is a fixed key, while the display name, description and category are looked up
 * through ReportStrings.Text on each access. The set takes no query parameters and is always
 * visible and licensed.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorDeckingListMasterTable : BaseReportingTable
    {
        public override string DataSetName => "FloorDeckingListMaster";
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.DS_FloorDeckingListMasterTable_DisplayName);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.DS_FloorDeckingListMasterTable_Description);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.DS_FloorDeckingListMasterTable_Category);
        public override bool ValidLicensing => true;
        public override bool IsVisible => true;
        /// <summary>
        /// A new empty list is built on every read, so anything a caller adds to it is not kept by
        /// the table.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>
        {
        };


        public FloorDeckingListMasterTable()
        {
        }

        public override IDataRow NewRow()
        {
            return new FloorDeckingListMasterRow();
        }


        /// <summary>
        /// Copies only FloorDeckingListMasterRow instances, and the copy is added to this table
        /// before it is returned. Any other row type, or null, yields null and adds nothing.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is FloorDeckingListMasterRow)
            {
                var newRow = new FloorDeckingListMasterRow(rowToCopy as FloorDeckingListMasterRow);
                Add(newRow);
                return newRow;
            }

            return null;
        }
    }
}
