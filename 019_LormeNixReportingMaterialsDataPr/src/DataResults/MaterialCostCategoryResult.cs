/*
 * Produces the cost categories of one organization as report rows with Id and Name columns. The
 * organization comes from the command through ResultsHelper. When none is resolved, the result
 * keeps its column definitions but has no rows. Create constructs the instance and runs
 * ProcessCommand once to fill the private list. GetRecordData then returns those rows one at a
 * time through FieldData, reporting false when they run out.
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
    /// class that implements a result that contains all MaterialCostCategory
    /// </summary>
    public class MaterialCostCategoryResult : LormeNixDataResult
    {
        /// <summary>
        /// Matches the two columns DefineFields registers.
        /// </summary>
        private const int FIELDSNUMBER = 2;

        private List<MaterialCostCategoryData> _costCategories;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static MaterialCostCategoryResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            MaterialCostCategoryResult instance = new MaterialCostCategoryResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private MaterialCostCategoryResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _costCategories = new List<MaterialCostCategoryData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // Incrementing before the comparison means the cursor ends one past the last index
            // when false is returned. FieldData then still holds the last row.
            CurrentRecord += 1;

            if (CurrentRecord < _costCategories.Count)
            {
                MaterialCostCategoryData costCategoryData = _costCategories[CurrentRecord];

                FieldData.Clear();

                FieldData.Add(costCategoryData.Id);
                FieldData.Add(costCategoryData.Name);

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

            // Schema-only requests return after the empty data is created, so neither the
            // organization nor the cost categories are looked up.
            if (schemaOnly)
            {
                return;
            }

            LormeNix.Common.IOrganization organization = ResultsHelper.GetOrganizationFromParameter(command);

            // Without an organization there is nothing to scope the cost-category query, so the
            // result ends with zero rows instead of an error.
            if (organization == null)
            {
                return;
            }

            // Rows follow the API's enumeration order; this method adds no sorting or filtering.
            foreach (var model in MaterialApi.Costs.GetCostCategoryModels(organization))
            {
                MaterialCostCategoryData sourceObject = new MaterialCostCategoryData(model.Id, model.Name);
                _costCategories.Add(sourceObject);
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
