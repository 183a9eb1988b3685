/*
 * Exposes project records to the report engine as a "Project" command, one row per project with
 * fixed columns plus user-defined fields. Create builds the instance, and the constructor calls
 * DefineFields to register the column schema and collect query parameters. Create then calls
 * ProcessCommand, which loads the project list unless only the schema is wanted. The report engine
 * then calls GetRecordData repeatedly, and each call fills FieldData with one project's values in
 * the same order as the columns were registered. The two lists built in DefineFields are shared
 * with the later calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Registers the class as the "Project" command in the project category, with one query
    /// parameter, IncludeUserDefinedFields, whose initial value is "True".
    /// </summary>
    [CommandName("Project")]
    [CategoryResourceKey("Command_Category_Project")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    public class ProjectResult : LormeNixDataResult
    {
        //----------------------------------------------------------------------
        private IList<ProjectData> _projectData;
        /// <summary>
        /// Filled by AddQueryParameterFields during DefineFields and passed to GetReportingDataSet
        /// in ProcessCommand, so it must be built before data is fetched.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// The same list instance goes to AddQueryParameterFields when fields are defined and to
        /// AddDynamicData for every row, which keeps the dynamic columns and their values aligned.
        /// </summary>
        private IList<string> _userDefinedFields;

        //----------------------------------------------------------------------
        public static ProjectResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The constructor runs DefineFields first, so the schema and _queryParameters exist
            // before ProcessCommand reads them.
            var result = new ProjectResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        //----------------------------------------------------------------------
        private ProjectResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _projectData = new List<ProjectData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _userDefinedFields = new List<string>();
            DefineFields(command);
        }

        //----------------------------------------------------------------------
        public override bool GetRecordData()
        {
            // The cursor advances before the bounds check, so every call after the last row also
            // returns false and the cursor keeps growing.
            CurrentRecord++;
            // The null test covers a failed cast in ProcessCommand, which makes this method report
            // no rows.
            if (_projectData != null &&
                CurrentRecord < _projectData.Count)
            {
                var projectData = _projectData[CurrentRecord];
                // Cleared per row so values from the previous record are not carried into this
                // one.
                this.FieldData.Clear();
                // Values are added positionally, so this sequence must mirror DefineFields
                // exactly; moving or adding a column in one place requires the same change in the
                // other.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(this.FieldData, projectData);
                DataProviderManagerBC.Instance.AddNoteData(this.FieldData, projectData.Note);
                this.FieldData.Add(projectData.FacilityId);
                this.FieldData.Add(projectData.FacilityName);
                // The full address goes into the single PostalAddress column, and AddPostalData
                // then supplies the columns that AddPostalFields registered.
                this.FieldData.Add(projectData.PostalAddressData.FullAddress);
                DataProviderManagerBC.Instance.AddPostalData(this.FieldData, projectData.PostalAddressData);
                this.FieldData.Add(projectData.Name);
                this.FieldData.Add(projectData.Reference);
                this.FieldData.Add(projectData.SiteName);
                this.FieldData.Add(projectData.Category);
                this.FieldData.Add(projectData.AttachmentPath);
                this.FieldData.Add(projectData.Subdivision);
                // Dynamic values come last, matching AddQueryParameterFields being the last step
                // in DefineFields.
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _userDefinedFields, projectData.UserDefinedFields);
                return true;
            }

            return false;
        }
        //----------------------------------------------------------------------
        void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "FacilityId", "ResultField_ParentFacilityId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "FacilityName", "ResultField_FacilityName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PostalAddress", "ResultField_PostalAddress");
            DataProviderManagerBC.Instance.AddPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, PostalAddressType.Ship);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Name", "ResultField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reference", "ResultField_Reference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SiteName", "ResultField_SiteName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Category", "ResultField_Category");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "AttachmentFullPath", "ProjectResultField_AttachmentFullPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Subdivision", "ProjectResultField_Subdivision");
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.UserDefinedField, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
        }

        //----------------------------------------------------------------------
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Runs even in schema-only mode, before the early return.
            CreateEmptyData();
            if (schemaOnly)
            {
                // Schema-only requests keep the empty list from the constructor, and the first
                // GetRecordData call returns false.
                return;
            }

            // The "as" cast yields null if the data set is not an IList<ProjectData>, and
            // GetRecordData then treats the result as having no rows.
            _projectData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ProjectDataSet, currentDataSelection, _queryParameters) as IList<ProjectData>;
        }
    }
}
