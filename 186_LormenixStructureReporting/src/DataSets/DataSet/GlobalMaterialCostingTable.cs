using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Unlike the estimate source, this source always reports valid licensing and declares output
    /// parameters that a caller can fill in before querying.
    /// </summary>
    public class GlobalMaterialCostingTable : BaseReportingTable
    {
        #region Overriden properties

        /// <summary>
        /// This method is for getting the unique name of the dataset .
        /// </summary>
        public override string DataSetName
        {
            // The returned name is a fixed key and does not pass through ReportStrings, so it
            // stays the same across languages; renaming it breaks lookups by name.
            get { return "GlobalMaterialCosting"; }
        }

        /// <summary>
        /// Gets the display name
        /// </summary>
        public override string DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetGlobalMaterialCostingTableDisplayName);
            }
        }

        /// <summary>
        /// Gets the description
        /// </summary>
        public override string DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetGlobalMaterialCostingTableDescription);
            }
        }

        /// <summary>
        /// Gets the category
        /// </summary>
        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.DataSetGlobalMaterialCostingTableCategory);
            }
        }

        /// <summary>
        /// Gets a value indicating whether to validate licensing
        /// </summary>
        public override bool ValidLicensing
        {
            get
            {
               return true;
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
                // Each call builds a new list of five descriptors. The first argument of each is
                // the parameter key the query reads, so those strings must stay as they are, while
                // the display text comes from ReportStrings.
                return new List<QueryParameterDescriptor>
                    {
                        new QueryParameterDescriptor("OutputSetting", ReportStrings.Text(ReportStrings.ID.ReportOutputSettingDisplayName), ReportStrings.Text(ReportStrings.ID.ReportOutputSettingDescription)),
                        new QueryParameterDescriptor("MaterialListReportType", ReportStrings.Text(ReportStrings.ID.ReportMaterialListReportTypeDisplayName),ReportStrings.Text(ReportStrings.ID.ReportMaterialListReportTypeDescription)),
                        new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.ReportOutputCostAsDisplayName),ReportStrings.Text(ReportStrings.ID.ReportOutputCostAsDescription)),
                        new QueryParameterDescriptor("UseJobSettings", ReportStrings.Text(ReportStrings.ID.ReportUseJobSettingsDisplayName), ReportStrings.Text(ReportStrings.ID.ReportUserJobSettingDescription)),
                       new QueryParameterDescriptor("UseJobSelection", ReportStrings.Text(ReportStrings.ID.ReportOutputJobSelectionDisplayName),  ReportStrings.Text(ReportStrings.ID.ReportOutputJobSelectionDescription))
                    };               
            }
        }
        /// <summary>
        /// This method is for getting the new instance of row.
        /// </summary>
        /// <returns></returns>
        public override IDataRow NewRow()
        {
            return new GlobalMaterialCostingRow();
        }

        /// <summary>
        /// This method is for getting the new Instance when copy row(alt+c).
        /// </summary>
        /// <param name="rowToCopy">Row to copy</param>
        /// <returns></returns>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only a GlobalMaterialCostingRow can be copied; any other row type, or null, gives
            // null back and nothing is added to the table.
            if (rowToCopy is GlobalMaterialCostingRow)
            {
                GlobalMaterialCostingRow newRow = new GlobalMaterialCostingRow(rowToCopy as GlobalMaterialCostingRow);
                // The copy is added to this table before it is returned, so the caller should not
                // add it a second time.
                this.Add(newRow);
                return newRow;
            }
            return null;
        }
    }
}
