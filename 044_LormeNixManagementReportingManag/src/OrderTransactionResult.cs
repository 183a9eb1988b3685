/*
 * Builds the "Order Transaction" report dataset: a column schema made of fixed and
 * parameter-driven fields, plus one flat row per order transaction. Create builds the object,
 * whose constructor runs DefineFields to register the columns and collect query parameters into
 * shared lists, and then calls ProcessCommand to load the data. When the command carries external
 * filter criteria, ProcessCommand sorts the clauses into tracking-point, selection-skill, UDF and
 * facility groups and narrows the transaction ids stage by stage before loading. GetRecordData
 * then walks the loaded rows one at a time, writing values in the same order the columns were
 * registered. ValidateFilter decides in advance which fields an external filter may target.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    // The class-level attributes give the command its name and declare its query parameters with
    // their resource keys and initial values. IncludePieceDetails and IncludeComponentDetails are
    // the only two marked IsRequired, and DefineFields handles exactly those two through
    // AddRequiredQueryParameterFields. SupportsExternalFiltering goes with the
    // IExternalFilterValidation implementation further down.
    [CommandName("Order Transaction")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [QueryParameter("IncludeAdditionalNotes", "QueryParameter_Description_AdditionalNotes", "QueryParameter_Name_AdditionalNotes", InitialValue = "True")]
    [QueryParameter("ParameterOTSalesPerson", "QueryParameter_Description_ParameterOTSalesPerson", "QueryParameter_Name_ParameterOTSalesPerson")]
    [QueryParameter("ParameterOTCustomer", "QueryParameter_Description_ParameterOTCustomer", "QueryParameter_Name_ParameterOTCustomer")]
    [QueryParameter("ParameterOTStatus", "QueryParameter_Description_ParameterOTStatus", "QueryParameter_Name_ParameterOTStatus")]
    [QueryParameter("IncludePieceDetails", "QueryParameter_Description_PieceDetails", "QueryParameter_Name_PieceDetails", IsRequired = true, InitialValue = "True")]
    [QueryParameter("IncludeComponentDetails", "QueryParameter_Description_ComponentDetails", "QueryParameter_Name_ComponentDetails", IsRequired = true, InitialValue = "True")]
    [QueryParameter("IncludeHistory", "QueryParameter_Description_OTHistory", "QueryParameter_Name_OTHistory", InitialValue = "True")]
    [QueryParameter("AssignedEntitiesByCalendarName", "QueryParameter_Description_AssignedEntitiesByCalendarName", "QueryParameter_Name_AssignedEntitiesByCalendarName")]
    [SupportsExternalFiltering]
    [CategoryResourceKey("Command_Category_Project")]
    public class OrderTransactionResult : LormeNixDataResult, IExternalFilterValidation
    {
        // Rows loaded by ProcessCommand and read by GetRecordData. The constructor sets it to an
        // empty list, so GetRecordData simply returns false when no data set is ever loaded, for
        // example on a schema-only run or when the filters leave no ids.
        private IList<OrderTransactionData> _orderData;
        // Filled by every AddQueryParameterFields and AddRequiredQueryParameterFields call in
        // DefineFields. It is then passed unchanged to GetOrderTransactionDataSet, so it carries
        // the command's parameter choices to the data fetch.
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        // Tracking-point column names registered by DefineFields. The same list controls which
        // values GetRecordData emits from each row's TrackingPointFields, and ProcessCommand uses
        // it to recognise filter clauses that belong to tracking points.
        private IList<string> _trackingPointDefinedFields;
        private IList<string> _laborWorkTypesFields;
        // User-defined field column names. ProcessCommand uses this list to route a filter clause
        // into either the selection-skill group or the UDF group, and ValidateFilter uses it to
        // accept UDF fields.
        private IList<string> _userDefinedFields;
        private IList<string> _additionalNotesFields;
        // Maps tracking-point names to ids. It is the value returned when DefineFields registers
        // the tracking-point fields, and it is handed to GetTPFilteredTransactionIds when
        // filtering.
        private IDictionary<string, Guid> _trackingPointsNameIdDictionary;
        // Maps user-defined field names to ids. It comes from the UDF registration in DefineFields
        // and is used by both the selection-skill and the UDF id lookups in ProcessCommand.
        private IDictionary<string, Guid> _udfNameIdDictionary;
        private IList<string> _componentDetailsFields;
        private IList<string> _pieceDetailsFields;
        private IList<string> _assignedCalendarFields;

        /// <summary>
        /// Create the data result based on the command.  
        /// </summary>
        /// <param name="dataProvider">Output data provider for the current session</param>
        /// <param name="command">Command object</param>
        /// <param name="currentDataSelection">Includes data selection from available custom criteria or connected command parts</param>
        public static OrderTransactionResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The constructor registers every column before ProcessCommand runs, so the filter
            // routing in ProcessCommand can already see the dynamic field lists and the name-to-id
            // dictionaries that DefineFields filled.
            var result = new OrderTransactionResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        // These three resource strings name the facility columns that external filters may target.
        // Field initializers run before the constructor body, so the strings are already set
        // whenever the filtering or validation code reads them.
        private string _designFacilityFilterField = ResourceHelper.GetResourceString("DesignFacilityForExternalFilter");
        private string _manufacturingFacilityFilterField = ResourceHelper.GetResourceString("ManufacturingFacilityForExternalFilter");
        private string _shippingFacilityFilterField = ResourceHelper.GetResourceString("ShippingFacilityForExternalFilter");

        private OrderTransactionResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // Every list is created here, before DefineFields fills it. DefineFields passes
            // several of them to helper methods that add to them, so a list left null at this
            // point would break that pass.
            _orderData = new List<OrderTransactionData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            _laborWorkTypesFields = new List<string>();
            _userDefinedFields = new List<string>();
            _additionalNotesFields = new List<string>();
            _componentDetailsFields = new List<string>();
            _pieceDetailsFields = new List<string>();
            _assignedCalendarFields = new List<string>();
            // The schema is fixed at construction time: field names, types, descriptions and
            // display names all come from this command, and GetRecordData relies on this exact
            // column order.
            this.DefineFields(command);
        }

        // Advances the cursor and fills FieldData with the values of the row now under it. It
        // returns false once the cursor is past the last loaded row, or when _orderData is null.
        public override bool GetRecordData()
        {
            // The cursor moves before the bounds check, so every call, including the one that
            // returns false, advances CurrentRecord by one.
            this.CurrentRecord++;
            if (_orderData != null && this.CurrentRecord < _orderData.Count)
            {
                OrderTransactionData data = _orderData[this.CurrentRecord];
                // FieldData is cleared and refilled on each call rather than replaced. The cast to
                // List<object> throws an InvalidCastException if the base class supplies a
                // different list type.
                List<object> fieldData = (List<object>)this.FieldData;
                fieldData.Clear();

                // Values are positional: each Add and helper call here must match, one for one and
                // in order, the registrations in DefineFields. Inserting or reordering a value on
                // one side without the other puts values under the wrong column names.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(fieldData, data);
                fieldData.Add(data.ProjectId);
                fieldData.Add(data.Reference);
                fieldData.Add(data.Status);
                fieldData.Add(data.Name);
                fieldData.Add(data.Category);
                fieldData.Add(data.SalesRepId);
                fieldData.Add(data.SalesRep);
                fieldData.Add(data.CustomerNumber);
                fieldData.Add(data.CustomerName);
                fieldData.Add(data.CustomerAddressData.FullAddress);
                fieldData.Add(data.CustomerId);
                fieldData.Add(data.TotalSellPrice);
                fieldData.Add(data.PaymentMethod);
                fieldData.Add(data.PaymentTerm);
                fieldData.Add(data.TaxRateGroupName);
                fieldData.Add(data.MarkupRateGroupName);
                fieldData.Add(data.DiscountRateGroupName);
                fieldData.Add(data.CostEffectiveDate);
                fieldData.Add(data.SortOrder);
                // The ship-to full address is written here, at the place of the ShipTo column in
                // DefineFields, even though it follows SortOrder rather than the customer address.
                fieldData.Add(data.ShipToAddressData.FullAddress);
                fieldData.Add(data.IsHistoryFlag);
                fieldData.Add(data.IsMaster);
                fieldData.Add(data.PurchaseOrderNumber);
                fieldData.Add(data.IsDiscountBuried);
                fieldData.Add(data.IsDeliveryHidden);
                fieldData.Add(data.SalesAreaName);
                fieldData.Add(data.MaterialCostCategoryName);
                fieldData.Add(data.DaysToExpire);
                fieldData.Add(data.ExpirationDate);
                fieldData.Add(data.AttachmentPath);
                fieldData.Add(data.Country);
                fieldData.Add(data.Currency);
                fieldData.Add(data.ExchangeRate);
                fieldData.Add(data.ParentOTId);
                fieldData.Add(data.PlanName);

                DataProviderManagerBC.Instance.AddNoteData(fieldData, data.Note);
                DataProviderManagerBC.Instance.AddDeliveryAreaData(fieldData, data.DeliveryArea);
                // The ship-to postal data comes first and the customer postal data second, which
                // matches DefineFields registering the Delivery postal fields before the Primary
                // ones.
                DataProviderManagerBC.Instance.AddPostalData(fieldData, data.ShipToAddressData);
                DataProviderManagerBC.Instance.AddPostalData(fieldData, data.CustomerAddressData);
                DataProviderManagerBC.Instance.AddPricingData(fieldData, data.Pricing, ReportingDataSetsEnum.OrderTransactionData);
                DataProviderManagerBC.Instance.AddInvoicingData(fieldData, data.Invoicing);
                DataProviderManagerBC.Instance.AddFacilityData(fieldData, data.FacilityReferenceTypeData);

                // Each dynamic block uses the same name list that DefineFields filled for its
                // columns, so the number and order of these values follow whatever the command's
                // parameters selected. Each row's dictionary is cast to Dictionary<string,
                // object>, which throws if the entity holds another IDictionary type.
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _trackingPointDefinedFields, (Dictionary<string, object>)data.TrackingPointFields);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _laborWorkTypesFields, (Dictionary<string, object>)data.LaborWorkTypes);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _userDefinedFields, (Dictionary<string, object>)data.UserDefinedFields);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _additionalNotesFields, (Dictionary<string, object>)data.AdditionalNotes);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _componentDetailsFields, (Dictionary<string, object>)data.ComponentDetailsFields);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _pieceDetailsFields, (Dictionary<string, object>)data.PieceDetailsFields);
                DataProviderManagerBC.Instance.AddDynamicData(fieldData, _assignedCalendarFields, (Dictionary<string, object>)data.CalendarFields);

                // These four trailing values match the four fields that DefineFields adds after
                // all of the dynamic blocks.
                fieldData.Add(data.IsTaxOnDelivery);
                fieldData.Add(data.IsArchived);
                fieldData.Add(data.DistanceToSite);
                fieldData.Add(data.DriveTime);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Define the field names and their types and descriptions for the dataset.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // Columns are registered in four groups: the common id fields and fixed scalar fields,
            // then the grouped helper fields, then the fields driven by query parameters, and last
            // four more fixed fields. GetRecordData fills values in this same order.
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "ProjectId", "ResultField_ParentProjectId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reference", "ResultField_Reference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Status", "OrderTransactionResultField_Status");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Name", "ResultField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Category", "OrderTransactionResultField_Category");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "SalesRepId", "OrderTransactionResultField_SalesRepId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SalesRep", "OrderTransactionResultField_SalesRep");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "CustomerNumber", "ResultField_CustomerNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "CustomerName", "ResultField_CustomerName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "CustomerAddress", "ResultField_CustomerAddress");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "CustomerId", "ResultField_CustomerId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "TotalSellPrice", "CommonField_TotalSellingPrice");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PaymentMethod", "OrderTransactionResultField_PaymentMethod");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PaymentTerm", "OrderTransactionResultField_PaymentTerm");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "TaxRateGroupName", "OrderTransactionResultField_TaxRateGroupName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "MarkupRateGroupName", "OrderTransactionResultField_MarkupRateGroupName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "DiscountRateGroupName", "OrderTransactionResultField_DiscountRateGroupName");
            // CostEffectiveDate is declared as a nullable DateTime, while ExpirationDate below is
            // declared as a plain DateTime.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime?), "CostEffectiveDate", "OrderTransactionResultField_CostEffectiveDate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "SortOrder", "ItemField_SortOrder");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "ShipTo", "ResultField_ShipTo");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsHistory", "OrderTransactionResultField_IsHistory");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsMaster", "OrderTransactionResultField_IsMaster");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PurchaseOrderNumber", "ResultField_PurchaseOrderNumber");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsDiscountBuried", "OrderTransactionResultField_IsDiscountBuried");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsDeliveryHidden", "OrderTransactionResultField_IsDeliveryHidden");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SalesAreaName", "OrderTransactionResultField_SalesAreaName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "MaterialCostCategory", "OrderTransactionResultField_MaterialCostCategory");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "DaysToExpire", "OrderTransactionResultField_DaysToExpire");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime), "ExpirationDate", "OrderTransactionResultField_ExpirationDate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "AttachmentFullPath", "OrderTransactionResultField_AttachmentFullPath");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Country", "OrderTransactionResultField_Country");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Currency", "OrderTransactionResultField_Currency");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "ExchangeRate", "OrderTransactionResultField_ExchangeRate");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "ParentOTId", "ResultField_OTHistoryParentOTId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "PlanName", "OrderTransactionResultField_PlanName");

            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddDeliveryAreaFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            // Delivery comes before Primary here, and GetRecordData likewise adds the ship-to
            // postal data before the customer postal data.
            DataProviderManagerBC.Instance.AddPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, LormeNix.Management.Reporting.Entities.Enums.PostalAddressType.Delivery);
            DataProviderManagerBC.Instance.AddPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, LormeNix.Management.Reporting.Entities.Enums.PostalAddressType.Primary);
            DataProviderManagerBC.Instance.AddPricingFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.OrderTransactionData);
            DataProviderManagerBC.Instance.AddInvoicingFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddFacilityFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Only the tracking-point and UDF registrations keep the helper's return value. Those
            // name-to-id dictionaries are needed later when ProcessCommand turns filter clauses
            // into id lookups.
            _trackingPointsNameIdDictionary = DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.TrackingPoint, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.LaborWorkType, _laborWorkTypesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            _udfNameIdDictionary = DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.UserDefinedField, _userDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);           
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.AdditonalNotes, _additionalNotesFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Passing null for the dynamic list means that no name list is kept for these columns,
            // and GetRecordData has no dynamic block for them.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.OrderTransactionParameters, null, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
            // Order, Customer and OrderTransactionHistory pass null for every field collection as
            // well as the name list. No column is added, and only _queryParameters receives their
            // parameter values for the data fetch.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Order, null, _queryParameters, null, null, null, null, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.Customer, null, _queryParameters, null, null, null, null, false);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.OrderTransactionHistory, null, _queryParameters, null, null, null, null, false);
            // These two go through the required-parameter variant, matching the IsRequired flag on
            // IncludeComponentDetails and IncludePieceDetails in the class attributes.
            DataProviderManagerBC.Instance.AddRequiredQueryParameterFields(command, QueryParameterObjectEnum.ComponentDetails, _componentDetailsFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddRequiredQueryParameterFields(command, QueryParameterObjectEnum.PieceDetails, _pieceDetailsFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.AssignedEntitiesByCalendarName, _assignedCalendarFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);

            // These four fields come after every dynamic block, so their position depends on how
            // many dynamic columns were added before them.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsTaxOnDelivery", "OrderTransactionResultField_IsTaxOnDelivery");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "IsArchived", "OrderTransactionResultField_IsArchived");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float), "DistanceToSite", "OrderTransactionResultField_DistanceToSite");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "DriveTime", "OrderTransactionResultField_DriveTime");
        }

        /// <summary>
        /// Execute the command and flatten the full order group data object to match the field definition being used by downstream code.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The empty data is created first, so a schema-only run returns the full column
            // definition with no data fetch at all.
            CreateEmptyData();
            if (!schemaOnly)
            {
                // dataSelection ends up holding the narrowed transaction ids as Id context parts,
                // while otIds holds the running result as the filter stages are applied in turn.
                IList<DataContextPart> dataSelection = new List<DataContextPart>();
                List<ExternalFilterClause> tpClauses = new List<ExternalFilterClause>();
                List<ExternalFilterClause> selectionSkillClauses = new List<ExternalFilterClause>();
                List<ExternalFilterClause> udfClauses = new List<ExternalFilterClause>();
                List<ExternalFilterClause> facilityClauses = new List<ExternalFilterClause>();
                IEnumerable<long> otIds = new List<long>();
                IList<long> selectionSkillOtIds = new List<long>();
                IList<long> udfOTIds = new List<long>();
                IList<long> facilityOTIds = new List<long>();

                // Without external filter criteria, the whole current data selection goes straight
                // to the data fetch in the else branch at the end.
                if (command.HasExternalFilterCriteria && command.FilterCriteria.Any())
                {
                    // Once set to true, this flag means that an earlier filter stage has already
                    // narrowed otIds and rebuilt dataSelection, so later stages search within
                    // dataSelection instead of the full current selection.
                    bool isOtFilterEmpty = false;

                    foreach (ExternalFilterClause filterClause in command.FilterCriteria)
                    {
                        // Each clause is routed by its InputField, and the first match wins: a
                        // tracking-point field, then a user-defined field, then a facility field.
                        // A clause that matches none of these goes into no group and has no effect
                        // in this method.
                        if (_trackingPointDefinedFields.Contains(filterClause.InputField))
                        {
                            tpClauses.Add(filterClause);
                            continue;
                        }

                        if (_userDefinedFields.Contains(filterClause.InputField))
                        {
                            // For user-defined fields, a value that parses as a Guid sends the
                            // clause to the selection-skill group, and any other value sends it to
                            // the UDF group. When the bounds are an ArrayList, the first element
                            // of that list is the one tested, once for each non-null filter value.
                            if (filterClause.LowerFilterBounds is ArrayList)
                            {
                                foreach (object item in filterClause.FilterValues)
                                {
                                    if (item != null)
                                    {
                                        if (Guid.TryParse((filterClause.LowerFilterBounds as ArrayList)[0].ToString(), out Guid guidValue))
                                        {
                                            selectionSkillClauses.Add(filterClause);
                                        }
                                        else
                                        {
                                            udfClauses.Add(filterClause);
                                        }
                                    }
                                }
                            }
                            else if (filterClause.FilterValues.Count > 0)
                            {
                                // A single-value clause is tested through FilterValue. For
                                // example, a Guid string goes to the selection-skill group, while
                                // plain text such as "Red" goes to the UDF group.
                                if (Guid.TryParse(filterClause.FilterValue.ToString(), out Guid guidValue))
                                {
                                    selectionSkillClauses.Add(filterClause);
                                }
                                else
                                {
                                    udfClauses.Add(filterClause);
                                }
                            }
                            else
                            {
                                // A UDF clause with no filter values at all is treated as a plain
                                // UDF clause.
                                udfClauses.Add(filterClause);
                            }
                            continue;
                        }
                        if (!facilityClauses.Contains(filterClause))
                        {
                            // Facility clauses are recognised when InputField contains any of the
                            // three facility resource strings. This is a case-sensitive substring
                            // test, while ValidateFilter compares whole names and ignores case.
                            if (filterClause.InputField.Contains(_designFacilityFilterField)
                                || filterClause.InputField.Contains(_manufacturingFacilityFilterField)
                                || filterClause.InputField.Contains(_shippingFacilityFilterField))
                            {
                                facilityClauses.Add(filterClause);
                                continue;
                            }
                        }
                    }

                    // Tracking points form the first stage and always query the full current
                    // selection. The ids they return become the new dataSelection.
                    if (tpClauses.Any())
                    {
                        otIds = DataProviderManagerBC.Instance.GetTPFilteredTransactionIds(currentDataSelection, tpClauses, _trackingPointsNameIdDictionary);
                        foreach (long id in otIds)
                        {
                            DataContextPart dataPart = new DataContextPart(DataContextType.Id, id.ToString(), DataContextValueType.Id);
                            dataSelection.Add(dataPart);                            
                        }
                        // The flag is set even when the tracking-point lookup returns no ids.
                        // Later stages then skip their queries because dataSelection is empty, and
                        // the final result stays empty.
                        isOtFilterEmpty = true;
                    }
                    if (selectionSkillClauses.Any())
                    {
                        // Each later stage follows the same pattern. If an earlier stage ran, it
                        // queries within dataSelection and intersects the result with otIds. For
                        // example, tracking points {1,2,3} and skills {2,3,9} give {2,3}, and UDF
                        // results {3,7} then give {3}.
                        if (isOtFilterEmpty)
                        {
                            if (dataSelection.Any())
                            {
                                selectionSkillOtIds = DataProviderManagerBC.Instance.GetEmployeeSkillsUDFTransactionIds(dataSelection, selectionSkillClauses, _udfNameIdDictionary);
                                otIds = otIds.Intersect(selectionSkillOtIds);
                            }
                        }
                        else
                        {
                            // When no tracking-point stage ran, the selection-skill lookup
                            // searches the full current selection and its result becomes otIds
                            // directly.
                            otIds = DataProviderManagerBC.Instance.GetEmployeeSkillsUDFTransactionIds(currentDataSelection, selectionSkillClauses, _udfNameIdDictionary);
                        }

                        //re arrange data selection to include ids from Trackingpoints filters and selection skills filters
                        dataSelection.Clear();
                        // dataSelection is rebuilt from the intersected otIds, so the next stage
                        // searches only ids that passed every earlier stage.
                        foreach (long id in otIds)
                        {
                            DataContextPart dataPart = new DataContextPart(DataContextType.Id, id.ToString(), DataContextValueType.Id);
                            dataSelection.Add(dataPart);
                        }                       

                        isOtFilterEmpty = true;
                    }
                    if (udfClauses.Any())
                    {
                        if (isOtFilterEmpty)
                        {
                            if (dataSelection.Any())
                            {
                                // The UDF stage uses the same intersect-or-start pattern with the
                                // same UDF name-to-id dictionary, so it narrows further the ids
                                // that the tracking-point and selection-skill stages kept.
                                udfOTIds = DataProviderManagerBC.Instance.GetUDFFilteredTransactionIds(dataSelection, udfClauses, _udfNameIdDictionary);
                                otIds = otIds.Intersect(udfOTIds);
                            }
                        }
                        else
                        {
                            otIds = DataProviderManagerBC.Instance.GetUDFFilteredTransactionIds(currentDataSelection, udfClauses, _udfNameIdDictionary);
                        }

                        //re arrange data selection to include ids from Trackingpoints filters and UDF filters
                        dataSelection.Clear();
                        foreach (long id in otIds)
                        {
                            DataContextPart dataPart = new DataContextPart(DataContextType.Id, id.ToString(), DataContextValueType.Id);
                            dataSelection.Add(dataPart);
                        }

                        isOtFilterEmpty = true;
                    }
                    // Facility filtering is the last stage. It does not set the flag afterwards
                    // because no later stage reads it.
                    if (facilityClauses.Any())
                    {
                        if (isOtFilterEmpty)
                        {
                            if (dataSelection.Any())
                            {
                                facilityOTIds = DataProviderManagerBC.Instance.GetIdsFilteredByFacility(dataSelection, facilityClauses, ReportingDataSetsEnum.OrderTransactionData);
                                otIds = otIds.Intersect(facilityOTIds);
                            }
                        }
                        else
                        {
                            otIds = DataProviderManagerBC.Instance.GetIdsFilteredByFacility(currentDataSelection, facilityClauses, ReportingDataSetsEnum.OrderTransactionData);
                        }

                        // re-arrange the data selection to use the ids from the filters.
                        dataSelection.Clear();
                        foreach (long id in otIds)
                        {
                            DataContextPart dataPart = new DataContextPart(DataContextType.Id, id.ToString(), DataContextValueType.Id);
                            dataSelection.Add(dataPart);
                        }
                    }

                    // When the stages leave no ids, or when no clause went into any group, no data
                    // set is requested and _orderData keeps the list it held before, so the report
                    // has no rows.
                    if (dataSelection.Any())
                    {
                        _orderData = DataProviderManagerBC.Instance.GetOrderTransactionDataSet(dataSelection, _queryParameters);
                    }
                }
                else
                {
                    // With no external criteria, the full current data selection and the collected
                    // query parameters go straight to the data fetch.
                    _orderData = DataProviderManagerBC.Instance.GetOrderTransactionDataSet(currentDataSelection, _queryParameters);
                }
            }
        }

        /// <summary>
        /// Validates the filter expression for external integration interface
        /// </summary>
        /// <param name="filterExpression">Requested filter expression from external usage</param>
        /// <param name="filterOperator">Filter operator for given filter expression</param>
        /// <param name="filterValues">Requested filter values for given filter expression</param>
        /// <param name="errorMessage">[out] Message for not supported filter expression</param>
        /// <returns>It returns ExternalFilterValidationResult. If the filterExpression is not supported on this table, the result value is ExternalFilterValidationResult.FilterFieldNotSupported, otherwise 'ExternalFilterValidationResult.FilterValidationSuccess'</returns>
        public ExternalFilterValidationResult ValidateFilter(String filterExpression, FilterOperatorEnum filterOperator, IList<object> filterValues, out string errorMessage)
        {
            // Validation has two steps. The name extracted from the expression must be a
            // registered column, and it must also be a tracking-point field, a user-defined field,
            // or one of the three facility names.
            errorMessage = string.Empty;
            string fieldName;
            if(ExternalFilterSqlHelper.TryExtractFieldName(filterExpression, out fieldName))
            {
                // A field that cannot be extracted, or that is not among the registered columns,
                // is rejected with a message that includes the field name or the full expression.
                if(this.FieldNames.IndexOf(fieldName) < 0)
                {
                    errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_FieldNotFoundFormat"), fieldName);
                    return ExternalFilterValidationResult.FieldNotSupported;
                }
            }
            else
            {
                errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_CantExtractFieldFormat"), filterExpression);
                return ExternalFilterValidationResult.FieldNotSupported;
            }

            // Check if the filterExpression is in tracking point
            if (!_trackingPointDefinedFields.Any(x => string.Equals(x, fieldName, StringComparison.OrdinalIgnoreCase))
                // Check if the filterExpression is in User defined field
                && !_userDefinedFields.Any(x => string.Equals(x, fieldName, StringComparison.OrdinalIgnoreCase))
                // Check if the filterExpression is facilities
                && !string.Equals(_designFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(_manufacturingFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(_shippingFacilityFilterField, fieldName, StringComparison.OrdinalIgnoreCase))
            {
                errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_NotSupportMessage"), fieldName);
                return ExternalFilterValidationResult.FieldNotSupported;
            }
            // Only fields that pass both checks return FilterOk, and errorMessage then keeps the
            // empty string set at the start.
            return ExternalFilterValidationResult.FilterOk;
        }
    }
}
