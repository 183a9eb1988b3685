/*
 * Describes the NotchMaster data set to the reporting engine and makes its NotchMasterRow rows.
 * NewRow returns a new row, and GetNewCopiedRow returns a copy that is also passed to Add.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class NotchMasterTable : BaseReportingTable
    {
        
        public override string DataSetName => "NotchMaster";
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.DataSet_NotchMasterTable_DataSetDisplayName);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.DataSet_NotchMasterTable_DataSetDescription);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.DataSet_NotchMasterTable_DataSetCategory);

        public override bool ValidLicensing => true;

        public override bool IsVisible => true;

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // This data set takes no query parameters. A fresh empty list is returned on every
                // read.
                List<QueryParameterDescriptor> toReturn = new List<QueryParameterDescriptor>();
                return toReturn;
            }
        }

        public NotchMasterTable()
        {
        }


        public override IDataRow NewRow()
        {
            return new NotchMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Copies only NotchMasterRow instances and passes the copy to Add. Any other type, or
            // null, returns null and nothing is added.
            if (rowToCopy is NotchMasterRow)
            {
                NotchMasterRow toReturn = new NotchMasterRow(rowToCopy as NotchMasterRow);
                Add(toReturn);
                return toReturn;
            }
            return null;
        }
    }

}
