/*
 * Turns the effective dates of one material cost category into report rows with an Id column and a
 * DateTime column. Create builds the instance, whose constructor registers both columns, and
 * immediately runs ProcessCommand. ProcessCommand resolves the category from the command through
 * ResultsHelper and copies each date into a private list. GetRecordData then walks that list one
 * row per call and fills FieldData in column order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;


namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    /// <summary>
    /// class that implements a result that contains all effecive dates
    /// </summary>
    public class EffectiveDateResult : LormeNixDataResult
    {
        /// <summary>
        /// Matches the two columns DefineFields registers.
        /// </summary>
        private const int FIELDSNUMBER = 2;

        private List<EffectiveDateData> _effectiveDates;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static EffectiveDateResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            EffectiveDateResult instance = new EffectiveDateResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private EffectiveDateResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _effectiveDates = new List<EffectiveDateData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // The cursor moves first. Once it passes the last stored date, the method returns
            // false and leaves FieldData holding the previous row.
            CurrentRecord += 1;

            if (CurrentRecord < _effectiveDates.Count)
            {
                EffectiveDateData costEffectiveDateData = _effectiveDates[CurrentRecord];

                FieldData.Clear();

                FieldData.Add(costEffectiveDateData.Id);
                FieldData.Add(costEffectiveDateData.DateTime);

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

            // Schema-only requests end here, after the empty data is created, so no category is
            // looked up and the result has columns but no rows.
            if (schemaOnly)
            {
                return;
            }

            MaterialCostCategoryModel costCategoryModel = ResultsHelper.GetMaterialCostCategoryFromParameter(command);

            // A null category, whatever the reason ResultsHelper returned it, ends processing with
            // zero rows instead of an error.
            if (costCategoryModel == null)
            {
                return;
            }

            // Rows keep the order in which the category enumerates its effective dates; nothing
            // here sorts them or removes duplicates.
            foreach (var model in costCategoryModel.CostEffectiveDates)
            {
                EffectiveDateData sourceObject = new EffectiveDateData(model.Id, model.DateTime);
                _effectiveDates.Add(sourceObject);
            }
        }

        #region private methods

        private void DefineFields()
        {
            FieldNames.Add("Id");
            FieldTypes.Add(typeof(string));

            FieldNames.Add("DateTime");
            FieldTypes.Add(typeof(DateTime));
        }

        #endregion
    }
}
