/*
 * Describes the stacking placement data set to the reporting engine: a fixed name, localized
 * display text and category, visibility, a licence gate, no query parameters, and row creation.
 * NewRow builds a fresh row without adding it, whereas GetNewCopiedRow also adds the copy to this
 * table.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class StackingPlacementTable : BaseReportingTable
    {
        public override string DataSetName => "StackingPlacement";

        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.Data_Manager_Stacking_Placement);

        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.Data_Manager_Stacking_Placement_Description);

        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.Data_Manager_Stacking_Category);

        /// <summary>
        /// IsVisible is always true, but the data set counts as valid only when the DataManager
        /// licence option is selected.
        /// </summary>
        public override bool ValidLicensing => SecurityChecker.IsOptionSelected(LicenseCategory.DataManager);

        public override bool IsVisible => true;

        public StackingPlacementTable()
        {

        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new empty list is built on every read, so callers get no parameters, and
                // changes to the returned list are not kept.
                List<QueryParameterDescriptor> parameters = new List<QueryParameterDescriptor>();
                return parameters;
            }
        }

        public override OfsDataProvider.IDataRow NewRow()
        {
            return new StackingPlacementRow();
        }

        public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
        {
            // The type test also fails for null, so a null row or a row of any other type returns
            // null and nothing is added.
            if (rowToCopy is StackingPlacementRow)
            {
                var newRow = new StackingPlacementRow(rowToCopy as StackingPlacementRow);
                Add(newRow);
                return newRow;
            }
            return null;
        }
    }
}
