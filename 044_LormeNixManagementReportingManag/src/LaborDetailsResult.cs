/*
 * Turns costing calculation detail records into report rows of eleven fixed columns. The
 * constructor defines the columns, then Create runs ProcessCommand. ProcessCommand loads the
 * records through GetLaborDetailsDataSet unless only the schema is requested. Each GetRecordData
 * call then copies one record into FieldData, in the same order the columns were defined.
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
    [CommandName("Costing Calculation Details")]
    [CategoryResourceKey("Command_Category_Item")]
    public class LaborDetailsResult : LormeNixDataResult
    {
        /// <summary>
        /// Starts empty, so a schema-only result yields no rows. It becomes null when the returned
        /// data set is not an IList&lt;LaborDetailsData&gt;, which GetRecordData treats the same as
        /// an empty list.
        /// </summary>
        IList<LaborDetailsData> _data;
        

        public static LaborDetailsResult Create(ManagementOutputDataProvider dataProvider,
                                                       LormeNixOutputCommand command,
                                                       bool schemaOnly,
                                                       ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            LaborDetailsResult result = new LaborDetailsResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }
        private LaborDetailsResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<LaborDetailsData>();
            DefineFields(command);
            
        }

        public override bool GetRecordData()
        {
            // Incrementing first means each call reads the next record. Past the end, the method
            // keeps returning false and leaves FieldData holding the last row.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                LaborDetailsData laborDetails = _data[CurrentRecord];
                // Values are matched to columns by position only, and several property names
                // differ from their column names: Id fills ItemId, LaborRate fills Rate, LaborType
                // fills CostType and LaborWorkType fills WorkType. Adding or moving a column means
                // changing DefineFields and this list together.
                FieldData.Clear();
                FieldData.Add(laborDetails.Id);
                FieldData.Add(laborDetails.LaborCalculationName);
                FieldData.Add(laborDetails.LaborCostCategoryName);
                FieldData.Add(laborDetails.LaborAttributeUnit);
                FieldData.Add(laborDetails.LaborCalculationFactor);
                FieldData.Add(laborDetails.WorkUnits);
                FieldData.Add(laborDetails.LaborRate);
                FieldData.Add(laborDetails.UnitCost);
                FieldData.Add(laborDetails.LaborType);
                FieldData.Add(laborDetails.LaborWorkType);
                FieldData.Add(laborDetails.ComputationType);
                return true;
            }
            return false;
        }

        private void DefineFields(LormeNixOutputCommand command)
        {

            // The order of these eleven AddField calls fixes the positions GetRecordData fills.
            // AttributeUnit, CalculationFactor, WorkUnits, Rate and UnitCost are declared Decimal,
            // the names and types are String, and ComputationType is Byte.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                   typeof(Int64), "ItemId", "LaborDetailsField_Id");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(String), "CalculationName", "LaborDetailsField_CalculationName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(String), "CostCategoryName", "LaborDetailsField_CostCategoryName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(Decimal), "AttributeUnit", "LaborDetailsField_AttributeUnit");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Decimal), "CalculationFactor", "LaborDetailsField_CalculationFactor");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(Decimal), "WorkUnits", "LaborDetailsField_WorkUnits");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(Decimal), "Rate", "LaborDetailsField_LaborRate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(Decimal), "UnitCost", "LaborDetailsField_UnitCost");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(String), "CostType", "LaborDetailsField_LaborType");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(String), "WorkType", "LaborDetailsField_LaborWorkType");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, 
                                                    typeof(Byte), "ComputationType", "LaborDetailsField_ComputationType");
        }
        

        protected override void ProcessCommand(LormeNixOutputCommand command, 
                                               bool schemaOnly, 
                                               ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // CreateEmptyData runs in both cases. When schemaOnly is true, the data set is never
            // requested and _data stays the empty list from the constructor.
            CreateEmptyData();
            if (!schemaOnly)
            {
                // Unlike the invoice group query, this call takes no query parameter list, only
                // the report data set kind and the current data selection.
                _data = DataProviderManagerBC.Instance.GetLaborDetailsDataSet(ReportingDataSetsEnum.LaborDetails, currentDataSelection) as IList<LaborDetailsData>;
            }
        }
    }
}
