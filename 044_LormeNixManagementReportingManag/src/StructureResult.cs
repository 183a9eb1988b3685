/*
 * Produces the "Structure" report result: one output row per structure record, with a fixed set of
 * columns followed by grouped and parameter-driven columns. Create builds the instance, whose
 * constructor runs DefineFields to fill the parallel FieldNames, FieldTypes, FieldDescriptions and
 * FieldDisplayNames lists and to collect the per-group field-name lists and the shared
 * _queryParameters list. Create then calls ProcessCommand, which loads the StructureData list from
 * the current data selection, or from structure ids narrowed by external filter clauses.
 * GetRecordData walks that list one row per call, writing values in the column order DefineFields
 * set up, and ValidateFilter admits only five filter fields.
 */
#region References

using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#endregion



namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Structure results
    /// </summary>
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints",
    	InitialValue = "True")]
    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes",
        InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", 
        InitialValue = "True")]
    [QueryParameter("IncludeDesignProperties", "QueryParameter_Description_DesignProperties", "QueryParameter_Name_DesignProperties", 
        InitialValue = "True")]
    [QueryParameter("IncludeStructureModelProperties", "QueryParameter_Description_StructureModelProperties", "QueryParameter_Name_StructureModelProperties", 
        InitialValue = "True")]
    [QueryParameter("IncludePieceDetails", "QueryParameter_Description_PieceDetails", "QueryParameter_Name_PieceDetails",
        IsRequired = true, InitialValue = "True")]
    [QueryParameter("IncludeComponentDetails", "QueryParameter_Description_ComponentDetails", "QueryParameter_Name_ComponentDetails",
        IsRequired = true, InitialValue = "True")]
    [QueryParameter("IncludeHistory", "QueryParameter_Description_StructureHistory", "QueryParameter_Name_StructureHistory",
         InitialValue = "True")]
    [QueryParameter("AssignedEntitiesByCalendarName", "QueryParameter_Description_AssignedEntitiesByCalendarName", "QueryParameter_Name_AssignedEntitiesByCalendarName")]
    [QueryParameter("IncludeAdditionalNotes", "QueryParameter_Description_AdditionalNotes", "QueryParameter_Name_AdditionalNotes",
         InitialValue = "True")]
    [CommandName("Structure")]
    [SupportsExternalFiltering]
    [CategoryResourceKey("Command_Category_Project")]
    public class StructureResult : LormeNixDataResult, IExternalFilterValidation
    {
        #region Members

        /// <summary>
        /// External OT filter field name
        /// </summary>
        private string _externalOTFilterFieldName = ResourceHelper.GetResourceString("OrderTransactionIdForStructureExternalFilter");

        /// <summary>
        /// External structure id filter field name
        /// </summary>
        private string _externalStructureIdFilterFieldName = ResourceHelper.GetResourceString("StructureIDExternalFilter");

        /// <summary>
        /// Design facility filter
        /// </summary>
        private string _designFacilityFilterField = ResourceHelper.GetResourceString("DesignFacilityForExternalFilter");

        /// <summary>
        /// Manufacturing facility filter
        /// </summary>
        private string _manufacturingFacilityFilterField = ResourceHelper.GetResourceString("ManufacturingFacilityForExternalFilter");

        /// <summary>
        /// Shipping facility filter
        /// </summary>
        private string _shippingFacilityFilterField = ResourceHelper.GetResourceString("ShippingFacilityForExternalFilter");
                
        /// <summary>
        /// Structure data
        /// </summary>
        private IList<StructureData> _structureData;

        /// <summary>
        /// Query parameters
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        
        /// <summary>
        /// Track defined fields
        /// </summary>
        private IList<string> _trackingPointDefinedFields;

        /// <summary>
        /// Labor work types defined fields
        /// </summary>
        private IList<string> _laborWorkTypesFields;

        /// <summary>
        /// User defined fields
        /// </summary>
        private IList<string> _userDefinedFields;

        /// <summary>
        /// Design Properties fields
        /// </summary>
        private IList<string> _designPropertiesFields;

        /// <summary>
        /// Structure Model Properties fields
        /// </summary>
        private IList<string> _structureModelPropertiesFields;

        /// <summary>
        /// Structure Component Details fields
        /// </summary>
        private IList<string> _structureComponentDetailsFields;
        
        /// <summary>
        /// Structure Piece Details fields
        /// </summary>
        private IList<string> _structurePieceDetailsFields;

        /// <summary>
        /// Associated Calendar fields
        /// </summary>
        private IList<string> _assignedCalendarFields;

        /// <summary>
        /// The Structure's AdditionalNotesfields
        /// </summary>
        private IList<string> _additionalNotesFields;
        #endregion

        #region Methods

        /// <summary>
        /// Create StructureResult result
        /// </summary>
        /// <param name="dataProvider">Management output data provider</param>
        /// <param name="command">Lormenix output command</param>
        /// <param name="schemaOnly">Schema only flag</param>
        /// <param name="currentDataSelection">Current data selection</param>
        /// <returns>Structure result</returns>
        public static StructureResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The private constructor defines the whole schema and fills _queryParameters, so
            // ProcessCommand below can rely on both. Callers must go through Create, because the
            // constructor alone leaves the instance with no data loaded.
            StructureResult structureResult = new StructureResult(dataProvider, command);
            // With schemaOnly set, ProcessCommand only builds the empty table. _structureData then
            // stays the empty list from the constructor, and the first GetRecordData call returns
            // false.
            structureResult.ProcessCommand(command, schemaOnly, currentDataSelection);
            return structureResult;
        }

        /// <summary>
        /// Initializes a new instance of StructureResult
        /// </summary>
        /// <param name="dataProvider">The associated data provider.</param>
        /// <param name="command">The LormenixOutputCommand requested of the data provider.</param>
        private StructureResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // Every list is created here, before DefineFields runs below, because DefineFields
            // hands these lists to the helper calls that collect field names and parameter values
            // into them.
            _structureData = new List<StructureData>();
            // Shared by every AddQueryParameterFields and AddRequiredQueryParameterFields call in
            // DefineFields, then passed unchanged to GetStructureDataSet in ProcessCommand.
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            _laborWorkTypesFields = new List<string>();
            _userDefinedFields = new List<string>();
            _designPropertiesFields = new List<string>();
            _structureModelPropertiesFields = new List<string>();
            _structureComponentDetailsFields = new List<string>();
            _structurePieceDetailsFields = new List<string>();
            _assignedCalendarFields = new List<string>();
            _additionalNotesFields = new List<string>();

            // Must run after the lists above exist. It fixes the column order that GetRecordData
            // has to reproduce value by value.
            DefineFields(command);
        }        

        /// <summary>
        /// Populate the next record of the results into the data table.
        /// </summary>
        /// <returns>True if this is NOT the last record.</returns>
        public override bool GetRecordData()
        {
            // The counter moves forward before the bounds check, so each call reads the next
            // entry. Once the advanced value reaches the list count, the method returns false and
            // leaves FieldData untouched.
            CurrentRecord++;
            // If ProcessCommand never replaced _structureData, for example because external
            // filters left no structure ids, the list is still the empty one from the constructor
            // and this test fails on the first call.
            if (_structureData != null && CurrentRecord < _structureData.Count)
            {
                // The entry read here becomes the source of every value written for this row, from
                // the common id fields through the dynamic field groups.
                StructureData structureData = _structureData[CurrentRecord];
                // FieldData is reused for every row. Without clearing it, this row's values would
                // be appended after the previous row's values and no longer line up with
                // FieldNames.
                FieldData.Clear();
                // Common id values go first because AddCommonIntIdFields is the first call in
                // DefineFields. Every value after this is positional and matches only by order.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(FieldData, structureData);
                // From here on, each Add fills the next AddField column in DefineFields. Adding,
                // removing or moving a column means making the same change at the same position in
                // both methods.
                FieldData.Add(structureData.OrderTransactionId);
                FieldData.Add(structureData.Reference);
                FieldData.Add(structureData.Name);
                FieldData.Add(structureData.ThirdPartyReference);
                FieldData.Add(structureData.Category);                
                FieldData.Add(structureData.ModelNumber);
                FieldData.Add(structureData.ModelName);
                FieldData.Add(structureData.BuildingPermitNumber);
                FieldData.Add(structureData.ExportPath);
                // Written at the position of the "NumberOfLevels" column in DefineFields.
                FieldData.Add(structureData.NumberOfLevels);
                FieldData.Add(structureData.SortOrder);
                FieldData.Add(structureData.PricingMultiplier);
                // Fills the column DefineFields names "ShipTo". The property and column names
                // differ, so this pairing holds only by position. ShipToAddressData is read here
                // and again by AddPostalData below.
                FieldData.Add(structureData.ShipToAddressData.FullAddress);
                FieldData.Add(structureData.PurchaseOrderNumber);
                FieldData.Add(structureData.JobNumber);
                FieldData.Add(structureData.JobName);
                FieldData.Add(structureData.IsMaster);
                FieldData.Add(structureData.IsReversed);
                // AttachmentPath fills the column named "AttachmentFullPath".
                FieldData.Add(structureData.AttachmentPath);
                // ModelFilePath fills "ModelFullPath", and the following ExportFullPath fills the
                // column of the same name.
                FieldData.Add(structureData.ModelFilePath);
                FieldData.Add(structureData.ExportFullPath);
                // ModelFileName fills the column named "ModelFile".
                FieldData.Add(structureData.ModelFileName);
                // IsHistoryFlag fills the bool column named "IsHistory".
                FieldData.Add(structureData.IsHistoryFlag);
                // This and the next two values fill the three long id columns ParentStructureId,
                // ParentOTId and QuoteStructureId, in that order.
                FieldData.Add(structureData.ParentStructureId);
                FieldData.Add(structureData.ParentOTId);
                FieldData.Add(structureData.QuoteStructureId);
                FieldData.Add(structureData.Elevation);
                FieldData.Add(structureData.Orientation);
                FieldData.Add(structureData.StandardOrientation);
                FieldData.Add(structureData.Estimator);
                FieldData.Add(structureData.Designer);
                FieldData.Add(structureData.QuantityWastageScheme);
                FieldData.Add(structureData.LengthWastageScheme);
                FieldData.Add(structureData.CostWastageScheme);
                // Fills the DateTime? column, so a record without a cost effective date can still
                // supply a value of that type.
                FieldData.Add(structureData.CostEffectiveDate);
                // MaterialCostCategoryName fills the column named "MaterialCostCategory".
                FieldData.Add(structureData.MaterialCostCategoryName);
                FieldData.Add(structureData.ImportPatternName);
                FieldData.Add(structureData.ImportPatternSelectedReleaseGroups);
                FieldData.Add(structureData.ImportPatternSelectedLevels);
                FieldData.Add(structureData.IsArchived);
                FieldData.Add(structureData.MultiFamilyLevelName);
                FieldData.Add(structureData.MultiFamilyPhaseName);
                // The totals block from here onward follows the int, float and decimal column
                // types declared in DefineFields, in the same sequence.
                FieldData.Add(structureData.TotalComponentQuantity);
                FieldData.Add(structureData.TotalUniqueDesigns);
                FieldData.Add(structureData.TotalComponentLumberPieces);
                FieldData.Add(structureData.MaximumShippingHeight);
                FieldData.Add(structureData.MaximumShippingLength);
                FieldData.Add(structureData.TotalWeight);
                FieldData.Add(structureData.TotalComponentPlateCost);
                FieldData.Add(structureData.TotalComponentLumberCost);
                FieldData.Add(structureData.TotalComponentLaborCost);
                FieldData.Add(structureData.TotalAncillaryItemCost);
                FieldData.Add(structureData.TotalComponentPlateWeight);
                FieldData.Add(structureData.TotalEWPLength);
                FieldData.Add(structureData.TotalWorkUnits);
                FieldData.Add(structureData.TotalSpecialOrderItemQuantity);
                FieldData.Add(structureData.DistanceToSite);
                FieldData.Add(structureData.DriveTime);
                FieldData.Add(structureData.MaximumAlternateShippingHeight);
                FieldData.Add(structureData.MaximumAlternateShippingLength);
                // The grouped helpers run in the same order as their field-defining counterparts
                // in DefineFields: postal (ship-to), note, delivery area, pricing, facility.
                DataProviderManagerBC.Instance.AddPostalData(FieldData, structureData.ShipToAddressData);
                DataProviderManagerBC.Instance.AddNoteData(FieldData, structureData.Note);
                DataProviderManagerBC.Instance.AddDeliveryAreaData(FieldData, structureData.DeliveryArea);
                // The PricingStructure data set passed here matches the one passed to
                // AddPricingFields. Otherwise the pricing values would not fit the pricing columns
                // defined for this result.
                DataProviderManagerBC.Instance.AddPricingData(FieldData, structureData.Pricing, ReportingDataSetsEnum.PricingStructure);
                DataProviderManagerBC.Instance.AddFacilityData(FieldData, structureData.FacilityReferenceTypeData);
                // Each dynamic call pairs a field-name list collected in DefineFields with the
                // record's matching collection, so only the columns defined for this command are
                // written. The nine calls keep the order of the parameter registrations in
                // DefineFields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, structureData.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _laborWorkTypesFields, structureData.LaborWorkTypes);
                // _userDefinedFields was collected under QueryParameterObjectEnum.Structure, so it
                // pairs with the record's UserDefinedFields collection.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, structureData.UserDefinedFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _designPropertiesFields, structureData.DesignProperties);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _structureModelPropertiesFields, structureData.StructureModelProperties);
                // Component and piece details come from the two parameters registered through the
                // required-parameter helper. Their order here matches their order in DefineFields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _structureComponentDetailsFields, structureData.ComponentDetailsFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _structurePieceDetailsFields, structureData.PieceDetailsFields);
                // Calendar values follow the piece details directly. The history registration that
                // sits between them in DefineFields passes no field list, so it has no dynamic
                // call here.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _assignedCalendarFields, structureData.CalendarFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalNotesFields, structureData.AdditionalNotes);

                // True tells the caller a row is ready in FieldData and another call may be made.
                return true;
            }

            // False ends the iteration. This is also reached when the list is null or empty.
            return false;
        }

        /// <summary>
        /// Define the fields for the result
        /// </summary>
        /// <param name="command">The command object from which to retrieve parameters</param>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // Common Int ID fields
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Each AddField appends one entry to each of the four parallel lists: the name, the
            // type, and the resource key shared by description and display name. A column's index
            // is therefore its position in this sequence.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
                "OrderTransactionId", "ResultField_ParentOrderTransactionId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Reference", "ResultField_Reference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Name", "ResultField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ThirdPartyReference", "StructureResultField_ThirdPartyReference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Category", "StructureResultField_Category");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ModelNumber", "StructureResultField_ModelNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ModelName", "StructureResultField_ModelName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "BuildingPermitNumber", "StructureResultField_BuildingPermitNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ExportPath", "StructureResultField_ExportPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "NumberOfLevels", "StructureResultField_NumberOfLevels");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "SortOrder", "ItemField_SortOrder");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "PricingMultiplier", "StructureResultField_PricingMultiplier");
            // The column is named "ShipTo", and GetRecordData fills it from
            // ShipToAddressData.FullAddress.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ShipTo", "ResultField_CustomerAddress");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "PurchaseOrderNumber", "ResultField_PurchaseOrderNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "JobNumber", "ResultField_JobNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "JobName", "StructureResultField_JobName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool),
                "IsMaster", "StructureResultField_IsMaster");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool),
                "IsReversed", "StructureResultField_IsReversed");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "AttachmentFullPath", "StructureResultField_AttachmentFullPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ModelFullPath", "StructureResultField_ModelFullPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ExportFullPath", "StructureResultField_ExportFullPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ModelFile", "StructureResultField_ModelFile");
            // The history flag column sits among the fixed columns, so it is always present,
            // whatever the history query parameter says.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool),
                "IsHistory", "StructureResultField_IsHistory");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
                "ParentStructureId", "ResultField_StructureHistoryParentStructureId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
                "ParentOTId", "ResultField_StructureHistoryParentOTId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
                "QuoteStructureId", "StructureResultField_QuoteStructureId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Elevation", "StructureResultField_Elevation");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Orientation", "StructureResultField_Orientation");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "StandardOrientation", "StructureResultField_StandardOrientation");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Estimator", "StructureResultField_Estimator");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "Designer", "StructureResultField_Designer");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "QuantityWastageScheme", "StructureResultField_QuantityWastageScheme");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "LengthWastageScheme", "StructureResultField_LengthWastageScheme");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "CostWastageScheme", "StructureResultField_CostWastageScheme");
            // Declared as a nullable DateTime, so the column type allows an absent date.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime?),
                "CostEffectiveDate", "StructureResultField_CostEffectiveDate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "MaterialCostCategory", "StructureResultField_MaterialCostCategory");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ImportPatternName", "StructureResultField_ImportPatternName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ImportPatternSelectedReleaseGroups", "StructureResultField_ImportPatternSelectedReleaseGroups");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "ImportPatternSelectedLevels", "StructureResultField_ImportPatternSelectedLevels");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool),
                "IsArchived", "StructureResultField_IsArchived");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "MultiFamilyLevelName", "StructureResultField_MultiFamilyLevelName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
                "MultiFamilyPhaseName", "StructureResultField_MultiFamilyPhaseName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "TotalComponentQuantity", "StructureResultField_TotalComponentQuantity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "TotalUniqueDesigns", "StructureResultField_TotalUniqueDesigns");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "TotalComponentLumberPieces", "StructureResultField_TotalComponentLumberPieces");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "MaximumShippingHeight", "StructureResultField_MaximumShippingHeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "MaximumShippingLength", "StructureResultField_MaximumShippingLength");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "TotalWeight", "StructureResultField_TotalWeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal),
                "TotalComponentPlateCost", "StructureResultField_TotalComponentPlateCost");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal),
               "TotalComponentLumberCost", "StructureResultField_TotalComponentLumberCost");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal),
              "TotalComponentLaborCost", "StructureResultField_TotalComponentLaborCost");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal),
              "TotalAncillaryItemCost", "StructureResultField_TotalAncillaryItemCost");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "TotalComponentPlateWeight", "StructureResultField_TotalComponentPlateWeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "TotalEWPLength", "StructureResultField_TotalEWPLength");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "TotalWorkUnits", "StructureResultField_TotalWorkUnits");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "TotalSpecialOrderItemQuantity", "StructureResultField_TotalSpecialOrderItemQuantity");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "DistanceToSite", "StructureResultField_DistanceToSite");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
                "DriveTime", "StructureResultField_DriveTime");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "MaximumAlternateShippingHeight", "StructureResultField_MaximumAlternateShippingHeight");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
                "MaximumAlternateShippingLength", "StructureResultField_MaximumAlternateShippingLength");
            // Adds the postal field group for the ship-to address. AddPostalData later fills these
            // fields from the same ShipToAddressData object that supplies the "ShipTo" column.
            DataProviderManagerBC.Instance.AddPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
                PostalAddressType.ShipTo);
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddDeliveryAreaFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // Uses the PricingStructure data set, the same value given to AddPricingData and to
            // both GetIdsFilteredByFacility calls in ProcessCommand.
            DataProviderManagerBC.Instance.AddPricingFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.PricingStructure);
            // The facility fields added here are the group that AddFacilityData fills from
            // FacilityReferenceTypeData.
            DataProviderManagerBC.Instance.AddFacilityFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // Each parameter call gets the command, the object type, the list to keep this group's
            // field names in, and the shared _queryParameters. That puts every group's parameter
            // choices into one list for GetStructureDataSet.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.StructureTrackingPoint, _trackingPointDefinedFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPointLaborWorkType, _laborWorkTypesFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // The Structure object type collects into _userDefinedFields, which GetRecordData
            // pairs with the record's UserDefinedFields.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Structure, _userDefinedFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.DesignProperties, _designPropertiesFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.StructureModelProperty, _structureModelPropertiesFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Component and piece details use the required-parameter helper, matching the two
            // class-level parameters declared with IsRequired = true. The remaining parameter
            // calls use the helper that also takes a trailing false.
            DataProviderManagerBC.Instance.AddRequiredQueryParameterFields(command, QueryParameterObjectEnum.StructureComponentDetails, _structureComponentDetailsFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddRequiredQueryParameterFields(command, QueryParameterObjectEnum.StructurePieceDetails, _structurePieceDetailsFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // History passes null where the other calls pass a field-name list, so this class
            // keeps no field names for it. It is the only registration here without a matching
            // AddDynamicData call in GetRecordData.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.SystemHistory, null, _queryParameters,
            FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Calendar field names are kept in _assignedCalendarFields and paired with the
            // record's CalendarFields when rows are written.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.CalendarAndWorkOrder, _assignedCalendarFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // This is the last registration, so the additional note columns end the schema, and
            // their values are the last written for each row.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.StructureAdditionalNote, _additionalNotesFields, _queryParameters,
                FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        /// <summary>
        /// Handle processing of the command.  Populates the table containing the result and any output variables.
        /// </summary>
        /// <param name="command">The command to be processed.</param>
        /// <param name="schemaOnly">True indicates that only the schema is to be processed not the actual data</param>
        /// <param name="currentDataSelection">Represents the current data selection</param>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The empty table is built from the fields DefineFields defined, before any data is
            // fetched, so a schema-only call still exposes every column.
            CreateEmptyData();
            if (schemaOnly)
            {
                // Returning here leaves _structureData as the empty list from the constructor.
                return;
            }

            // Clauses are sorted into three buckets. Structure id clauses become context parts
            // directly, OT clauses are resolved to structure ids, and facility clauses narrow the
            // result last.
            List<ExternalFilterClause> externalFilterOTSearchCriteria = new List<ExternalFilterClause>();
            List<ExternalFilterClause> externalFilterFacilitySearchCriteria = new List<ExternalFilterClause>();
            List<ExternalFilterClause> allExternalFilterClauses = new List<ExternalFilterClause>();
            IList<DataContextPart> dataContextParts = new List<DataContextPart>();
            // Only read in the facility branch. The empty default is replaced there before use.
            IEnumerable<long> filteredStructureIdsByFacility = new List<long>();

            // Without external filter criteria, the whole current selection is loaded in the else
            // branch.
            if (command.HasExternalFilterCriteria)
            {
                // Becomes true once structure id or OT clauses have been processed. It decides
                // whether the facility filter narrows those ids or the full current selection.
                bool hasFilterValues = false;
                foreach (ExternalFilterClause clause in command.FilterCriteria)
                {
                    // Structure id clauses need a case-insensitive exact match on the field name,
                    // whereas the OT and facility branches use a case-sensitive substring test.
                    // The Contains check skips a clause already handled.
                    if (!allExternalFilterClauses.Contains(clause) && clause.InputField.Equals(_externalStructureIdFilterFieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Each value is turned into text with ToString before splitting, so
                        // numeric and string values are handled the same way.
                        foreach (object value in clause.FilterValues)
                        {
                            // The filter value could be in a string with a comma
                            IList<string> splitFilterValues = Array.ConvertAll(value.ToString().Split(','), p => p.Trim());
                            // Example: a value "12, 15" splits into "12" and " 15", which are
                            // trimmed to "12" and "15". That gives two Structure context parts,
                            // each keyed as a database primary key.
                            foreach (string filterValue in splitFilterValues)
                            {
                                // The text is used as the key without parsing, so this method does
                                // not check whether it is numeric.
                                DataContextPart context = new DataContextPart(DataContextType.Structure, filterValue, DataContextValueType.DatabasePrimaryKey);
                                dataContextParts.Add(context);
                            }
                            hasFilterValues = true;
                        }
                        // Recording the clause lets a repeated, equal clause fail the Contains
                        // test above and be skipped.
                        allExternalFilterClauses.Add(clause);
                    }
                    else if (!externalFilterOTSearchCriteria.Contains(clause) && clause.InputField.Contains(_externalOTFilterFieldName))
                    {
                        externalFilterOTSearchCriteria.Add(clause);
                    }
                    else if (!externalFilterFacilitySearchCriteria.Contains(clause))
                    {
                        // A clause whose input field matches none of the three facility names
                        // falls through every branch and is ignored.
                        if (clause.InputField.Contains(_designFacilityFilterField) ||
                        clause.InputField.Contains(_manufacturingFacilityFilterField) ||
                        clause.InputField.Contains(_shippingFacilityFilterField))
                        {
                            externalFilterFacilitySearchCriteria.Add(clause);
                        }
                    }
                }

                // OT clauses are resolved within the current selection, and the resulting ids are
                // appended to any explicit structure ids, so the two sources add up rather than
                // narrow each other.
                if (externalFilterOTSearchCriteria.Any())
                {
                    IEnumerable<Int64> filteredStructureIdsByOtId = DataProviderManagerBC.Instance.GetStructureIdsFilteredByOTIds(currentDataSelection, externalFilterOTSearchCriteria);
                    foreach (Int64 structureId in filteredStructureIdsByOtId)
                    {
                        DataContextPart context = new DataContextPart(DataContextType.Structure, structureId.ToString(), DataContextValueType.DatabasePrimaryKey);
                        dataContextParts.Add(context);
                    }
                    // Set even when the lookup returns no ids. A following facility filter then
                    // works on the explicit ids alone, or on an empty list, instead of the full
                    // selection.
                    hasFilterValues = true;
                }

                if (externalFilterFacilitySearchCriteria.Any())
                {
                    // Note that the Facility filter data is finalized for the final query.
                    if (hasFilterValues)
                    {
                        // Narrows the structure ids gathered above by facility. For example, ids
                        // 12 and 15 with a facility clause matching only 15 leave just 15.
                        filteredStructureIdsByFacility = DataProviderManagerBC.Instance.GetIdsFilteredByFacility(dataContextParts, externalFilterFacilitySearchCriteria, ReportingDataSetsEnum.PricingStructure);
                    }
                    else
                    {
                        // With no id or OT clauses, the facility filter starts from the whole
                        // current selection.
                        filteredStructureIdsByFacility = DataProviderManagerBC.Instance.GetIdsFilteredByFacility(currentDataSelection, externalFilterFacilitySearchCriteria, ReportingDataSetsEnum.PricingStructure);
                    }

                    // The earlier parts are dropped because the facility result already lies
                    // within them. It becomes the final id set, even when empty.
                    dataContextParts.Clear();

                    foreach (Int64 structureId in filteredStructureIdsByFacility)
                    {
                        DataContextPart context = new DataContextPart(DataContextType.Structure, structureId.ToString(), DataContextValueType.DatabasePrimaryKey);
                        dataContextParts.Add(context);
                    }
                }

                // If no ids remain, no data set is fetched and the result has no rows. It does not
                // fall back to the full selection.
                if (dataContextParts.Any())
                {

                    // _queryParameters, collected in DefineFields, is passed with the ids so the
                    // loaded records carry the optional field groups this command asked for.
                    _structureData = DataProviderManagerBC.Instance.GetStructureDataSet(dataContextParts, _queryParameters);
                }
            }
            else
            {
                // The unfiltered path loads structures for the full current selection, with the
                // same query parameters.
                _structureData = DataProviderManagerBC.Instance.GetStructureDataSet(currentDataSelection, _queryParameters);
            }
        }
        #endregion


        #region IExternalFilter

        /// <summary>
        /// Determine whether the supplied filter parameters are valid if possible.
        /// </summary>
        /// <param name="filterExpression">The expression to use to filter data.</param>
        /// <param name="filterOperator">The operator to use between the filter(s).</param>
        /// <param name="filterValues">The values to use to filter data.</param>
        /// <param name="errorMessage">The error/diagnostic message if invalid</param>
        /// <returns>An ExternalFilterValidationResult indicating validation.</returns>
        public ExternalFilterValidationResult ValidateFilter(string filterExpression, FilterOperatorEnum filterOperator, IList<object> filterValues, out string errorMessage)
        {
            // Starts empty, so the FilterOk path returns an empty message.
            errorMessage = string.Empty;

            string fieldName;
            // The field name is taken out of the filter expression. When this fails, the method
            // rejects the filter without further checks.
            bool bExtracted = ExternalFilterSqlHelper.TryExtractFieldName(filterExpression, out fieldName);
            if (bExtracted)
            {
                // First check: the field must be one of the columns defined in DefineFields.
                // IndexOf returning a negative value means no such column exists.
                if (FieldNames.IndexOf(fieldName) < 0)
                {
                    errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_FieldNotFoundFormat"),
                        fieldName);
                    return ExternalFilterValidationResult.FieldNotSupported;
                }
            }
            else
            {
                // The message is formatted with whatever fieldName the extraction call produced,
                // since the expression yielded no usable name.
                errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_CantExtractFieldFormat"),
                    fieldName);
                return ExternalFilterValidationResult.FieldNotSupported;
            }

            // Second check: even a defined column is rejected unless it equals, ignoring case, one
            // of the five resource-named filter fields that ProcessCommand acts on. Neither
            // filterOperator nor filterValues is examined here.
            if (!(string.Equals(_designFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(_manufacturingFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(_shippingFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(_externalOTFilterFieldName, fieldName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(_externalStructureIdFilterFieldName, fieldName, StringComparison.OrdinalIgnoreCase)))
            {
                // The field fails validation
                errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_NotSupportMessage"), fieldName);
                return ExternalFilterValidationResult.FieldNotSupported;
            }

            // Reached only when the field was extracted, exists in the schema, and is one of the
            // five supported filter fields.
            return ExternalFilterValidationResult.FilterOk;
        }
        #endregion
    }
}
