/*
 * Defines the "PickList" data set for the report engine on top of BaseReportingTable. It gives the
 * set's fixed name, its localized display name, description and category, and reports it as
 * licensed and visible. It lists seven query parameters, each built from a key and looked-up
 * strings. It also creates PickListRow instances, either empty or copied from an existing row.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Rows of this table are PickListRow objects; other row types are refused when copying.
    /// </summary>
    public class PickListTable : BaseReportingTable
    {
        public override string DataSetName
        {
            get
            {
                // Fixed key that stays the same in every language, unlike the display name,
                // description and category, which come from ReportStrings.
                return "PickList";
            }
        }

        public override string DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_NAME);
            }
        }

        public override string DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_DESC);
            }
        }

        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_CATEGORY);
            }
        }

        public override bool ValidLicensing
        {
            get
            {
                // Returns true without checking any licence, so licensing never hides this data
                // set.
                return true;
            }
        }

        public override bool IsVisible
        {
            get
            {
                return true;
            }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new list is built on every read, so a caller that changes the returned list
                // does not affect later reads. The first argument of each descriptor is the
                // parameter key, and the other two are looked-up strings.
                return new List<QueryParameterDescriptor>()
                {
                                      new QueryParameterDescriptor("MaterialGroup", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_MATERIALGROUP_LABEL), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_MATERIALGROUP_LABEL)),
                                      new QueryParameterDescriptor("IncludeWallSheathing", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEWALLSHEATHING_OPTION), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEWALLSHEATHING_LABEL)),
                                      new QueryParameterDescriptor("IncludeFloorSheathing", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEFLOORSHEATHING_OPTION), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEFLOORSHEATHING_LABEL)),
                                      new QueryParameterDescriptor("IncludeRoofSheathing", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEROOFSHEATHING_OPTION), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDEROOFSHEATHING_LABEL)),
                                      new QueryParameterDescriptor("IncludeCustomSectionSheathing", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDECUSTOMSECTIONSHEATHING_LABEL), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_INCLUDECUSTOMSECTIONSHEATHING_MESSAGE)),
                                      new QueryParameterDescriptor("ConsolidateBy", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_CONSOLIDATEBY_LABEL), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_CONSOLIDATEBY_MESSAGE)),
                                      new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_COSTINGOPTION_LABEL), ReportStrings.Text(ReportStrings.ID.REPORTSTRINGID_STRUCTURE_REPORTS_RECORD_PICKLIST_QPARAMS_COSTINGOPTION_MESSAGE))
                                  };
            }
        }

        public PickListTable()
        {
        }

        /// <summary>
        /// Creates an empty row without adding it to this table; GetNewCopiedRow, by contrast, adds
        /// the row it creates.
        /// </summary>
        public override IDataRow NewRow()
        {
            return (IDataRow)new PickListRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only a PickListRow can be copied. Any other type, including null, fails this test,
            // so the method returns null and adds nothing to the table.
            if (rowToCopy is PickListRow)
            {
                // The copy is built by PickListRow's constructor from the source row.
                PickListRow pickListRow = new PickListRow(rowToCopy as PickListRow);
                // The copy is added to this table before it is returned, so the caller gets a row
                // that is already in the table.
                this.Add((IDataRow)pickListRow);
                return (IDataRow)pickListRow;
            }
            else
                return (IDataRow)null;
        }
    }
}
