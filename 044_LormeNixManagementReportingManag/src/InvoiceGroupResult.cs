/*
 * Exposes invoice group records to the report engine as a flat table of columns and rows. The
 * private constructor builds the column schema first. That same pass hands the dynamic tracking
 * point, pricing and user-defined name lists and the query parameter list to
 * AddQueryParameterFields. Create then runs ProcessCommand, which fetches rows with that parameter
 * list unless only the schema is wanted. Each later GetRecordData call fills FieldData with one
 * row, in the column order DefineFields set up, until it returns false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Registers the command under this name and category, and declares three query parameters that
    /// each start at "True".
    /// </summary>
    [CommandName("Invoice Group")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludePricing", "QueryParameter_Description_Pricing", "QueryParameter_Name_Pricing", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Project")]
    public class InvoiceGroupResult : LormeNixDataResult
    {
        /// <summary>
        /// Holds the rows read by GetRecordData. It starts as an empty list, so a schema-only
        /// result has no rows. It becomes null if GetReportingDataSet returns something that is not
        /// an IList&lt;InvoiceGroupData&gt;, and the null check in GetRecordData then treats that
        /// as no rows.
        /// </summary>
        IList<InvoiceGroupData> _groupData;
        /// <summary>
        /// Handed to AddQueryParameterFields during DefineFields and later passed unchanged to
        /// GetReportingDataSet. The constructor runs DefineFields before Create calls
        /// ProcessCommand, so the list is prepared before the query uses it.
        /// </summary>
        IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Each of these three name lists is shared by two calls. AddQueryParameterFields uses it
        /// to define columns, and AddDynamicData uses the same names to emit that row's values,
        /// which keeps the columns and the values aligned.
        /// </summary>
        IList<String> _trackingPointDefinedFields;
        IList<String> _pricingFields;
        IList<String> _userDefinedFields;

        public static InvoiceGroupResult Create(ManagementOutputDataProvider dataProvider,
                                                       LormeNixOutputCommand command,
                                                       bool schemaOnly,
                                                       ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            InvoiceGroupResult result = new InvoiceGroupResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }
        private InvoiceGroupResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _groupData = new List<InvoiceGroupData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            _pricingFields = new List<string>();
            _userDefinedFields = new List<string>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // The index moves forward before the bounds check, so each call reads the next row.
            // Once past the end, every later call returns false without touching FieldData, which
            // keeps the last row's values.
            CurrentRecord++;
            if (_groupData != null && CurrentRecord < _groupData.Count)
            {
                InvoiceGroupData groupData = _groupData[CurrentRecord];
                // Values are appended by position, so this sequence must mirror DefineFields
                // exactly: common group fields, the three ids, tracking points, pricing,
                // user-defined fields, then PurchaseOrderNumber. Reordering either side shifts
                // every later column.
                FieldData.Clear();
                DataProviderManagerBC.Instance.AddCommonFieldsDataForGroups(FieldData, groupData);
                FieldData.Add(groupData.OrderTransactionId);
                FieldData.Add(groupData.AssociatedOwnerId);
                FieldData.Add(groupData.AssociatedOwnerType);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, groupData.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _pricingFields, groupData.PricingFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, groupData.UserDefinedFields);
                FieldData.Add(groupData.PurchaseOrderNumber);
                return true;
            }
            return false;
        }


        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddCommonFieldsForGroups(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Int64), "OrderTransactionId", "ResultField_ParentOrderTransactionId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Int64), "AssociatedOwnerId", "ResultField_AssociatedOwnerId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Byte), "AssociatedOwnerType", "ResultField_AssociatedOwnerType");
            // The dynamic columns sit between AssociatedOwnerType and PurchaseOrderNumber, so
            // their number can vary with the command, and PurchaseOrderNumber is always the last
            // column.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPoint, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Pricing, _pricingFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.UserDefinedFields, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "PurchaseOrderNumber", "GroupField_PurchaseOrderNumber");
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, 
                                               bool schemaOnly, 
                                               ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // CreateEmptyData runs even for schema-only calls. The early return then leaves
            // _groupData as the empty list from the constructor, so GetRecordData yields no rows.
            CreateEmptyData();
            if (schemaOnly)
            {
               return;
            }
            _groupData = DataProviderManagerBC.Instance.GetReportingDataSet(LormeNix.Management.Reporting.Entities.ReportingDataSetsEnum.InvoiceGroup, currentDataSelection, _queryParameters) as IList<InvoiceGroupData>;
        }
    }
}
