namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    using System.Collections.Generic;

    using LormeNix.Reporting.ReportEngine.DataProvider;

    using Structure.Reporting.OfsDataProvider;
    using Structure.Reporting.OfsDataProvider.ReportingStrings;

    /// <summary>
    /// Represents all the levels of a panel
    /// </summary>
    public class LevelMasterTable : BaseReportingTable
    {
        /// <summary>
        /// Override of DataSet Name
        /// </summary>
        public override string DataSetName
        {
            // The builder and other datasets can refer to this set by this fixed key, so renaming
            // it can break that link; the display name below is the part meant to change.
            get { return "LevelMaster"; }
        }

        /// <summary>
        /// The data name presented to the user in builder
        /// </summary>
        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.LevelMasterTable_LevelMaster_Name); }
        }

        /// <summary>
        /// The data set description for builder
        /// </summary>
        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.LevelMasterTable_LevelMaster_Descp); }
        }

        /// <summary>
        /// data sets category
        /// </summary>
        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.LevelMasterTable_LevelMaster_Cat); }
        }

        /// <summary>
        /// all of the templates use this data set
        /// </summary>
        public override bool ValidLicensing
        {
            get { return true; }
        }

        /// <summary>
        /// all of our data sets are public
        /// </summary>
        public override bool IsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// There are no parameters so we override with an empty list
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A fresh empty list on every read, so a caller that adds to it changes nothing
                // here.
                return new List<QueryParameterDescriptor>();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LevelMasterTable()
        {
        }

        /// <summary>
        /// Rows come out blank and are not added to the table; only GetNewCopiedRow adds its row.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new LevelMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // A row of any other type, or null, gives null and leaves the table unchanged.
            if (rowToCopy is LevelMasterRow)
            {
                LevelMasterRow newRow = new LevelMasterRow(rowToCopy as LevelMasterRow);
                // The copy is added to this table before it is returned, so the caller must not
                // add it again or the row appears twice.
                Add(newRow);
                return newRow;
            }
            else
            {
                return null;
            }
        }
    }
}
