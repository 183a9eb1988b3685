/*
 * Describes the FloorPanelItems data set and produces its rows as FloorPanelItemsRow instances.
 * Its name is a fixed key, its display name, description and category come from ReportStrings.Text
 * on each access, and it declares no query parameters.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorPanelItemsTable : BaseReportingTable
    {
        public override string DataSetName => "FloorPanelItems";
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelItemsTable_DisplayName);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelItemsTable_Description);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.DS_FloorPanelItemsTable_Category);
        public override bool ValidLicensing => true;
        public override bool IsVisible => true;
        /// <summary>
        /// A new empty list is built on every read, so callers that add to it change nothing stored
        /// in the table.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>
        {
        };


        public FloorPanelItemsTable()
        {
        }

        public override IDataRow NewRow()
        {
            return new FloorPanelItemsRow();
        }


        /// <summary>
        /// Returns null without adding anything unless rowToCopy is a FloorPanelItemsRow. Otherwise
        /// the copy joins this table and is returned.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is FloorPanelItemsRow)
            {
                var newRow = new FloorPanelItemsRow(rowToCopy as FloorPanelItemsRow);
                Add(newRow);
                return newRow;
            }

            return null;
        }
    }
}
