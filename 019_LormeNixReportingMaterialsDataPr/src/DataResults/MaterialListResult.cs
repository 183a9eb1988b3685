/*
 * Lists the material lists of one organization as Id and Name rows, where each name is prefixed
 * with its application category path in brackets. ProcessCommand resolves the organization through
 * ResultsHelper and returns no rows if it is null. Otherwise it collects one display name per
 * distinct Id and stores the pairs sorted by that display name. Create runs this once, and
 * GetRecordData then hands the sorted rows out one per call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    /// <summary>
    /// class that implements a result that contains all MaterialList
    /// </summary>
    public class MaterialListResult : LormeNixDataResult
    {
        /// <summary>
        /// Matches the two columns DefineFields registers.
        /// </summary>
        private const int FIELDSNUMBER = 2;

        private List<MaterialListData> _materialList;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static MaterialListResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            MaterialListResult instance = new MaterialListResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private MaterialListResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _materialList = new List<MaterialListData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // The cursor moves before the bounds check, and FieldData is left unchanged once no
            // row remains.
            CurrentRecord += 1;

            if (CurrentRecord < _materialList.Count)
            {
                MaterialListData materialListData = _materialList[CurrentRecord];

                FieldData.Clear();

                FieldData.Add(materialListData.Id);
                FieldData.Add(materialListData.Name);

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

            if (schemaOnly)
            {
                return;
            }

            LormeNix.Common.IOrganization organization = ResultsHelper.GetOrganizationFromParameter(command);

            if (organization == null)
            {
                return;
            }

            // Keyed by the Id as a string, so a model whose Id repeats an earlier one is skipped
            // and the first occurrence's name is kept.
            IDictionary<string, string> idNamesDictionary = new Dictionary<string, string>();

            foreach (var model in MaterialApi.MaterialLists.GetAllConsiderListModels(organization))
            {
                if (!idNamesDictionary.ContainsKey(model.Id.ToString()))
                {
                    // The category is looked up by the model's ApplicationCategoryID in the shared
                    // cache, and its FullName supplies the backslash-separated path.
                    string catName = DataModel.Instance.ApplicationCategoryCache[model.ApplicationCategoryID].FullName;
                    // Each path segment becomes a bracketed token. For example, FullName
                    // Raw\Metals with the name Steel gives "[Raw] [Metals] Steel".
                    idNamesDictionary.Add(model.Id.ToString(), "[" + catName.Replace("\\", "] [") + "] " + model.Name);
                }
            }

            // Rows are ordered by the composed display name rather than by Id, so lists in the
            // same category path sort together.
            foreach (var value in idNamesDictionary.OrderBy(c => c.Value))
            {
                _materialList.Add(new MaterialListData(value.Key, value.Value));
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
