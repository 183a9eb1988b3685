namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    #region Using clauses

    using System.Collections.Generic;
    using System.Data;
    using LormeNix.Reporting.ReportEngine.DataProvider;
    using LormeNix.Structure.Reporting.OfsDataProvider;
    using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
    using Daldaren.Security;

    #endregion

    /// <summary>
    /// Truss data
    /// </summary>
    public class TrussDataTable : BaseReportingTable
    {
        /// <summary>
        /// Gets the name of the OFS dataset.
        /// </summary>
        /// <value>
        /// The name of the data set.
        /// </value>
        public override string DataSetName
        {
            // This name is a fixed key and is never localized, unlike the display name,
            // description and category, which come from the string table.
            get { return "TrussData"; }
        }

        /// <summary>
        /// Gets the display name of the data set.
        /// </summary>
        /// <value>
        /// The data set display name.
        /// </value>
        public override string DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetDisplayNameTrussData);
            }
        }

        /// <summary>
        /// Gets a description of the data set.
        /// </summary>
        /// <value>
        /// The data set description.
        /// </value>
        public override string DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetDescriptionTrussData);
            }
        }
        /// <summary>
        /// Gets strings for grouping the data set in the UI.
        /// </summary>
        /// <value>
        /// The data set category.
        /// </value>
        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetCategoryTrussData);
            }
        }

        /// <summary>
        /// Determines whether valid license exists for the specified report tab.
        /// </summary>
        /// <value>
        /// <c>True</c>, if it is valid license otherwise, <c>false</c>.
        /// </value>
        public override bool ValidLicensing
        {
            get
            {
                // Licensing depends only on the structural product check, whatever report tab
                // asks.
                return SecurityChecker.IsStructure;
            }
        }

        /// <summary>
        /// Determines whether the query is visible in the end user interface.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public override bool IsVisible
        {
            get
            {
                // Always visible here; whether the data set can actually be used is decided by
                // ValidLicensing.
                return true;
            }
        }

        /// <summary>
        /// Gets the query parameters.
        /// </summary>
        /// <value>
        /// The query parameters.
        /// </value>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new list is built on each read, so changing the returned list does not change
                // the parameters of later queries.
                return new List<QueryParameterDescriptor>
                    {
                        new QueryParameterDescriptor("ReportSetting_SortMethod", ReportStrings.Text(ReportStrings.ID.DataSetSortMethodParameterName), ReportStrings.Text(ReportStrings.ID.DataSetSortMethodParameterDescription))
                    };
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrussDataTable"/> class.
        /// </summary>
        public TrussDataTable() {}

        /// <summary>
        /// Creates a new instance of TrussDataRow
        /// </summary>
        /// <returns>TrussDataRow</returns>
        public override IDataRow NewRow()
        {
            // Returns an empty row that is not yet added to the table.
            return new TrussDataRow();
        }


        /// <summary>
        /// Gets the copy of the row passed in.
        /// </summary>
        /// <param name="rowToCopy">The row to copy.</param>
        /// <returns></returns>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only a TrussDataRow can be copied; any other row type, or null, makes this return
            // null without adding anything to the table.
            if (rowToCopy is TrussDataRow)
            {
                // The copy is built from the source row, which is left unchanged and stays
                // wherever it was.
                TrussDataRow copiedRow = new TrussDataRow(rowToCopy as TrussDataRow);
                // The copy is added to this table before it is returned, so callers must not add
                // it again or the table will hold it twice.
                Add(copiedRow);
                return copiedRow;
            }
            return null;
        }
    }
}
