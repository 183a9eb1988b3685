/*
 * Supplies helper operations for the management reporting data provider, most of which forward
 * context parts, filters and query parameters to custom functions on DataProviderBC through
 * TransactionManager.DefaultInstance and cast the returned object to the expected list or
 * dictionary. Data set methods first resolve a DataContextType for the selection and throw when it
 * is not valid for the requested data set. Extra report fields that have no database column are
 * built as DynamicField objects, taking names and descriptions from resources and falling back to
 * the raw field name. Other helpers read field definitions from a regional XML schema, expand
 * scheme import patterns into ordered requested product rows, and map shipment item transactions
 * to item quantities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Materials.API;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

// ReSharper disable PossibleMultipleEnumeration

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {
        #region Dataprovider Helpers

        #region CR 82392 - Company _CustomerList sort since it is the display name

        /// <summary>
        /// Forwards the selection to the company name sort function and returns its pairs as given;
        /// ordering and content come from DataProviderBC.
        /// </summary>
        internal List<Tuple<string, string>> GetCustomerNameSort(IEnumerable<DataContextPart> contextParts)
        {
            return
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<List<Tuple<string, string>>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetCompanyNameSort, contextParts);
        }

        /// <summary>
        /// Same forwarding path as GetCustomerNameSort, but calls the company id sort function.
        /// </summary>
        internal List<Tuple<string, string>> GetCustomerCompanyIdSort(IEnumerable<DataContextPart> contextParts)
        {
            return
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<List<Tuple<string, string>>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetCompanyIdSort, contextParts);
        }

        #endregion CR 82392 - Company _CustomerList sort since it is the display name

        #region CR 82392 - Item List sort since Item is the display name in manager

        /// <summary>
        /// Returns item rows used for both sorting and filtering by item; the list comes straight
        /// from the item model sort function.
        /// </summary>
        public IList<ItemInfo> GetItemDataForSortAndFilter(IEnumerable<DataContextPart> contextParts)
        {
            return
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<IList<ItemInfo>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetItemModelSort, contextParts);
        }

        #endregion CR 82392 - Item List sort since Item is the display name in manager

        #region CR 82392 - Item Workstation sort since workstation is the display name

        /// <summary>
        /// Pairs are keyed by a long id with a string label, as returned by the workstation sort
        /// function.
        /// </summary>
        internal List<Tuple<long, string>> GetItemWorkstationSort(IEnumerable<DataContextPart> contextParts)
        {
            return
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<List<Tuple<long, string>>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetWorkstationSort, contextParts);
        }

        #endregion CR 82392 - Item Workstation sort since workstation is the display name

        #region CR 82392 - Set _Name sort since set _Name is the display name in manager

        /// <summary>
        /// Each triple carries a long id and two strings, exactly as the set sort function returns
        /// them.
        /// </summary>
        internal List<Tuple<long, string, string>> GetSetDataSort(IEnumerable<DataContextPart> contextParts)
        {
            return
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<List<Tuple<long, string, string>>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetSetDataSort, contextParts);
        }

        #endregion CR 82392 - Set _Name sort since set _Name is the display name in manager

        #region Helpers to create additional fields which are not in the database

        /// <summary>
        /// Adds two string fields for item configurations and properties; their resource keys use
        /// the CompositeField_ prefix.
        /// </summary>
        private IList<DynamicField> GetItemConfigurationsAndPropertiesFields()
        {
            return new List<DynamicField>
            {
                CreateNewDynamicField("CompositeField_", typeof(string), nameof(ItemDataCacheEntry.Configurations)),
                CreateNewDynamicField("CompositeField_", typeof(string), nameof(ItemDataCacheEntry.Properties))
            };
        }

        /// <summary>
        /// Adds five integer wall component count fields under the WallField_ prefix, one per
        /// SetComponents member name.
        /// </summary>
        private IList<DynamicField> GetWoodWallComponentTypeFields()
        {
            return new List<DynamicField>
            {
                CreateNewDynamicField("WallField_", typeof(int),
                    nameof(ItemDataCacheEntry.SetComponents.Junctions)),
                CreateNewDynamicField("WallField_", typeof(int),
                    nameof(ItemDataCacheEntry.SetComponents.Openings)),
                CreateNewDynamicField("WallField_", typeof(int),
                    nameof(ItemDataCacheEntry.SetComponents.Subassemblies)),
                CreateNewDynamicField("WallField_", typeof(int),
                    nameof(ItemDataCacheEntry.SetComponents.BeamPockets)),
                CreateNewDynamicField("WallField_", typeof(int),
                    nameof(ItemDataCacheEntry.SetComponents.CustomComponents))
            };
        }

        /// <summary>
        /// Builds resource keys by joining prefix, name and a suffix. For prefix WallField_ and
        /// name Openings, the keys are WallField_OpeningsDisplayName and
        /// WallField_OpeningsDescription. If neither resolves, both display name and description
        /// fall back to Openings, because the description defaults to the display name.
        /// </summary>
        private DynamicField CreateNewDynamicField(string resourcePrefix, Type type, string name)
        {
            var displayName = GetResourceString($"{resourcePrefix}{name}DisplayName", name);
            var description = GetResourceString($"{resourcePrefix}{name}Description", displayName);
            return new DynamicField(name, description, type, displayName);
        }

        /// <summary>
        /// Maps a schema type name to a CLR type. Only these five exact lowercase names are
        /// recognised; any other text, such as int or decimal, returns null, and GetSchemaFields
        /// then drops that field.
        /// </summary>
        private Type GetFieldDataType(string typeText)
        {
            switch (typeText)
            {
                case "string":
                    return typeof(string);
                case "integer":
                    return typeof(int);
                case "double":
                    return typeof(double);
                case "boolean":
                    return typeof(bool);
                case "float":
                    return typeof(float);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the regional attributes schema reader for the product category and reads its
        /// fields; a null reader yields an empty list.
        /// </summary>
        private IEnumerable<DynamicField> GetSchemaFields(ProductCategoryEnum productCategory)
        {
            return GetSchemaFields(ComponentItemManagerBC.GetRegionalAttributesSchemaReader(productCategory));
        }

        /// <summary>
        /// Walks only top-level elements whose inline complex type uses a complex content
        /// restriction with a sequence particle; every other shape is skipped without error.
        /// </summary>
        private IEnumerable<DynamicField> GetSchemaFields(XmlReader schemaReader)
        {
            IList<DynamicField> fields = new List<DynamicField>();
            if (schemaReader == null)
            {
                return fields;
            }

            try
            {
                // The schema is read with no validation handler, so malformed schema content
                // throws and is wrapped by the catch below.
                var schema = XmlSchema.Read(schemaReader, null);
                foreach (XmlSchemaObject schemaObject in schema.Items)
                {
                    var element = schemaObject as XmlSchemaElement;
                    if (element == null)
                    {
                        continue;
                    }

                    var complexType = element.SchemaType as XmlSchemaComplexType;
                    if (complexType == null || complexType.ContentModel == null || complexType.ContentModel.Content == null)
                    {
                        continue;
                    }

                    var restriction = complexType.ContentModel.Content as XmlSchemaComplexContentRestriction;
                    // The null-conditional covers content that is not a restriction, so extension
                    // content is skipped the same way as a missing sequence.
                    var sequence = restriction?.Particle as XmlSchemaSequence;
                    if (sequence == null)
                    {
                        continue;
                    }

                    foreach (XmlSchemaObject item in sequence.Items)
                    {
                        var childElement = item as XmlSchemaElement;
                        if (childElement == null)
                        {
                            continue;
                        }

                        var fieldName = childElement.Name;
                        Type fieldType = null;
                        // Inline simple types take their type from the restriction base type name,
                        // while named types use SchemaTypeName. For example, an element Width of
                        // type xs:double resolves through the name double to typeof(double) and
                        // becomes field Width with XMLField_ resource keys.
                        var simpleType = childElement.SchemaType as XmlSchemaSimpleType;
                        if (simpleType != null)
                        {
                            var simpleRestriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                            if (simpleRestriction != null)
                            {
                                fieldType = GetFieldDataType(simpleRestriction.BaseTypeName.Name);
                            }
                        }
                        else
                        {
                            fieldType = GetFieldDataType(childElement.SchemaTypeName.Name);
                        }

                        // Children whose type is unmapped, or whose simple type is not a
                        // restriction, are left out of the result.
                        if (fieldType != null)
                        {
                            fields.Add(CreateNewDynamicField("XMLField_", fieldType, fieldName));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure while reading or walking the schema is rethrown as a general
                // Exception, with the original kept as the inner exception.
                throw new Exception("Exception encountered when trying to read xml schema.", ex);
            }
            finally
            {
                // The reader is closed whether parsing succeeds or throws.
                schemaReader.Close();
            }

            return fields;
        }

        /// <summary>
        /// Falls back to defaultValue when the lookup returns empty or echoes the key itself, so a
        /// missing resource never shows its raw key as a label.
        /// </summary>
        private string GetResourceString(string key, string defaultValue)
        {
            var value = ResourceHelper.GetResourceString(key);
            if (string.IsNullOrEmpty(value) || value == key)
            {
                value = defaultValue;
            }
            return value;
        }

        #endregion Helpers to create additional fields which are not in the database

        #region LaborCost

        /// <summary>
        /// Uses a two-step lookup. The structure custom function first yields a nullable labor rate
        /// id for structureID, and that id is then passed with the frame item ids to fetch labor
        /// cost entries. A null rate id is forwarded unchanged.
        /// </summary>
        LormeNixDataResult IExposeManagementDataProvider.GetLaborValues(Guid structureID, List<Guid> frameItemIDs)
        {
            var laborRateId = 
                 (long?)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.CalculateLaborRateId,
                     typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure), structureID);

            var laborCostEntries =
                (IList<LaborCostData>)TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetLaborCosts, laborRateId, frameItemIDs);

            // The result is created with the flag false and the fetched entries; GetLaborColumns
            // uses the same factory with the flag true and no entries.
            return LaborCostResult.Create(ManagementOutputDataProvider.Instance, null, false, null, laborCostEntries);
        }

        LormeNixDataResult IExposeManagementDataProvider.GetLaborColumns()
        {
            return LaborCostResult.Create(ManagementOutputDataProvider.Instance, null, true, null, null);
        }

        #endregion LaborCost

        #region Get Item Quantity

        /// <summary>
        /// Returns a list of tuple contains item id's, quantity values and sort order
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        public ReadOnlyCollection<Tuple<Guid, int, int>> GetItemQuantity(IEnumerable<DataContextPart> contextParts)
        {
            // The returned triples carry an item id Guid, a quantity and a sort order taken from
            // each resolved ItemInfo.
            var result = new List<Tuple<Guid, int, int>>();
            var itemInfos = new List<ItemInfo>();
            var shipmentIdItemIdPairs = new Dictionary<string, string>();
            var actualDataContextPart = new List<DataContextPart>();

            if (contextParts != null)
            {
                foreach (var contextPart in contextParts)
                {
                    // Parts without a parent are resolved directly. For parts with a parent, only
                    // qualifying ancestors are collected, never the part itself.
                    DataContextPart currentDataContextPart = contextPart.Parent;
                    if (currentDataContextPart == null)
                    {
                        actualDataContextPart.Add(contextPart);
                        continue;
                    }
                    while (currentDataContextPart != null)
                    {
                        string id = ContextHelper.GetIdFromContextPart(currentDataContextPart);
                        // Records the first item transaction seen under each shipment. For an
                        // ShpItemTransaction part with value X below shipment S1, the map gains S1
                        // to X; later parts under S1 do not replace it.
                        if (Equals(shipmentIdItemIdPairs.ContainsKey(id), false) &&
                            Equals(contextPart.ContextType, DataContextType.ShpItemTransaction) &&
                            Equals(currentDataContextPart.ContextType, DataContextType.ShpShipment))
                        {
                            shipmentIdItemIdPairs.Add(id, contextPart.ContextValue);
                        }
                        // Only ancestors owned by ManagementContextManager whose value is not a
                        // ModelObjectId are collected for resolution.
                        if (Equals(currentDataContextPart.ContextManagerTypeName, typeof(ManagementContextManager).ToString()) &&
                            !Equals(currentDataContextPart.ValueType, DataContextValueType.ModelObjectId))
                        {
                            actualDataContextPart.Add(currentDataContextPart);
                        }
                        currentDataContextPart = currentDataContextPart.Parent;
                    }
                }

                // Resolution is skipped for an empty collection, so itemInfos stays empty and the
                // result is empty.
                if (actualDataContextPart.Any())
                {
                    itemInfos = ResolveContextAndGetItems(actualDataContextPart);
                }

                foreach (var itemInfo in itemInfos)
                {
                    // Items are matched by the string form of ItemsId against the shipment ids
                    // recorded above. When no match exists, tempValue stays null and TryParse
                    // leaves id as Guid.Empty, so the row is still added with an empty Guid.
                    shipmentIdItemIdPairs.TryGetValue(itemInfo.ItemsId.ToString(), out var tempValue);
                    Guid.TryParse(tempValue, out Guid id);
                    result.Add(new Tuple<Guid, int, int>(id, itemInfo.Quantity, itemInfo.SortOrder));
                }
            }

            // A null contextParts also ends here with an empty read-only collection.
            return result.AsReadOnly();
        }

        #endregion Get Item Quantity

        #region Package management core

        #region Method to resolve data context and create item info.

        /// <summary>
        /// Delegates to the business component held in _bc without changing the input or the
        /// result.
        /// </summary>
        internal List<ItemInfo> ResolveContextAndGetItems(IEnumerable<DataContextPart> contextParts)
        {
            return _bc.ResolveContextAndGetItems(contextParts);
        }

        #endregion Method to resolve data context and create item info.

        #region Method to get Item Model Entity [property & configuration] data

        /// <summary>
        /// The result maps each item id to a name-to-value dictionary of property and configuration
        /// data. The direct cast throws if DataProviderBC returns another type.
        /// </summary>
        internal IDictionary<Guid, Dictionary<string, object>> GetItemModelEntities(IEnumerable<Guid> itemIds)
        {
            return (IDictionary<Guid, Dictionary<string, object>>)TransactionManager.DefaultInstance
                .ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetItemModelEntities,
                    itemIds);
        }

        #endregion Method to get Item Model Entity [property & configuration] data

        #region Getting the filtered transaction Id's

        /// <summary>
        ///     Gets filtered transaction ID's for transaction transaction data providers directly based on in parameters
        /// </summary>
        /// <param name="currentDataSelection"></param>
        /// <param name="filtersApplied"></param>
        /// <param name="nameIdsDictionary"></param>
        /// <returns></returns>
        internal IList<long> GetTPFilteredTransactionIds(
            ReadOnlyCollection<DataContextPart> currentDataSelection,
            List<ExternalFilterClause> filtersApplied,
            IDictionary<string, Guid> nameIdsDictionary)
        {
            // The direct cast to IList<long> throws InvalidCastException if a different type comes
            // back, unlike the data set methods below, which use as and yield null.
            return (IList<long>)
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetTPTransactionIds, currentDataSelection, filtersApplied,
                        nameIdsDictionary);
        }

        /// <summary>
        /// Getting the filtered transaction Id's [usually used in parameter data providers by job workstation]
        /// </summary>
        /// <param name="contextParts"></param>
        /// <param name="filtersApplied"></param>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        internal IList<long>
            GetIdsFilteredByFacility(IEnumerable<DataContextPart> contextParts, List<ExternalFilterClause> filtersApplied, ReportingDataSetsEnum dataSet)
        {
            // Passes the data set enum through with the parts and filters so DataProviderBC can
            // pick the facility-based id query.
            return (IList<long>)TransactionManager.DefaultInstance
                .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                    DataProviderBC.CustomFunction.GetIdsFilteredByFacility, contextParts, filtersApplied, dataSet);
        }

        internal IList<long> GetStructureIdsFilteredByOTIds(ReadOnlyCollection<DataContextPart> currentDataSelection,
            IList<ExternalFilterClause> filtersApplied)
        {
            // Returns structure ids narrowed by the order transaction filters applied to the
            // current selection.
            return (IList<long>)
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetStructureIdsFilteredByOrderTransactionIds,
                        currentDataSelection, filtersApplied);
        }

        #endregion Getting the filtered transaction Id's

        #endregion Package management core

        #region DataContextType enum vs DataSet enum Helper Methods

        internal IList<GroupItemData> GetProductionGroupItems(ReportingDataSetsEnum dataSet, ReadOnlyCollection<DataContextPart> contextParts)
        {
            // Distinct followed by FirstOrDefault takes the context type of the first part. An
            // empty selection yields the enum default, which CheckValidContextTypeForDataSet then
            // judges.
            var dataContextType = contextParts.Select(t => t.ContextType).Distinct().FirstOrDefault();

            if (CheckValidContextTypeForDataSet(dataSet, dataContextType))
            {
                // The as cast means a result of another type is returned as null rather than
                // throwing.
                return
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetProductionGroupItems,
                        dataContextType, contextParts) as IList<GroupItemData>;
            }

            throw new Exception("Invalid context type for the dataset");
        }

        internal IList<RequestedProductsData> GetRequestedProductsDataSet(ReportingDataSetsEnum dataSet, ReadOnlyCollection<DataContextPart> contextParts)
        {
            var requestedProducts = new List<RequestedProductsData>();
            // Context type detection matches GetProductionGroupItems: the first part's type is
            // checked against the data set.
            var dataContextType = contextParts.Select(t => t.ContextType).Distinct().FirstOrDefault();

            if (CheckValidContextTypeForDataSet(dataSet, dataContextType))
            {
                //Get Modeling MgmtScheme entities which are marked as = UsedToCreateRequestsForAlreadyInProductionStructuresandItems
                var mgmtSchemeEntities = TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetSchemePatternModelingEntities, contextParts, dataContextType) as IEnumerable<MgmtScheme>;

                // Each scheme entity's XML is parsed into top-level pattern nodes, and the sort
                // order restarts at zero for each entity.
                foreach (var entity in mgmtSchemeEntities)
                {
                    var patterns = MgmtSchemeManagerBC.GetImportPatternNodesFromString(entity.XML);
                    var sortOrder = 0;
                    foreach (var pattern in patterns)
                    {
                        GetRequestedProductsDataSet(pattern, entity, sortOrder, requestedProducts);
                        sortOrder++;
                    }
                }
            }
            else
            {
                throw new Exception("Invalid context type for the dataset");
            }

            return requestedProducts;
        }

        /// <summary>
        /// Adds the node as a row and then recurses into its children depth first, numbering
        /// siblings from zero and giving each child the current node's name as ProductParentName.
        /// For top-level nodes A with children B and C, followed by D, the rows are A 0, B 0 under
        /// A, C 1 under A, then D 1.
        /// </summary>
        private void GetRequestedProductsDataSet(ImportTemplateNode node, MgmtScheme pattern, int sortOrder, List<RequestedProductsData> requestedProducts, string productParentName = null)
        {
            // Each row takes its owner id and scheme name from the MgmtScheme passed as pattern,
            // and the node name and selection flag from the node.
            var requestedProductsInfo = new RequestedProductsData(
                    pattern.OwnerDbId,
                    node.Name,
                    sortOrder,
                    pattern.Name,
                    node.IsSelected);

            // Top-level nodes are called without a parent name, so their ProductParentName is left
            // unset.
            if (!string.IsNullOrEmpty(productParentName))
            {
                requestedProductsInfo.ProductParentName = productParentName;
            }
            requestedProducts.Add(requestedProductsInfo);

            if (node.ChildImportTemplateNodes != null && node.ChildImportTemplateNodes.Count > 0)
            {
                sortOrder = 0;
                foreach (var childNode in node.ChildImportTemplateNodes)
                {
                    GetRequestedProductsDataSet(childNode, pattern, sortOrder, requestedProducts, node.Name);
                    sortOrder++;
                }
            }
        }

        /// <summary>
        /// Resolves the context type for the Material data set. A NotSupported result raises an
        /// exception instead of querying, and the category filter and query parameters are passed
        /// through as given.
        /// </summary>
        internal IList<MaterialData> GetMaterialsDataSet(ReadOnlyCollection<DataContextPart> contextParts, List<string> filterMaterialCategories, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters)
        {
            var dataContextType = GetCorrespondingContextType(ReportingDataSetsEnum.Material, contextParts);

            if (dataContextType != DataContextType.NotSupported)
            {
                return TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetMaterialDataSet, dataContextType, contextParts, filterMaterialCategories, _queryParameters) as IList<MaterialData>;
            }

            throw new Exception("Invalid context type for the dataset");
        }

        /// <summary>
        /// Follows the same resolve, check and forward pattern as GetMaterialsDataSet, for the
        /// OrderTransaction data set.
        /// </summary>
        internal IList<OrderTransactionData> GetOrderTransactionDataSet(IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters)
        {
            var dataContextType = GetCorrespondingContextType(ReportingDataSetsEnum.OrderTransaction, contextParts);

            if (dataContextType != DataContextType.NotSupported)
            {
                return TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetOrderTransactionDataSet, dataContextType, contextParts, _queryParameters)
                    as IList<OrderTransactionData>;
            }

            throw new Exception("Invalid context type for the dataset");
        }

        /// <summary>
        /// Follows the same pattern for the Structure data set; a NotSupported context type throws
        /// before any query runs.
        /// </summary>
        internal IList<StructureData> GetStructureDataSet(IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters)
        {
            var dataContextType = GetCorrespondingContextType(ReportingDataSetsEnum.Structure, contextParts);

            if (dataContextType != DataContextType.NotSupported)
            {
                return TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetStructureDataSet, dataContextType, contextParts, _queryParameters)
                    as IList<StructureData>;
            }

            throw new Exception("Invalid context type for the dataset");
        }

        /// <summary>
        /// Fields may be added only when the command does not already have a parameter with the
        /// name that Instance gives for this query parameter object; the actual field addition is
        /// left to Instance.AddQueryParameterFields.
        /// </summary>
        internal void AddRequiredQueryParameterFields(LormeNixOutputCommand command, QueryParameterObjectEnum queryParameterObjectEnum, IList<string> definedFields, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters,
            List<string> FieldNames, List<Type> FieldTypes, List<string> FieldDescriptions, List<string> FieldDisplayNames)
        {
            var isAdditionAllowed = false;
            if (DataProviderHelper.FindParameterByName(command.Parameters, Instance.GetParameterName(queryParameterObjectEnum)) == null)
            {
                isAdditionAllowed = true;
            }
            Instance.AddQueryParameterFields(command, queryParameterObjectEnum, definedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, isAdditionAllowed);
        }

        /// <summary>
        /// Follows the same pattern for the AncillaryItems data set, returning null through the as
        /// cast if the result has another type.
        /// </summary>
        internal IList<AncillaryItemData> GetAncillaryItemsDataSet(IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters)
        {
            var dataContextType = GetCorrespondingContextType(ReportingDataSetsEnum.AncillaryItems, contextParts);

            if (dataContextType != DataContextType.NotSupported)
            {
                return TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetAncillaryItemDataSet, dataContextType, contextParts, _queryParameters)
                    as IList<AncillaryItemData>;
            }

            throw new Exception("Invalid context type for the dataset");
        }

        #endregion DataContextType enum vs DataSet enum Helper Methods

        #region EmployeeSkills - UDF

        /// <summary>
        /// Narrows the selection to parts whose type matches the context type resolved for the
        /// OrderTransaction data set, then asks for the employee skills transaction ids.
        /// </summary>
        internal IList<long> GetEmployeeSkillsUDFTransactionIds(IEnumerable<DataContextPart> currentDataSelection, List<ExternalFilterClause> udfFiltersApplied, IDictionary<string, Guid> _udfNameIdDictionary)
        {
            var contextType = GetCorrespondingContextType(ReportingDataSetsEnum.OrderTransaction, currentDataSelection);
            // Where is deferred, so the filtered sequence is evaluated only when DataProviderBC
            // enumerates it.
            currentDataSelection = currentDataSelection.Where(c => c.ContextType == contextType);
            return
                (IList<long>)
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetEmployeeSkillsUDFTransactionIds, currentDataSelection,
                        udfFiltersApplied, _udfNameIdDictionary);
        }

        /// <summary>
        /// Gets UDF filtered transaction ids for the selection parts matching the resolved context type.
        /// </summary>
        /// <param name="currentDataSelection"></param>
        /// <param name="udfFiltersApplied"></param>
        /// <param name="_udfNameIdDictionary"></param>
        /// <returns></returns>
        internal IList<long> GetUDFFilteredTransactionIds(IEnumerable<DataContextPart> currentDataSelection, List<ExternalFilterClause> udfFiltersApplied, IDictionary<string, Guid> _udfNameIdDictionary)
        {
            // Uses the same OrderTransaction context narrowing as the employee skills method, with
            // GetUDFFilteredTransactionIds as the target function.
            var contextType = GetCorrespondingContextType(ReportingDataSetsEnum.OrderTransaction, currentDataSelection);
            currentDataSelection = currentDataSelection.Where(c => c.ContextType == contextType);
            return
                (IList<long>)
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetUDFFilteredTransactionIds, currentDataSelection,
                        udfFiltersApplied, _udfNameIdDictionary);
        }

        #endregion EmployeeSkills - UDF

        #endregion Dataprovider Helpers
    }
}
