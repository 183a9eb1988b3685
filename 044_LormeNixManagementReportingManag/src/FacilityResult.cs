/*
 * Supplies facility rows to the report engine by the same two-phase pattern used for other result
 * types. The private constructor allocates the shared lists and registers thirteen fixed columns,
 * then the note and contact blocks, then columns tied to the three Include query parameters.
 * Create immediately runs ProcessCommand, which loads the facility data set unless only the schema
 * is requested. Each later GetRecordData call advances to the next FacilityData and appends its
 * values in exactly the order the columns were registered. Unlike the employee result there is no
 * signature or personnel block and no filter parameter beyond the three Include switches.
 */
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// All three declared parameters start at "True", and their names match the enum members used
    /// in DefineFields.
    /// </summary>
    [CommandName("Facility")]
    [QueryParameter("IncludeAdditionalPhoneNumbers", "QueryParameter_Description_AdditionalPhoneNumbers", "QueryParameter_Name_AdditionalPhoneNumbers", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalPostalAddresses", "QueryParameter_Description_AdditionalPostalAddresses", "QueryParameter_Name_AdditionalPostalAddresses", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalEmailAddresses", "QueryParameter_Description_AdditionalEmailAddresses", "QueryParameter_Name_AdditionalEmailAddresses", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class FacilityResult : LormeNixDataResult
    {
        /// <summary>
        /// Holds an empty list until ProcessCommand loads data. It becomes null if the loaded set
        /// is not an IList&lt;FacilityData&gt;.
        /// </summary>
        private IList<FacilityData> _data;
        /// <summary>
        /// This list and the two other additional lists are passed both to AddQueryParameterFields
        /// during DefineFields and to AddDynamicData for every row, so each instance must stay the
        /// same for the object's lifetime.
        /// </summary>
        private IList<string> _additionalPhoneNumbers;
        private IList<string> _additionalPostalAddresses;
        /// <summary>
        /// Filled through the three AddQueryParameterFields calls and later given to
        /// GetReportingDataSet as the query parameters for the fetch.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        private IList<string> _additionalEmailAddresses;

        /// <summary>
        /// Construction comes first because ProcessCommand reads _queryParameters, which
        /// DefineFields fills during construction.
        /// </summary>
        public static FacilityResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new FacilityResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        /// <summary>
        /// Every list exists before DefineFields is called, since DefineFields passes them on to
        /// the helpers.
        /// </summary>
        private FacilityResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            _data = new List<FacilityData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _additionalPhoneNumbers = new List<string>();
            _additionalPostalAddresses = new List<string>();
            _additionalEmailAddresses = new List<string>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // Incrementing before the check means the first row read is the index after
            // CurrentRecord's starting value. For two facilities, the call that moves
            // CurrentRecord to 2 returns false.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                FacilityData data = _data[CurrentRecord];

                // Values are positional: data.Id fills the column registered as FacilitiesID, and
                // FacilityId is the thirteenth value, matching the thirteenth AddField call.
                FieldData.Clear();              
                FieldData.Add(data.Id);
                FieldData.Add(data.IsActive);
                FieldData.Add(data.DefaultCountry);
                FieldData.Add(data.Name);
                FieldData.Add(data.Website);
                FieldData.Add(data.BusinessId);
                FieldData.Add(data.IsOwnerFlag);
                FieldData.Add(data.IsDesignFlag);
                FieldData.Add(data.IsManufacturingFlag);
                FieldData.Add(data.IsShippingFlag);
                FieldData.Add(data.ExitMessage);
                FieldData.Add(data.TaxId);
                FieldData.Add(data.FacilityId);

                // Note and contact data follow the fixed values in the same order that
                // AddNoteFields and AddEmailPhoneAndPostalFields were called.
                DataProviderManagerBC.Instance.AddNoteData(FieldData, data.Note);
                DataProviderManagerBC.Instance.AddEmailPhoneAndPostalData(FieldData, data.EmailPhoneAndPostalData);
                // The dynamic blocks come last, in phone, postal, email order, as in DefineFields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPhoneNumbers, data.AdditionalPhoneNumbers);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPostalAddresses, data.AdditionalPostalAddresses);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalEmailAddresses, data.AdditionalEmailAddresses);

                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            // The order of these calls fixes the column positions that GetRecordData fills.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "FacilitiesID", "ResultField_ParentFacilityId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsActive", "FacilityResultField_IsActive");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "DefaultCountry", "FacilityResultField_FacilityDefaultCountry");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Name", "ResultField_FacilityName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Website", "FacilityResultField_URL");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "BusinessId", "FacilityResultField_BusinessId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "IsOwnerFlag", "FacilityResultField_IsOwner");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "IsDesignFlag", "FacilityResultField_IsDesign");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "IsManufacturingFlag", "FacilityResultField_IsManufacturing");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "IsShippingFlag", "FacilityResultField_IsShipping");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "ExitMessage", "FacilityResultField_ExitMessage");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "TaxId", "FacilityResultField_TaxId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "FacilityId", "FacilityResultField_FacilityId");
            
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddEmailPhoneAndPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Each call receives the list that GetRecordData later pairs with the record's
            // matching additional values.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalPhoneNumbers, _additionalPhoneNumbers, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalPostalAddresses, _additionalPostalAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalEmailAddresses, _additionalEmailAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // With schemaOnly set, the fetch is skipped and the engine sees the columns but no
            // rows.
            CreateEmptyData();

            if (!schemaOnly)
            {                
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Facility, currentDataSelection, _queryParameters) as IList<FacilityData>;
            }
        }
    }
}
