/*
 * Supplies purchase order number records to the report engine as the "Purchase Order Number"
 * command. Create constructs the object, whose constructor registers six fixed columns in
 * DefineFields, and then calls ProcessCommand to load the rows. GetRecordData is then called once
 * per row, copying one record's six values into FieldData in the registered column order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Purchase Order Number")]
    [CategoryResourceKey("Command_Category_Project")]
    public class PurchaseOrderNumberResult : LormeNixDataResult
    {
        //----------------------------------------------------------------------
        private IList<PurchaseOrderNumberData> _data;
        /// <summary>
        /// No query parameter fields are added in DefineFields, so this list is still empty when it
        /// is passed to GetReportingDataSet.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        //----------------------------------------------------------------------
        public static PurchaseOrderNumberResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new PurchaseOrderNumberResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        //----------------------------------------------------------------------
        private PurchaseOrderNumberResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // Empty list so GetRecordData finds no rows if ProcessCommand returns in schema-only
            // mode.
            _data = new List<PurchaseOrderNumberData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            DefineFields(command);
        }

        //----------------------------------------------------------------------
        public override bool GetRecordData()
        {
            // The cursor is incremented before the check, so each call past the end returns false.
            CurrentRecord++;
            if (_data != null &&
                CurrentRecord < _data.Count)
            {
                var data = _data[CurrentRecord];
                this.FieldData.Clear();
                // Positional mapping to DefineFields: Id fills PurchaseOrderNumberId, and Name
                // fills the PurchaseOrderNumber column.
                this.FieldData.Add(data.Id);
                this.FieldData.Add(data.Name);
                this.FieldData.Add(data.Description);
                this.FieldData.Add(data.Level);
                this.FieldData.Add(data.Reference);
                this.FieldData.Add(data.OwnerId);
                return true;
            }

            return false;
        }
        //----------------------------------------------------------------------
        void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "PurchaseOrderNumberId", "PurchaseOrderNumberResultField_Id");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PurchaseOrderNumber", "ResultField_PurchaseOrderNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Description", "PurchaseOrderNumberResultField_Description");
            // The Level column is typed as the PurchaseOrderNumberType enum rather than a string
            // or number.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(PurchaseOrderNumberType), "Level", "PurchaseOrderNumberResultField_Level");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reference", "PurchaseOrderNumberResultField_Reference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OwnerId", "PurchaseOrderNumberResultField_OwnerId");
        }

        //----------------------------------------------------------------------
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (schemaOnly)
            {
                // With schemaOnly set, only the empty data container and the schema exist, and no
                // data set is requested.
                return;
            }

            // If the returned object is not an IList<PurchaseOrderNumberData>, the cast gives null
            // and GetRecordData reports no rows.
            _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.PurchaseOrderNumberDataSet, currentDataSelection, _queryParameters) as IList<PurchaseOrderNumberData>;
        }
    }
}
