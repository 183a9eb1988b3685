/*
 * Exposes two-column Id/Name lookup lists as report data sets for report parameters.
 * ReportParameterResult does all the work. Create builds an instance for a caller-chosen
 * ReportingDataSetsEnum. The constructor declares the two string columns, ProcessCommand fetches
 * the rows unless only the schema is wanted, and repeated GetRecordData calls copy one row at a
 * time into FieldData. The five attributed subclasses each carry a command name and the filter
 * category, and only forward their constructor arguments, so they share the base columns and row
 * handling.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    #region ReportParameterSalesPersonResult

    //output name
    [CommandName("Report Parameter Sales Person")]
    //Category
    [CategoryResourceKey("Command_Category_Filter")]
    public class ReportParameterSalesPersonResult : ReportParameterResult
    {
        /// <summary>
        /// Private, so only code inside this class can build it; its columns and rows come entirely
        /// from ReportParameterResult with the data set passed in.
        /// </summary>
        private ReportParameterSalesPersonResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider, command, reportingDataSet)
        {
        }
    }
    #endregion


    #region ReportParameterCustomerResult

    //output name
    [CommandName("Report Parameter Customer")]
    //Category
    [CategoryResourceKey("Command_Category_Filter")]
    public class ReportParameterCustomerResult : ReportParameterResult
    {
        private ReportParameterCustomerResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider, command, reportingDataSet)
        {
        }
    }
    #endregion


    #region ReportParameterStatusResult

    //output name
    [CommandName("Report Parameter Status")]
    //Category
    [CategoryResourceKey("Command_Category_Filter")]
    public class ReportParameterStatusResult : ReportParameterResult
    {
        private ReportParameterStatusResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider, command, reportingDataSet)
        {
        }
    }
    #endregion

    #region ReportParameterEmployeeSkillsResult

    //output name
    [CommandName("Report Parameter Employee Skills")]
    //Category
    [CategoryResourceKey("Command_Category_Filter")]
    public class ReportParameterEmployeeSkillsResult : ReportParameterResult
    {
        private ReportParameterEmployeeSkillsResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider, command, reportingDataSet)
        {
        }
    }
    #endregion


    #region ReportParameterCompanyTypesResult

    //output name
    [CommandName("Report Parameter Company Types")]
    //Category
    [CategoryResourceKey("Command_Category_Filter")]
    public class ReportParameterCompanyTypesResult : ReportParameterResult
    {
        private ReportParameterCompanyTypesResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider, command, reportingDataSet)
        {
        }
    }
    #endregion


    #region ReportParameterResult

    /// <summary>
    /// Data Set for Report Parameter queries.
    /// </summary>
    public class ReportParameterResult : LormeNixDataResult
    {
        /// <summary>
        /// Rows of the selected data set; it starts as an empty list so a schema-only result has
        /// zero rows, and ProcessCommand replaces it as a whole.
        /// </summary>
        private IList<ReportParameterData> _reportParameterRows;
        /// <summary>
        /// Fixed at construction and read by ProcessCommand to pick which data set is fetched,
        /// which lets one class serve every parameter list.
        /// </summary>
        private readonly ReportingDataSetsEnum _reportingDataSet;

        /// <summary>
        /// Columns are declared in the constructor before ProcessCommand loads rows. The object
        /// returned is always a plain ReportParameterResult, whichever data set is requested.
        /// </summary>
        public static ReportParameterResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection, ReportingDataSetsEnum reportingDataSet)
        {
            var result = new ReportParameterResult(dataProvider, command, reportingDataSet);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        protected ReportParameterResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, ReportingDataSetsEnum reportingDataSet)
            : base(dataProvider)
        {
            _reportParameterRows = new List<ReportParameterData>();
            _reportingDataSet = reportingDataSet;
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // The counter moves before the bounds check, so each call addresses the row after the
            // previous one; once it reaches the row count the call returns false and FieldData
            // keeps the last row's values.
            CurrentRecord++;
            if (CurrentRecord < _reportParameterRows.Count)
            {
                var row = _reportParameterRows[CurrentRecord];

                // Values are matched to columns by position, so they must follow DefineFields'
                // order: Id, then Name.
                FieldData.Clear();
                FieldData.Add(row.Id);
                FieldData.Add(row.Name);

                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            base.FieldNames.Add("Id");
            base.FieldTypes.Add(typeof(string));

            base.FieldNames.Add("Name");
            base.FieldTypes.Add(typeof(string));
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Runs before the schema-only check so both kinds of request start from the same empty
            // data; a schema-only request then keeps the constructor's empty row list.
            CreateEmptyData();
            if (schemaOnly) return;

            // The `as` cast yields null when the returned object is not an
            // IList<ReportParameterData>.
            _reportParameterRows = DataProviderManagerBC.Instance.GetReportingDataSet(_reportingDataSet, currentDataSelection) as IList<ReportParameterData>;
        }
    }
    #endregion
}
