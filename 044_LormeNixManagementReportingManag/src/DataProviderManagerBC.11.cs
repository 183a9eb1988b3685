/*
 * Part of the reporting data provider business class. It answers item, component and
 * structure-production lookups for report contexts, and it turns one row of a list query result
 * into the value a report list needs. GetListItemValue dispatches on the context type to a
 * per-type helper. Most helpers accept only Input requests and throw NotSupportedException
 * otherwise. The dispatcher's catch turns those failures, and any others that are not known
 * not-found messages, into ApplicationException, and returns null for the not-found cases. Each
 * lookup builds a dictionary of ParameterNames to value lists and passes it to ObjectManager.
 */
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Converters;
using LormeNix.Management.Integration;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.DataAccess.Query;
using LormeNix.Management.Reporting.DataAccess.Query.Schema;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Infrastructure.BC.Transaction;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Materials.API;
using LormeNix.Production.Interfaces.Plants;
using LormeNix.Production.Interfaces.ProductionManagement;
using LormeNix.Production.Interfaces.ProductionManagement.Project;
using LormeNix.Production.Interfaces.ProductionManagement.Shift;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataFilter;
using LormeNix.Reporting.ReportEngine.DataProvider.Primitives;
using LormeNix.Reporting.ReportEngine.UnitConverter;
using LormeNix.Reporting.SystemHelper;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Query.DatabaseTableObject;
using ProjectManagement = LormeNix.ProjectManagement.BusinessManagers.ProjectManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection.Emit;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using ComponentDatabaseAPI;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities.CommonBusinessEntities;
using LormeNix.Common.BusinessEntities.EntityType;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.BusinessClass;
using LormeNix.Infrastructure.ManagerBC.BusinessClass.Collection;
using LormeNix.Infrastructure.ManagerBC.Query.Schema;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity.NodeFilters;
using LormeNix.Management.Common.UI.Employee;
using LormeNix.Management.Common.UI.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.ContextSymbols;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings.SealEntities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.FilterTypeEditors;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility;
using LormeNix.Materials.API.Common;
using LormeNix.ProjectManagement.BusinessEntities.ProjectBased;
using LormeNix.ProjectManagement.BusinessEntities.StructureBased;
using LormeNix.Truss.Helper.Interfaces.DesignStatus;
using  ReportFilter = LormeNix.Reporting.ReportEngine.DataFilter.Filter;
using StructureDamping = LormeNix.ProjectManagement.BusinessManagers.StructureDamping;

