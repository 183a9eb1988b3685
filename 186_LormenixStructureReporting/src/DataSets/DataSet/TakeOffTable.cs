using Daldaren.Security;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// The Take Off data set.
    /// </summary>
    public class TakeOffTable : OfsDataProvider.BaseReportingTable, Panel.Utils.ICreateLooseMemberRows, Panel.Utils.ICreateSheathingFastenerCostingRows
    {
        #region Properties
        /// <summary>
        /// The reporting table name.
        /// </summary>
        public override string DataSetName
        {
            get
            {
                // Internal key for the data set, kept fixed and not localized, unlike the display
                // name below.
                return "TakeOff";
            }
        }

        /// <summary>
        /// The user display name.  Keep it short as it may appear in an abbreviated print
        /// </summary>
        public override string DataSetDisplayName
        {
            get
            {
                return OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_NAME);
            }
        }

        /// <summary>
        /// The description of this data set.  It will appear in the report writer
        /// </summary>
        public override string DataSetDescription
        {
            get
            {
                return OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_DESCRIPTION);
            }
        }

        /// <summary>
        /// The category of this data set.
        /// </summary>
        public override string DataSetCategory
        {
            get
            {
                return OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_PROJECT_CLS_CAT_NAME);
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show this data set in the report manager or not.
        /// Only shown when the license option is selected.
        /// </summary>
        public override bool ValidLicensing
        {
            get
            {
                // Read on each access, so a license change takes effect the next time the report
                // manager asks, with no restart of this table.
                return SecurityChecker.IsOptionSelected(LicenseCategory.BUILD_COST_ANALYZER);
            }
        }

        /// <summary>
        /// Returns true if this data set is visible in the report manager.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                // Always true; ValidLicensing alone decides whether users without the cost
                // analysis option see this data set.
                return true;
            }
        }

        /// <summary>
        /// Returns the inputs users can choose from the report manager.
        /// <see cref="LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor"/>
        /// </summary>
        public override List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // The string keys are the parameter names the report engine passes back; renaming
                // one breaks any saved report that sets it. The list is rebuilt on each read, so
                // callers may change it freely.
                return new List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor>()
                {
                    new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("MultiPlyStudsAreSubcomponents", OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_MULTIPLY_SUBCOMPONENTS_NAME), OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_MULTIPLY_SUBCOMPONENTS_DESCRIPTION)),
                    new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("OutputCostingAs", OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_OUTPUT_COSTING_AS_NAME), OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_OUTPUT_COSTING_AS_DESCRIPTION)),
                    new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("IncludeWasteFactor", OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_INCLUDE_WASTE_FACTOR_NAME), OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_INCLUDE_WASTE_FACTOR_DESCRIPTION)),
                    new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("IncludeWallTypes", OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_INCLUDE_WALL_TYPES_NAME), OfsDataProvider.ReportingStrings.ReportStrings.Text(OfsDataProvider.ReportingStrings.ReportStrings.ID.DATASET_TAKEOFF_PARAM_INCLUDE_WALL_TYPES_DESCRIPTION))
                };
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public TakeOffTable()
        {
        }
        #endregion

        /// <summary>
        /// Create a new TakeOffRow Data Row
        /// <see cref="TakeOffRow"/>
        /// </summary>
        public override OfsDataProvider.IDataRow NewRow()
        {
            // Returns a detached row; unlike GetNewCopiedRow, it is not added to the table here.
            return new TakeOffRow();
        }

        /// <summary>
        /// Create a new TakeOffRow from an existing row
        /// </summary>
        /// <param name="rowToCopy">The IDataRow to copy. It should be a TakeOffRow</param>
        /// <returns>An IDataRow which is a copy of the parameter passed in</returns>
        public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
        {
            // Any other row type, including null, yields null and nothing is added, so callers
            // must check the result before use.
            if (rowToCopy is TakeOffRow)
            {
                TakeOffRow row = new TakeOffRow(rowToCopy as TakeOffRow);
                // The copy is added to this table before it is returned, so callers must not add
                // it again or the row appears twice.
                this.Add(row);
                return row;
            }

            return null;
        }
    }
}//end namespace
