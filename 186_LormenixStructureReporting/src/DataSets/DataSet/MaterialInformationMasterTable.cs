/*
 * Describes the MaterialInformationMaster report data set to the reporting engine: a fixed key
 * name, localized text looked up through ReportStrings, the query parameters a report may pass,
 * and how rows are made. Rows are MaterialInformationMasterRow instances. NewRow hands back a new
 * one, while GetNewCopiedRow duplicates an existing row and also passes the duplicate to Add.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class MaterialInformationMasterTable : BaseReportingTable
    {
        /// <summary>
        /// Fixed key for the data set, unlike the display, description and category text below,
        /// which are looked up in ReportStrings on every read.
        /// </summary>
        public override string DataSetName => "MaterialInformationMaster";

        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_DataSetDisplayName);

        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_DataSetDescription);

        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_DataSetCategory);

        public override bool ValidLicensing => true;

        public override bool IsVisible => true;

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new list is built on every read, so a caller that changes the returned list
                // does not affect what the next caller gets. Each descriptor pairs a parameter
                // key, such as "OutputCostingAs", with its localized name and description.
                List<QueryParameterDescriptor> toReturn = new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("OutputSetting", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_OutputSetting_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_OutputSetting_Description)),
                    new QueryParameterDescriptor("MaterialListReportType", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_MaterialListReportType_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_MaterialListReportType_Description)),
                    new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_CostingCalculationType_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_CostingCalculationType_Description)),
                    new QueryParameterDescriptor("UseJobSettings", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_UseJobSettings_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_UseJobSettings_Description)),
                    new QueryParameterDescriptor("IncludePlanViewMaterialData", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludePlanViews_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludePlanViews_Description)),
                    new QueryParameterDescriptor("IncludeMaterialCostingData", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludeMaterialCosting_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludeMaterialCosting_Description)),
                    new QueryParameterDescriptor("IncludeConnectorCostingData", ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludeConnectorCosting_Name), ReportStrings.Text(ReportStrings.ID.DataSet_MaterialInformationMaster_IncludeConnectorCosting_Name))
                };
                return toReturn;
            }
        }

        public MaterialInformationMasterTable()
        {
        }


        /// <summary>
        /// Returns a new MaterialInformationMasterRow without adding it to this table, unlike
        /// GetNewCopiedRow.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new MaterialInformationMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only rows of this data set's own row type are copied. The copy is made by the row's
            // copy constructor and passed to Add before it is returned.
            if (rowToCopy is MaterialInformationMasterRow)
            {
                MaterialInformationMasterRow toReturn = new MaterialInformationMasterRow(rowToCopy as MaterialInformationMasterRow);
                Add(toReturn);
                return toReturn;
            }
            // Any other row type, or a null row, yields null and nothing is added.
            return null;
        }
    }
}
