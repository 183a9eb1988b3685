/*
 * Exposes service item records to the report engine as a field schema plus a row cursor. The
 * private constructor defines the fixed base and service item columns first. It then defines the
 * optional tracking point, part code and user-defined columns, giving each group its own name list
 * and sharing one query parameter list among them. Create then runs ProcessCommand, which passes
 * those parameters to the data set fetch unless only the schema was requested. GetRecordData walks
 * the fetched rows one at a time, refilling FieldData for each row in the same group order the
 * columns were defined.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.Attributes;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.DataProvider;

    /// <summary>
    /// Provides access to Service Item data for reports.
    /// </summary>
    [CommandName("Service Item")]
    [CategoryResourceKey("Command_Category_Item")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludePartCodes", "QueryParameter_Description_PartCode", "QueryParameter_Name_PartCode", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    public class ServiceItemResult : LormeNixDataResult
    {
        /// <summary>
        /// Rows fetched for the current selection; it stays the empty list from the constructor on
        /// schema-only requests, and becomes null if the fetched set is not a list of
        /// ServiceItemData, in which case no records are returned.
        /// </summary>
        private IList<ServiceItemData> _serviceItemData;
        /// <summary>
        /// Handed to every AddQueryParameterFields call in DefineFields and later passed to the
        /// data set fetch in ProcessCommand, so DefineFields must run before ProcessCommand.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        // Dynamic Columns
        private IList<string> _trackingPointDefinedFields;
        private IList<string> _partCodeFields;
        private IList<string> _userDefinedFields;

        #region "Creation Methods"
        /// <summary>
        /// Creates an instance of the ServiceItemResult class.
        /// </summary>
        /// <param name="dataProvider">Management output data provider.</param>
        /// <param name="command">The output command from the class library.</param>
        /// <param name="schemaOnly">True if only the schema has been requested.</param>
        /// <param name="currentDataSelection">List of item IDs to use as the scope.</param>
        /// <returns>Item result.</returns>
        public static ServiceItemResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Constructing first defines every field and builds the query parameter list that
            // ProcessCommand then relies on.
            var result = new ServiceItemResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        private ServiceItemResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _serviceItemData = new List<ServiceItemData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();

            _trackingPointDefinedFields = new List<string>();
            _partCodeFields = new List<string>();
            _userDefinedFields = new List<string>();

            this.DefineFields(command);
        }
        #endregion

        #region "Data Access Methods"

        /// <summary>
        /// Moves to the next record and loads its field data.
        /// </summary>
        /// <returns>True if a record was loaded; otherwise false.</returns>
        public override bool GetRecordData()
        {
            // Move to the next row in the query results
            this.CurrentRecord++;
            // The index is advanced before this test, so once it reaches the row count every
            // further call returns false; a null list gives false at once.
            if (_serviceItemData != null && this.CurrentRecord < _serviceItemData.Count)
            {
                ServiceItemData dataRow = _serviceItemData[this.CurrentRecord];
                this.FieldData.Clear();

                // Values are appended in the same group order that DefineFields registers columns
                // (base, service item, tracking points, part codes, user-defined fields); changing
                // the order on one side without the other would pair values with the wrong
                // columns.
                DataProviderManagerBC.Instance.AddBaseItemFieldsData(FieldData, dataRow, ReportingDataSetsEnum.ServiceItem);
                DataProviderManagerBC.Instance.AddServiceItemFieldsData(FieldData, dataRow);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, dataRow.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _partCodeFields, dataRow.PartCodeFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, dataRow.UserDefinedFields);

                return true;
            }

            return false;
        }
        #endregion

        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddBaseItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.ServiceItem);

            DataProviderManagerBC.Instance.AddServiceItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Each call handles one optional group and is given that group's name list and the
            // shared parameter list, which GetRecordData and ProcessCommand read later.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ServiceItemTrackingPoint, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ServiceItemPartCode, _partCodeFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ServiceItemUserDefinedField, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Empty data is created before the schemaOnly check, and the row list keeps its empty
            // constructor value, so a schema-only result has defined fields but no rows.
            this.CreateEmptyData();
            if (schemaOnly)
            {
                return;
            }

            // The as cast yields null instead of throwing when the set has another type, which
            // GetRecordData treats as having no rows.
            _serviceItemData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ServiceItem, currentDataSelection, _queryParameters) as IList<ServiceItemData>;
        }
    }
}
