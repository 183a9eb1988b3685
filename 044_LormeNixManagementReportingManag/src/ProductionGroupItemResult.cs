/*
 * Lists production group items for the report engine, one row per item. Each row has twelve fixed
 * columns covering the item, its group and project group columns that may be null. The private
 * constructor builds the columns, and Create runs ProcessCommand to fetch items through
 * GetProductionGroupItems unless only the schema is wanted. GetRecordData then copies one item per
 * call into FieldData, in the order the columns were defined.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Production Group Item")]
    [CategoryResourceKey("Command_Category_Item")]
    public class ProductionGroupItemResult : LormeNixDataResult
    {
        /// <summary>
        /// Begins as an empty list, so a schema-only result has no rows. The null check in
        /// GetRecordData covers a null return from GetProductionGroupItems.
        /// </summary>
        IList<GroupItemData> _data;

        public static ProductionGroupItemResult Create(ManagementOutputDataProvider dataProvider, 
                                                       LormeNixOutputCommand command, 
                                                       bool schemaOnly, 
                                                       ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The constructor defines the full schema before ProcessCommand runs, so the columns
            // exist even when no data is loaded.
            ProductionGroupItemResult result = new ProductionGroupItemResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result; 
        }
        private ProductionGroupItemResult(ManagementOutputDataProvider dataProvider, 
                                          LormeNixOutputCommand command)
            : base(dataProvider)
        { 
            _data = new List<GroupItemData>();
            DefineFields(command);
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                   typeof(Int64), "ItemsId", "GroupItemField_ItemsId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Int64), "GroupId", "GroupItemField_GroupId");
            // Quantity and SortOrder are declared Int32 while the ids are Int64. GetRecordData
            // passes the GroupItemData properties through with no conversion.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Int32), "Quantity", "CommonField_Quantity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(Int32), "SortOrder", "ItemField_SortOrder");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "ItemReference", "GroupItemField_ItemReference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "ItemReferenceSuffix", "GroupItemField_ItemReferenceSuffix");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "GroupReference", "GroupItemField_GroupReference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "ApplicationCategoryName", "ResultField_ApplicationCategory");
            // This column is filled from the ProductType property; GroupItemData has no property
            // read under the name Product.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                   typeof(string), "Product", "ItemField_Product");
            // The three project group columns are declared with nullable types, so a row may carry
            // null in them, unlike the plain group columns before them.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(long?), "ProjectGroupId", "GroupItemField_ProjectGroupId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(int?), "ProjectGroupSortOrder", "GroupItemField_PGroupSortOrder");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                                                    typeof(string), "ProjectGroupReference", "GroupItemField_PGroupReference");
        }

        public override bool GetRecordData()
        {
            // The index moves before the bounds check, so every call advances one row, and calls
            // past the end keep returning false.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                GroupItemData groupItemData = _data[CurrentRecord] ;
                // FieldData is cleared and refilled for every row with twelve values appended by
                // position. The order must match DefineFields exactly, or values land under the
                // wrong column names and types.
                FieldData.Clear();
                FieldData.Add(groupItemData.ItemsId);
                FieldData.Add(groupItemData.GroupId);
                FieldData.Add(groupItemData.Quantity);
                FieldData.Add(groupItemData.SortOrder);
                FieldData.Add(groupItemData.ItemReference);
                FieldData.Add(groupItemData.ItemReferenceSuffix);
                FieldData.Add(groupItemData.GroupReference);
                FieldData.Add(groupItemData.ApplicationCategoryName);
                FieldData.Add(groupItemData.ProductType);
                FieldData.Add(groupItemData.ProjectGroupId);
                FieldData.Add(groupItemData.ProjectGroupSortOrder);
                FieldData.Add(groupItemData.ProjectGroupReference);
                return true;
            }
            return false;
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, 
                                               bool schemaOnly, 
                                               ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // CreateEmptyData runs first in both cases. With schemaOnly set, the query is skipped
            // and _data keeps the constructor's empty list.
            CreateEmptyData();
            if (!schemaOnly)
            {
                // The result is assigned without an as cast, unlike the other results, so _data
                // can become null here only when GetProductionGroupItems itself returns null.
                _data = DataProviderManagerBC.Instance.GetProductionGroupItems(ReportingDataSetsEnum.ProductionGroupItem, currentDataSelection);
            }
        }
    }
}
