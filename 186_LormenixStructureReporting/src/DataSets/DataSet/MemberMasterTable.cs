/*
 * Describes the "MemberMaster" data set to the report engine: its fixed name, localized title,
 * description and category, the query parameters it accepts, and how its rows are created or
 * copied. NewRow hands back a blank row, while GetNewCopiedRow both copies a row and adds the copy
 * to this table.
 */
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class MemberMasterTable : BaseReportingTable
    {
        #region Properties

        /// <summary>
        /// The data set name is a fixed key, while the three texts below are looked up through
        /// ReportStrings on each read.
        /// </summary>
        public override string DataSetName { get { return "MemberMaster"; } }
        public override string DataSetDisplayName { get { return ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_Title); } }
        public override string DataSetDescription { get { return ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_Description); } }
        public override string DataSetCategory { get { return ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_Category); } }

        /// <summary>
        /// Both return true in every case, so neither check hides this data set or limits it by
        /// licensing.
        /// </summary>
        public override bool ValidLicensing { get { return true; } }
        public override bool IsVisible { get { return true; } }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new list is built on each read, so a caller that edits it does not change
                // later results.
                return new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_OutputCostType_Param_Title), ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_OutputCostType_Param_Desc)),
                    new QueryParameterDescriptor("IncludeBeams", ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeBeams_Param_Title), ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeBeams_Param_Desc)),
                    new QueryParameterDescriptor("IncludeWallMembers", ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeWallMembers_Param_Title), ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeWallMembers_Param_Desc)),
                    new QueryParameterDescriptor("IncludeFloorTrussAccessories", ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeFloorTrussAccessories_Param_Title), ReportStrings.Text(ReportStrings.ID.IDS_Report_DataSet_MemberMaster_IncludeFloorTrussAccessories_Param_Desc)),
                };
            }
        }

        #endregion

        public override IDataRow NewRow()
        {
            // The row is not added to the table here, unlike in GetNewCopiedRow.
            return new MemberMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // A null row or a row of any other type fails this test, so the method returns null
            // and adds nothing.
            if (rowToCopy is MemberMasterRow)
            {
                MemberMasterRow newclone = new MemberMasterRow((MemberMasterRow)rowToCopy);
                // The copy joins this table before it is returned.
                Add(newclone);
                return newclone;
            }
            return null;
        }
    }
}
