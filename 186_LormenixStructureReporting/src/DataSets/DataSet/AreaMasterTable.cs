namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    using System.Collections.Generic;
    using LormeNix.Reporting.ReportEngine.DataProvider;
    using LormeNix.Structure.Reporting.OfsDataProvider;
    using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

    public class AreaMasterTable : BaseReportingTable
    {
        #region Data
        /// <summary>
        /// Override of DataSet Name
        /// </summary>
        public override string DataSetName
        {
            // The builder and other datasets can refer to this set by this fixed key, so renaming
            // it can break that link; the display name below is the part meant to change.
            get { return "AreaMaster"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.AreaMasterTable_AreaMaster_Name); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.AreaMasterTable_AreaMaster_Descp); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.AreaMasterTable_AreaMaster_Cat); }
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
            // A fresh empty list on every read, so a caller that adds to it changes nothing here.
            get { return new List<QueryParameterDescriptor>(); }
        }
        #endregion Data

        #region Construction
        public AreaMasterTable()
        {
        }
        #endregion Construction

        #region Table implementation
        /// <summary>
        /// Rows come out blank and are not added to the table; only GetNewCopiedRow adds its row.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new AreaMasterRow();
        }

        /// <summary>
        /// This method provides a new row copy of another row.
        /// </summary>
        /// <param name="rowToCopy">The row to be copy in the new row.</param>
        /// <returns>The row created.</returns>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // A row of any other type, or null, gives null and leaves the table unchanged.
            if (rowToCopy is AreaMasterRow)
            {
                AreaMasterRow newRow = new AreaMasterRow(rowToCopy as AreaMasterRow);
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
        #endregion Table implementation
    }
}
