/*
 * Presents labor cost records as report rows: an Id column followed by one dynamic column per
 * labor work type name that AddDynamicFields places in _laborWorkTypesFields. Unlike the sibling
 * results, ProcessCommand loads no data. Rows come only from the list handed to Create, which is
 * assigned after ProcessCommand so that call cannot replace it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Labor Cost")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class LaborCostResult : LormeNixDataResult
    {
        IList<LaborCostData> _laborCosts;
        IList<String> _laborWorkTypesFields;

        public static LaborCostResult Create(ManagementOutputDataProvider dataProvider,
                                             LormeNixOutputCommand command,
                                             bool schemaOnly,
                                             ReadOnlyCollection<DataContextPart> currentDataSelection,
                                             IList<LaborCostData> list)
        {
            LaborCostResult result = new LaborCostResult(dataProvider);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            // A null list leaves the empty list from the constructor, so GetRecordData returns
            // false on its first call. The schemaOnly flag has no effect on which rows are kept.
            if (list != null)
            {
                // The caller's list is stored by reference, not copied, so any change made to it
                // before the rows are read shows up in the output.
                result._laborCosts = list;
            }
            return result;
        }
        private LaborCostResult(ManagementOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _laborCosts = new List<LaborCostData>();
            _laborWorkTypesFields = new List<String>();
            DefineFields();
        }

        public override bool GetRecordData()
        {
            CurrentRecord++;
            if (_laborCosts != null && CurrentRecord < _laborCosts.Count)
            {
                LaborCostData laborCostData = _laborCosts[CurrentRecord];
                FieldData.Clear();
                FieldData.Add(laborCostData.Id);
                // The work type names gathered in DefineFields pair each dynamic column with its
                // value in LaborWorkTypes, so the row values come out in the same order as the
                // columns.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _laborWorkTypesFields, laborCostData.LaborWorkTypes);
                return true;
            }
            return false;
        }

        private void DefineFields()
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                   typeof(Int64), "Id", "ResultField_Id");

            DataProviderManagerBC.Instance.AddDynamicFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, QueryParameterObjectEnum.LaborCostLaborWorkTypes, _laborWorkTypesFields);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command,
                                               bool schemaOnly,
                                               ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
        }
    }
}
