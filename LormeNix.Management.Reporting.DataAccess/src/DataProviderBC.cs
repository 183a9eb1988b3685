using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Reporting.DataAccess
{
    /// <summary>
    /// The Management report data provider's non-entity controller, run through
    /// TransactionManager.ExecuteMethodInNonEntityBC&lt;TReturn, DataProviderBC&gt;. The production sort
    /// tables, the production group ids and the items to exclude are held for the output job in
    /// this process (the provider clears them before each scheme); every other function is read
    /// from the reporting database by DataProviderDAC and shaped into the type its callers read.
    /// </summary>
    [NonEntityBC]
    public class DataProviderBC : BaseNonEntityBC
    {
        public enum CustomFunction
        {
            CalculateSupplierGroup,
            ClearItemsToExcludeList,
            ClearProductionGroupIDsMemoryTable,
            ClearProductionSortedEntitiesTable,
            ClearProductionSortedMembersTable,
            GetAncillaryItemDataSet,
            GetAuditTrackingData,
            GetBandingPackReferenceSort,
            GetBearingData,
            GetChildEntitiesForAllAttachedConnectorDesignsFailing,
            GetChildTrussIdAndReferenceForFailingTrussDesigns,
            GetCommonEntityReference,
            GetCompanyIdSort,
            GetCompanyNameSort,
            GetComponentAttributesByItemIds,
            GetComponentItemsByParentContextParts,
            GetComponentProductTypeByItemId,
            GetContextIdsFromContextParts,
            GetCurrentFacilityID,
            GetCustomerGroupName,
            GetCustomerInfomrationData,
            GetCustomerSystemID,
            GetDataContextHierarchyEntityToken,
            GetDataContextSymbol,
            GetDataItemBaseData,
            GetEmployeeSkillsUDFTransactionIds,
            GetEmployeesSalesAreaForTransaction,
            GetEngineeringJobPath,
            GetEntityData,
            GetExportAndAttachmentPath,
            GetGroupItemSortOrder,
            GetHomeFacilityDetails,
            GetIdsFilteredByFacility,
            GetInternalItemIdsFromExternalParts,
            GetItemIdFromContext,
            GetItemInfoByItemIds,
            GetItemModelEntities,
            GetItemModelSort,
            GetItemSortOrder,
            GetItemsToExcludeList,
            GetJobForSystem,
            GetLaborCosts,
            GetLaborMetrics,
            GetMaterialDataSet,
            GetOTRefHistoryData,
            GetOperatingCompanyID,
            GetOptionDataSet,
            GetOrderTransactionCustomerInfomrationData,
            GetOrderTransactionDataSet,
            GetOrderTransactionIdFromContext,
            GetOriginEntity,
            GetParameterValues,
            GetPersonnelInfo,
            GetPersonnelWithSkillsForEmployeeSkillDataset,
            GetProductTypeBySetIds,
            GetProductionAndDeliveryGroupReferenceSort,
            GetProductionGroupCuttingSort,
            GetProductionGroupIDsFromMemoryTable,
            GetProductionGroupItems,
            GetProductionGroupWorkstationSort,
            GetProjectAttachmentPathFromStructuresId,
            GetProjectTreeSortOrder,
            GetQueryParameterFields,
            GetReportingDataSet,
            GetSalesDeliveryAreaLists,
            GetSchedulingData,
            GetSchemePatternModelingEntities,
            GetSealReferenceNumber,
            GetSelectedFiles,
            GetSetDataSort,
            GetSkills,
            GetStructureCuttingInfo,
            GetStructureDataSet,
            GetStructureDetails_ByPath,
            GetStructureGroupIdFromContext,
            GetStructureIdFromContext,
            GetStructureIdsFilteredByOrderTransactionIds,
            GetStructureInfoFromDataContextPart,
            GetStructureInfoFromItemIds,
            GetStructureProductionById,
            GetTPTransactionIds,
            GetTrackingPointInstanceValues,
            GetTractSealPathsByContextPart,
            GetTransactionGroupIdFromContext,
            GetTripDataSet,
            GetUDFFilteredTransactionIds,
            GetUserDetails,
            GetWorkstationSort,
            PopulateItemsToExcludeList,
            PopulateProductionGroupIDsMemoryTable,
            PopulateProductionSortedEntitiesTable,
            PopulateProductionSortedMembersTable
        }

        // The output job's tables: one set per process, as the provider that fills and clears them
        // is one shared instance.
        private static readonly object _tablesLock = new object();
        private static readonly List<object> _productionSortedMembers = new List<object>();
        private static readonly List<object> _productionSortedEntities = new List<object>();
        private static readonly List<long> _productionGroupIds = new List<long>();
        private static readonly List<Tuple<Guid, long>> _itemsToExclude = new List<Tuple<Guid, long>>();

        /// <summary>
        /// The type each database function's callers read its result as.
        /// </summary>
        private static readonly Dictionary<CustomFunction, Type> _resultTypes = new Dictionary<CustomFunction, Type>
        {
            { CustomFunction.CalculateSupplierGroup, typeof(EntityToken) },
            { CustomFunction.GetAncillaryItemDataSet, typeof(List<AncillaryItemData>) },
            { CustomFunction.GetAuditTrackingData, typeof(List<AuditTrackingData>) },
            { CustomFunction.GetBandingPackReferenceSort, typeof(List<Tuple<long, string>>) },
            { CustomFunction.GetBearingData, typeof(List<BearingData>) },
            { CustomFunction.GetChildEntitiesForAllAttachedConnectorDesignsFailing, typeof(List<Tuple<Guid, long, string>>) },
            { CustomFunction.GetChildTrussIdAndReferenceForFailingTrussDesigns, typeof(List<Tuple<Guid, long, string>>) },
            { CustomFunction.GetCommonEntityReference, typeof(List<Tuple<long, string>>) },
            { CustomFunction.GetCompanyIdSort, typeof(List<Tuple<string, string>>) },
            { CustomFunction.GetCompanyNameSort, typeof(List<Tuple<string, string>>) },
            { CustomFunction.GetComponentAttributesByItemIds, typeof(List<ComponentAttributesData>) },
            { CustomFunction.GetComponentItemsByParentContextParts, typeof(List<ComponentItemData>) },
            { CustomFunction.GetComponentProductTypeByItemId, typeof(string) },
            { CustomFunction.GetContextIdsFromContextParts, typeof(List<string>) },
            { CustomFunction.GetCurrentFacilityID, typeof(Tuple<Guid, string>) },
            { CustomFunction.GetCustomerGroupName, typeof(string) },
            { CustomFunction.GetCustomerInfomrationData, typeof(List<Tuple<string, string>>) },
            { CustomFunction.GetCustomerSystemID, typeof(string) },
            { CustomFunction.GetDataContextHierarchyEntityToken, typeof(EntityToken) },
            { CustomFunction.GetDataContextSymbol, typeof(EntityToken) },
            { CustomFunction.GetDataItemBaseData, typeof(EntityToken) },
            { CustomFunction.GetEmployeeSkillsUDFTransactionIds, typeof(List<long>) },
            { CustomFunction.GetEmployeesSalesAreaForTransaction, typeof(List<IdValuePair>) },
            { CustomFunction.GetEngineeringJobPath, typeof(Tuple<long, string, string>) },
            { CustomFunction.GetEntityData, typeof(EntityToken) },
            { CustomFunction.GetExportAndAttachmentPath, typeof(Tuple<long, string, string, string>) },
            { CustomFunction.GetGroupItemSortOrder, typeof(List<Tuple<long, int>>) },
            { CustomFunction.GetHomeFacilityDetails, typeof(Tuple<Guid, string>) },
            { CustomFunction.GetIdsFilteredByFacility, typeof(List<long>) },
            { CustomFunction.GetInternalItemIdsFromExternalParts, typeof(List<Tuple<long, Guid>>) },
            { CustomFunction.GetItemIdFromContext, typeof(List<long>) },
            { CustomFunction.GetItemInfoByItemIds, typeof(List<ItemInfo>) },
            { CustomFunction.GetItemModelEntities, typeof(Dictionary<Guid, Dictionary<string, object>>) },
            { CustomFunction.GetItemModelSort, typeof(List<ItemInfo>) },
            { CustomFunction.GetItemSortOrder, typeof(List<Tuple<long, string>>) },
            { CustomFunction.GetJobForSystem, typeof(long) },
            { CustomFunction.GetLaborCosts, typeof(List<LaborCostData>) },
            { CustomFunction.GetLaborMetrics, typeof(List<LaborDetailsData>) },
            { CustomFunction.GetMaterialDataSet, typeof(List<MaterialData>) },
            { CustomFunction.GetOTRefHistoryData, typeof(List<OTReferenceHistoryData>) },
            { CustomFunction.GetOperatingCompanyID, typeof(Guid) },
            { CustomFunction.GetOptionDataSet, typeof(List<OptionData>) },
            { CustomFunction.GetOrderTransactionCustomerInfomrationData, typeof(EntityToken) },
            { CustomFunction.GetOrderTransactionDataSet, typeof(List<OrderTransactionData>) },
            { CustomFunction.GetOrderTransactionIdFromContext, typeof(List<long>) },
            { CustomFunction.GetOriginEntity, typeof(EntityToken) },
            { CustomFunction.GetParameterValues, typeof(List<string>) },
            { CustomFunction.GetPersonnelInfo, typeof(List<KeyValuePair<Guid, PersonnelData>>) },
            { CustomFunction.GetPersonnelWithSkillsForEmployeeSkillDataset, typeof(List<IdValuePair>) },
            { CustomFunction.GetProductTypeBySetIds, typeof(Dictionary<long, Tuple<ItemType, List<Guid>>>) },
            { CustomFunction.GetProductionAndDeliveryGroupReferenceSort, typeof(List<Tuple<long, int, string>>) },
            { CustomFunction.GetProductionGroupCuttingSort, typeof(List<Tuple<long, int, string>>) },
            { CustomFunction.GetProductionGroupItems, typeof(List<GroupItemData>) },
            { CustomFunction.GetProductionGroupWorkstationSort, typeof(List<Tuple<long, int, string>>) },
            { CustomFunction.GetProjectAttachmentPathFromStructuresId, typeof(string) },
            { CustomFunction.GetProjectTreeSortOrder, typeof(List<Tuple<long, int, string>>) },
            { CustomFunction.GetQueryParameterFields, typeof(List<DynamicField>) },
            { CustomFunction.GetSalesDeliveryAreaLists, typeof(List<string>) },
            { CustomFunction.GetSchedulingData, typeof(List<SchedulingData>) },
            { CustomFunction.GetSchemePatternModelingEntities, typeof(List<MgmtScheme>) },
            { CustomFunction.GetSealReferenceNumber, typeof(Tuple<string, string>) },
            { CustomFunction.GetSelectedFiles, typeof(List<StructureFileInfo>) },
            { CustomFunction.GetSetDataSort, typeof(List<Tuple<long, string, string>>) },
            { CustomFunction.GetSkills, typeof(List<string>) },
            { CustomFunction.GetStructureCuttingInfo, typeof(Tuple<Guid, Guid, string>) },
            { CustomFunction.GetStructureDataSet, typeof(List<StructureData>) },
            { CustomFunction.GetStructureDetails_ByPath, typeof(EntityToken) },
            { CustomFunction.GetStructureGroupIdFromContext, typeof(List<long>) },
            { CustomFunction.GetStructureIdFromContext, typeof(List<long>) },
            { CustomFunction.GetStructureIdsFilteredByOrderTransactionIds, typeof(List<long>) },
            { CustomFunction.GetStructureInfoFromDataContextPart, typeof(List<Tuple<long, string, string>>) },
            { CustomFunction.GetStructureInfoFromItemIds, typeof(List<ItemInfo>) },
            { CustomFunction.GetStructureProductionById, typeof(List<Tuple<long, int, string>>) },
            { CustomFunction.GetTPTransactionIds, typeof(List<long>) },
            { CustomFunction.GetTrackingPointInstanceValues, typeof(List<KeyValuePair<string, object>>) },
            { CustomFunction.GetTractSealPathsByContextPart, typeof(Dictionary<KeyValuePair<string, string>, string>) },
            { CustomFunction.GetTransactionGroupIdFromContext, typeof(List<long>) },
            { CustomFunction.GetTripDataSet, typeof(List<TripData>) },
            { CustomFunction.GetUDFFilteredTransactionIds, typeof(List<long>) },
            { CustomFunction.GetUserDetails, typeof(Tuple<Guid, string>) },
            { CustomFunction.GetWorkstationSort, typeof(List<Tuple<long, string>>) }
        };

        /// <summary>
        /// The rows each result set of GetReportingDataSet is read as; a data set not named here
        /// is handed back as the table the database gives.
        /// </summary>
        private static readonly Dictionary<ReportingDataSetsEnum, Type> _dataSetRowTypes = new Dictionary<ReportingDataSetsEnum, Type>
        {
            { ReportingDataSetsEnum.BandingPacks, typeof(BandingPackData) },
            { ReportingDataSetsEnum.Builders, typeof(BuilderData) },
            { ReportingDataSetsEnum.Business, typeof(BusinessData) },
            { ReportingDataSetsEnum.Clients, typeof(CustomerData) },
            { ReportingDataSetsEnum.CustomerList, typeof(CustomerData) },
            { ReportingDataSetsEnum.ContactList, typeof(AssignedContactData) },
            { ReportingDataSetsEnum.Employee, typeof(EmployeeData) },
            { ReportingDataSetsEnum.Facility, typeof(FacilityData) },
            { ReportingDataSetsEnum.GroupList, typeof(DeliveryGroupData) },
            { ReportingDataSetsEnum.InvoiceGroup, typeof(InvoiceGroupData) },
            { ReportingDataSetsEnum.ProjectDataSet, typeof(ProjectData) },
            { ReportingDataSetsEnum.PurchaseOrderNumberDataSet, typeof(PurchaseOrderNumberData) },
            { ReportingDataSetsEnum.Reporting_ProductionSortedMemberData, typeof(ProductionSortedMemberData) },
            { ReportingDataSetsEnum.Service, typeof(ServiceItemData) },
            { ReportingDataSetsEnum.ServiceItem, typeof(ServiceItemData) },
            { ReportingDataSetsEnum.ServiceItems, typeof(ServiceItemData) },
            { ReportingDataSetsEnum.Set, typeof(SetData) },
            { ReportingDataSetsEnum.eSupplierGroup, typeof(SupplierGroupData) },
            { ReportingDataSetsEnum.eTaxation, typeof(TaxationData) },
            { ReportingDataSetsEnum.eValues, typeof(ValuesData) }
        };

        private DataProviderDAC _dac;

        public DataProviderBC()
        {
            ResetDAC();
        }

        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // The base context must be set first, because ResetDAC reads DataContext.
                ResetDAC();
            }
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            var function = (CustomFunction)customFunction;

            switch (function)
            {
                case CustomFunction.ClearProductionSortedMembersTable:
                    return Clear(_productionSortedMembers);
                case CustomFunction.ClearProductionSortedEntitiesTable:
                    return Clear(_productionSortedEntities);
                case CustomFunction.ClearProductionGroupIDsMemoryTable:
                    return Clear(_productionGroupIds);
                case CustomFunction.ClearItemsToExcludeList:
                    return Clear(_itemsToExclude);
                case CustomFunction.PopulateProductionSortedMembersTable:
                    return Populate(_productionSortedMembers, ((IEnumerable)parameters[0]).Cast<object>());
                case CustomFunction.PopulateProductionSortedEntitiesTable:
                    return Populate(_productionSortedEntities, ((IEnumerable)parameters[0]).Cast<object>());
                case CustomFunction.PopulateProductionGroupIDsMemoryTable:
                    return Populate(_productionGroupIds, (IEnumerable<long>)parameters[0]);
                case CustomFunction.PopulateItemsToExcludeList:
                    return Populate(_itemsToExclude, (IEnumerable<Tuple<Guid, long>>)parameters[0]);
                case CustomFunction.GetProductionGroupIDsFromMemoryTable:
                    lock (_tablesLock)
                    {
                        return _productionGroupIds.ToList();
                    }
                case CustomFunction.GetItemsToExcludeList:
                    lock (_tablesLock)
                    {
                        return _itemsToExclude.ToList();
                    }
                case CustomFunction.GetReportingDataSet:
                    return GetReportingDataSet(parameters);
                default:
                    return DataTableConverter.Convert(_dac.Read(function.ToString(), parameters), _resultTypes[function]);
            }
        }

        /// <summary>
        /// Parameters: the data set, the context type, the context parts and the query parameters
        /// (may be null).
        /// </summary>
        private object GetReportingDataSet(object[] parameters)
        {
            var dataSet = (ReportingDataSetsEnum)parameters[0];
            var table = _dac.Read(CustomFunction.GetReportingDataSet.ToString(), parameters);

            Type rowType;
            if (!_dataSetRowTypes.TryGetValue(dataSet, out rowType))
            {
                return table;
            }

            return DataTableConverter.Convert(table, typeof(List<>).MakeGenericType(rowType));
        }

        /// <summary>
        /// The items the context parts stand for (an item context gives itself, a structure or a
        /// transaction the items under it), read from the reporting database.
        /// </summary>
        public List<ItemInfo> ResolveContextAndGetItems(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            return (List<ItemInfo>)DataTableConverter.Convert(_dac.Read("ResolveContextAndGetItems", new object[] { contextParts }), typeof(List<ItemInfo>));
        }

        private static object Clear<T>(List<T> table)
        {
            lock (_tablesLock)
            {
                int count = table.Count;
                table.Clear();
                return count;
            }
        }

        private static object Populate<T>(List<T> table, IEnumerable<T> rows)
        {
            lock (_tablesLock)
            {
                table.AddRange(rows ?? Enumerable.Empty<T>());
                return table.Count;
            }
        }

        private void ResetDAC()
        {
            _dac = new DataProviderDAC(DataContext);
        }
    }
}
