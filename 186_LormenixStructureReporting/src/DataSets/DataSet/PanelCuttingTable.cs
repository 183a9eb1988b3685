/*
 * Describes the panel cutting data set to the report engine: its identifier, localized display
 * name, description and category, the query parameters a template can set, and how its rows are
 * created. NewRow hands back a fresh PanelCuttingRow without adding it. GetNewCopiedRow copies an
 * existing row and also adds the copy to this table.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class PanelCuttingTable : BaseReportingTable, ICreateNotchingRows, IReportingTable
    {
        /// <summary>
        /// DataSetName is a fixed string. The three properties below instead look up localized text
        /// each time they are read, so they follow the current string resources.
        /// </summary>
        public override string DataSetName => "PanelCutting";
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Header);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Description);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Category);

        /// <summary>
        /// Both flags are the constant true, so this table never reports itself as unlicensed or
        /// hidden.
        /// </summary>
        public override bool ValidLicensing
        {
            get { return true; }
        }
        public override bool IsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// A new list of nine descriptors is built on every read, so a caller that modifies the
        /// returned list does not change what later reads return. Each descriptor pairs a parameter
        /// key with localized header and description text.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                return new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("MultiPlyStudsAreSubcomponents", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_MultiPlyStudsAreSubcomponents_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_MultiPlyStudsAreSubcomponents_Description)),
                    new QueryParameterDescriptor("GroupByBundle", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_GroupByBundle_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_GroupByBundle_Description)),
                    new QueryParameterDescriptor("IncludeWallTypes", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_IncludeWallTypes_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_IncludeWallTypes_Description)),
                    new QueryParameterDescriptor("IncludePanelInformation", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_PanelInformation_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_PanelInformation_Description)),
                    new QueryParameterDescriptor("IncludeNonPanelInformation", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_NonPanelInformation_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_NonPanelInformation_Description)),
                    new QueryParameterDescriptor("IncludeHeaderInformation", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_HeaderInformation_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_HeaderInformation_Description)),
                    new QueryParameterDescriptor("IncludeHoleInformation", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_HoleInformation_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Include_HoleInformation_Description)),
                    new QueryParameterDescriptor("Context", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Context_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Context_Description)),
                    new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Output_Costing_Header), ReportStrings.Text(ReportStrings.ID.ReportTemplate_DataSet_PanelCutting_Param_Output_Costing_Description))
                };
            }
        }

        /// <summary>
        /// The returned row is not added to the table; the caller decides whether to add it.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new PanelCuttingRow();
        }

        /// <summary>
        /// Only a PanelCuttingRow can be copied: the copy constructor takes its values, then the
        /// new row is added to this table and returned. Any other row type, or null, fails the is
        /// check, so nothing is added and null is returned, which callers must check.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is PanelCuttingRow)
            {
                var newPanelCuttingRow = new PanelCuttingRow(rowToCopy as PanelCuttingRow);
                Add(newPanelCuttingRow);
                return newPanelCuttingRow;
            }

            return null;
        }
    }
}
