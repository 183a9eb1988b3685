/*
 * Describes the ComponentMaster data set to the report engine and creates its rows as
 * ComponentMasterRow objects. DataSetName is a fixed key, while the display name, description and
 * category are looked up through ReportStrings on every read. The set is always licensed and
 * visible and takes no query parameters.
 */
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class ComponentMasterTable : BaseReportingTable
    {
        public override string DataSetName
        {
            get { return "ComponentMaster"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.IDS_DATA_SET_DISPLAY_NAME_COMPONENT_MASTER); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.IDS_DATA_SET_DESCRIPTION_COMPONENT_MASTER); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.IDS_DATA_SET_CATEGORY_COMPONENT_MASTER); }
        }

        public override bool ValidLicensing
        {
            get { return true; }
        }

        public override bool IsVisible
        {
            get { return true; }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            // A new empty list is built on each read, so anything a caller adds to it has no
            // effect on later callers.
            get { return new List<QueryParameterDescriptor> { }; }
        }
        public ComponentMasterTable()
            : base()
        {
        }
        /// <summary>
        /// Returns an empty row without adding it to the table, unlike GetNewCopiedRow.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new ComponentMasterRow();
        }

        /// <summary>
        /// Copies only a ComponentMasterRow, through its copy constructor; the copy is added to
        /// this table and returned. A null or differently typed row returns null and adds nothing.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            ComponentMasterRow newRow = rowToCopy as ComponentMasterRow;
            if (newRow != null)
            {
                ComponentMasterRow retVal = new ComponentMasterRow(newRow);
                Add(retVal);
                return retVal;
            }
            return null;
        }
    }
}
