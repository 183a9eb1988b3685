/*
 * Turns component items, followed by package entries built on component items, into one report
 * data result. Its columns come from shared base, common, component-item and component groups,
 * regional XML attributes, and six optional groups chosen through query parameters. The
 * constructor records which data set to use and declares all columns. ProcessCommand then requests
 * the component items with the query parameters gathered while declaring, and also passes the
 * package list. GetRecordData walks the component items first and the package entries after them
 * through one running index, writing the same column layout for both. A protected constructor and
 * a Create overload let another result reuse this flow with a different data set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataFilter;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes","QueryParameter_Name_LaborWorkTypes",InitialValue="True")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields","QueryParameter_Name_UserDefinedFields", InitialValue="True")]
    [QueryParameter("IncludePackageConsolidationFields", "QueryParameter_Description_ConsolidatePackage","QueryParameter_Name_ConsolidatePackage", InitialValue="True")]
    [CategoryResourceKey("Command_Category_Item")]
    [CommandName("Component Item")]
    public class ComponentItemResult : LormeNixDataResult
    {
        /// <summary>
        /// Set by DefineFields from AddRegionalXMLFields and read for every row, one value per
        /// entry. It must be assigned before any GetRecordData call, which the constructor ensures.
        /// </summary>
        private IEnumerable<DynamicField> _xmlFields;
        /// <summary>
        /// Selects the data set for the component-item and component column groups and for the data
        /// request. The base item group stays on ComponentItem whatever this holds.
        /// </summary>
        private ReportingDataSetsEnum _dataSetEnum;

        public static ComponentItemResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The public path always uses the ComponentItem data set.
            return Create(new ComponentItemResult(dataProvider, ReportingDataSetsEnum.ComponentItem, command), command, schemaOnly, currentDataSelection);
        }

        /// <summary>
        /// Lets a caller that built the instance through the protected constructor, possibly with
        /// another data set, run the same processing step.
        /// </summary>
        protected static ComponentItemResult Create(ComponentItemResult result, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        private IList<ComponentItemData> _componentItemData = new List<ComponentItemData>();
        /// <summary>
        /// Passed to GetComponentItemsDataSet; whatever it holds after that call are the rows
        /// GetRecordData serves after all component items.
        /// </summary>
        private IList<PackageData> _packageData = new List<PackageData>();
		/// <summary>
		/// Field initializers run before the constructor body, so these lists exist when
		/// DefineFields hands them on.
		/// </summary>
		private IList<System.Tuple<QueryParameterObjectEnum, object>> _queryParameters = new List<System.Tuple<QueryParameterObjectEnum, object>>();
		private IList<string> _laborWorkTypesFields = new List<string>();
        private IList<string> _trackingPointDefinedFields = new List<string>();
        private IList<string> _woodWallComponentTypesFields = new List<string>();
        private IList<string> _modelEntityPropertiesFields = new List<string>();
        private IList<string> _userDefinedFields = new List<string>();
        private IList<string> _packageFields = new List<string>();

        protected ComponentItemResult(ManagementOutputDataProvider dataProvider, ReportingDataSetsEnum dataSetEnum, LormeNixOutputCommand command) : base(dataProvider)
        {
            _dataSetEnum = dataSetEnum;
            DefineFields(command);
        }
        public override bool GetRecordData()
        {
			CurrentRecord++;
			// Rows 0 to N-1, where N is the component item count, come from the component items.
			// For example, with 3 items and 2 packages, indices 0-2 are items, 3 and 4 are
			// packages, and 5 returns false.
			if (_componentItemData != null && CurrentRecord < _componentItemData.Count)
			{
				ComponentItemData item = _componentItemData[CurrentRecord];
				FieldData.Clear();
				// Base item values are written with ComponentItem fixed, matching the fixed value
				// used in DefineFields.
				DataProviderManagerBC.Instance.AddBaseItemFieldsData(FieldData, item.ItemCommonData.ItemBaseData, ReportingDataSetsEnum.ComponentItem);
				DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFieldsData(FieldData, item.ItemCommonData);
				DataProviderManagerBC.Instance.AddComponentItemFieldsData(FieldData, item, _dataSetEnum);
				DataProviderManagerBC.Instance.AddComponentFieldsData(FieldData, item.Component, _dataSetEnum);
                var xmldict = DataProviderManagerBC.Instance.ConvertStringXMLToDictionary(item.RegionalAttributes);
                // Adds one value per regional field, looked up in the dictionary parsed from this
                // item's RegionalAttributes, in the order DefineFields received the fields.
                foreach (var f in _xmlFields)
                {
                    FieldData.Add(DataProviderManagerBC.Instance.GetXMLFieldValue(f, xmldict));
                }
                
                // Dynamic groups follow the declaration order: tracking points, labor work types,
                // component types, model entity properties, user-defined fields, package values.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, item.ItemCommonData.ItemBaseData.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _laborWorkTypesFields, item.LaborWorkTypes);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _woodWallComponentTypesFields, item.WoodWallComponentTypes);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _modelEntityPropertiesFields, item.ItemCommonData.ModelEntityProperties);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, item.ItemCommonData.ItemBaseData.UserDefinedFields);                
                // A plain component item has no package values, so null is passed for the package
                // group.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _packageFields, null);
                return true;
            }
			else if (_packageData != null && CurrentRecord < (_componentItemData.Count + _packageData.Count))
			{
				// Subtracting the component item count maps the running index onto the package
				// list; for example, index 3 with 3 items reads package 0.
				var pack = _packageData[CurrentRecord - _componentItemData.Count];
				FieldData.Clear();
				// Uses the same column sequence as a component item, taken from the package's
				// component item, so both kinds of row share one layout.
				DataProviderManagerBC.Instance.AddBaseItemFieldsData(FieldData, pack.PackageCompItem.ItemCommonData.ItemBaseData, ReportingDataSetsEnum.ComponentItem);
				DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFieldsData(FieldData, pack.PackageCompItem.ItemCommonData);
				DataProviderManagerBC.Instance.AddComponentItemFieldsData(FieldData, pack.PackageCompItem, _dataSetEnum);
				DataProviderManagerBC.Instance.AddComponentFieldsData(FieldData, pack.PackageCompItem.Component, _dataSetEnum);
                var xmldict = DataProviderManagerBC.Instance.ConvertStringXMLToDictionary(pack.PackageCompItem.RegionalAttributes);
                foreach (var f in _xmlFields)
                {
                    FieldData.Add(DataProviderManagerBC.Instance.GetXMLFieldValue(f, xmldict));
                }

                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, pack.PackageCompItem.ItemCommonData.ItemBaseData.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _laborWorkTypesFields, pack.PackageCompItem.LaborWorkTypes);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _woodWallComponentTypesFields, pack.PackageCompItem.WoodWallComponentTypes);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _modelEntityPropertiesFields, pack.PackageCompItem.ItemCommonData.ModelEntityProperties);
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields, pack.PackageCompItem.ItemCommonData.ItemBaseData.UserDefinedFields);
                // Only package rows supply values for the package group.
                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _packageFields, pack?.PackageValueDict);
				return true;
			}
			return false;
		}
		private void DefineFields(LormeNixOutputCommand command)
        {
            // Declaration order here is the order GetRecordData must write values in. The base
            // group uses ComponentItem, while the later groups follow _dataSetEnum.
            DataProviderManagerBC.Instance.AddBaseItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.ComponentItem);
            DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddComponentItemFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, _dataSetEnum);
            DataProviderManagerBC.Instance.AddComponentFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, _dataSetEnum);

            _xmlFields =DataProviderManagerBC.Instance.AddRegionalXMLFields(_dataSetEnum,FieldNames,FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Each optional group gets its own name list and the shared _queryParameters list,
            // which ProcessCommand later passes to the data request.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPoints, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);            
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.LaborWorkTypes, _laborWorkTypesFields,_queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command,QueryParameterObjectEnum.ComponentTypes, _woodWallComponentTypesFields,_queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command,QueryParameterObjectEnum.ModelEntityProperties, _modelEntityPropertiesFields,_queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command,QueryParameterObjectEnum.UserDefinedFields, _userDefinedFields,_queryParameters,FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command,QueryParameterObjectEnum.PackageConsolidationValues, _packageFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions,FieldDisplayNames);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (!schemaOnly)
            {
                // The query parameters and package list gathered earlier go into this request. A
                // schema-only request skips it, leaving both data lists empty.
                _componentItemData = DataProviderManagerBC.Instance.GetComponentItemsDataSet(_dataSetEnum, currentDataSelection, _queryParameters, _packageData);
            }
        }
    }
}
