/*
 * Lists configurable values for admin reports. Each row holds the name, description, range bounds,
 * object type, decimal scale, selection list, system and facility defaults, category, data type
 * and whether the system default is used. The constructor declares the thirteen columns, and
 * Create then runs ProcessCommand to load ValuesData rows unless only the schema is wanted. Each
 * GetRecordData call writes one row into FieldData in the declared order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Values")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class ValuesResult : LormeNixDataResult
    {
        /// <summary>
        /// Empty until ProcessCommand replaces it; it becomes null if the fetched object is not an
        /// IList&lt;ValuesData&gt;.
        /// </summary>
        private IList<ValuesData> _data;
        
        /// <summary>
        /// Nothing here adds entries, so the fetch always receives an empty parameter list.
        /// </summary>
        private IList<System.Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        public static ValuesResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ValuesResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private ValuesResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<ValuesData>();
            _queryParameters = new List<System.Tuple<QueryParameterObjectEnum, object>>();
            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            // The counter moves before the bounds check; once it reaches the row count the call
            // returns false and FieldData keeps the previous row.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                var row = _data[CurrentRecord];
                FieldData.Clear();
                
                // The first column is declared as ValuesId of type Guid and row.Id fills it. Every
                // later value also lands by position, so this list and DefineFields must stay in
                // step.
                FieldData.Add(row.Id);
                FieldData.Add(row.Name);
                FieldData.Add(row.Description);
                // MinRange and MaxRange are declared as string columns.
                FieldData.Add(row.MinRange);
                FieldData.Add(row.MaxRange);
                FieldData.Add(row.ObjectType);
                // ScaleOfDecimal is a nullable int column, so a row may supply null here.
                FieldData.Add(row.ScaleOfDecimal);
                FieldData.Add(row.SelectionListName);
                FieldData.Add(row.SystemDefault);
                FieldData.Add(row.FacilityDefault);
                FieldData.Add(row.Category);
                FieldData.Add(row.DataType);
                FieldData.Add(row.UseSystemDefault);

                return true;
            }

            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "ValuesId", "ValuesResultField_ValuesId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Name", "ValuesResultField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Description", "ValuesResultField_Description");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "MinRange", "ValuesResultField_MinRange");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "MaxRange", "ValuesResultField_MaxRange");
            // ObjectType and DataType are typed with business entity types rather than string, so
            // the row values must be of those types.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ObjectType), "ObjectType", "ValuesResultField_ObjectType");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int?), "ScaleOfDecimal", "ValuesResultField_ScaleOfDecimal");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SelectionListName", "ValuesResultField_SelectionListName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SystemDefault", "ValuesResultField_SystemDefault");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "FacilityDefault", "ValuesResultField_FacilityDefault");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Category", "ValuesResultField_Category");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(LormeNix.Common.BusinessEntities.DataType), "DataType", "ValuesResultField_DataType");
            // UseSystemDefault is the thirteenth and last column, matching the last value added in
            // GetRecordData.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "UseSystemDefault", "ValuesResultField_UseSystemDefault");

        }
        
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            // Schema-only requests end after the empty data is created, leaving _data as the empty
            // list.
            if (schemaOnly) return;

            _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.eValues, currentDataSelection, _queryParameters) as IList<ValuesData>;

        }

    }
}
