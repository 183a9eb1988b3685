/*
 * Answers a field-listing request with a one-column string schema. The field name is an
 * instruction to use the table name as the query text, and no rows are ever produced.
 */
using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    public class ShowListCommandsFieldsResult : LormeNixDataResult
    {
        public static ShowListCommandsFieldsResult Create(MaterialsOutputDataProvider dataProvider, 
            LormeNixOutputCommand command, bool schemaOnly, 
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            ShowListCommandsFieldsResult dataResult = new ShowListCommandsFieldsResult(dataProvider);
            dataResult.ProcessCommand(command, schemaOnly, currentDataSelection);

            return dataResult;
        }

        private ShowListCommandsFieldsResult(MaterialsOutputDataProvider dataProvider) : base(dataProvider)
        {
            SetFields();
        }

        /// <summary>
        /// Loads the instruction text into FieldData but always returns false, so a reader asking
        /// for rows gets none.
        /// </summary>
        public override bool GetRecordData()
        {
            CurrentRecord++;
            FieldData.Clear();
            FieldData.Add(FieldNames[0]);
            return false;
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Only empty data is created; the command, the schema flag and the selection are not
            // read.
            CreateEmptyData();
        }

        private void SetFields()
        {
            FieldNames.Add("Just use the \"table\" name as the query text");
            FieldTypes.Add(typeof (String));
        }
    }
}