#pragma warning disable 1591

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IDataProviderManagerBC
    {
        /// <summary>
        /// Queries the items of exactly one document: Single() throws if the context sequence is
        /// empty or holds more than one part. Only property information is loaded, capped at the
        /// default maximum record count. The materialized list then goes through
        /// AdoptItemInformation before it is returned.
        /// </summary>
        public IList<ItemInfo> GetItemDataForSortAndFilter(IEnumerable<DataContextPart> contextParts)
        {
            var query = new Dictionary<ParameterNames, IList<object>>();
            query.Add(ParameterNames.Document, new List<object> { contextParts.Single().Id });

            var items = this.ObjectManager.GetItemInfoList(query, QuerySelectOptions.OnlyPropertyInformation, MiscellaneousSettings.DefaultMaximumAmountRecords).ToList();

            return this.AdoptItemInformation(items);
        }


        /// <summary>
        /// Returns an object with data result set or an empty list of items
        /// </summary>
        public object GetReportingDataSet(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts)
        {
            // Forwards with null query parameters. The result classes call the three-argument
            // overload directly with their own parameter lists.
            return GetReportingDataSet(dataSet, contextParts, null);
        }

        /// <summary>
        /// Returns the item type name of the component whose id is in the context part. It returns
        /// an empty string when the part is null or no item matches, and SingleOrDefault throws if
        /// more than one item comes back.
        /// </summary>
        public string GetComponentProductTypeByItemId(DataContextPart contextPart)
        {
            string itemTypeName = string.Empty;

            if (contextPart != null)
            {
                var query = new Dictionary<ParameterNames, IList<object>>();

                // The Component key is added with an empty value list, and the id filter goes
                // under ComponentId.
                query.Add(ParameterNames.Component, new List<object>());
                query.Add(ParameterNames.ComponentId, new List<object> { contextPart.Id });

                int totalRecords;
                var itemInfo = this.ObjectManager.GetItemInfoList(query, QuerySelectOptions.OnlyPropertyInformation, 1, 0, out totalRecords).SingleOrDefault();

                if (itemInfo != null)
                    itemTypeName = itemInfo.ItemTypeName;
            }
            return itemTypeName;
        }

        /// <summary>
        /// Returns at most one tuple, holding the production id, int.MinValue and the production
        /// label resource key, for the single structure in the context. An empty list means no
        /// production info was found. As above, Single() throws unless there is exactly one context
        /// part.
        /// </summary>
        public List<Tuple<long, int, string>> GetStructureProductionById(IEnumerable<DataContextPart> contextParts)
        {
            List<Tuple<long, int, string>> results = new List<Tuple<long, int, string>>();
            // Math.Abs turns a negative id positive, so -42 is queried as 42.
            // Math.Abs(long.MinValue) throws OverflowException.
            var structureId = Math.Abs(contextParts.Single().Id);

            // Key equality in this dictionary comes from ParameterNamesComparer, not the default
            // enum comparer.
            var query = new Dictionary<ParameterNames, IList<object>>(new ParameterNamesComparer());
            query.Add(ParameterNames.StructureId, new List<object>() { structureId });
            query.Add(ParameterNames.StructureProduction, new List<object>());

            StructureProductionInfo entityInfo = this.ObjectManager.GetStructureProductionInfo(query, QuerySelectOptions.Normal);

            if (entityInfo != null)
            {
                // A null ProductionId becomes 0 through GetValueOrDefault, so callers cannot tell
                // a missing production from an id of 0.
                results.Add(new Tuple<long, int, string>(entityInfo.ProductionId.GetValueOrDefault(), int.MinValue, Entities.ResourceKeys.ProductionLabel));
            }

            return results;
        }

        #region Filter Methods


        /// <summary>
        /// Picks the formatter by the attribute's data type: EmployeeSkillsList formats the skills
        /// list, and every other data type goes to the sales-area formatter. entityObject is
        /// dynamic, so a missing member fails only at run time.
        /// </summary>
        private string GetEmployeeInformation(dynamic entityObject, CommonAttribute attribute)
        {
            if (attribute.AttributeDataType.CommonAttributeDataTypeEnum == CommonAttributeDataTypeEnum.EmployeeSkillsList)
            {
                return Filter.ConvertEmployeeSkillsListToString(entityObject.EmployeeSkillsList);
            }
            else
            {
                return Filter.ConvertEmployeeSalesAreaToString(entityObject.EmployeeSales);
            }
        }
        #endregion

        /// <summary>
        /// Returns the value for the current row of a list query, choosing the helper by context
        /// type. Address shares the Customer path, Shift skips the request-type check, and
        /// Deliverable reads its item types directly. An unknown context type throws
        /// NotSupportedException, which the catch then wraps.
        /// </summary>
        protected static object GetListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            try
            {
                switch (contextType)
                {
                    case DataContextType.Structure:
                        return GetStructureListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Customer:
                    case DataContextType.Address:
                        return GetCustomerListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Document:
                        return GetDocumentListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Item:
                        return GetItemListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Group:
                        return GetGroupListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Truss:
                        return GetTrussListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Shift:
                        return GetShiftListItemValue(dataSubContextType, contextPart,listDataResult);

                    case DataContextType.Plant:
                        return GetPlantListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Project:
                        return GetProjectListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.Component:
                        return GetComponentListItemValue(contextType, dataSubContextType, contextPart, listDataResult);
                    case DataContextType.Deliverable:
                        // The item type array is read from the result, with an empty array passed
                        // as the default.
                        return GetOptionalValue<Type[]>(listDataResult.DataSet, listDataResult.FieldNames, DeliverableInfoFields.ItemTypes, new Type[0]);

                    case DataContextType.Problem:
                        return GetProblemListItemValue(contextType, dataSubContextType, contextPart, listDataResult);

                    case DataContextType.None:
                        // The None context returns the first column of the row at Index, or null
                        // when the table has no rows or no columns.
                        if (listDataResult.DataSet.Rows.Count > 0 && listDataResult.DataSet.Columns.Count > 0)
                            return listDataResult.DataSet.Rows[listDataResult.Index][0];
                        else
                            return null;

                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - don't know how to fetch requested data for context type {0}.", contextType));
                }
            }
            catch (Exception exp)
            {
                string message = ResourceBC.GetString(ResourceGroup.ExceptionMessages, "ExceptionMessage_CannotReadValueFromEntity");

                // An exact match on the cannot-read message rethrows the original exception
                // unchanged, so it is not wrapped a second time.
                if (exp.Message == message)
                    throw;

                message = ResourceBC.GetString(ResourceGroup.ExceptionMessages, "ExceptionMessage_DataNotFoundInBuffer");
                string message2 = ResourceBC.GetString(ResourceGroup.ExceptionMessages, "ExceptionMessage_NullObjectExceptionMessage");

                // Contains is used here, so any message that includes the data-not-found or
                // null-object text is treated as missing data. Everything else is wrapped in
                // ApplicationException with the original as inner exception.
                if (!exp.Message.Contains(message) && !exp.Message.Contains(message2))
                    throw new ApplicationException(exp.Message, exp);

                // if not attribute of given type is available, the corresponding item is not in core or 
                // the whole object not available
                return null;
            }
        }
        #region ListItemValues

        /// <summary>
        /// With a Component sub-context, the component's common attribute values come first, and
        /// the shift row's first column is appended as text. Otherwise only that first column is
        /// returned as a string.
        /// </summary>
        private static object GetShiftListItemValue(DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {

            if (dataSubContextType.HasValue &&
                dataSubContextType.Value == DataContextType.Component)
            {

                List<string> properties = ReportingEntityProvider.Instance.GetCommonAttributeData(DataContextType.Component, contextPart.Id, listDataResult.QueryParameters);

                // DBNull.ToString gives an empty string, so a null cell appends "" and does not
                // throw.
                properties.Add(listDataResult.DataSet.Rows[listDataResult.Index][0].ToString());

                return properties;
            }
            return listDataResult.DataSet.Rows[listDataResult.Index][0].ToString();

        }

        /// <summary>
        /// Accepts only Input requests and returns the Name field, or an empty string when the
        /// field list does not contain it.
        /// </summary>
        private static string GetComponentListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    return GetOptionalString(listDataResult.DataSet, listDataResult.FieldNames,
                        BasicItemInfoFields.Name, String.Empty);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// Same pattern as the component helper, but it reads the Description field.
        /// </summary>
        private static string GetProblemListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    return GetOptionalString(listDataResult.DataSet, listDataResult.FieldNames,
                        BasicItemInfoFields.Description, string.Empty);

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// Finds the field's position in fieldNames and reads that position from row 0 of the
        /// table, using the name list's order as the column order. Example: fieldNames [Id, Name]
        /// with fieldName Name gives 1, so it returns Rows[0][1] as text. A name not in the list
        /// gives defaultValue.
        /// </summary>
        private static string GetOptionalString(DataTable dataSet, List<string> fieldNames, string fieldName, string defaultValue)
        {
            int num = fieldNames.FindIndex((Predicate<string>)(n => n == fieldName));
            if (num >= 0)
                return dataSet.Rows[0][num].ToString();
            else
                return defaultValue;
        }

        /// <summary>
        /// Collects project number, printed production date and project date from the current row,
        /// in that order. It skips fields that were not requested and cells holding DBNull, so the
        /// list has zero to three strings. Presence is checked in FieldNames, while the column
        /// position comes from the table's own name lookup.
        /// </summary>
        private static object GetProjectListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    List<string> returnData = new List<string>();
                    if (listDataResult.FieldNames.Contains(Reporting.Entities.ProjectInfoFields.ProjectNumber))
                    {
                        long index1 = listDataResult.DataSet.Columns.IndexOf(Reporting.Entities.ProjectInfoFields.ProjectNumber);
                        var val1 = listDataResult.DataSet.Rows[listDataResult.Index][(int)index1];
                        if (val1 != DBNull.Value)
                            returnData.Add(val1.ToString());
                    }

                    if (listDataResult.FieldNames.Contains(Reporting.Entities.ProjectInfoFields.PrintedProductionDate))
                    {
                        long index2 = listDataResult.DataSet.Columns.IndexOf(Reporting.Entities.ProjectInfoFields.PrintedProductionDate);
                        var val2 = listDataResult.DataSet.Rows[listDataResult.Index][(int)index2];
                        if (val2 != DBNull.Value)
                            returnData.Add(val2.ToString());
                    }

                    if (listDataResult.FieldNames.Contains(Reporting.Entities.ProjectInfoFields.ProjectDate))
                    {
                        long index2 = listDataResult.DataSet.Columns.IndexOf(Reporting.Entities.ProjectInfoFields.ProjectDate);
                        var val2 = listDataResult.DataSet.Rows[listDataResult.Index][(int)index2];
                        if (val2 != DBNull.Value)
                            returnData.Add(val2.ToString());
                    }

                    return returnData;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// With a Component sub-context, returns the component attribute values followed by the
        /// plant name. Otherwise it returns the plant name from the current row, or a localized
        /// unknown-table-part label when Name was not requested.
        /// </summary>
        private static object GetPlantListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    if (dataSubContextType.HasValue &&
                        dataSubContextType.Value == DataContextType.Component)
                    {
                        var properties = ReportingEntityProvider.Instance.GetCommonAttributeData(DataContextType.Component, contextPart.Id, listDataResult.QueryParameters);

                        // The name is read through GetString with true as its last argument,
                        // unlike the false used by the customer and structure helpers.
                        properties.Add(GetString(listDataResult.DataSet, listDataResult.FieldNames, Reporting.Entities.PlantInfoFields.Name, true));
                        return properties;
                    }

                    if (listDataResult.FieldNames.Contains(Reporting.Entities.PlantInfoFields.Name))
                    {
                        long index = listDataResult.DataSet.Columns.IndexOf(Reporting.Entities.PlantInfoFields.Name);
                        return listDataResult.DataSet.Rows[listDataResult.Index][(int)index].ToString();
                    }
                    return ResourceBC.GetString(ResourceGroup.UserInterface, "Label_ReportParameter_UnknownTablePart");
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// With a Component sub-context, returns the attribute values plus the Reference field,
        /// read through GetOptionalString and so taken from row 0. Otherwise it returns Reference
        /// from the current row if it was requested, and the StructureReference column if not.
        /// </summary>
        private static object GetTrussListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    if (dataSubContextType.HasValue &&
                        dataSubContextType.Value == DataContextType.Component)
                    {
                        var properties = ReportingEntityProvider.Instance.GetCommonAttributeData(DataContextType.Component, contextPart.Id, listDataResult.QueryParameters);

                        properties.Add(GetOptionalString(listDataResult.DataSet, listDataResult.FieldNames, BasicItemInfoFields.Reference, String.Empty));

                        return properties;
                    }

                    if (listDataResult.FieldNames.Contains(BasicItemInfoFields.Reference))
                    {
                        long index = (long)listDataResult.DataSet.Columns.IndexOf(BasicItemInfoFields.Reference);
                        return listDataResult.DataSet.Rows[listDataResult.Index][(int)index].ToString();
                    }

                    // Fallback when Reference was not requested. The column is found by name in
                    // the table itself, not in FieldNames.
                    long i = (long)listDataResult.DataSet.Columns.IndexOf("StructureReference");
                    return listDataResult.DataSet.Rows[listDataResult.Index][(int)i].ToString();

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// Returns the Reference field from row 0, or an empty string when it was not requested.
        /// </summary>
        private static object GetItemListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    return GetOptionalString(listDataResult.DataSet, listDataResult.FieldNames, BasicItemInfoFields.Reference, string.Empty);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// Identical to the item helper: Reference from row 0, or an empty string.
        /// </summary>
        private static object GetGroupListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    return GetOptionalString(listDataResult.DataSet, listDataResult.FieldNames, BasicItemInfoFields.Reference, string.Empty);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }

        /// <summary>
        /// With a Component sub-context, wraps the customer reference in a list of objects, which
        /// is empty when the reference is null or empty. Otherwise it returns the bare reference
        /// string, which may itself be null or empty.
        /// </summary>
        private static object GetCustomerListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:

                    if (dataSubContextType.HasValue &&
                        dataSubContextType.Value == DataContextType.Component)
                    {
                        var customerStructure = new List<Object>();

                        string customerReference = GetString(listDataResult.DataSet, listDataResult.FieldNames, CustomerInfoFields.CustomerReference, false);

                        if (!String.IsNullOrEmpty(customerReference))
                        {
                            customerStructure.Add(customerReference);
                        }

                        return customerStructure;
                    }

                    string customerReferences = GetString(listDataResult.DataSet, listDataResult.FieldNames, CustomerInfoFields.CustomerReference, false);

                    return customerReferences;
                default:
                    throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }


        /// <summary>
        /// With a Component sub-context, returns a two-element list: first the component's
        /// attribute values, then an item type array. The array is filled only when those values
        /// include the ItemTypes field name, and is empty otherwise. Other calls return the
        /// document reference in a one-element list, or an empty list.
        /// </summary>
        private static object GetStructureListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    if (dataSubContextType.HasValue && 
                        dataSubContextType.Value == DataContextType.Component)
                    {
                        var structure = new List<Object>();
                        List<string> attributes = ReportingEntityProvider.Instance.GetCommonAttributeData(DataContextType.Component, contextPart.Id, listDataResult.QueryParameters);

                        structure.Add(attributes);

                        Type[] itemTypes = new Type[0];

                        // FindIndex over the full range searches the attribute values for the
                        // ItemTypes name. For example, attributes [Name, ItemTypes] give 1, so the
                        // types are read; no match gives -1 and the empty array stays.
                        if (attributes.FindIndex(0, attributes.Count, p => p == StructureInfoFields.ItemTypes) != -1)
                            itemTypes = GetOptionalValue<Type[]>(listDataResult.DataSet, listDataResult.FieldNames, StructureInfoFields.ItemTypes, new Type[0]);

                        structure.Add(itemTypes);
                        return structure;
                    }

                    string documentReference = GetString(listDataResult.DataSet, listDataResult.FieldNames, StructureInfoFields.DocumentReference, false);

                    if (!String.IsNullOrEmpty(documentReference))
                    {
                        return new List<string>(new[] { documentReference });
                    }
                    else
                    {
                        return new List<string>();
                    }
                   

                default:
                    throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));

            }
        }


        /// <summary>
        /// Returns the document reference wrapped in a list when it is non-empty. Otherwise it
        /// falls back to the Reference column of the current row as a bare string, so callers get
        /// either a list or a string.
        /// </summary>
        private static object GetDocumentListItemValue(DataContextType contextType, DataContextType? dataSubContextType, DataContextPart contextPart, ListDataResult listDataResult)
        {
            switch (contextPart.RequestInformation)
            {
                case DataContextPart.RequestType.Input:
                    string documentReference = GetString(listDataResult.DataSet, listDataResult.FieldNames, StructureInfoFields.DocumentReference, false);

                    if (!String.IsNullOrEmpty(documentReference))
                    {
                        return new List<string>(new []{ documentReference });
                    }

                    long i = listDataResult.DataSet.Columns.IndexOf(BasicItemInfoFields.Reference);

                    return listDataResult.DataSet.Rows[listDataResult.Index][(int)i].ToString();

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "GetListItemValue() - request type '{0}' not supported for data context part '{1}'", contextPart.RequestInformation, contextType));
            }
        }
        #endregion

        #region Sofware Update and EntityType

        /// <summary>
        /// Delegates straight to the entity type provider for the default configuration lines of
        /// the given entity type.
        /// </summary>
        public List<EntityTypeConfigurationLine> GetEntityTypeDefaultConfiguration(CommonBusinessObjectType entityType)
        {
            return EntityTypeBC.NonSingleEntityTypeProvider.GetEntityTypeDefaultConfiguration(entityType);
        }

        #endregion
    }
}
