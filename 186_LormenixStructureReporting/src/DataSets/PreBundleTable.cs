using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataProvider;


namespace LormeNix.Structure.Reporting.DataSets
{
    namespace DataSet
    {
        /// <summary>
        /// Table of pre-bundle rows, keyed by the data set name "PreBundle"; its rows are
        /// PreBundleRow instances.
        /// </summary>
        public class PreBundleTable : BaseReportingTable
        {
            
            public override string DataSetName
            {
                get
                {
                    return "PreBundle";
                }
            }

            /// <summary>
            ///     Readonly Display name presented to the user in the gui.
            /// </summary>
            public override string DataSetDisplayName
            {
                get{
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.PreBundle_TableDataSetDisplayName);
                }
            }

            /// <summary>
            ///     Readonly description of what an end user will utilize this dataset's data for.
            /// </summary>
            public override string DataSetDescription
            {
                get {
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.PreBundle_TableDataSetDescription);
                }
            }

            /// <summary>
            ///     Readonly Category for this dataset
            /// </summary>
            public override string DataSetCategory
            {
                get {
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.PreBundle_TableDataSetCategory);
                }
            }

            /// <summary>
            ///     Readonly  Flag indicating wether or not all necessary licencing options are installed to use this dataset.
            /// </summary>
            public override bool ValidLicensing
            {
                get
                {
                    // Always false, so this data set never passes the license check even though it
                    // is visible.
                    return false;
                }
            }

            public override bool IsVisible
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// List of Query parameters that can be set for the table.
            /// </summary>
            public override List<QueryParameterDescriptor> QueryParameters
            {
                get
                {
                    // The table takes no query parameters; an empty list is returned rather than
                    // null.
                    return new List<QueryParameterDescriptor>()
                    {
                    };
                }
            }


            /// <summary>
            ///     Constructor
            /// </summary>
            public PreBundleTable()
            {
            }

            /// <summary>
            ///     Create a new row with unspecified data.
            /// </summary>
            /// <returns>A new PreBundleRow</returns>
            public override IDataRow NewRow()
            {
                return new PreBundleRow();
            }

            /// <summary>
            ///     Create a new row with data based on the rowToCopy parameter.
            ///     If the row was not created from the correct IDataRow  type return a null.
            /// </summary>
            /// <param name="rowToCopy"></param>
            /// <returns></returns>
            public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
            {
                // A null or foreign row type yields null and nothing is added; a matching copy is
                // added to this table before it is returned.
                if (rowToCopy is PreBundleRow)
                {
                    var row = new PreBundleRow(rowToCopy as PreBundleRow);
                    this.Add(row);
                    return row;
                }
                return null;
            }
        }
    }
}
