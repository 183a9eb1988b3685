/*
 * Defines three report commands, each registering columns once and then feeding the report engine
 * one row per GetRecordData call. RequestedProductsResult and SchedulingResult follow the same
 * sequence: Create calls the private constructor, which runs DefineFields, then calls
 * ProcessCommand, which loads data unless only the schema is wanted. GetRecordData then copies one
 * record into FieldData in column order. RoofItemResult adds no fields of its own. It passes the
 * roof data set identifier and the command to its base class and goes through the base's Create.
 * SchedulingResult collects five query parameters while fields are defined and passes them on when
 * it loads data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    #region Requested Products command

    /// <summary>
    /// Requested Products command.
    /// </summary>
    [CommandName("Requested Products")]
    [CategoryResourceKey("Command_Category_Project")]
    public class RequestedProductsResult : LormeNixDataResult
    {
        //----------------------------------------------------------------------
        IList<RequestedProductsData> _data;

        //----------------------------------------------------------------------
        /// <summary>
        /// Create instance and process command.
        /// </summary>
        public static RequestedProductsResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The constructor must run first, so the columns are registered before ProcessCommand
            // fills the data.
            var result = new RequestedProductsResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        //----------------------------------------------------------------------
        private RequestedProductsResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // No query parameter list is kept here, because this command declares no
            // QueryParameter attributes and loads its data without parameters.
            _data = new List<RequestedProductsData>();

            DefineFields(command);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Override to supply data for a record.
        /// </summary>
        /// <returns>Return false if no more data available.</returns>
        public override bool GetRecordData()
        {
            // The cursor advances before the bounds check, so once the rows run out every later
            // call returns false.
            CurrentRecord++;
            if (_data != null &&
                CurrentRecord < _data.Count)
            {
                var data = _data[CurrentRecord];
                this.FieldData.Clear();
                // Values are positional against DefineFields: IncludeFlag fills IncludeFg, Id
                // fills OrderTransactionId, and patternName fills PatternName, with SortOrder
                // last.
                this.FieldData.Add(data.IncludeFlag);
                this.FieldData.Add(data.Id);
                this.FieldData.Add(data.patternName);
                this.FieldData.Add(data.ProductName);
                this.FieldData.Add(data.ProductParentName);
                this.FieldData.Add(data.SortOrder);
                return true;
            }
            else
                return false;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Define fields.
        /// </summary>
        /// <param name="command">The LormeNixOutputCommand to process.</param>
        void DefineFields(LormeNixOutputCommand command)
        {
            // Column order here sets the row order that GetRecordData writes, and the command
            // argument is not consulted when these fixed fields are built.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IncludeFg", "RequestedProductsField_IncludeFg");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OrderTransactionId", "RequestedProductsField_OTId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PatternName", "RequestedProductsField_PatternName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "ReqProdName", "RequestedProductsField_ProductName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "ReqProdParent", "RequestedProductsField_Parent");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "SortOrder", "RequestedProductsField_SortOrder");
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Get data for the command.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The empty data container is created before the schema-only check, so it exists in
            // both modes.
            CreateEmptyData();
            if (schemaOnly)
            {
                // In schema-only mode the empty list from the constructor remains, so no rows are
                // produced.
                return;
            }

            // This call returns the list directly with no "as" cast and takes no query parameters,
            // unlike the other commands here.
            _data = DataProviderManagerBC.Instance.GetRequestedProductsDataSet(ReportingDataSetsEnum.RequestedProductDataSet, currentDataSelection);
        }
    }

    #endregion

    #region Roof command

    /// <summary>
    /// Roof top level result command.
    /// </summary>
    [CommandName("Roof")]
    [CategoryResourceKey("Command_Category_Item")]
    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes", InitialValue = "True")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [QueryParameter("IncludePackageConsolidationFields", "QueryParameter_Description_ConsolidatePackage", "QueryParameter_Name_ConsolidatePackage", InitialValue = "True")]
    public class RoofItemResult : ComponentItemResult
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// Create instance and process component command.
        /// </summary>
        /// <returns>The component result.</returns>
        public static RoofItemResult CreateRoofItem(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The roof data set identifier is passed through the constructor to
            // ComponentItemResult, and the inherited Create processes the command. The "as" cast
            // gives null if Create returns a different type.
            return Create(new RoofItemResult(dataProvider, ReportingDataSetsEnum.RoofDataSet, command), command, schemaOnly, currentDataSelection) as RoofItemResult;
        }

        //----------------------------------------------------------------------
        private RoofItemResult(ManagementOutputDataProvider dataProvider, ReportingDataSetsEnum reportingDataSet, LormeNixOutputCommand command)
            : base(dataProvider, reportingDataSet, command)
        {
        }
    }

    #endregion

    #region Scheduling command
    /// <summary>
    /// Declares five query parameters with no InitialValue, in contrast to the include flags on the
    /// other commands.
    /// </summary>
    [CommandName("Scheduling")]
    [CategoryResourceKey("Command_Category_Scheduling")]
    [QueryParameter("ParameterStartDate", "QueryParameter_Description_ParameterStartDate", "QueryParameter_Name_ParameterStartDate")]
    [QueryParameter("ParameterEndDate", "QueryParameter_Description_ParameterEndDate", "QueryParameter_Name_ParameterEndDate")]
    [QueryParameter("ParameterCalendarName", "QueryParameter_Description_ParameterCalendarName", "QueryParameter_Name_ParameterCalendarName")]
    [QueryParameter("ParameterFacilityName", "QueryParameter_Description_ParameterFacilityName", "QueryParameter_Name_ParameterFacilityName")]
    [QueryParameter("ParameterWorkStationName", "QueryParameter_Description_ParameterWorkStationName", "QueryParameter_Name_ParameterWorkStationName")]
    public class SchedulingResult : LormeNixDataResult
    {
        //----------------------------------------------------------------------
        IList<SchedulingData> _schedulingData;
        /// <summary>
        /// Filled by the five AddQueryParameterFields calls in DefineFields and later passed to
        /// GetSchedulingDataSet.
        /// </summary>
        IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        //----------------------------------------------------------------------
        public static SchedulingResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Constructing first ensures the query parameters are collected before ProcessCommand
            // uses them.
            var result = new SchedulingResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        //----------------------------------------------------------------------
        private SchedulingResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // Empty list so a schema-only request yields no rows.
            _schedulingData = new List<SchedulingData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            DefineFields(command);
        }

        //----------------------------------------------------------------------
        public override bool GetRecordData()
        {
            // The cursor is incremented before the check, so each call after the last record
            // returns false.
            CurrentRecord++;
            if (_schedulingData != null &&
                CurrentRecord < _schedulingData.Count)
            {
                var data = _schedulingData[CurrentRecord];
                this.FieldData.Clear();
                // The nine values are written in the same order as the nine columns in
                // DefineFields.
                this.FieldData.Add(data.Date);
                this.FieldData.Add(data.CalendarName);
                this.FieldData.Add(data.FacilityName);
                this.FieldData.Add(data.WorkStationName);
                this.FieldData.Add(data.WorkStationSetCapacity);
                this.FieldData.Add(data.TotalDailyCapacity);
                this.FieldData.Add(data.ScheduledUnitSize);
                // The owner id and owner type are copied as they are, matching the nullable long
                // and byte column types.
                this.FieldData.Add(data.Owner_Id);
                this.FieldData.Add(data.OwnerType);
                return true;
            }

            return false;
        }
        //----------------------------------------------------------------------
        void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime), "Date", "SchedulingResultField_Date");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "CalendarName", "SchedulingResultField_CalendarName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "FacilityName", "SchedulingResultField_FacilityName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "WorkStationName", "SchedulingResultField_WorkStationName");
            // The three capacity and size columns are typed Decimal.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Decimal), "WorkStationSetCapacity", "SchedulingResultField_WorkStationSetCapacity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Decimal), "TotalDailyCapacity", "SchedulingResultField_TotalDailyCapacity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Decimal), "ScheduledUnitSize", "SchedulingResultField_ScheduledUnitSize");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long?), "Owner_Id", "SchedulingResultField_Owner_Id");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(byte?), "OwnerType", "SchedulingResultField_OwnerType");

            // Null is passed for the name list and the four field lists, so _queryParameters is
            // the only collection these calls receive. One call is made per declared parameter.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterStartDate, null, _queryParameters, null, null, null, null);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterEndDate, null, _queryParameters, null, null, null, null);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterCalendarName, null, _queryParameters, null, null, null, null);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterFacilityName, null, _queryParameters, null, null, null, null);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterWorkStationName, null, _queryParameters, null, null, null, null);
        }

        //----------------------------------------------------------------------
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (schemaOnly)
            {
                // In schema-only mode no scheduling data is requested, and the collected query
                // parameters go unused.
                return;
            }

            // The scheduling data set is requested with the current data selection and the
            // parameters collected in DefineFields.
            _schedulingData = DataProviderManagerBC.Instance.GetSchedulingDataSet(currentDataSelection, _queryParameters);
        }
    }
    #endregion
}
