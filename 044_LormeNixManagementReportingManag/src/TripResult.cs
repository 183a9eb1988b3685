/*
 * Lists trips for reports. Each row holds the shared integer-id columns followed by ten trip
 * columns: reference number, delivery date, priority, driver, trailer, truck, facility, contract
 * price, weight and height. The constructor declares the columns, and Create then runs
 * ProcessCommand, which loads rows through GetTripDataSet unless only the schema is wanted.
 * GetRecordData copies one row per call into FieldData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    //output name
    [CommandName("Trip")]
    //Category
    [CategoryResourceKey("Command_Category_Project")]
    public class TripResult : LormeNixDataResult
    {
        /// <summary>
        /// Starts empty; ProcessCommand replaces it with the reference GetTripDataSet returns, and
        /// the null check in GetRecordData covers a null return.
        /// </summary>
        private IList<TripData> _data;
        
        public static TripResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new TripResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private TripResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<TripData>();
            DefineFields(command);
        }
        
        public override bool GetRecordData()
        {
            // Stays false unless a row is copied, so a call past the last row returns false
            // without touching FieldData.
            var hasMoreData = false;
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                var row = _data[CurrentRecord];
                
                FieldData.Clear();
                // Common id values come first, then the trip fields in exactly the order
                // DefineFields declares them, because FieldData is matched to columns by position.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(FieldData, row);
                FieldData.Add(row.ReferenceNumber);
                FieldData.Add(row.DeliveryDate);
                FieldData.Add(row.ScheduledPriority);
                FieldData.Add(row.Driver);
                FieldData.Add(row.Trailer);
                FieldData.Add(row.Truck);
                FieldData.Add(row.FacilitiesId);
                FieldData.Add(row.TotalContractPrice);
                FieldData.Add(row.TotalItemWeight);
                FieldData.Add(row.MaxAlternateHeight);
                hasMoreData = true;
            }
            return hasMoreData;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            // Include common fields
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Include specific fields
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (string), "ReferenceNumber", "TripResultField_ReferenceNumber");
            // DeliveryDate is typed DateTime and ScheduledPriority int; below, FacilitiesId is a
            // Guid, the contract price decimal and the weight and height float, and each row value
            // must fit its column's type.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (DateTime), "DeliveryDate", "TripResult_DeliveryDate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (int), "ScheduledPriority", "TripResult_ScheduledPriority");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (string), "Driver", "TripResultField_Driver");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (string), "Trailer", "TripResultField_Trailer");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (string), "Truck", "TripResultField_Truck");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (Guid), "FacilitiesId", "TripResultField_FacilitiesId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (decimal), "TotalContractPrice", "TripResultField_TotalContractPrice");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (float), "TotalItemWeight", "TripResultField_TotalItemWeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof (float), "MaxAlternateHeight", "TripResultField_MaxAlternateHeight");
        }


        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            // A schema-only request keeps the empty list, so no rows are read.
            if (schemaOnly) return;

            // Uses a dedicated trip fetch that returns typed data directly and takes no query
            // parameter list, unlike GetReportingDataSet in the other results.
            _data = DataProviderManagerBC.Instance.GetTripDataSet(ReportingDataSetsEnum.eTrip, currentDataSelection);
        }
        
    }
}
