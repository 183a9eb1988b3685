/*
 * Builds report datasets in two layers. The partial DataProviderManagerBC methods hand each
 * request to a DataProviderBC custom function through
 * TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC, packing the arguments into an
 * object array; some of them first check the context type and throw on a mismatch.
 * AncillaryItemResult is a report command result. Its private constructor declares the schema and
 * collects query parameters through DefineFields. Create then runs ProcessCommand, which loads the
 * ancillary item rows unless only the schema is wanted. GetRecordData then walks those rows with a
 * cursor, refilling FieldData in the same field-group order that DefineFields declared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.Entities.Properties;
using LormeNix.Production.Interfaces.Reporting;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Registry;
using Prism.Logging;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {

        /// <summary>
        /// Gets detailed info of item for count of component and component item
        /// </summary>
        /// <param name="dataSetEnum"></param>
        /// <param name="contextParts"></param>
        /// <param name="_queryParameters"></param>
        /// <param name="packageData"></param>
        /// <returns></returns>
        internal IList<ComponentItemData> GetComponentItemsDataSet(ReportingDataSetsEnum dataSetEnum
            , IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters
            , IList<PackageData> packageData)
        {
            DataContextType validContextType;
            validContextType = GetCorrespondingContextType(dataSetEnum, contextParts);
            // The dataset is fetched only when the lookup gives a usable context type, and that
            // type is forwarded next to the original parts and query parameters. Because the
            // result is cast with "as", a return value of any other type reaches the caller as
            // null rather than raising an exception.
            if (validContextType != DataContextType.Invalid)
                return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetComponentItemsByParentContextParts, new object[] { dataSetEnum, validContextType, contextParts, _queryParameters, packageData }) as IList<ComponentItemData>;
            throw new Exception("Invalid context type for the dataset");
        }

        /// <summary>
        /// Get data for OT reference history
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        internal IList<OTReferenceHistoryData> GetOTRefHistoryDataSet(ReadOnlyCollection<DataContextPart> contextParts)
        {
            // Only the first distinct context type is checked, so parts of mixed types are judged
            // by whichever type comes first. An empty collection yields the enum's default value.
            DataContextType contextType = contextParts.Select(t => t.ContextType).Distinct().FirstOrDefault();
            if (CheckValidContextTypeForDataSet(ReportingDataSetsEnum.SelectOTReferenceHistory, contextType))
            {
                // Only the context parts go to the data provider; the type that was just checked
                // is not forwarded. As with the other "as" casts, an unexpected result type comes
                // back as null.
                return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetOTRefHistoryData, new object[] { contextParts }) as IList<OTReferenceHistoryData>;
            }
            throw new Exception("Invalid context type for the dataset");
        }

        /// <summary>
		/// Gets PersonnelData for the ContextPart supplied
		/// </summary>
		/// <param name="contextParts"></param>
		/// <returns></returns>
		internal List<KeyValuePair<Guid, PersonnelData>> GetEmployeeInfo(IEnumerable<DataContextPart> contextParts)
        {
            // The result stays null when no personnel parts are supplied, so callers get null
            // rather than an empty list.
            List<KeyValuePair<Guid, PersonnelData>> emps = null;

            // Where is lazy, so this filter runs once for the Any check and again when the data
            // provider enumerates it.
            var personnelContextParts = contextParts.Where(cp => cp.ContextType == DataContextType.Personnel);

            if (personnelContextParts != null && personnelContextParts.Any())
                emps = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<KeyValuePair<Guid, PersonnelData>>, DataProviderBC>(DataProviderBC.CustomFunction.GetPersonnelInfo, new object[] { personnelContextParts });

            return emps;
        }

        /// <summary>
        /// This lookup and the next three take no arguments, which is why each passes an empty
        /// object array. Each returns the provider's typed result directly, with no cast.
        /// </summary>
        internal List<string> GetSalesDeliveryAreaList()
        {
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<string>, DataProviderBC>(DataProviderBC.CustomFunction.GetSalesDeliveryAreaLists, new object[] { });
        }

        internal List<string> GetSkillList()
        {
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<string>, DataProviderBC>(DataProviderBC.CustomFunction.GetSkills, new object[] { });
        }

        internal List<IdValuePair> GetEmployeeSkillList()
        {
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<IdValuePair>, DataProviderBC>(DataProviderBC.CustomFunction.GetPersonnelWithSkillsForEmployeeSkillDataset, new object[] { });
        }
        internal List<IdValuePair> GetEmployeeSalesAreaForTransactions()
        {
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<IdValuePair>, DataProviderBC>(DataProviderBC.CustomFunction.GetEmployeesSalesAreaForTransaction, new object[] { });
        }

        /// <summary>
        /// Get list of item ids and it's sort value to sort the obtain result set
        /// </summary>
        /// <param name="contextParts"></param>
        /// <param name="outerContextPart"></param>
        /// <returns></returns>
        internal List<Tuple<long, string>> GetItemSortOrder(List<DataContextPart> contextParts, DataContextPart outerContextPart)
        {
            DataContextType innerMostContextType = DataContextType.Invalid;

            // When an outer part is given, it is appended to the caller's own list, so the list
            // passed in is changed after this call. The outer part's type is then used as the
            // innermost context type.
            if (outerContextPart != null)
            {
                contextParts.Add(outerContextPart);
                innerMostContextType = outerContextPart.ContextType;
            }
            else
            {
                // Without an outer part, the first part's type is used; an empty list makes First
                // throw InvalidOperationException.
                innerMostContextType = contextParts.Select(t => t.ContextType).First();
            }
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, string>>,
                DataProviderBC>(DataProviderBC.CustomFunction.GetItemSortOrder, new object[] { contextParts, innerMostContextType });
        }

        /// <summary>
        /// Get detailed item structure for given Item Ids
        /// </summary>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        internal List<ItemInfo> GetItemStructureDataByItemIds(IEnumerable<long> itemIds)
        {
            // The ids are forwarded unchanged, so a deferred sequence is enumerated by the data
            // provider, not here.
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<ItemInfo>, DataProviderBC>
                (DataProviderBC.CustomFunction.GetItemInfoByItemIds, new object[] { itemIds });
        }

        /// <summary>
        /// Get component attributes for given context part
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        internal List<ComponentAttributesData> GetComponentAttributesByItemId(IEnumerable<DataContextPart> contextParts)
        {
            // The whole context parts are forwarded, not item ids extracted from them.
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<ComponentAttributesData>, DataProviderBC>
                (DataProviderBC.CustomFunction.GetComponentAttributesByItemIds, new object[] { contextParts });
        }

        /// <summary>
        /// Retrieves the corresponding product type of the given component by item id
        /// </summary>
        /// <returns>corresponding product type of the given component by item id</returns>
        public string GetComponentProductTypeByItemId(DataContextPart contextPart)
        {
            // Unlike the internal helpers around it, this one is public and handles a single
            // context part.
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.
                ExecuteMethodInNonEntityBC<string, DataProviderBC>(DataProviderBC.CustomFunction.GetComponentProductTypeByItemId, new object[] { contextPart });
        }

        /// <summary>
        /// Get list of item group Id and it's sort value to sort the obtain result set
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        internal IList<Tuple<long, int>> GetGroupItemSortOrder(List<DataContextPart> contextParts)
        {
            // The provider is asked for a List, which is returned through the IList signature.
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int>>,
                DataProviderBC>(DataProviderBC.CustomFunction.GetGroupItemSortOrder, new object[] { contextParts });
        }


        /// <summary>
        /// Get the seal paths of the structures for the given context parts
        /// </summary>
        internal Dictionary<KeyValuePair<string, string>, string> GetTractSealPathsByContextPart(ReadOnlyCollection<DataContextPart> contextParts, Dictionary<KeyValuePair<string, string>, string> structuresWithoutSealFolder)
        {
            // The caller's dictionary is passed along with the context parts. A result of any
            // other type becomes null through the "as" cast.
            return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetTractSealPathsByContextPart, new object[] { contextParts, structuresWithoutSealFolder }) as Dictionary<KeyValuePair<string, string>, string>;
        }

        /// <summary>
        /// Get data for the Scheduling dataset
        /// </summary>
        /// <param name="contextParts"></param>
        /// <param name="_queryParameters"></param>
        /// <returns></returns>
        internal IList<SchedulingData> GetSchedulingDataSet(IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters)
        {
            DataContextType validContextType;
            // The selection is checked against the scheduling dataset, but only the query
            // parameters are forwarded; neither the context parts nor the resolved type reach the
            // provider.
            validContextType = GetCorrespondingContextType(ReportingDataSetsEnum.SelectScheduling, contextParts);
            if (validContextType != DataContextType.Invalid)
                return Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetSchedulingData, new object[] { _queryParameters }) as IList<SchedulingData>;
            throw new Exception("Invalid context type for the dataset");
        }
    }

    /// <summary>
    /// These attributes register the command under its display name and category. They also declare
    /// six query parameters, each with the initial value "True", named by resource keys.
    /// </summary>
    [CommandNameAttribute("Ancillary Item")]
    [QueryParameterAttribute("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameterAttribute("IncludeItemConfigurationsAndProperties", "QueryParameter_Description_ItemConfigurationsAndProperties", "QueryParameter_Name_ItemConfigurationsAndProperties", InitialValue = "True")]
    [QueryParameterAttribute("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameterAttribute("IncludePartCodes", "QueryParameter_Description_PartCode", "QueryParameter_Name_PartCode", InitialValue = "True")]
    [QueryParameterAttribute("IncludeAggregateGhosts", "QueryParameter_Description_AggregateGhosts", "QueryParameter_Name_AggregateGhosts", InitialValue = "True")]
    [QueryParameterAttribute("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [CategoryResourceKeyAttribute("Command_Category_Item")]
    public class AncillaryItemResult : LormeNixDataResult
    {
        /// <summary>
        /// The constructor declares fields and query parameters first, so ProcessCommand can use
        /// them; the private constructor makes this factory the only way to get an instance.
        /// </summary>
        public static AncillaryItemResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            AncillaryItemResult ancillaryItemResult = new AncillaryItemResult(dataProvider, command);
            ancillaryItemResult.ProcessCommand(command, schemaOnly, currentDataSelection);
            return ancillaryItemResult;
        }

        /// <summary>
        /// Every list is created before DefineFields runs, because DefineFields hands these lists
        /// to the helper methods that fill them.
        /// </summary>
        private AncillaryItemResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command) : base(dataProvider)
        {
            _ancillaryItemData = new List<AncillaryItemData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();

            _trackingPointDefinedFields = new List<string>();
            _itemConfigurationsAndPropertiesFields = new List<string>();
            _modelEntityPropertiesFields = new List<string>();
            _partCodeFields = new List<string>();
            _aggregateGhostsFields = new List<string>();
            _userDefinedFields = new List<string>();
            this.DefineFields(command);
        }

        /// <summary>
        /// The cursor is advanced before the bounds check, so each call moves to the next index.
        /// Once past the end, it keeps returning false while the counter keeps growing.
        /// </summary>
        public override bool GetRecordData()
        {
            CurrentRecord++;

            // check if the current part is still inside the data
            if (_ancillaryItemData != null && CurrentRecord < _ancillaryItemData.Count)
            {
                AncillaryItemData ancillaryItemData = _ancillaryItemData[CurrentRecord];

                // Clearing first keeps values from the previous record out of the current one.
                this.FieldData.Clear();

                // BASE ITEM FIELDS
                DataProviderManagerBC.Instance.AddBaseItemFieldsData(this.FieldData, ancillaryItemData.ItemCommonData.ItemBaseData, ReportingDataSetsEnum.SelectAncillaryItems);

                // ANCILLARY ,COMPONENT COMMON ITEM FIELDS
                DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFieldsData(this.FieldData, ancillaryItemData.ItemCommonData);

                // ANCILLARY ITEM FIELDS
                DataProviderManagerBC.Instance.AddAncillaryItemFieldsData(this.FieldData, ancillaryItemData);

                // ADD FIELDS
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _trackingPointDefinedFields
                    , ancillaryItemData.ItemCommonData.ItemBaseData.TrackingPointFields);
                // Each dynamic group pairs the field names collected in DefineFields with the
                // matching values carried on the current record.
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _itemConfigurationsAndPropertiesFields
                    , ancillaryItemData.ConfigurationsAndProperties);
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _modelEntityPropertiesFields
                    , ancillaryItemData.ItemCommonData.ModelEntityProperties);

                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _partCodeFields, ancillaryItemData.PartCodeFields);
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _userDefinedFields
                    , ancillaryItemData.ItemCommonData.ItemBaseData.UserDefinedFields);
                // Aggregate-ghost fields draw their values from the record's consolidation fields.
                DataProviderManagerBC.Instance.AddDynamicData(this.FieldData, _aggregateGhostsFields, ancillaryItemData.ConsolidationFields);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The fixed field groups come first; then each of the six query parameter kinds gets its
        /// name list, and _queryParameters collects entries that are later sent with the data
        /// request.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // BASE ITEM FIELDS
            DataProviderManagerBC.Instance.AddBaseItemFields(this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames, ReportingDataSetsEnum.SelectAncillaryItems);
            // ANCILLARY, COMPONENT COMMON FIELDS
            DataProviderManagerBC.Instance.AddAncillaryAndComponentCommonFields(this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames);
            // ANCILLARY ITEM FIELDS
            DataProviderManagerBC.Instance.AddAncillaryItemFields(this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames);

            // Each call receives the command, one query parameter kind, that kind's name list and
            // the shared schema lists, so it can add the fields selected for that kind.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ItemTrackingPoints,
                _trackingPointDefinedFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.CustomPropertiesForItemConfigurationsAndProperties,
                _itemConfigurationsAndPropertiesFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.CustomPropertiesForModelEntity,
                _modelEntityPropertiesFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
            // Part-code fields are driven by the truss part code parameter kind.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrussPartCodes,
                _partCodeFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.UserDefinedFields,
                _userDefinedFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ConsolidatedItemAggregatedGhostedItems,
                _aggregateGhostsFields, this._queryParameters, this.FieldNames, this.FieldTypes,
                this.FieldDescriptions, this.FieldDisplayNames);
        }

        /// <summary>
        /// When schemaOnly is set, no data is loaded; _ancillaryItemData keeps the empty list from
        /// the constructor, so the first GetRecordData call returns false.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            this.CreateEmptyData();

            // process the command
            if (!schemaOnly)
            {
                // The query parameters gathered by DefineFields go out with the current selection,
                // which is why the constructor must run before this method.
                _ancillaryItemData = DataProviderManagerBC.Instance.GetAncillaryItemsDataSet(currentDataSelection, this._queryParameters);
            }
        }

        /// <summary>
        /// These rows are produced by ProcessCommand and read by GetRecordData using the
        /// CurrentRecord index.
        /// </summary>
        private IList<AncillaryItemData> _ancillaryItemData;
        /// <summary>
        /// Filled while the fields are defined and then sent with the dataset request.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;

        /// <summary>
        /// These six lists hold the dynamic field names for each query parameter kind. They are
        /// filled once in DefineFields and used on every GetRecordData call to pick values from
        /// each record.
        /// </summary>
        private IList<string> _trackingPointDefinedFields;
        private IList<string> _itemConfigurationsAndPropertiesFields;
        private IList<string> _modelEntityPropertiesFields;
        private IList<string> _partCodeFields;
        private IList<string> _aggregateGhostsFields;
        private IList<string> _userDefinedFields;
    }
}
