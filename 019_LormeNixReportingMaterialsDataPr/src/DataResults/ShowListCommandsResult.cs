/*
 * Lists the names of the commands the provider defines, one per row, in a single string column
 * named ResultSet. The constructor builds the schema, and ProcessCommand only creates empty data.
 * Each GetRecordData call reads straight from the provider's DefinedCommands, so the list reflects
 * the provider at read time.
 */
using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    public class ShowListCommandsResult : LormeNixDataResult
    {
        public static ShowListCommandsResult Create(MaterialsOutputDataProvider dataProvider, 
            LormeNixOutputCommand command, 
            bool schemaOnly, 
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            ShowListCommandsResult dataResult = new ShowListCommandsResult(dataProvider);
            dataResult.ProcessCommand(command, schemaOnly, currentDataSelection);

            return dataResult;
        }

        private ShowListCommandsResult(MaterialsOutputDataProvider dataProvider) : base(dataProvider)
        {
            SetFields();
        }

        /// <summary>
        /// Casts the base DataProvider back with as, advances the cursor before indexing, and
        /// returns false once the cursor reaches the count of defined commands.
        /// </summary>
        public override bool GetRecordData()
        {
            MaterialsOutputDataProvider provider = DataProvider as MaterialsOutputDataProvider;
            CurrentRecord++;
            if (CurrentRecord < provider.DefinedCommands.Count)
            {
                FieldData.Clear();
                FieldData.Add(provider.DefinedCommands[CurrentRecord]);
                return true;
            }

            return false;
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
        }

        private void SetFields()
        {
            FieldNames.Add("ResultSet");
            FieldTypes.Add(typeof (String));
        }
    }
}
