/*
 * Produces supplier group rows for reports. Each row holds the shared group columns, the parent
 * order transaction id and the supplier name, followed by tracking point and user-defined field
 * columns that depend on the command. DefineFields builds the column list and, through
 * AddQueryParameterFields, also records the dynamic column names and the query parameters.
 * ProcessCommand passes those parameters to the data fetch, and GetRecordData uses the recorded
 * names to append each row's dynamic values in column order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    //output name
    [CommandName("Supplier Group")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    //Category
    [CategoryResourceKey("Command_Category_Project")]

    public class SupplierGroupResult : LormeNixDataResult
    {

        private IList<SupplierGroupData> _groupData;
        /// <summary>
        /// Filled while the columns are defined and then handed to GetReportingDataSet, so
        /// DefineFields must run before ProcessCommand.
        /// </summary>
        private IList<System.Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Names of the tracking point columns added for this command; GetRecordData uses them to
        /// take values from each row's TrackingPointFields in column order.
        /// </summary>
        private IList<string> _trackingPointDefinedFields;
        private IList<string> _userDefinedFields;

        public static SupplierGroupResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new SupplierGroupResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private SupplierGroupResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // The lists are created before DefineFields because DefineFields fills them.
            _groupData = new List<SupplierGroupData>();

            _queryParameters = new List<System.Tuple<QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            _userDefinedFields = new List<string>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            CurrentRecord++;
            // The null check covers the `as` cast in ProcessCommand yielding null; such a result
            // reports no rows.
            if (_groupData != null && CurrentRecord < _groupData.Count)
            {
                var row = _groupData[CurrentRecord];

                FieldData.Clear();
                // FieldData is matched to columns by position, so these calls must mirror
                // DefineFields exactly: common fields, OrderTransactionId, SupplierName, tracking
                // points, then user-defined fields.
                DataProviderManagerBC.Instance.AddCommonFieldsDataForGroups(FieldData, row);
                FieldData.Add(row.OrderTransactionId);
                FieldData.Add(row.SupplierName);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, row.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, row.UserDefinedFields);


                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            // Include common fields
            DataProviderManagerBC.Instance.AddCommonFieldsForGroups(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OrderTransactionId", "ResultField_ParentOrderTransactionId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SupplierName", "SupplierGroupResultField_SupplierName");

          
            // Tracking point columns come before user-defined ones both here and in GetRecordData;
            // changing the order in one place only would shift every later value into the wrong
            // column.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.eTrackingPointDefinition, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);

            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.eUserDefinedFields, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }


        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            // A schema-only request stops after the empty data is created, so _groupData keeps its
            // empty list.
            if (schemaOnly) return;

            _groupData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.eSupplierGroup, currentDataSelection, _queryParameters) as IList<SupplierGroupData>;
        }
    }
}
