/*
 * Turns business records into a report data result, covering their notes and contact data plus
 * optional extra phone numbers, postal addresses and email addresses. The constructor declares the
 * fixed columns and, through AddQueryParameterFields, the optional groups, handing each group its
 * name list and a shared query-parameter list. ProcessCommand then passes that query-parameter
 * list to the data-set request, so field definition must run first. GetRecordData turns one
 * BusinessData item into a row per call, reusing the same group lists to place each item's dynamic
 * values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DynamicAttributes;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Business")]
    [QueryParameter("IncludeAdditionalPhoneNumbers", "QueryParameter_Description_AdditionalPhoneNumbers", "QueryParameter_Name_AdditionalPhoneNumbers", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalPostalAddresses", "QueryParameter_Description_AdditionalPostalAddresses", "QueryParameter_Name_AdditionalPostalAddresses", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalEmailAddresses", "QueryParameter_Description_AdditionalEmailAddresses", "QueryParameter_Name_AdditionalEmailAddresses", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class BusinessResult : LormeNixDataResult
    {
        #region Fields
        /// <summary>
        /// Empty until ProcessCommand loads data, and still empty after a schema-only request,
        /// which gives no rows.
        /// </summary>
        private IList<BusinessData> _data = new List<BusinessData>();
        /// <summary>
        /// Each of the three group lists goes to AddQueryParameterFields in DefineFields and to
        /// AddDynamicData for every row. The same instance is used both when a group is declared
        /// and when each row's values for it are written.
        /// </summary>
        private IList<string> _additionalPhoneNumbers = new List<string>();
        private IList<string> _additionalPostalAddresses = new List<string>();
        /// <summary>
        /// Handed to every AddQueryParameterFields call and then to GetReportingDataSet. This
        /// relies on DefineFields having run in the constructor before ProcessCommand.
        /// </summary>
        private IList<System.Tuple<QueryParameterObjectEnum, object>> _queryParameters = new List<System.Tuple<QueryParameterObjectEnum, object>>();
        private IList<string> _additionalEmailAddresses = new List<string>();
        #endregion

        /// <summary>
        /// The private constructor makes this the way to build an instance: construction defines
        /// the columns, then ProcessCommand fetches data.
        /// </summary>
        public static BusinessResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new BusinessResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private BusinessResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // Incremented before the bounds test, so the first call reads index 0 only when
            // CurrentRecord starts at -1, and calls past the end return false.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                BusinessData item = _data[CurrentRecord];
                FieldData.Clear();
                // Fixed values follow the order of the AddField calls in DefineFields, from
                // BusinessId through Website.
                FieldData.Add(item.Id);
                FieldData.Add(item.OwnerId);
                FieldData.Add(item.Name);
                FieldData.Add(item.DiscountRateGroup);
                FieldData.Add(item.FiscalYearStart);
                FieldData.Add(item.TaxId);
                FieldData.Add(item.TaxRateGroup);
                FieldData.Add(item.MarkupRateGroup);
                FieldData.Add(item.Website);
                // The helper calls continue in declaration order: logo, note fields,
                // email/phone/postal fields, then the phone, address and email groups. This
                // matches the sequence in DefineFields.
                DataProviderManagerBC.Instance.GetImageData(FieldData, item.OriginalLogo);
                DataProviderManagerBC.Instance.AddNoteData(FieldData, item.Note);
                DataProviderManagerBC.Instance.AddEmailPhoneAndPostalData(FieldData, item.EmailPhoneAndPostalData);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPhoneNumbers, item.AdditionalPhoneNumbers);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPostalAddresses, item.AdditionalPostalAddresses);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalEmailAddresses, item.AdditionalEmailAddresses);
                return true;
            }
            return false;
        }
        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(System.Guid), "BusinessId", "BusinessField_BusinessId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(System.Guid), "OwnerId", "BusinessField_OwnerId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "Name", "BusinessField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "DiscountRateGroup", "BusinessField_DiscountRateGroup");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(System.DateTime), "FiscalYearStart", "BusinessField_FiscalYearStart");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "TaxId", "BusinessField_TaxId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "TaxRateGroup", "BusinessField_TaxRateGroup");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "MarkupRateGroup", "BusinessField_MarkupRateGroup");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(string), "Website", "BusinessField_Website");
            // The logo column is declared as byte[]; its value for each row comes from
            // GetImageData with item.OriginalLogo.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames, typeof(byte[]), "OriginalLogo", "BusinessField_Logo");
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
            DataProviderManagerBC.Instance.AddEmailPhoneAndPostalFields(FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
            // The optional groups are declared in the order phones, addresses, emails, the same
            // order GetRecordData writes them. All three receive the shared _queryParameters list
            // that is later handed to the data request.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Phones, _additionalPhoneNumbers, _queryParameters, FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Addresses, _additionalPostalAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Emails, _additionalEmailAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (!schemaOnly)
            {
                // A result that is not an IList<BusinessData> becomes null through the as cast,
                // and GetRecordData then reports no rows.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Business, currentDataSelection, _queryParameters) as IList<BusinessData>;
            }
        }
    }
}
