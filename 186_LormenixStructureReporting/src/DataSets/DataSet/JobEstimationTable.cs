using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class JobEstimationTable : BaseReportingTable
    {
        #region Overriden properties

        /// <summary>
        /// This method is for getting the unique name of the dataset .
        /// </summary>
        public override string DataSetName
        {
            // The returned name is a fixed key and does not pass through ReportStrings, so it
            // stays the same across languages; changing it breaks anything that looks the dataset
            // up by name.
            get { return "JobEstimation"; }
        }

        /// <summary>
        /// Gets the display name
        /// </summary>
        public override string DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetJobEstimationTableDisplayName);
            }
        }

        /// <summary>
        /// Gets the description
        /// </summary>
        public override string DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetJobEstimationTableDescription);
            }
        }

        /// <summary>
        /// Gets the category
        /// </summary>
        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetJobEstimationTableCategory);
            }
        }

        /// <summary>
        /// Gets a value indicating whether to validate licensing
        /// </summary>
        public override bool ValidLicensing
        {
            get
            {
                // Licensing is reported valid for every product except when
                // SecurityChecker.IsMiveLor is true, so the estimate source is turned off only
                // for that case.
                return !SecurityChecker.IsMiveLor;
            }
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether visible or not
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the query parameters
        /// </summary>
        public override System.Collections.Generic.List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // There are no query parameters, and each read returns a new empty list, so a
                // caller that adds to it changes nothing here.
                return new List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor>();
            }
        }

        /// <summary>
        /// This method is for getting the new instance of row.
        /// </summary>
        /// <returns></returns>
        public override IDataRow NewRow()
        {
            return new JobEstimationRow();
        }

        /// <summary>
        /// This method is for getting the new Instance when copy row(alt+c).
        /// </summary>
        /// <param name="rowToCopy">Row to copy</param>
        /// <returns></returns>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only a JobEstimationRow can be copied; any other row type, or null, gives null back
            // and nothing is added to the table.
            if (rowToCopy is JobEstimationRow)
            {
                JobEstimationRow newRow = new JobEstimationRow(rowToCopy as JobEstimationRow);
                // The copy is added to this table before it is returned, so the caller must not
                // add it again or it will appear twice.
                this.Add(newRow);
                return newRow;
            }
            return null;
        }
    }
}
