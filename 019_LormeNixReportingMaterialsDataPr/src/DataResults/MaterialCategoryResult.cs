/*
 * Lists every material category returned by the materials API as a two-column report source of Id
 * and Name. The constructor registers the columns, and Create then runs ProcessCommand once to
 * copy each category into a private list. The report engine pulls rows through GetRecordData,
 * which advances a cursor and loads the current row's values into FieldData. No command parameter
 * is read, so the rows do not depend on the organization or on the current data selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    /// <summary>
    /// class that implements a result that contains all MaterialCategories
    /// </summary>
    public class MaterialCategoryResult : LormeNixDataResult
    {
        /// <summary>
        /// Matches the two columns DefineFields registers.
        /// </summary>
        private const int FIELDSNUMBER = 2;

        private List<MaterialCategoryData> _materialCategories;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static MaterialCategoryResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            MaterialCategoryResult instance = new MaterialCategoryResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private MaterialCategoryResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _materialCategories = new List<MaterialCategoryData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // The cursor advances before the bounds check. Past the last category the method
            // returns false without touching FieldData.
            CurrentRecord += 1;

            if (CurrentRecord < _materialCategories.Count)
            {
                MaterialCategoryData materialCategoryData = _materialCategories[CurrentRecord];

                FieldData.Clear();

                FieldData.Add(materialCategoryData.Id);
                FieldData.Add(materialCategoryData.Name);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Config and call the necesary query to populate de data source.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();

            // Schema-only requests stop here, after the empty data is created, so the materials
            // API is never called.
            if (schemaOnly)
            {
                return;
            }

            // Categories are added in the order the API yields them, with no filtering, sorting or
            // de-duplication.
            foreach (var model in MaterialApi.Definitions.GetMaterialCategoryModels())
            {
                // Every row gets the category's own Id and Name.
                MaterialCategoryData sourceObject = new MaterialCategoryData(model.Id, model.Name);

                _materialCategories.Add(sourceObject);
            }
        }

        #region private methods

        private void DefineFields()
        {
            FieldNames.Add("Id");
            FieldTypes.Add(typeof(string));

            FieldNames.Add("Name");
            FieldTypes.Add(typeof(string));
        }

        #endregion
    }
}
