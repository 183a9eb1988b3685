/*
 * Lists tax lines for reports. DefineFields declares five columns, and ProcessCommand loads
 * TaxationData rows unless only the schema is wanted. Each GetRecordData call then copies one row
 * into FieldData in column order.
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
    [CommandName("Taxation")]
    //Category
    [CategoryResourceKey("Command_Category_Project")]
    public class TaxationResult : LormeNixDataResult
    {
        private IList<TaxationData> _data;
        /// <summary>
        /// Nothing in this class adds entries, so the data fetch always receives an empty parameter
        /// list.
        /// </summary>
        private IList<System.Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        public static TaxationResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new TaxationResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private TaxationResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<TaxationData>();
            _queryParameters = new List<System.Tuple<QueryParameterObjectEnum, object>>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            CurrentRecord++;
            // _data is null when the fetched object is not an IList<TaxationData>; the check then
            // ends the rows at once.
            if (_data != null && CurrentRecord < _data.Count)
            {
                var row = _data[CurrentRecord];
                FieldData.Clear();
      
                // The first column is declared as OrderTransactionId of type long, and row.Id
                // fills that position; values land by position, not by name.
                FieldData.Add(row.Id);
                FieldData.Add(row.TaxName);
                FieldData.Add(row.TaxingAuthority);
                FieldData.Add(row.TaxAmount);
                FieldData.Add(row.RatePercent);
              
                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
          
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OrderTransactionId", "ResultField_ParentOrderTransactionId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "TaxName", "TaxationResultField_TaxName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "TaxingAuthority", "TaxationResultField_TaxingAuthority");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "TaxAmount", "TaxationResultField_TaxAmount");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "RatePercent", "TaxationResultField_RatePercent");

        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            // A schema-only request keeps the constructor's empty list, so GetRecordData returns
            // false on its first call.
            if (schemaOnly) return;

            // The `as` cast gives null for any other returned type, which the check in
            // GetRecordData handles.
            _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.eTaxation, currentDataSelection, _queryParameters) as IList<TaxationData>;
        }
    }
}
