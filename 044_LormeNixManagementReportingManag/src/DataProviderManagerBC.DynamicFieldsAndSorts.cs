/*
 * Defines the report data set columns for wall, component, ancillary and service items and for
 * query-parameter driven dynamic fields, each as four parallel lists of names, types, descriptions
 * and display names. For ancillary, service, dynamic, consolidation and image columns it also
 * writes the matching row values into a List<object>. Values must be written in the same order the
 * columns were declared, so each declaring method and its data counterpart change together.
 * AddQueryParameterFields reads a command parameter, calls AddDynamicFields, and records the
 * parameter in queryParameters. AddDynamicFields fills definedFields, which AddDynamicData later
 * walks to build each row. The remaining methods forward DataContextPart data to DataProviderBC
 * custom functions through TransactionManager.DefaultInstance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Infrastructure.Entity;

using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.ManagementGeometry;


namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : LormeNix.Reporting.ReportEngine.DataProvider.IExposeManagementDataProvider, IDataProviderManagerBC
    {
        /// <summary>
        /// Contains the fields associated with a particular Wall Type in a wall bundle item.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        private void AddWallFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // Each call registers one wall column, and the order of the calls sets column order,
            // so code that fills wall rows must supply values in this same sequence. Here the last
            // argument repeats the field name, while the other groups pass a distinct key such as
            // "ItemField_SetupQuantity".
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "AreaDim", "AreaDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ThicknessDim", "ThicknessDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LengthDim", "LengthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RakeDim", "RakeDim");
            // The Type passed with each field is the type registered for that column: flags are
            // bool, the two quantities are byte, and bundle row and position are Int16. Row values
            // supplied for these columns should be of a compatible type.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "InteriorFg", "InteriorFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "LoadBearingFg", "LoadBearingFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "ContainsStaggeredStudsFg", "ContainsStaggeredStudsFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "PanelizedFabricationFg", "PanelizedFabricationFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "GroundedFg", "GroundedFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "StudMaterial", "StudMaterial");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "SheathingFg", "SheathingFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "RakedFg", "RakedFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "MiterCutQty", "MiterCutQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "ManualMemberQty", "ManualMemberQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BundleName", "BundleName");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Int16), "BundleRow", "BundleRow");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Int16), "BundlePosition", "BundlePosition");
        }

        /// <summary>
        /// Contains the fields associated with a particular Component Item in a bundle item.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        internal void AddComponentItemFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, ReportingDataSetsEnum dataSetType)
        {
            // These four base columns come first for every data set type. Their keys mix the
            // "ItemField_" and "ComponentItemsField_" families.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SetupQuantity", "ItemField_SetupQuantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TrussFileLocation", "ComponentItemsField_TrussFileLocation");
            // The Image column is registered with the ManagementGeometryFrameImageAdapter type
            // rather than a primitive, so whatever fills it supplies that adapter object.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(ManagementGeometryFrameImageAdapter), "Image", "ComponentItemsField_Image");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AssemblyWorkstation", "ItemField_AssemblyWorkstation");

            // Breakdown columns are requested with the fixed BundleComponentBreakdownItems value.
            // The same breakdown columns therefore follow the base columns whichever dataSetType
            // was passed.
            AddComponentsBreakdownFieldsForComponentItem(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, ReportingDataSetsEnum.BundleComponentBreakdownItems);

            // Only these four data set types get shipping dimensions, alternate sizes and
            // rotation, so column positions after the breakdown vary by type. For PartReports the
            // order is ShippingLength, ShippingHeight, AlternateHeight, AlternateLength,
            // RotationAngle, then ProductionMethod. Any other type goes straight to
            // ProductionMethod.
            if ((dataSetType == ReportingDataSetsEnum.PartReports)
                || (dataSetType == ReportingDataSetsEnum.BundleComponentBreakdownItems)//related tables for Component Piece Details
                || (dataSetType == ReportingDataSetsEnum.OrderItemWithBundleManifestItemsDataSet)//bundle manifest has no select parameters
                || (dataSetType == ReportingDataSetsEnum.DeliveryManifestBundleManifestItems))//related tables for bundle component details
            {
                AddComponentsShippingDimensionFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "AlternateHeight", "ComponentItemsField_AlternateHeight");
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "AlternateLength", "ComponentItemsField_AlternateLength");
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RotationAngle", "ComponentItemsField_RotationAngle");
            }
            // ProductionMethod is the last column whichever branch ran above.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ProductionMethod", "ComponentItemsField_ProductionMethod");
        }

        /// <summary>
        /// Registers two double columns, length before height. Because the method is internal, code
        /// that needs only the shipping dimensions can call it without the rest of the component
        /// columns.
        /// </summary>
        internal void AddComponentsShippingDimensionFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ShippingLength", "ComponentItemsField_ShippingLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ShippingHeight", "ComponentItemsField_ShippingHeight");
        }

        /// <summary>
        /// Contains the fields associated with a particular Ancillary Item in a bundle item.
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="ancillaryItem"></param>
        internal void AddAncillaryItemFieldsData(List<object> fieldData, AncillaryItemData ancillaryItem)
        {
            // Writes exactly one value per column, in the order AddAncillaryItemFields declares
            // them (eight values). A null item still produces eight entries so the row keeps its
            // width: null for text and the id, 0 for the two lengths, and false for the rounding
            // flag.
            fieldData.Add(ancillaryItem == null ? null : ancillaryItem.MaterialCategory);
            fieldData.Add(ancillaryItem == null ? 0 : ancillaryItem.StockLength);
            fieldData.Add(ancillaryItem == null ? 0 : ancillaryItem.ActualLength);
            // The cast gives the conditional the type Guid?, so a missing item stores null rather
            // than Guid.Empty.
            fieldData.Add(ancillaryItem == null ? (Guid?)null : ancillaryItem.ApplicationCategoriesId);
            fieldData.Add(ancillaryItem == null ? null : ancillaryItem.ApplicationCategoryName);
            fieldData.Add(ancillaryItem == null ? null : ancillaryItem.BeamLocation);
            // The short-circuit yields false, not null, when there is no item.
            fieldData.Add(ancillaryItem != null && ancillaryItem.IsRoundToStockLength);
            fieldData.Add(ancillaryItem == null ? null : ancillaryItem.MaterialGroupName);
        }

        /// <summary>
        /// Contains the data fields associated with a particular Ancillary Item in a paged bundle item.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        internal void AddAncillaryItemFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // Declares the eight ancillary columns in the same order AddAncillaryItemFieldsData
            // writes values. Reordering or inserting a column here means changing that method too.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MaterialCategory", "ResultField_MaterialCategory");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(float), "StockLength", "ResultField_StockLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ActualLength", "AncillaryItemsField_ActualLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Guid?), "ApplicationCategoriesId", "ResultField_ApplicationCategoriesId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ApplicationCategoryName", "ResultField_ApplicationCategory");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BeamLocation", "ItemField_BeamLocation");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsRoundToStockLength", "ItemField_IsRoundToStockLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MaterialGroupName", "AncillaryItemsField_MaterialGroupName");
        }

        /// <summary>
        /// Contains the fields associated with a particular Service Item in a bundle item.
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="serviceItem"></param>
        internal void AddServiceItemFieldsData(List<object> fieldData, ServiceItemData serviceItem)
        {
            // Writes three values in the order of AddServiceItemFields: unit of measure, hours,
            // taxable. Without an item, hours becomes 0 while taxable becomes a null bool?, so "no
            // item" stays distinguishable from "not taxable".
            fieldData.Add(serviceItem == null ? null : serviceItem.UnitOfMeasure);
            fieldData.Add(serviceItem == null ? 0 : serviceItem.Hours);
            fieldData.Add(serviceItem == null ? (bool?)null : serviceItem.Taxable);
        }

        /// <summary>
        /// Contains the data fields associated with a particular Service Item in a paged bundle item.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        internal void AddServiceItemFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // The column order here must match the value order written by
            // AddServiceItemFieldsData.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "UnitOfMeasure", "ServiceItemsField_UnitOfMeasure");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "Hours", "ServiceItemsField_Hours");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "Taxable", "ServiceItemsField_Taxable");
        }

        /// <summary>
        /// Add the data fields associated with a queryParameter that should be included within the DataSet.
        /// </summary>
        /// <param name="command">LormeNix Output Command in the query processor</param>
        /// <param name="queryParameterObjectEnum">queryParameterObjectEnum flag indicating selection of additional information</param>
        /// <param name="definedFields">Fields defined by any user added fields</param>
        /// <param name="queryParameters">query parameter enum and boolean pair</param>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        /// <param name="isRequired">FLag indicating that query paramaters are assumed to be the dynamic data</param>
        /// <returns></returns>
        internal IDictionary<String, Guid> AddQueryParameterFields(LormeNixOutputCommand command, QueryParameterObjectEnum queryParameterObjectEnum,
                                                IList<string> definedFields, IList<Tuple<QueryParameterObjectEnum, object>> queryParameters, List<string> fieldNames, List<Type> fieldTypes,
                                                List<string> fieldDescriptions, List<string> fieldDisplayNames, bool isRequired = false)
        {
            // Stays empty unless dynamic fields are actually added below.
            IDictionary<string, Guid> filterKeyTp = new Dictionary<string, Guid>();
            // Default path: read the command parameter mapped to this enum and, from its value,
            // decide whether to add dynamic columns, record the parameter in queryParameters, or
            // both.
            if (isRequired == false)
            {
                //Check for parameter values added from the query parameters and add the appropriate fields.
                string parameterValue;
                // Several enums share one command parameter. For example,
                // IncludeEmailWork2Indicator and IncludeEmailServiceIndicator both read
                // "IncludeAdditionalEmailAddresses".
                string parameterName = GetParameterName(queryParameterObjectEnum);
                LormeNixOutputParameter parameter = DataProviderHelper.FindParameterByName(command.Parameters, parameterName);
                // A missing parameter, or one whose Value is not a string, leaves parameterValue
                // null, so no dynamic columns are added. The scalar-filter branch below still runs
                // as long as the parameter itself exists.
                parameterValue = parameter != null ? parameter.Value as string : null;
                //Trim the parameterValue to capture the actual selected option: Used for Report types which have multiple DynamicFields
                if (parameterValue != null)
                {
                    // TrimStart strips any run of leading spaces and equals signs, and TrimEnd
                    // with an empty array strips trailing whitespace. For example, " =True "
                    // becomes "True" and passes the case-insensitive check below.
                    parameterValue = parameterValue.TrimStart(new char[] { ' ', '=' }).TrimEnd(new char[] { });
                }
                // Records whether this call added the dynamic columns, so the scalar-filter branch
                // does not add the same parameter to queryParameters a second time.
                bool dynamicFieldsAdded = false;
                // The fields switch on when the value is "True" in any casing.
                // AssignedEntitiesByCalendarName is the exception: any non-null string value
                // qualifies.
                if (parameterValue != null &&
                    (string.Equals(parameterValue, "True", StringComparison.InvariantCultureIgnoreCase) ||
                    queryParameterObjectEnum == QueryParameterObjectEnum.AssignedEntitiesByCalendarName))
                {
                    // A null definedFields skips the block entirely. A non-empty list means
                    // columns were already added by an earlier call, so neither columns nor the
                    // tuple are added here.
                    if (definedFields != null && definedFields.Any() == false) // This ensures to add the data only once
                    {
                        filterKeyTp = AddDynamicFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, queryParameterObjectEnum, definedFields);


                        // The tuple stores the raw parameter.Value, not the trimmed string.
                        // parameter cannot be null here, because parameterValue was taken from it.
                        queryParameters.Add(new Tuple<QueryParameterObjectEnum, Object>(queryParameterObjectEnum, parameter.Value));
                        dynamicFieldsAdded = true;
                    }
                }
                // For the listed enums the parameter is recorded whenever it exists, whatever its
                // value, unless the dynamic branch already recorded it. A parameter such as
                // ParameterStartDate therefore lands in queryParameters without adding any column.
                if (!dynamicFieldsAdded && parameter != null && (queryParameterObjectEnum == QueryParameterObjectEnum.ParameterOTCustomer ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterOTSalesPerson ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterOTStatus ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterEmployeeSkills ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterAllEmployees ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterCompanyTypes ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.IncludeOrderTypeHistoryData ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.IncludeOrderPackageTypeHistoryData ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterStartDate ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterEndDate ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterCalendarName ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterFacilityName ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterWorkStationName ||
                            queryParameterObjectEnum == QueryParameterObjectEnum.ParameterProductionPackReference))
                {
                    queryParameters.Add(new Tuple<QueryParameterObjectEnum, Object>(queryParameterObjectEnum, parameter.Value));
                }
            }
            else
            {
                // With isRequired the command parameters are ignored and the fields are always
                // requested. The tuple records "True" as if the switch were on. The filter-key
                // dictionary from AddDynamicFields is returned, as on the other path.
                filterKeyTp = AddDynamicFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, queryParameterObjectEnum, definedFields);
                queryParameters.Add(new Tuple<QueryParameterObjectEnum, Object>(queryParameterObjectEnum, "True"));
            }
            // The result is never null; it is an empty dictionary whenever AddDynamicFields was
            // not reached.
            return filterKeyTp;
        }

        /// <summary>
        /// Maps an enum to the name of the command parameter that controls it, and many enums share
        /// a name. Any value without a case, tracking points included, falls to the default
        /// "IncludeTrackingPoints", so a new enum value that should read a different parameter
        /// needs its own case here.
        /// </summary>
        internal string GetParameterName(QueryParameterObjectEnum queryParameterObjectEnum)
        {
            string parameterName = string.Empty;
            switch (queryParameterObjectEnum)
            {
                // All three labor enums read "IncludeLaborWorkTypes", so one parameter value
                // governs work types, location and comment columns alike.
                case QueryParameterObjectEnum.IncludeLaborWorkTypes:
                case QueryParameterObjectEnum.IncludeLaborLocationIndicator:
                case QueryParameterObjectEnum.IncludeLaborCommentIndicator: //for this, the Parameter value is IncludeLaborWorkTypes
                    parameterName = "IncludeLaborWorkTypes";
                    break;
                // Every user-defined-field enum reads "IncludeUserDefinedFields". Each enum still
                // fetches its own field set in AddDynamicFields, because that method queries by
                // enum, not by parameter name.
                case QueryParameterObjectEnum.IncludeBINDataFields:
                case QueryParameterObjectEnum.IncludeOTDataFields:
                case QueryParameterObjectEnum.IncludeModelEntityData:
                case QueryParameterObjectEnum.IncludeStructureModelData:
                case QueryParameterObjectEnum.IncludeOrderItemDataFields:
                case QueryParameterObjectEnum.IncludeItemStorageDataFields:
                case QueryParameterObjectEnum.IncludeShipUnitDataFields:
                case QueryParameterObjectEnum.IncludeDeliveryPackageDataFields:
                case QueryParameterObjectEnum.IncludeOrderPackageDataFields:
                    parameterName = "IncludeUserDefinedFields";
                    break;
                case QueryParameterObjectEnum.IncludeDesignProperties:
                    parameterName = "IncludeDesignProperties";
                    break;
                case QueryParameterObjectEnum.IncludeWoodWallComponentTypes:
                    parameterName = "IncludeWoodWallComponentTypes";
                    break;
                case QueryParameterObjectEnum.IncludeItemConfigurationsAndProperties:
                    parameterName = "IncludeItemConfigurationsAndProperties";
                    break;
                case QueryParameterObjectEnum.ParameterOTCustomer:
                    parameterName = "ParameterOTCustomer";
                    break;
                case QueryParameterObjectEnum.ParameterOTSalesPerson:
                    parameterName = "ParameterOTSalesPerson";
                    break;
                case QueryParameterObjectEnum.ParameterOTStatus:
                    parameterName = "ParameterOTStatus";
                    break;
                case QueryParameterObjectEnum.ParameterEmployeeSkills:
                    parameterName = "ParameterEmployeeSkills";
                    break;
                case QueryParameterObjectEnum.ParameterAllEmployees:
                    parameterName = "ParameterAllEmployees";
                    break;
                // These phone, postal, billing and e-mail enums are the same sixteen for which
                // UseDisplayName returns true, so their definedFields entries hold display names.
                case QueryParameterObjectEnum.IncludeAdditionalTelephoneAndMobileFaxIndicator:
                case QueryParameterObjectEnum.IncludeAdditionalTelephoneIndicator:
                case QueryParameterObjectEnum.IncludeAdditionalMobileIndicator:
                case QueryParameterObjectEnum.IncludeAdditionalFaxIndicator:
                case QueryParameterObjectEnum.IncludeAdditionalPhoneNumberTypeIndicator:
                    parameterName = "IncludeAdditionalPhoneNumbers";
                    break;
                case QueryParameterObjectEnum.IncludePostalAndPhysicalParameter:
                case QueryParameterObjectEnum.IncludePostalParameter:
                case QueryParameterObjectEnum.IncludePhysicalParameter:
                case QueryParameterObjectEnum.IncludeShippingParameter:
                case QueryParameterObjectEnum.IncludeAlternateParameter:
                    parameterName = "IncludeAdditionalPostalAddresses";
                    break;
                case QueryParameterObjectEnum.IncludeBillingParameter:
                    parameterName = "IncludeAdditionalBillingAddresses";
                    break;
                case QueryParameterObjectEnum.IncludeEmailWorkIndicator:
                case QueryParameterObjectEnum.IncludeEmailWork2Indicator:
                case QueryParameterObjectEnum.IncludeEmailServiceIndicator:
                case QueryParameterObjectEnum.IncludeEmailAlternate1Indicator:
                case QueryParameterObjectEnum.IncludeEmailAlternate2Indicator:
                    parameterName = "IncludeAdditionalEmailAddresses";
                    break;
                case QueryParameterObjectEnum.IncludeModelEntityPropertiesIndicator:
                    parameterName = "IncludeModelEntityProperties";
                    break;
                case QueryParameterObjectEnum.IncludePartCodesIndicator:
                case QueryParameterObjectEnum.IncludePartEntitiesIndicator:
                    parameterName = "IncludePartCodes";
                    break;
                case QueryParameterObjectEnum.IncludeAggregateGhostsIndicator:
                    parameterName = "IncludeAggregateGhosts";
                    break;
                case QueryParameterObjectEnum.IncludeStructureModelPropertiesIndicator:
                    parameterName = "IncludeStructureModelProperties";
                    break;
                case QueryParameterObjectEnum.IncludePricingIndicator:
                    parameterName = "IncludePricing";
                    break;
                case QueryParameterObjectEnum.IncludePieceDetailsFg:
                case QueryParameterObjectEnum.IncludePieceDetailsForComponentPieceGeometryFg:
                    parameterName = "IncludePieceDetails";
                    break;
                case QueryParameterObjectEnum.IncludeComponentDetailsFg:
                case QueryParameterObjectEnum.IncludeComponentSupportPieceDetailsFg:
                    parameterName = "IncludeComponentDetails";
                    break;
                case QueryParameterObjectEnum.ParameterCompanyTypes:
                    parameterName = "ParameterCompanyTypes";
                    break;
                case QueryParameterObjectEnum.IncludeComponentPieceGeometryDetailsFg:
                    parameterName = "IncludeComponentPieceGeometryDetails";
                    break;
                case QueryParameterObjectEnum.IncludeDeliveryPackageAdditionalNotesFg:
                case QueryParameterObjectEnum.IncludeOrderPackageAdditionalNotesFg:
                    parameterName = "IncludeAdditionalNotes";
                    break;
                case QueryParameterObjectEnum.IncludeOrderTypeHistoryData:
                case QueryParameterObjectEnum.IncludeOrderPackageTypeHistoryData:
                    parameterName = "IncludeHistory";
                    break;
                case QueryParameterObjectEnum.IncludeConsolidationFields:
                    parameterName = "IncludeConsolidationFields";
                    break;
                case QueryParameterObjectEnum.IncludePackageConsolidationFields:
                    parameterName = "IncludePackageConsolidationFields";
                    break;
                case QueryParameterObjectEnum.AssignedEntitiesByCalendarName:
                    parameterName = "AssignedEntitiesByCalendarName";
                    break;
                case QueryParameterObjectEnum.ParameterStartDate:
                    parameterName = "ParameterStartDate";
                    break;
                case QueryParameterObjectEnum.ParameterEndDate:
                    parameterName = "ParameterEndDate";
                    break;
                case QueryParameterObjectEnum.ParameterCalendarName:
                    parameterName = "ParameterCalendarName";
                    break;
                case QueryParameterObjectEnum.ParameterFacilityName:
                    parameterName = "ParameterFacilityName";
                    break;
                case QueryParameterObjectEnum.ParameterWorkStationName:
                    parameterName = "ParameterWorkStationName";
                    break;
                case QueryParameterObjectEnum.ParameterProductionPackReference:
                    parameterName = "ParameterProductionPackReference";
                    break;

                // Tracking points and any enum not matched above read this parameter.
                default:
                    parameterName = "IncludeTrackingPoints";
                    break;
            }
            return parameterName;
        }

        /// <summary>
        /// Add the data fields associated with a queryParameter that should be included within the DataSet.
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="fieldDescriptions"></param>
        /// <param name="fieldDisplayNames"></param>
        /// <param name="queryParameterObjectEnum"></param>
        /// <param name="definedFields"></param>
        internal IDictionary<String, Guid> AddDynamicFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames,
                                                            QueryParameterObjectEnum queryParameterObjectEnum, IList<string> definedFields)
        {
            // Fills three outputs for one enum: the four column lists, definedFields, and the
            // returned dictionary that maps filter keys to GUIDs. The dictionary comes back empty
            // when nothing qualifies.
            IDictionary<string, Guid> filterKeyTp = new Dictionary<string, Guid>();
            // Decides whether definedFields records display names or internal names.
            // AddDynamicData later uses these entries as keys into the row's value dictionary, so
            // row values must be keyed the same way.
            bool useDisplayName = UseDisplayName(queryParameterObjectEnum);
            // Entries whose Name equals this resource string carry a filter key in their
            // Description and are never added as columns.
            string trackingPointFilterKey = ResourceHelper.GetResourceString("FilterKeyForTrackingPointID");
            // Fields whose names start with this resource prefix are treated as user-defined
            // fields in the second pass below.
            string prefix = ResourceHelper.GetResourceString("UserDefinedField_Prefix");
            // Work is done only for an empty, non-null definedFields. Otherwise the lists stay
            // untouched and an empty dictionary is returned, which is why repeated calls add the
            // columns once.
            if ((definedFields != null) && (definedFields.Any() == false))
            {
                // The field set is fetched once per call from Instance.GetQueryParameterFields for
                // this enum. The three passes below all read it.
                IEnumerable<DynamicField> dynFields = Instance.GetQueryParameterFields(queryParameterObjectEnum);
                IEnumerable<DynamicField> filterFields  = dynFields.Where(df => df.Name == trackingPointFilterKey);
                if (filterFields.Any())
                {
                    foreach (var item in filterFields)
                    {
                        // A filter entry's Description is read as "guid^key": the text before the
                        // first caret is parsed as a Guid and the text after it becomes the key.
                        // Anything after a second caret is ignored. A description with no caret,
                        // or a first part that is not a GUID, throws here.
                        string[] keyDataDelim = item.Description.Split('^');
                        // For a repeated key the first GUID is kept and later ones are skipped.
                        if (!filterKeyTp.ContainsKey(keyDataDelim[1]))
                        {
                            filterKeyTp.Add(keyDataDelim[1], new Guid(keyDataDelim[0]));
                        }
                    }
                }
                // The second pass takes fields whose first four characters equal the prefix and
                // maps each display name to item.Type.GUID, the GUID of the field's .NET type. The
                // length test comes first so Substring is never called on a shorter name.
                filterFields = dynFields.Where(df => df.Name.Length >= 4 && df.Name.Substring(0, 4) == prefix);
                if (filterFields.Any())
                {
                    foreach (var item in filterFields)
                    {
                        // A display name already present, including one that came from a
                        // tracking-point key, keeps its earlier GUID.
                        if (!filterKeyTp.ContainsKey(item.DisplayName))
                        {
                            filterKeyTp.Add(item.DisplayName, item.Type.GUID);
                        }
                    }
                }

                // The third pass appends columns for every dynamic field except tracking-point
                // filter entries and names already in fieldNames. Each accepted field adds one
                // entry to each of the four lists and one to definedFields, so definedFields lists
                // the dynamic columns in column order.
                foreach (DynamicField df in dynFields)
                {
                    if (!fieldNames.Contains(df.Name) && df.Name != trackingPointFilterKey)
                    {
                        fieldNames.Add(df.Name);
                        fieldTypes.Add(df.Type);
                        fieldDescriptions.Add(df.Description);
                        fieldDisplayNames.Add(df.DisplayName);

                        // The contact enums store the display name and all others store the
                        // internal name. The dictionary passed to AddDynamicData must use
                        // whichever form was stored.
                        if (useDisplayName)
                            definedFields.Add(df.DisplayName);
                        else
                            definedFields.Add(df.Name);
                    }
                }
            }

            return filterKeyTp;
        }

        /// <summary>
        /// Returns true only for the sixteen phone, postal, billing and e-mail enums listed, and
        /// false for every other value.
        /// </summary>
        private bool UseDisplayName(QueryParameterObjectEnum queryParameterObjectEnum)
        {
            if (queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAdditionalTelephoneAndMobileFaxIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAdditionalTelephoneIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAdditionalMobileIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAdditionalFaxIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAdditionalPhoneNumberTypeIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludePostalAndPhysicalParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludePostalParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludePhysicalParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeShippingParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeAlternateParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeBillingParameter ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeEmailWorkIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeEmailWork2Indicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeEmailServiceIndicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeEmailAlternate1Indicator ||
                queryParameterObjectEnum == QueryParameterObjectEnum.IncludeEmailAlternate2Indicator)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Contains the data fields associated with the additional data defined for a record.
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="definedFields"></param>
        /// <param name="dynamicValues"></param>
        internal void AddDynamicData(List<object> fieldData, IList<string> definedFields, Dictionary<string, Object> dynamicValues )
        {
            // Adds exactly one value per definedFields entry, in that order, matching the dynamic
            // columns AddDynamicFields appended. A key missing from dynamicValues, or a null
            // dictionary, yields null so the row keeps its width.
            foreach (string df in definedFields)
            {
                if(dynamicValues != null && dynamicValues.ContainsKey(df))
                {
                    fieldData.Add(dynamicValues[df]);
                }
                else
                {
                    fieldData.Add(null);
                }
            }
        }

        /// <summary>
        /// Adds a single value, the aggregate piece count (which may be null), only when
        /// definedFields is non-null. A null list adds nothing, so the row gains this value only
        /// when a list was supplied.
        /// </summary>
        internal void AddConsolidationData(List<object> fieldData, IList<string> definedFields, Int32? aggregatePieceCount)
        {
            if(definedFields != null)
            {
                fieldData.Add(aggregatePieceCount);
            }
        }

       
        /// <summary>
        /// Adds one entry: the object itself when it is a byte array, otherwise null, which also
        /// covers null input.
        /// </summary>
        internal void GetImageData(List<object> fieldData, object obj)
        {
            Byte[] imageBytes = obj as Byte[];
            fieldData.Add(imageBytes == null ? null : imageBytes);
        }

        /// <summary>
        /// This method gets the customer group name
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        internal string GetGroupName(LormeNix.Reporting.ReportEngine.DataContext.DataContextPart part)
        {
            // Only a CustomerGroup part with a non-empty ContextValue triggers a lookup. Any other
            // part returns an empty string without calling the data layer.
            if (part.ContextType == LormeNix.Reporting.ReportEngine.DataContext.DataContextType.CustomerGroup && !string.IsNullOrEmpty(part.ContextValue))
            {                
                // The name comes from DataProviderBC's GetCustomerGroupName custom function, run
                // through TransactionManager.DefaultInstance with the part as its only argument.
                return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<string, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                                                            LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetCustomerGroupName, new object[] { part });
            }
            return String.Empty;
        }


        /// <summary>
        /// Fetches  all  productions for the given Ids.
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        public List<Tuple<long,int, string>> GetStructureProductionById(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts )
        {
            // Forwards the whole sequence of context parts as one argument to the
            // GetStructureProductionById custom function and returns its (long, int, string) list
            // as received.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                        LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureProductionById, new object[] { contextParts });
        }

        /// <summary>
        /// Fetches all cutting sorts for the given Ids.
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        internal List<Tuple<long, int, string>> GetProductionGroupCuttingSort(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            // Same forwarding pattern: the context parts go to GetProductionGroupCuttingSort as a
            // single argument and the (long, int, string) list is returned directly.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                        LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetProductionGroupCuttingSort, new object[] { contextParts });
        }

        /// <summary>
        /// Fetches all workstation sorts for the given Ids.
        /// </summary>
        /// <param name="contextParts"></param>
        /// <returns></returns>
        internal List<Tuple<long, int, string>> GetProductionGroupWorkstationSort(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            // Forwards the context parts to GetProductionGroupWorkstationSort. The result has the
            // same three-element tuple shape as the cutting sort.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                       LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetProductionGroupWorkstationSort, new object[] { contextParts });
        }

        /// <summary>
        /// Looks up the project tree sort order by forwarding the context parts to the
        /// DataProviderBC function of the same name, returning (long, int, string) tuples.
        /// </summary>
        internal List<Tuple<long, int, string>> GetProjectTreeSortOrder(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                       LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetProjectTreeSortOrder, new object[] { contextParts });
        }

        /// <summary>
        /// find the selected project reference's sort order
        /// </summary>
        internal List<Tuple<long, int, string>> GetProductionAndDeliveryGroupReferenceSort(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            // Forwards to GetProductionAndDeliveryGroupReferenceSort, with the context parts
            // wrapped as the single element of the argument array.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, int, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                       LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetProductionAndDeliveryGroupReferenceSort, new object[] { contextParts });
        }

        /// <summary>
        /// find the selected banding pack reference's sort order
        /// </summary>
        internal List<Tuple<long, string>> GetBandingPackReferenceSort(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            // Unlike the sorts above, this result has two-element (long, string) tuples with no
            // int member.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(
                                                                      LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetBandingPackReferenceSort, new object[] { contextParts });
        }

        /// <summary>
        /// find the selected Task reference's sort order
        /// </summary>
        internal List<Tuple<long, string>> GetCommonEntityReference(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> contextParts)
        {
            // Forwards to GetCommonEntityReference and returns (long, string) tuples, the same
            // shape as the banding pack lookup.
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, string>>, LormeNix.Management.Reporting.DataAccess.DataProviderBC>( 
                                                                       LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetCommonEntityReference, new object[] { contextParts });
        }
    }
}
