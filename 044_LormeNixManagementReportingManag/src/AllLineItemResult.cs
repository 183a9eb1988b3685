/*
 * Builds the "All Line Items" report as one flat table that mixes component items, ancillary
 * items, service items and package rows. The constructor registers every column once through
 * DefineFields, which also records the requested dynamic field names and fills the shared
 * query-parameter list. ProcessCommand then uses that list to fetch the four data sets and wraps
 * each element in an AllLineItemData tagged with its item type. GetRecordData is called
 * repeatedly, moving one row per call and refilling FieldData in column order, passing null for
 * any source a row lacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    // Nine switches are exposed for the command, each starting as True; the command itself is
    // handed to every AddQueryParameterFields call in DefineFields.
    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes", InitialValue = "True")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeWoodWallComponentTypes", "QueryParameter_Description_WoodWallComponentTypes", "QueryParameter_Name_WoodWallComponentTypes", InitialValue = "True")]
    [QueryParameter("IncludeItemConfigurationsAndProperties", "QueryParameter_Description_ItemConfigurationsAndProperties", "QueryParameter_Name_ItemConfigurationsAndProperties", InitialValue = "True")]
    [QueryParameter("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameter("IncludePartCodes", "QueryParameter_Description_PartCode", "QueryParameter_Name_PartCode", InitialValue = "True")]
    [QueryParameter("IncludeAggregateGhosts", "QueryParameter_Description_AggregateGhosts", "QueryParameter_Name_AggregateGhosts", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [QueryParameter("IncludePackageConsolidationFields", "QueryParameter_Description_ConsolidatePackage", "QueryParameter_Name_ConsolidatePackage", InitialValue = "True")]
    [CommandName("All Line Items")]
    [CategoryResourceKey("Command_Category_Item")]
    public class AllLineItemResult : LormeNixDataResult
    {
        // Rows for the current query, in the order ProcessCommand appends them: components, then
        // ancillaries, then services, then packages. GetRecordData indexes this list by
        // CurrentRecord.
        private IList<AllLineItemData> _allLineItemData = new List<AllLineItemData>();
        // Filled by the AddQueryParameterFields calls in DefineFields and later passed to every
        // data-set fetch in ProcessCommand, so the constructor must run before processing; Create
        // keeps that order.
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters =
            new List<Tuple<QueryParameterObjectEnum, object>>();
        // Each of these lists holds the dynamic column names chosen for one group in DefineFields.
        // GetRecordData passes the same list to AddDynamicData so values are produced for those
        // same names.
        private IList<string> _trackingPointDefinedFields = new List<string>();
        private IList<string> _laborWorkTypesFields = new List<string>();
        private IList<string> _woodWallComponentTypesFields = new List<string>();
        private IList<string> _itemConfigurationsAndPropertiesFields = new List<string>();
        private IList<string> _modelEntityPropertiesFields = new List<string>();
        private IList<string> _partCodeFields = new List<string>();
        private IList<string> _aggregateGhostsFields = new List<string>();
        private IList<string> _userDefinedFields = new List<string>();
        private IList<string> _packageFields = new List<string>();
        // Regional attribute columns returned by AddRegionalXMLFields; GetRecordData adds exactly
        // one value per entry, which keeps the row aligned with the registered columns.
        private IEnumerable<DynamicField> _xmlFields;

        /// <summary>
        /// Creates the result of this command by passing the data count objects
        /// </summary>
        public static AllLineItemResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Construction defines the columns and the query parameters before ProcessCommand
            // fetches the data that depends on them.
            var result = new AllLineItemResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private AllLineItemResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            DefineFields(command);
        }

        /// <summary>
        /// Return the data for the current record
        /// </summary>
        public override bool GetRecordData()
        {
            // The index is advanced before it is read, so each call moves to the next row. Once it
            // reaches the list count the method returns false and leaves FieldData untouched.
            CurrentRecord++;
            if (_allLineItemData != null && CurrentRecord < _allLineItemData.Count)
            {
                AllLineItemData allLineItemData = _allLineItemData[CurrentRecord];

                // Values are rebuilt from scratch for every row, and the order of the Add calls
                // below must mirror DefineFields so each value lands under its column.
                FieldData.Clear();
                ItemBaseData itemData = null;
                ItemComponentAndAncillaryCommonData commonData = null;
                // Picks the row's base item data. ProcessCommand gives each row exactly one
                // non-null source, so this chain finds that one; for a package row the base data
                // comes from its PackageCompItem.
                if (allLineItemData.AncillaryItem != null)
                {
                    itemData = allLineItemData.AncillaryItem.ItemCommonData.ItemBaseData;
                }
                else if (allLineItemData.ServiceItem != null)
                {
                    itemData = allLineItemData.ServiceItem;
                }
                else if (allLineItemData.ComponentItem != null)
                {
                    itemData = allLineItemData.ComponentItem.ItemCommonData.ItemBaseData;
                }
                else if (allLineItemData.PackageData != null)
                {
                    itemData = allLineItemData.PackageData.PackageCompItem.ItemCommonData.ItemBaseData;
                }

                // Common ancillary/component data exists only for ancillary and component rows;
                // service and package rows keep null here, and that null is what the helpers below
                // receive.
                if (allLineItemData.AncillaryItem != null)
                {
                    commonData = allLineItemData.AncillaryItem.ItemCommonData;
                }
                if (commonData == null && allLineItemData.ComponentItem != null)
                {
                    commonData = allLineItemData.ComponentItem.ItemCommonData;
                }


                // Every helper is called on every row, with null wherever the row has no such
                // item, so the calls match the column groups registered in DefineFields whatever
                // the row type.
                DataProviderManagerBC.Instance.AddBaseItemFieldsData(FieldData, itemData, ReportingDataSetsEnum.AllLineItems);
                DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFieldsData(FieldData, commonData);
                DataProviderManagerBC.Instance.AddAncillaryItemFieldsData(FieldData, allLineItemData.AncillaryItem);
                DataProviderManagerBC.Instance.AddServiceItemFieldsData(FieldData, allLineItemData.ServiceItem);
                DataProviderManagerBC.Instance.AddComponentItemFieldsData(FieldData, allLineItemData.ComponentItem, ReportingDataSetsEnum.AllLineItems);
                if (allLineItemData.ComponentItem != null)
                {
                    DataProviderManagerBC.Instance.AddComponentFieldsData(FieldData, allLineItemData.ComponentItem.Component, ReportingDataSetsEnum.AllLineItems);
                }
                else
                {
                    DataProviderManagerBC.Instance.AddComponentFieldsData(FieldData, null, ReportingDataSetsEnum.AllLineItems);
                }
                DataProviderManagerBC.Instance.AddAllLineItemFieldsData(FieldData, itemData);

                //split XML
                var attributesDictionary = new Dictionary<string, string>();
                // Component items hold their regional attributes as an XML string, which is turned
                // into a name/value dictionary once per row and then looked up for each regional
                // column. For other rows the empty dictionary is never read and every regional
                // column gets null.
                if (allLineItemData.ComponentItem != null)
                {
                    attributesDictionary = DataProviderManagerBC.Instance.ConvertStringXMLToDictionary(allLineItemData.ComponentItem.RegionalAttributes);
                }
                foreach (DynamicField field in _xmlFields)
                {
                    FieldData.Add(allLineItemData.ComponentItem != null ?  DataProviderManagerBC.Instance.GetXMLFieldValue(field, attributesDictionary) : null);
                }

                // Dynamic groups are filled in the order DefineFields registers them: tracking
                // points, labor work types, wood wall component types, configurations, model
                // entity properties, part codes, user-defined fields, aggregate ghosts, then
                // package fields.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, itemData.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _laborWorkTypesFields, allLineItemData.ComponentItem != null ? allLineItemData.ComponentItem.LaborWorkTypes : null);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _woodWallComponentTypesFields, allLineItemData.ComponentItem != null ? allLineItemData.ComponentItem.WoodWallComponentTypes : null);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _itemConfigurationsAndPropertiesFields, allLineItemData.AncillaryItem != null ? allLineItemData.AncillaryItem.ConfigurationsAndProperties : null);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _modelEntityPropertiesFields, commonData != null ? commonData.ModelEntityProperties : null);
                // Part codes come from the base item when it implements IPartCodes. Otherwise the
                // ancillary item is tried, and if neither applies the group is given null.
                var partCodes = itemData as IPartCodes;
                if (partCodes == null)
                {
                    partCodes = allLineItemData.AncillaryItem;
                }
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _partCodeFields, partCodes != null ? partCodes.PartCodeFields : null);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData,_userDefinedFields, itemData.UserDefinedFields);
                // Aggregate ghost values are read from the ancillary item's ConsolidationFields,
                // so every other row type passes null.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _aggregateGhostsFields, allLineItemData.AncillaryItem != null ? allLineItemData.AncillaryItem.ConsolidationFields : null);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _packageFields, allLineItemData.PackageData != null ? allLineItemData.PackageData.PackageValueDict : null);
                // ItemType is the last value, matching the final AddField call in DefineFields.
                FieldData.Add(allLineItemData.ItemType);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defines the columns for this command
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // The registration order here is the record layout. Fixed groups come first, then the
            // regional XML columns, then each requested dynamic group, then ItemType, and
            // GetRecordData must add its values in exactly this order.
            DataProviderManagerBC.Instance.AddBaseItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.AllLineItems);
            DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddAncillaryItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddServiceItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddComponentItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.AllLineItems);
            DataProviderManagerBC.Instance.AddComponentFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.AllLineItems);
            DataProviderManagerBC.Instance.AddAllLineItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // The returned regional fields are kept so GetRecordData can emit one value for each
            // of them.
            _xmlFields = DataProviderManagerBC.Instance.AddRegionalXMLFields(ReportingDataSetsEnum.AllLineItems, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // Each call appends the chosen dynamic names to its own list and also receives
            // _queryParameters, which ProcessCommand later passes to the data-set fetches.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPointDefinitions, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.LaborWorkTypes, _laborWorkTypesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.AppliedWoodWallComponentTypes, _woodWallComponentTypesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ConfigurationsAndProperties, _itemConfigurationsAndPropertiesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ModelEntityProperties, _modelEntityPropertiesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.PartCodes, _partCodeFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.UserDefinedFields, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Package consolidation names are gathered in a temporary list and then merged into
            // the user-defined list without duplicates, so their values are read from the item's
            // UserDefinedFields. For example, user-defined names [A, B] and consolidation names
            // [B, C] leave the user-defined list as [A, B, C].
            var PackageConsolidationFields = new List<string>();
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.PackageConsolidationFields, PackageConsolidationFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            foreach (var field in PackageConsolidationFields)
            {
                if (!_userDefinedFields.Contains(field))
                {
                    _userDefinedFields.Add(field);
                }
            }
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.AggregateGhosts, _aggregateGhostsFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.PackageFields, _packageFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // The ItemType column closes the layout; its value is the type tag stored on each
            // AllLineItemData.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType), "ItemType", "ResultField_Itemtype");
        }

        /// <summary>
        /// Evaluates the command and prepares the DataContainer
        /// per Record, this class will process the command to create a dataset.
        /// the query result will then iterate through the data in the date set on a per row basis.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // CreateEmptyData runs in both modes. In schema-only mode the columns registered by
            // the constructor are all that is needed, so nothing is fetched.
            CreateEmptyData();

            if (schemaOnly)
            {
                return;
            }

            // Cleared so that processing again does not append to rows left over from an earlier
            // run.
            _allLineItemData.Clear();
            IList<ComponentItemData> componentItemsDataSet;
            IList<AncillaryItemData> ancillaryItemsDataSet;
            IList<ServiceItemData> serviceItemsDataSet;
            // This list is passed to the component fetch and read back afterwards, so the package
            // rows come from that call rather than from a fetch of their own.
            IList<PackageData> packageData = new List<PackageData>();
            componentItemsDataSet = DataProviderManagerBC.Instance.GetComponentItemsDataSet(ReportingDataSetsEnum.ComponentItems, currentDataSelection, _queryParameters, packageData);
            ancillaryItemsDataSet = DataProviderManagerBC.Instance.GetAncillaryItemsDataSet(currentDataSelection, _queryParameters);
            // The service set arrives through the general fetch and is cast. If it is not an
            // IList<ServiceItemData>, the cast yields null and the null check below skips
            // services.
            serviceItemsDataSet = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ServiceItems, currentDataSelection, _queryParameters) as IList<ServiceItemData>;

            // Each source becomes rows that have only their own slot set, plus an ItemType tag.
            // The order of these loops decides the row order of the report.
            if (componentItemsDataSet != null)
            {
                foreach (var item in componentItemsDataSet)
                {
                    _allLineItemData.Add(new AllLineItemData(item, null, null,null, ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Component));
                }
            }

            if (ancillaryItemsDataSet != null)
            {
                foreach (var ancillary in ancillaryItemsDataSet)
                {
                    _allLineItemData.Add(new AllLineItemData(null, ancillary, null,null, ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Accessory));
                }
            }

            if (serviceItemsDataSet != null)
            {
                foreach (var service in serviceItemsDataSet)
                {
                    _allLineItemData.Add(new AllLineItemData(null, null, service,null, ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.ProgramedService));
                }
            }

            if (packageData != null)
            {
                foreach (var package in packageData)
                {
                    // Package rows are tagged Component, the same as plain component rows, and
                    // carry only the package slot.
                    _allLineItemData.Add(new AllLineItemData(null, null, null, package, ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Component));
                }
            }
        }
    }
}
