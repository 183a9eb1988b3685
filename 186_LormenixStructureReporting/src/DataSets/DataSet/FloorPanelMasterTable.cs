/*
 * Describes the FloorPanelMaster data set and produces its FloorPanelMasterRow rows. DataSetName
 * is a fixed key, the display texts are resolved through ReportStrings.Text on every access, and
 * the set needs no query parameters.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorPanelMasterTable : BaseReportingTable
    {
        public override string DataSetName => "FloorPanelMaster";
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelMasterTable_DisplayName);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelMasterTable_Description);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelMasterTable_Category);
        public override bool ValidLicensing => true;
        public override bool IsVisible => true;
        public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>
        {
        };


        public FloorPanelMasterTable()
        {
        }

        /// <summary>
        /// Returns a row whose fields have already been registered with their defaults by the
        /// FloorPanelMasterRow constructor.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new FloorPanelMasterRow();
        }


        /// <summary>
        /// Only a FloorPanelMasterRow is copied, and the copy is added to this table and returned.
        /// Any other row, or null, gives null and leaves the table unchanged.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is FloorPanelMasterRow)
            {
                var newRow = new FloorPanelMasterRow(rowToCopy as FloorPanelMasterRow);
                Add(newRow);
                return newRow;
            }

            return null;
        }
    }
}
