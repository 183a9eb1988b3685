/*
 * A report data result for production pack items. It declares a fixed column schema, loads the
 * item rows once through the data provider business class, and hands them out one record at a
 * time. Create is the only way in because the constructor is private: construction defines the
 * fields, then ProcessCommand loads rows unless only the schema is wanted. GetRecordData fills
 * FieldData in the same order the fields were declared, then appends the dynamic reference values
 * chosen by the command's query parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
    [CommandName("Production Pack Item")]
    [QueryParameter("ParameterProductionPackReference", "QueryParameter_Description_ParameterProductionPackReference",
        "QueryParameter_Name_ParameterProductionPackReference")]
    [CategoryResourceKey("Command_Category_Item")]
    public class ProductionPackItemResult : LormeNixDataResult
    {
        /// <summary>
        /// Rows from the data set query. The list stays empty until ProcessCommand loads data, and
        /// becomes null if the returned object is not an IList of ProductionPackItemData.
        /// </summary>
        private IList<ProductionPackItemData> _packItemData;
        /// <summary>
        /// Query parameters collected from the command while the fields are defined, then passed to
        /// the data set query.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Names of the extra reference fields added from query parameters. Their values are
        /// appended after the fixed columns of each record.
        /// </summary>
        private IList<string> _referenceFields;

        public static ProductionPackItemResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ProductionPackItemResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        /// <summary>
        /// DefineFields runs here, so the schema exists before ProcessCommand runs or any record is
        /// read.
        /// </summary>
        private ProductionPackItemResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            _packItemData = new List<ProductionPackItemData>();

            _queryParameters = new List<Tuple<Entities.QueryParameterObjectEnum, object>>();
            _referenceFields = new List<string>();

            DefineFields(command);
        }

        private void DefineFields(LormeNixOutputCommand command)
        {
            // Each AddField call appends a name, type, description key and display name.
            // GetRecordData adds values in this same order, so adding, removing or reordering a
            // field here needs the matching change there.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (long), "ItemsId", "GroupItemField_ItemsId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (long), "GroupId", "GroupItemField_GroupId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (int), "Quantity", "CommonField_Quantity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (int), "QuantityBuilt", "CommonField_QuantityBuilt");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (string), "ItemReference",
                "GroupItemField_ItemReference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (string), "GroupReference",
                "GroupItemField_GroupReference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (byte), "ProductType", "ItemField_Product");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (float), "LengthDim", "LengthDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (float), "HeightDim", "HeightDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "SpanDim", "SpanDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "Ply", "ResultField_Ply");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "LeftTopChordOverhangDim", "LeftTopChordOverhangDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "RightTopChordOverhangDim", "RightTopChordOverhangDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "LeftStubDim", "LeftStubDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "RightStubDim", "RightStubDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "LeftCantileverDim", "LeftCantileverDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "RightCantileverDim", "RightCantileverDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (double), "ThicknessDim", "ThicknessDim");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                 FieldDescriptions, FieldDisplayNames, typeof(string), "WallType", "ItemField_WallType");

            // Query parameter fields come last, after the nineteen fixed columns, and this call
            // fills _referenceFields and _queryParameters for later use.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ProductionPackItem, _referenceFields,
                _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        /// <summary>
        /// Each call advances CurrentRecord first and then reads that row. For example, if
        /// CurrentRecord was 1 and there are three rows, the call fills FieldData from row 2 and
        /// returns true; the next call reaches 3 and returns false. Null data also returns false,
        /// and FieldData is left untouched in both cases.
        /// </summary>
        public override bool GetRecordData()
        {
            CurrentRecord++;

            if (_packItemData != null &&
                CurrentRecord < _packItemData.Count)
            {
                var pack = _packItemData[CurrentRecord];

                // Clearing first stops values from the previous record being carried into this
                // one.
                FieldData.Clear();

                FieldData.Add(pack.ItemsId);
                FieldData.Add(pack.GroupId);
                FieldData.Add(pack.Quantity);
                FieldData.Add(pack.QuantityBuilt);
                FieldData.Add(pack.ItemReference);
                FieldData.Add(pack.GroupReference);
                FieldData.Add(pack.ProductType);

                FieldData.Add(pack.LengthDim);
                FieldData.Add(pack.HeightDim);
                FieldData.Add(pack.SpanDim);
                FieldData.Add(pack.Ply);
                FieldData.Add(pack.LeftTopChordOverhangDim);
                FieldData.Add(pack.RightTopChordOverhangDim);
                FieldData.Add(pack.LeftStubDim);
                FieldData.Add(pack.RightStubDim);
                FieldData.Add(pack.LeftCantileverDim);
                FieldData.Add(pack.RightCentileverDim);
                FieldData.Add(pack.ThicknessDim);
                FieldData.Add(pack.WallType);

                // Dynamic values follow the nineteen fixed ones and are matched against the
                // reference field names declared in DefineFields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _referenceFields, pack.ReferenceFields);

                return true;
            }
            return false;
        }

        /// <summary>
        /// CreateEmptyData runs before the schema-only check, so a schema request still gets empty
        /// data and no query is made.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();

            if (schemaOnly)
                return;

            // The as cast yields null for any other result type, and GetRecordData treats null as
            // having no rows.
            _packItemData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ProductionPackItem,
                currentDataSelection, _queryParameters) as IList<ProductionPackItemData>;
        }
    }
}
