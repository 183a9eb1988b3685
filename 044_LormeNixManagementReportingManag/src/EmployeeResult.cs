/*
 * Supplies employee rows to the report engine as a flat record set. The private constructor
 * registers the column schema and the query parameters through DataProviderManagerBC. Create then
 * runs ProcessCommand, which fetches the employee data set unless only the schema is wanted. The
 * engine pulls rows by calling GetRecordData repeatedly, and each call copies one EmployeeData
 * into FieldData in the column order that DefineFields set up. The additional phone, postal and
 * email lists go to DefineFields and are read again for every row, so they tie the schema phase to
 * the row phase.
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
    /// The three Include parameters start at "True", while ParameterEmployeeSkills sets no initial
    /// value. Each parameter name matches a QueryParameterObjectEnum member passed to
    /// AddQueryParameterFields in DefineFields.
    /// </summary>
    [CommandName("Employee")]
    [QueryParameter("IncludeAdditionalPhoneNumbers", "QueryParameter_Description_AdditionalPhoneNumbers", "QueryParameter_Name_AdditionalPhoneNumbers", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalPostalAddresses", "QueryParameter_Description_AdditionalPostalAddresses", "QueryParameter_Name_AdditionalPostalAddresses", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalEmailAddresses", "QueryParameter_Description_AdditionalEmailAddresses", "QueryParameter_Name_AdditionalEmailAddresses", InitialValue = "True")]
    [QueryParameter("ParameterEmployeeSkills", "QueryParameter_Description_ParameterEmployeeSkills", "QueryParameter_Name_ParameterEmployeeSkills")]
    [QueryParameter("ParameterAllEmployees", "QueryParameter_Description_ParameterAllEmployees", "QueryParameter_Name_ParameterAllEmployees", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class EmployeeResult : LormeNixDataResult
    {
        /// <summary>
        /// Holds the empty list from the constructor when only the schema is requested. It becomes
        /// null when the fetched set is not an IList&lt;EmployeeData&gt;, because the as cast
        /// yields null instead of throwing.
        /// </summary>
        private IList<EmployeeData> _data;
        private IList<string> _additionalPhoneNumbers;
        private IList<string> _additionalPostalAddresses;
        /// <summary>
        /// Shared by all five AddQueryParameterFields calls and passed unchanged to
        /// GetReportingDataSet.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        private IList<string> _additionalEmailAddresses;

        public static EmployeeResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new EmployeeResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        /// <summary>
        /// The lists are allocated before DefineFields runs, because DefineFields hands them on to
        /// the field helpers.
        /// </summary>
        private EmployeeResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            _data = new List<EmployeeData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _additionalPhoneNumbers = new List<string>();
            _additionalPostalAddresses = new List<string>();
            _additionalEmailAddresses = new List<string>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // The counter advances before the bounds check, so each call moves one index on. With
            // three records, indexes 0 to 2 yield rows and the call that reaches 3 returns false,
            // as does any call while _data is null.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                EmployeeData data = _data[CurrentRecord];

                // Clearing drops the previous row's values. The appends below follow the
                // DefineFields order, so adding or moving a column in one method needs the same
                // change in the other.
                FieldData.Clear();
                FieldData.Add(data.Id);
                FieldData.Add(data.EmailFlag);
                FieldData.Add(data.MessageFlag);
                FieldData.Add(data.SalesArea);
                FieldData.Add(data.SkillList);

                DataProviderManagerBC.Instance.GetImageData(FieldData, data.Signature);
                DataProviderManagerBC.Instance.AddNoteData(FieldData, data.Note);
                DataProviderManagerBC.Instance.AddPersonnelData(FieldData, data.PersonnelData);
                DataProviderManagerBC.Instance.AddEmailPhoneAndPostalData(FieldData, data.EmailPhoneAndPostalData);
                // Each dynamic block pairs this record's values with the list that DefineFields
                // received for the matching Include parameter.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPhoneNumbers, data.AdditionalPhoneNumbers);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPostalAddresses, data.AdditionalPostalAddresses);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalEmailAddresses, data.AdditionalEmailAddresses);

                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {           
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "EmployeeId", "EmployeeField_EmployeeId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "EmailFlag", "EmployeeField_EmailFlag");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "MessageFlag", "EmployeeField_MessageFlag");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SalesArea", "EmployeeField_SalesArea");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SkillList", "EmployeeField_SkillList");

            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(byte[]), "Signature", "EmployeeField_Signature");
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddPersonnelFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddEmailPhoneAndPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalPhoneNumbers, _additionalPhoneNumbers, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalPostalAddresses, _additionalPostalAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.IncludeAdditionalEmailAddresses, _additionalEmailAddresses, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);

            // These two calls pass null for the list and the field collections, so they share only
            // _queryParameters with the calls above.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterEmployeeSkills, null, _queryParameters, null, null, null, null, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ParameterAllEmployees, null, _queryParameters, null, null, null, null, false);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // With schemaOnly set, nothing is fetched and _data keeps the constructor's empty
            // list.
            CreateEmptyData();

            if (!schemaOnly)
            {                
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Employee, currentDataSelection, _queryParameters) as IList<EmployeeData>;
            }
        }
    }
}
