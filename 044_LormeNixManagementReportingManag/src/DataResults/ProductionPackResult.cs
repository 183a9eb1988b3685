/*
 * A report data result for production packs, built like the pack item result, with a private
 * constructor reached only through Create. The schema starts with the common group fields, adds
 * the fixed pack columns, then two sets of dynamic fields: tracking points declared for packs and
 * reference fields declared for pack items. ProcessCommand loads the packs once unless only the
 * schema is requested. GetRecordData advances one pack per call and writes values in exactly the
 * declared column order, converting the nominal volume on the way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
    [CommandName("Production Pack")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("ParameterProductionPackReference", "QueryParameter_Description_ParameterProductionPackReference", "QueryParameter_Name_ParameterProductionPackReference")]
    [CategoryResourceKey("Command_Category_Project")]
    public class ProductionPackResult : LormeNixDataResult
    {
        /// <summary>
        /// Packs from the data set query. The list is empty until loaded, and null if the result is
        /// not an IList of ProductionPackData.
        /// </summary>
        private IList<ProductionPackData> _packData;
        /// <summary>
        /// Shared by both query parameter registrations in DefineFields, then passed to the single
        /// data set query.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Tracking-point field names. Their values are appended before the reference values in
        /// each record.
        /// </summary>
        private IList<string> _trackingPointDefinedFields;
        private IList<string> _referenceFields;
        /// <summary>
        /// A single converter instance, reused for every record's nominal volume.
        /// </summary>
        private VolumeConverter _volumeConverter = new VolumeConverter();

        public static ProductionPackResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ProductionPackResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        private ProductionPackResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            _packData = new List<ProductionPackData>();

            _queryParameters = new List<Tuple<Entities.QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            _referenceFields = new List<string>();

            DefineFields(command);
        }

        /// <summary>
        /// Advances CurrentRecord, then reads that pack. It returns false once the index reaches
        /// Count or when the data is null, leaving FieldData unchanged.
        /// </summary>
        public override bool GetRecordData()
        {
            CurrentRecord++;
            if (_packData != null &&
                CurrentRecord < _packData.Count)
            {
                var pack = _packData[CurrentRecord];

                FieldData.Clear();
                // Common group values come first, matching AddCommonFieldsForGroups at the start
                // of DefineFields.
                DataProviderManagerBC.Instance.AddCommonFieldsDataForGroups(FieldData, pack);
                FieldData.Add(pack.StructureId);
                FieldData.Add(pack.ShiftId);
                FieldData.Add(pack.TotalComponentQuantity);
                FieldData.Add(pack.TotalUniqueDesigns);
                FieldData.Add(pack.TotalComponentLumberPieces);
                FieldData.Add(pack.MaximumShippingHeight);
                FieldData.Add(pack.MaximumShippingLength);
                FieldData.Add(Convert.ToDouble(((IValueConverter)_volumeConverter).Convert(pack.TotalComponentNominalVolume, null, "Medium", null)));
                FieldData.Add(pack.TotalComponentPlateWeight);
                FieldData.Add(pack.ShiftName);
                FieldData.Add(pack.ProductionDate);
                FieldData.Add(pack.Workers);
                FieldData.Add(pack.Value);

                // Tracking-point values precede reference values, the same order in which
                // DefineFields registered the two groups of query parameter fields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, pack.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _referenceFields, pack.ReferenceFields);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Field order here fixes the value order in GetRecordData: common group fields, thirteen
        /// fixed pack columns, tracking-point fields, then reference fields.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddCommonFieldsForGroups(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof(long), "StructureId", "ResultField_ParentStructureId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof (long), "ShiftId", "ResultField_ShiftId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(int), "TotalComponentQuantity", "GroupField_TotalComponentQuantity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(int), "TotalUniqueDesigns", "GroupField_TotalUniqueDesigns");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(int), "TotalComponentLumberPieces", "GroupField_TotalComponentLumberPieces");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumShippingHeight", "GroupField_MaximumShippingHeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(float), "MaximumShippingLength", "GroupField_MaximumShippingLength");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(float), "TotalComponentNominalVolume", "GroupField_TotalComponentNominalVolume");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(float), "TotalComponentPlateWeight", "GroupField_TotalComponentPlateWeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(string), "ShiftName", "ResultField_ShiftName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(DateTime), "ProductionDate", "ResultField_ProductionDate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
               FieldDescriptions, FieldDisplayNames, typeof(int), "Workers", "ResultField_Workers");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes,
                FieldDescriptions, FieldDisplayNames, typeof(int), "Value", "ResultField_Value");

            // Both registrations write into the same _queryParameters list, so one data set query
            // receives the pack and pack item parameters together.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ProductionPack, _trackingPointDefinedFields,
                _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ProductionPackItem, _referenceFields,
                _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        /// <summary>
        /// CreateEmptyData runs before the schema-only return, so a schema request gets empty data
        /// without a query.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();

            if (schemaOnly)
                return;

            // The as cast yields null for any other result type, and GetRecordData treats null as
            // having no rows.
            _packData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ProductionPack,
                currentDataSelection, _queryParameters) as IList<ProductionPackData>;
        }
    }
}
