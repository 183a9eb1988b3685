/*
 * Describes the "FEMFloorSystem" report data set and makes its rows. It gives a fixed identifier
 * and a localized name, description and category. It reports the data set as always licensed and
 * visible, with no query parameters, and creates new or copied FEMFloorSystemRow rows.
 */
using System.Collections.Generic;
using System.Data;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FEMFloorSystemTable : BaseReportingTable
    {
        public override string DataSetName { get { return "FEMFloorSystem"; } }
        public override string DataSetDisplayName { get { return ReportStrings.Text(ReportStrings.ID.FEMFLOORSTSTEM_DATASET_NAME); } }
        public override string DataSetDescription { get { return ReportStrings.Text(ReportStrings.ID.FEMFLOORSYSTEM_DATASET_DESCRIPTION); } }
        public override string DataSetCategory { get { return ReportStrings.Text(ReportStrings.ID.MASTER_QUERY_CATEGORY); } }

        public override bool ValidLicensing { get { return true; } }
        public override bool IsVisible { get { return true; } }
        /// <summary>
        /// A new empty list is built on each read, so callers get no parameters and can't change
        /// shared state through it.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters { get { return new List<QueryParameterDescriptor>(); } }

        public override IDataRow NewRow()
        {
            return new FEMFloorSystemRow();
        }
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only a FEMFloorSystemRow is copied; for any other row type, or null, the method
            // returns null and adds nothing. A successful copy is added to this table through
            // base.Add before it is returned.
            if (rowToCopy is FEMFloorSystemRow)
            {
                FEMFloorSystemRow newRow = new FEMFloorSystemRow(rowToCopy as FEMFloorSystemRow);
                base.Add(newRow);
                return newRow;
            }
            return null;
        }
    }
}
