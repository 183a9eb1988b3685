/*
 * Reads and writes single property values of business objects outside the UI. The constructor
 * builds a private Unity container with trigger, audit, query-save and tracking-point services,
 * then resolves one shared AuditManager and TrackingPointUpdater from it. GetLookupValues and
 * SetEditableItem both start from GetEditTable, which resolves which object really owns the edited
 * property and queries that one row. Ordinary properties are written back through a save handler
 * chosen by business object type. Tracking point properties go a separate route through
 * EditTrackingPoint and ProcessTrackingPoint, which report failures through the shared
 * _errorMessage field. _userId and _selectionListItems are per-call state that the auditor and the
 * updater read back through the public resolver callbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.AuditTracking.UI;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Reporting.UI.SelectionAPI;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Prism.Events;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Management.Integration.Metadata
{
    using Metadata = LormeNix.Common.BusinessEntities.Metadata;

    /// <summary>
    /// Class employed to retrieve and modify metadata and data
    /// using integration project business logic.
    /// </summary>
    internal sealed class EditableApiHelper : ITrackingPointAssociateNameResolver
    {
        #region Private Fields

        /// <summary>
        /// Initialised for headless processing in the constructor and handed to the tracking point
        /// updater before any edit runs.
        /// </summary>
        private readonly ReportingHeadlessProcessingApi _reportingHeadlessApi;
        /// <summary>
        /// Used only in GetActualItemOwner to tell apart flattened tracking point properties that
        /// share a field name, by comparing their dynamic data DynamicId.
        /// </summary>
        private readonly TrackingPointDynamicDataProvider _trackingPointDynamicDataProvider;
        /// <summary>
        /// Private to this helper, so these registrations do not affect any other container in the
        /// process.
        /// </summary>
        private readonly UnityContainer _unityContainer;
        /// <summary>
        /// Filled by GetSelectionListIdFromName with the items of the last selection list category
        /// loaded, and read by ResolveAssociateName. It stays null until a selection-list tracking
        /// point edit has run.
        /// </summary>
        private IReadOnlyList<ApplicationSelectionListItem> _selectionListItems;
        /// <summary>
        /// Overwritten on every SetEditableItem call and returned by CurrentUserIdResolver, so
        /// audit entries name the caller of the most recent edit.
        /// </summary>
        private Guid _userId;
        /// <summary>
        /// The single audit manager passed as the "auditManager" override to the updater and to
        /// every resolved save handler, so all of them use the auditor whose user resolvers
        /// SetEditableItem configures.
        /// </summary>
        private AuditManager _auditManager;
        private TrackingPointUpdater _trackingPointUpdater;
        /// <summary>
        /// Written by ProcessTrackingPoint and GetPersonnelIdFromName. SetEditableItem clears it
        /// before each tracking point edit and copies it to its out parameter.
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// These manager instances are fetched from the mapper once, when the helper is
        /// constructed, and reused by GetParent, GetParentId, GetStructure and GetItem.
        /// </summary>
        private readonly ProjectManagerBC _projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private readonly StructureManagerBC _structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        private readonly GroupManagerBC _groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
        private readonly ItemManagerBC _itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

        #endregion

        #region Ctor

        /// <summary>
        /// Instantiates an instance of the <see cref="EditableApiHelper"/>.
        /// </summary>
        internal EditableApiHelper()
        {
            // Each helper instance gets its own container, so resolved transient services are not
            // shared between helpers.
            _unityContainer = new UnityContainer();

            _unityContainer.AddNewExtension<TriggersConfigurator>();
            // The factory runs on each resolve, so the data providers come from
            // BusinessObjectManager.GetDataProviders() at resolve time, not at registration.
            _unityContainer.RegisterType<IEnumerable<IDynamicObjectDataProvider>>(new InjectionFactory(c => BusinessObjectManager.GetDataProviders()));
            // Both registrations map the same interface with no name. SetEditableItem resolves the
            // concrete handler types directly, so it does not depend on which mapping the
            // interface resolves to.
            _unityContainer.RegisterType<IQueryResultsSaveHandler, StructureQuerySaveHandler>();
            _unityContainer.RegisterType<IQueryResultsSaveHandler, OrderTransactionQuerySaveHandler>();
            _unityContainer.RegisterType<IAuditManager, AuditManager>();
            _unityContainer.RegisterType<IAuditor, TriggersAuditor>();
            // RegisterInstance makes the container hand out this existing manager instance instead
            // of constructing a new one.
            _unityContainer.RegisterInstance<IQueryManagerBC>(ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>());
            _unityContainer.RegisterType<IRequiredReasonService, RequiredReasonService>();
            _unityContainer.RegisterType<IReportingSelectionApi, ReportingSelectionApi>();
            _unityContainer.RegisterInstance<IAuditTrackingConfigurationProvider>(ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>());
            _unityContainer.RegisterInstance<IItemManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>());
            // Any component that asks for TrackingPointMessenger receives a
            // SilentTrackingPointMessenger instead.
            _unityContainer.RegisterType<TrackingPointMessenger, SilentTrackingPointMessenger>();

            // These registrations supply the dependencies the container needs when constructing
            // TrackingPointUpdater below.
            _unityContainer.RegisterType<ITrackingPointManagerBC, TrackingPointManagerBC>();
            _unityContainer.RegisterType<ITrackingPointDialogService, ProjectsDialogService>();
            _unityContainer.RegisterType<IRestrictionService, RestrictionService>();
            _unityContainer.RegisterType<ITrackingPointUpdater, TrackingPointUpdater>();
            _unityContainer.RegisterType<IEventAggregator, EventAggregator>();
            _unityContainer.RegisterType<IOnlineMapsService, OnlineMapsService>();
            _unityContainer.RegisterInstance<IOptionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<OptionManagerBC, Option>());

            _reportingHeadlessApi = new ReportingHeadlessProcessingApi();
            // Initialised here, before SetReportingHeadlessProcessingApi hands it to the updater.
            _reportingHeadlessApi.InitialiseHeadlessProcessing();

            _trackingPointDynamicDataProvider = new TrackingPointDynamicDataProvider();
            // RegisterType without a lifetime manager gives Unity's default transient lifetime, so
            // this resolve creates the one instance kept in _auditManager.
            _auditManager = _unityContainer.Resolve<AuditManager>();
            // The override makes the updater's "auditManager" constructor parameter receive
            // _auditManager instead of a newly constructed audit manager.
            _trackingPointUpdater = _unityContainer.Resolve<TrackingPointUpdater>(new ParameterOverride("auditManager", _auditManager));
            _trackingPointUpdater.SetReportingHeadlessProcessingApi(_reportingHeadlessApi);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets data source for Edit text control using Reporting business logic.
        /// </summary>
        internal string[] GetLookupValues(Guid userId, SearchDataRowOwner owner, SearchDataField item)
        {
            string editColumnName;
            // Stays empty when the query returns no row, the edit column is missing, no lookup
            // table is found, or an exception is caught.
            string[] result = new string[] { };

            ParseXmlOutParameters allData;
            // Queries only the row of the object that really owns the property. editColumnName is
            // the alias the query gave that property's column.
            DataTable clonedTable = GetEditTable(owner, item, out allData, out editColumnName);

            // Ensure there is at least 1 Row required for applying edits.
            if (clonedTable.Rows.Count > 0)
            {
                DataRow clonedTableRow = clonedTable.Rows[0];
                // FirstOrDefault here means a missing column gives an empty result instead of an
                // exception.
                DataColumn clonedColumn = clonedTable.Columns.OfType<DataColumn>().FirstOrDefault(x => x.ColumnName == editColumnName);

                if (clonedColumn != null)
                {
                    try
                    {
                        // The default provider, which also gets the row, is tried first. Its null
                        // result is the signal to fall back to the provider that works from
                        // property metadata alone.
                        DataTable lookupValuesTable = DefaultEditableLookupValuesProvider.Instance.GetBusinessPropertyValues(clonedTableRow, clonedColumn);

                        if (lookupValuesTable == null)
                        {
                            // The "as" cast turns a result that is not a DataTable into null,
                            // which then yields an empty array.
                            lookupValuesTable = BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(clonedColumn.GetPropertyMetadata()) as DataTable;
                        }

                        if (lookupValuesTable != null && lookupValuesTable.Rows.Count > 0)
                        {
                            // Each lookup row's "Value" column becomes one string. For example,
                            // two rows with Values "Open" and "Closed" give ["Open", "Closed"].
                            result = lookupValuesTable.AsEnumerable().Select(r => r.Field<object>("Value").ToString()).ToArray();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged to the event log and swallowed, so the caller
                        // gets the empty array and no error text.
                        EventLogUtils.WriteLormeNixEntry(ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets a new editable value for provided data using Reporting business logic.
        /// </summary>
        internal bool SetEditableItem(Guid userId, SearchDataRowOwner owner, SearchDataField item, object newVal, out string errorMessage, bool recostRequested = true, bool isMobilePortal = false)
        {
            errorMessage = String.Empty;
            // Stored before any save so the auditor's CurrentUserIdResolver reports this caller
            // during the save.
            _userId = userId;

            Guid businessObjectMetadataId = item.BusinessObjectMetadataId;

            // The auditor delegates are reassigned on every call, so the shared audit manager
            // resolves user id and name through this instance's callbacks.
            _auditManager.Auditor.CurrentUserIdResolver.ResolveCurrentUserIdDelegate = CurrentUserIdResolver;
            _auditManager.Auditor.CurrentUserNameResolver.ResolveCurrentUserNameDelegate = CurrentUserNameResolver;

            // Both tracking point kinds return from this branch and never reach the save-handler
            // path below.
            if (businessObjectMetadataId == Metadata.BusinessObjectTrackingPoint || businessObjectMetadataId == Metadata.FlattenedTrackingPoint)
            {
                _errorMessage = null;
                bool trackingPointResult = EditTrackingPoint(userId, owner, item, newVal, isMobilePortal);
                // _errorMessage is cleared before each tracking point edit. The edit succeeds only
                // when EditTrackingPoint returns true and sets no message.
                errorMessage = _errorMessage ?? String.Empty;
                return trackingPointResult && String.IsNullOrWhiteSpace(errorMessage);
            }

            // User-defined fields get the special date handling below and their own save handler.
            Boolean isUserDefinedField = businessObjectMetadataId == Metadata.BusinessObjectUserDefinedField;
            string editColumnName;
            ParseXmlOutParameters allData;
            // GetEditTable lets the exception from GetActualItemOwner through when the property
            // cannot be found, so it reaches the caller of SetEditableItem.
            DataTable clonedTable = GetEditTable(owner, item, out allData, out editColumnName);

            // Ensure there is at least 1 Row required for applying edits.
            if (clonedTable.Rows.Count > 0)
            {
                DataRow clonedTableRow = clonedTable.Rows[0];
                // Unlike GetLookupValues, First throws InvalidOperationException when the aliased
                // column is absent.
                DataColumn clonedColumn = clonedTable.Columns.OfType<DataColumn>().First(x => x.ColumnName == editColumnName);

                // Necessary to prevent issue with UTC conversion.
                if (isUserDefinedField && newVal is DateTime)
                {
                    DateTime selectedDate = (DateTime)newVal;
                    // A UTC value is stored as local time and skips the converter. For example,
                    // 12:00 UTC on a machine at UTC+2 is stored as 14:00. Local and unspecified
                    // values go through the converter.
                    if (selectedDate.Kind == DateTimeKind.Utc)
                    {
                        clonedTableRow[clonedColumn] = selectedDate.ToLocalTime();
                    }
                    else
                    {
                        clonedTableRow[clonedColumn] = ConvertDisplayToInternal(newVal, clonedColumn.DataType, item);
                    }
                }
                else
                {
                    clonedTableRow[clonedColumn] = ConvertDisplayToInternal(newVal, clonedColumn.DataType, item);
                }

                // The same context object wraps the edited table for both the claimed changes and
                // the save handler.
                IEditDataTableContext context = new EditDataTableContext(clonedTable);
                IQueryResultsSaveHandler saveHandler = null;

                // The handler is picked by the item's metadata id. An id not listed here leaves
                // saveHandler null, and the method then returns false.
                if (isUserDefinedField)
                {
                    // Only this handler is constructed directly, and it receives the shared audit
                    // manager as a constructor argument.
                    saveHandler = new UserDefinedValueQuerySaveHandler(new UserDefinedValueGadgetService(), _auditManager);
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectStructure)
                {
                    // Every resolved handler gets _auditManager through the "auditManager"
                    // parameter override, so saves are audited by the configured auditor.
                    saveHandler = _unityContainer.Resolve<StructureQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                {
                    saveHandler = _unityContainer.Resolve<OrderTransactionQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                {
                    saveHandler = _unityContainer.Resolve<DeliveryGroupQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                {
                    saveHandler = _unityContainer.Resolve<ProductionGroupQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup)
                {
                    saveHandler = _unityContainer.Resolve<InvoiceGroupQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }
                else if (businessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                {
                    saveHandler = _unityContainer.Resolve<SupplierGroupQuerySaveHandler>(new ParameterOverride("auditManager", _auditManager));
                }

                if (saveHandler != null)
                {
                    // The handler's selector picks the properties it claims from the query's
                    // selected properties, and only the first claim is used. No claim means
                    // nothing is saved and false is returned.
                    ClaimedProperties claimedProperty = saveHandler.PropertySelector.Select(allData.SelectedProperties).FirstOrDefault();
                    if (claimedProperty != null)
                    {
                        // The change set holds one row and one column, the edited value.
                        ClaimedChanges claimedChanges = new ClaimedChanges(context, claimedProperty, clonedTableRow, new[] { clonedColumn });
                        // recostRequested is passed through unchanged from the caller.
                        saveHandler.SaveChanges(context, new[] { claimedChanges }, false, recostRequested);

                        // The handler reports failures as a column error on the edited row.
                        // DataRow.GetColumnError returns an empty string when there is none, which
                        // counts as success.
                        errorMessage = claimedChanges.Row.GetColumnError(clonedColumn);
                        return String.IsNullOrWhiteSpace(errorMessage);
                    }
                }
            }

            // Reached when the query returns no row, no handler matches, or the handler claims no
            // property. errorMessage stays empty in all of these cases.
            return false;
        }

        #endregion Internal Methods

        #region Private Methods

        #region Main Utilities

        /// <summary>
        /// Converts the display value given in the SearchDataGrid into the corresponding non-display
        /// value needed for the queries.
        /// </summary>
        private object ConvertDisplayToInternal(object displayVal, Type targetType, SearchDataField sdf)
        {
            object val = displayVal;

            // When the metadata API gives a converter for the field, its ConvertBack turns the
            // display value into the column type, using invariant culture and no parameter.
            IValueConverter converter = ManagementMetadataAPI.GetConverter(sdf);
            if (converter != null)
            {
                val = converter.ConvertBack(displayVal, targetType, null, System.Globalization.CultureInfo.InvariantCulture);
            }

            // DBNull is required for the conversion process.
            if (val == null || val == DependencyProperty.UnsetValue)
            {
                return DBNull.Value;
            }

            return val;
        }

        /// <summary>
        /// Finds where the property to be edited is actually owned. This means that if the
        /// business object type of the property is different then the business object type
        /// of the row, it is on another row thats property needs to be editted instead.
        /// </summary>
        private void GetActualItemOwner(SearchDataRowOwner owner, SearchDataField item, out BusinessPropertyMetadata property,
            out long ownerDbId, out BusinessObjectType? ownerType, out BusinessObjectMetadata itemBusObj)
        {
            // The itemBusObj does not need to be the same as owner.
            itemBusObj = Metadata.GetBusinessObjectMetadata(item.BusinessObjectMetadataId);

            // property stays null if no match is found, and the check at the end turns that into
            // an exception.
            property = null;
            // Several flattened tracking point properties can share a FieldName. The loop takes
            // the first one whose dynamic data DynamicId equals the item's DynamicId. Other items
            // match on property Id.
            if (item.BusinessObjectMetadataId == Metadata.FlattenedTrackingPoint)
            {
                IEnumerable<BusinessPropertyMetadata> properties = itemBusObj.Properties.Where(x => x.FieldName == item.FieldName);
                foreach (BusinessPropertyMetadata prop in properties)
                {
                    var trackingPointDynamicData = _trackingPointDynamicDataProvider.GetTrackingPointDynamicData(prop);
                    if (trackingPointDynamicData != null && trackingPointDynamicData.DynamicId == item.DynamicId)
                    {
                        property = prop;
                        break;
                    }
                }
            }
            else
            {
                // Non-flattened items are matched by property Id alone.
                property = itemBusObj.Properties.FirstOrDefault(x => x.Id == item.Id);
            }

            // handle flattened props
            Guid? propertyBusObjId = property?.BusinessObjectMetadataId;
            // A property belonging to the flattened tracking point object is replaced by its
            // source property, and itemBusObj switches to that source's business object. If no
            // source is found, itemBusObj stays unchanged and property becomes null.
            if (propertyBusObjId.HasValue && propertyBusObjId.Value == Metadata.FlattenedTrackingPoint)
            {
                property = MetadataParser.ProxyPropertyService.GetSourceProperty(property);
                if (property != null)
                {
                    itemBusObj = Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId);
                }
            }
            // Handle dynamic properties.
            else if(!string.IsNullOrWhiteSpace(item.DynamicId))
            {
                // For dynamic properties, DynamicId is compared case-insensitively and Id must
                // also match, so the result can become null even if the earlier lookup found
                // something.
                property = itemBusObj.Properties.FirstOrDefault(x => string.Compare(x.DynamicId, item.DynamicId, true) == 0 && x.Id == item.Id);
            }
            if((null != property) && property.DynamicDataBusinessObjectType.HasValue)
            {
                // Dynamic data may belong to another business object type, which then becomes the
                // object whose row is queried.
                itemBusObj = Metadata.GetBusinessObjectMetadata(property.DynamicDataBusinessObjectType.Value);
            }
            // When the property belongs to another object than the grid row, the row's ancestor of
            // that type is used. For example, a Structure row editing an OrderTransaction property
            // gives ownerDbId = structure.TransactionsDbId and ownerType = OrderTransaction.
            if (owner.BusinessObjectMetadataId != itemBusObj.Id)
            {
                ownerDbId = GetParentId(owner, itemBusObj.Id);
                ownerType = GetBusinessObjectType(itemBusObj.Id);
            }
            else
            {
                ownerDbId = owner.OwnerDbId;
                ownerType = GetBusinessObjectType(owner.BusinessObjectMetadataId);
            }

            if (property == null)
            {
                // GetEditTable and EditTrackingPoint do not catch this exception, so it propagates
                // to their callers.
                throw new Exception("Edited property could not be found on business object.");
            }
        }

        /// <summary>
        /// Retrieves a DataTable using the query orchestration services.
        /// </summary>
        private DataTable GetEditTable(SearchDataRowOwner owner, SearchDataField item, out ParseXmlOutParameters allData, out string editColumnName)
        {
            BusinessObjectMetadata ownerBusObj;
            BusinessPropertyMetadata propertyToEdit;
            long ownerDbId;
            BusinessObjectType? ownerType;
            // After this call, ownerBusObj is the business object that owns the property, which
            // may differ from the grid row's object.
            GetActualItemOwner(owner, item, out propertyToEdit, out ownerDbId, out ownerType, out ownerBusObj);

            // Set up the query packet using the edit item to get the information required to make the edit.
            var queryPacket = new QueryPacket();
            // The single property is aliased as object name plus property name. If
            // ownerBusObj.Name were "Structure" and the property Name "Reference", the alias would
            // be "StructureReference", the same string later returned as editColumnName.
            foreach (var queryProperty in new[] { propertyToEdit }.Select(x => new QueryProperty(x, true) { Alias = ownerBusObj.Name + x.Name }))
            {
                queryPacket.QueryProperties.Add(queryProperty);
            }
            // The primary key filter restricts the query to the one owning object, identified by
            // ownerDbId as text.
            queryPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None, ownerBusObj.PrimaryKeyProperty, QueryFilterCriterion.Equals, ownerDbId.ToString(),
                QueryFilterCloseParenthesis.None, QueryFilterOperand.None, false, false));
            // With a single filter, this sets the operand of that one filter.
            queryPacket.QueryFilters.Last().Operand = QueryFilterOperand.And;

            // Execute the query and return the returned DataTable.
            var editTableQuery = MetadataParser.ParseXML(queryPacket.BuildXML(), ownerBusObj, true, out allData, false, null, true);
            // The returned table belongs to the caller, which edits its first row directly.
            DataTable clonedTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(editTableQuery, allData);

            editColumnName = ownerBusObj.Name + propertyToEdit.Name;

            return clonedTable;
        }

        /// <summary>
        /// Given the guid corresponding to the parent, finds the database id of the direct parent for the owner given.
        /// </summary>
        private long GetParentId(SearchDataRowOwner owner, Guid parentTypeId)
        {
            // A row type with no mapping skips all lookups and falls through to the row's own id.
            BusinessObjectType? ownerType = GetBusinessObjectType(owner.BusinessObjectMetadataId);
            if (ownerType != null)
            {
                string reference;
                // Loads the row's own entity. The reference text is not needed here.
                ITrackableEntity parent = GetParent(ownerType.Value, owner.OwnerDbId, out reference);

                switch (ownerType)
                {
                    // An order transaction row can only be redirected up to its project.
                    case BusinessObjectType.OrderTransaction:
                        OrderTransaction ot = parent as OrderTransaction;
                        if (ot != null && parentTypeId == Metadata.BusinessObjectProject)
                        {
                            return ot.ProjectDbId;
                        }

                        break;
                    // A structure knows its transaction's db id directly. Its project is found
                    // through the transaction's id pair.
                    case BusinessObjectType.Structure:
                        Structure structure = parent as Structure;
                        if (structure != null)
                        {
                            if (parentTypeId == Metadata.BusinessObjectOrderTransaction)
                            {
                                return structure.TransactionsDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectProject)
                            {
                                return _projectManagerBC.GetProjectByOrderTransactionId(structure.TransactionsId, structure.TransactionsDbId).DatabaseId.Value;
                            }
                        }

                        break;
                    // Delivery and production groups hang under a structure, so ParentDbId is a
                    // structure id. The transaction is looked up from that structure, and the
                    // unwrapped nullable pair's Value is the transaction's db id.
                    case BusinessObjectType.DeliveryGroup:
                    case BusinessObjectType.ProductionGroup:
                        Group group = parent as Group;
                        if (group != null)
                        {
                            if (parentTypeId == Metadata.BusinessObjectStructure)
                            {
                                return group.ParentDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectOrderTransaction)
                            {
                                // The first .Value unwraps the nullable key/value pair, and the
                                // second takes its long db id.
                                return OrderTransactionManagerBC.GetOrderTransactionIdByEntity(group.ParentDbId, "Structure").Value.Value;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectProject)
                            {
                                KeyValuePair<Guid, long> orderTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(group.ParentDbId, "Structure").Value;
                                return _projectManagerBC.GetProjectByOrderTransactionId(orderTransactionId.Key, orderTransactionId.Value).DatabaseId.Value;
                            }
                        }

                        break;
                    // Invoice groups hang directly under an order transaction, so ParentId and
                    // ParentDbId identify the transaction.
                    case BusinessObjectType.InvoiceGroup:
                        InvoiceGroup invoiceGroup = parent as InvoiceGroup;
                        if (invoiceGroup != null)
                        {
                            if (parentTypeId == Metadata.BusinessObjectOrderTransaction)
                            {
                                return invoiceGroup.ParentDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectProject)
                            {
                                return _projectManagerBC.GetProjectByOrderTransactionId(invoiceGroup.ParentId, invoiceGroup.ParentDbId).DatabaseId.Value;
                            }
                        }

                        break;
                    // Supplier groups are parented like invoice groups, directly under an order
                    // transaction.
                    case BusinessObjectType.SupplierGroup:
                        SupplierGroup supplierGroup = parent as SupplierGroup;
                        if (supplierGroup != null)
                        {
                            if (parentTypeId == Metadata.BusinessObjectOrderTransaction)
                            {
                                return supplierGroup.ParentDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectProject)
                            {
                                return _projectManagerBC.GetProjectByOrderTransactionId(supplierGroup.ParentId, supplierGroup.ParentDbId).DatabaseId.Value;
                            }
                        }

                        break;
                    // An item carries the db ids of its structure and its order transaction. Its
                    // project is found through the transaction.
                    case BusinessObjectType.Item:
                        Item ownerItem = parent as Item;
                        if (ownerItem != null)
                        {
                            if (parentTypeId == Metadata.BusinessObjectStructure)
                            {
                                return ownerItem.StructureDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectOrderTransaction)
                            {
                                return ownerItem.OrderTransactionDbId;
                            }
                            else if (parentTypeId == Metadata.BusinessObjectProject)
                            {
                                return _projectManagerBC.GetProjectByOrderTransactionId(ownerItem.OrderTransactionId, ownerItem.OrderTransactionDbId).DatabaseId.Value;
                            }
                        }

                        break;
                }
            }

            // Returned for unmapped row types, for parent types not listed for the row's type, and
            // when the parent entity could not be loaded.
            return owner.OwnerDbId;
        }

        /// <summary>
        /// Maps between SearchDataRowOwner businessObjectMetadataId to a BusinessObjectType value.
        /// </summary>
        private BusinessObjectType? GetBusinessObjectType(Guid busObjId)
        {
            // Maps twelve metadata ids to enum values. Any other id gives null, which makes
            // EditTrackingPoint return false.
            if (busObjId == Metadata.BusinessObjectStructure)
            {
                return BusinessObjectType.Structure;
            }

            if (busObjId == Metadata.BusinessObjectOrderTransaction)
            {
                return BusinessObjectType.OrderTransaction;
            }

            if (busObjId == Metadata.BusinessObjectProject)
            {
                return BusinessObjectType.Project;
            }

            if (busObjId == Metadata.BusinessObjectFacility)
            {
                return BusinessObjectType.Facility;
            }

            if (busObjId == Metadata.BusinessObjectBandingPack)
            {
                return BusinessObjectType.BandingPack;
            }

            if (busObjId == Metadata.BusinessObjectInvoiceGroup)
            {
                return BusinessObjectType.InvoiceGroup;
            }

            if (busObjId == Metadata.BusinessObjectItem)
            {
                return BusinessObjectType.Item;
            }

            if (busObjId == Metadata.BusinessObjectMultiQuote)
            {
                return BusinessObjectType.MultiQuote;
            }

            if (busObjId == Metadata.BusinessObjectSealGroup)
            {
                return BusinessObjectType.SealGroup;
            }

            if (busObjId == Metadata.BusinessObjectDeliveryGroup)
            {
                return BusinessObjectType.DeliveryGroup;
            }

            if (busObjId == Metadata.BusinessObjectProductionGroup)
            {
                return BusinessObjectType.ProductionGroup;
            }

            if (busObjId == Metadata.BusinessObjectSupplierGroup)
            {
                return BusinessObjectType.SupplierGroup;
            }

            return null;
        }

        #endregion Main Utilities

        #region Callbacks

        /// <summary>
        /// The user may be null. ResolveCurrentUserName checks for that, but the tracking point
        /// update calls read PersonnelId from it directly.
        /// </summary>
        private User GetUser(Guid userId)
        {
            return ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(userId);
        }

        #endregion

        #region Tracking Point Validation and Setting

        private bool EditTrackingPoint(Guid userId, SearchDataRowOwner owner, SearchDataField item, object newValue, bool isMobilePortal)
        {
            // Only items with a DynamicId or items of the flattened tracking point object are
            // handled. All others return false with no error message.
            if (string.IsNullOrWhiteSpace(item.DynamicId) && item.BusinessObjectMetadataId != Metadata.FlattenedTrackingPoint)
            {
                return false;
            }

            BusinessPropertyMetadata property;
            long ownerDbId;
            BusinessObjectType? ownerType;
            BusinessObjectMetadata _;
            // The discard drops the business object, since only the owner id and type are needed
            // here.
            GetActualItemOwner(owner, item, out property, out ownerDbId, out ownerType, out _);

            // A null owner type means the owning object's metadata id is not in
            // GetBusinessObjectType's map.
            if (!ownerType.HasValue)
            {
                return false;
            }

            Boolean result = false;

            // DynamicId holds comma-separated GUID strings. new Guid throws FormatException on
            // malformed text, and an empty GUID anywhere aborts with false.
            var dynamicIdStrings = property.DynamicId.Split(',');
            var dynamicIds = new List<Guid>();
            foreach (var dynamicIdString in dynamicIdStrings)
            {
                var dynamicId = new Guid(dynamicIdString);
                if (dynamicId == Guid.Empty)
                {
                    return false;
                }

                dynamicIds.Add(dynamicId);
            }

            if (dynamicIds.Any())
            {
                // Only the last GUID in the list is used. For example, a DynamicId of two GUIDs
                // joined by a comma uses the second.
                Guid configureTrackingPointId = dynamicIds.Last();

                if (item.DisplayType == SearchDataFieldDisplayType.Bool)
                {
                    // A value that is not a bool counts as not completed. The completion time
                    // passed is the current time in UTC.
                    Boolean isTPCompleted = newValue is bool? (Boolean)newValue : false;
                    result = ProcessTrackingPoint(userId, ownerDbId, ownerType.Value, configureTrackingPointId,
                        isTPCompleted, item, DateTime.Now.ToUniversalTime(), null, isMobilePortal, false);
                }
                else if (item.DisplayType == SearchDataFieldDisplayType.Date)
                {
                    // A null date marks the tracking point as not completed. Any date marks it
                    // completed on that date.
                    DateTime? tempValue = newValue is DateTime? ? (DateTime?)newValue : null;

                    result = ProcessTrackingPoint(userId, ownerDbId, ownerType.Value, configureTrackingPointId,
                        tempValue != null, item, tempValue, null, isMobilePortal, false);
                }
                else if (item.DisplayType == SearchDataFieldDisplayType.Text)
                {
                    // A non-string value becomes null. Non-blank text counts as completed.
                    string newTextValue = newValue is string ? newValue as string : null;

                    if (null != property && property.Id == Metadata.TrackingPointBusinessPropertyUser)
                    {
                        // The name is matched against the column's lookup values. A failed lookup
                        // leaves a message in _errorMessage and stops the edit. A name that is
                        // simply not found gives a null id and the update still runs.
                        Guid? personnelId = GetPersonnelIdFromName(userId, owner, item, newTextValue);
                        if (!string.IsNullOrWhiteSpace(_errorMessage))
                        {
                            return false;
                        }
                        result = ProcessTrackingPoint(userId, ownerDbId, ownerType.Value, configureTrackingPointId,
                            !string.IsNullOrWhiteSpace(newTextValue), item, null, personnelId, isMobilePortal, true);
                    }
                    else
                    {
                        // Other text properties pass the raw text as the new value.
                        result = ProcessTrackingPoint(userId, ownerDbId, ownerType.Value, configureTrackingPointId,
                            !string.IsNullOrWhiteSpace(newTextValue), item, null, newTextValue, isMobilePortal, false);
                    }

                }
                else
                {
                    // Display types other than Bool, Date and Text throw instead of returning
                    // false.
                    throw new Exception(String.Format("Tracking Point property of type {0}, not handled.", item.DisplayType));
                }
            }

            return result;
        }

        private bool ProcessTrackingPoint(Guid userId, long ownerDbId, BusinessObjectType ownerType, Guid configureTrackingPointId
            , Boolean isCompleted, SearchDataField item, DateTime? dateTimeCompleted, object newValue, bool isMobilePortal, bool isNewTextForUser)
        {
            bool result = false;
            var trackingPointManager = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            var trackingPointDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
            List<long> ownerDbIds = new List<long> { ownerDbId };
            // Only tracking points of this one owner and this configured tracking point id are
            // loaded.
            var trackingPoints = trackingPointManager.GetTrackingPointsByConfigureTrackingPointId(ownerDbIds, ownerType, configureTrackingPointId);
            ITrackableEntity parent = GetParent(ownerType, ownerDbId, out string reference);
            // A null parent means the entity could not be loaded, or its type has no case in
            // GetParent. Both are reported with the same message.
            if (parent == null)
            {
                _errorMessage = string.Format(Resource.EditableAPI_ProcessTrackingPoint_ParentDeletedError, ownerType.ToDisplayString());
                return false;
            }

            // The error names the tracking point, the owner type and the parent's reference.
            if (!trackingPoints.Any())
            {
                _errorMessage = string.Format(Resource.EditableAPI_ProcessTrackingPoint_NoTrackingPointError,
                    trackingPointManager.GetTrackingPointNames(new List<Guid> { configureTrackingPointId }).FirstOrDefault(),
                    ownerType.ToDisplayString(), reference);
                return false;
            }

            string message = null;
            if (trackingPoints.Any())
            {
                // The result is true once tracking points exist, and stays true unless a later
                // check returns false.
                result = true;

                foreach (TrackingPoint tp in trackingPoints)
                {
                    // Checks run per tracking point inside the loop, so a failure stops the loop
                    // while earlier tracking points in the list stay updated.
                    if (trackingPointManager.TrackingPointHasIncompletePredecessors(ownerDbId, ownerType, tp.TrackingPointDefinitionId))
                    {
                        _errorMessage = string.Format(Resource.EditableAPI_ProcessTrackingPoint_HasIncompletePredecessors,
                            trackingPointManager.GetTrackingPointNames(new List<Guid> { configureTrackingPointId }).FirstOrDefault(),
                            ownerType.ToDisplayString(), reference);
                        return false;
                    }

                    // The restriction service writes its reason into message, which becomes the
                    // error text.
                    if (!RestrictionService.Instance.CanUpdateTrackingPointPortal(tp, parent, userId, ref message))
                    {
                        _errorMessage = message;
                        return false;
                    }

                    if (item.DisplayType == SearchDataFieldDisplayType.Date)
                    {
                        // The date path records the current user's personnel id, and passes this
                        // helper as the associate name resolver.
                        _trackingPointUpdater.SetTrackingPointDate(trackingPointDefinitionManager.Get(tp.TrackingPointDefinitionId), tp, parent, this, dateTimeCompleted, true, GetUser(userId).PersonnelId, false, false, isMobilePortal);
                    }
                    else if(item.DisplayType == SearchDataFieldDisplayType.Text && item.ForeignPropertyMetadataId == Metadata.ApplicationSelectionListItemBusinessPropertyValue)
                    {
                        // The text is matched to a selection list item by exact value. Only a
                        // different id triggers an update, and an unknown text gives null, which
                        // clears a set selection.
                        Guid? selectionListItemId = GetSelectionListIdFromName(tp, newValue as string);
                        if (selectionListItemId != tp.SelectionListId)
                        {
                            _trackingPointUpdater.SetTrackingPointSelection(tp, parent, this, selectionListItemId, false);
                        }
                    }
                    else if (item.DisplayType == SearchDataFieldDisplayType.Text && isNewTextForUser)
                    {
                        // newValue here is the personnel id resolved in EditTrackingPoint, so the
                        // cast to Guid? holds.
                        _trackingPointUpdater.SetTrackingPointUser(tp, parent, this, (Guid?)newValue, false, false);
                    }
                    else if (item.DisplayType == SearchDataFieldDisplayType.Text)
                    {
                        _trackingPointUpdater.SetTrackingPointTextEntry(tp, parent, this, newValue as string, false);
                    }
                    else
                    {
                        // The completion path covers the Bool display type, the only one left
                        // after the branches above.
                        _trackingPointUpdater.SetTrackingPointCompletion(tp, parent, this, isCompleted, false, false, GetUser(userId).PersonnelId);
                    }
                }
            }

            return result;
        }

        private ITrackableEntity GetParent(BusinessObjectType businessObjectType, long ownerDatabaseId, out string reference)
        {
            ITrackableEntity parent = null;
            reference = null;

            // Seven types are handled. Any other type leaves both parent and reference null.
            switch (businessObjectType)
            {
                case BusinessObjectType.OrderTransaction:
                    bool isRetrievedFromDb;
                    // Uses a cloned order transaction, not the instance the manager keeps.
                    parent = _orderTransactionManagerBC.GetClonedOrderTransaction(ownerDatabaseId, out isRetrievedFromDb, Guid.Empty, true, false, true);
                    reference = (parent as OrderTransaction)?.Reference;
                    break;
                case BusinessObjectType.Structure:
                    parent = GetStructure(ownerDatabaseId);
                    reference = (parent as Structure)?.Reference;
                    break;
                case BusinessObjectType.DeliveryGroup:
                    parent = _groupManagerBC.GetGroupByIdAndType(ownerDatabaseId, GroupType.Delivery);
                    reference = (parent as Group)?.Reference;
                    break;
                case BusinessObjectType.ProductionGroup:
                    parent = _groupManagerBC.GetGroupByIdAndType(ownerDatabaseId, GroupType.Production);
                    reference = (parent as Group)?.Reference;
                    break;
                case BusinessObjectType.InvoiceGroup:
                    parent = _groupManagerBC.GetGroupByIdAndType(ownerDatabaseId, GroupType.InvoiceGroup);
                    reference = (parent as Group)?.Reference;
                    break;
                case BusinessObjectType.SupplierGroup:
                    parent = _groupManagerBC.GetGroupByIdAndType(ownerDatabaseId, GroupType.SupplierGroup);
                    reference = (parent as Group)?.Reference;
                    break;
                case BusinessObjectType.Item:
                    parent = GetItem(ownerDatabaseId);
                    // Items have no Reference, so their Name is used in error messages.
                    reference = (parent as Item)?.Name;
                    break;
            }

            return parent;
        }

        private Structure GetStructure(long structureDbId)
        {
            Structure structure = null;
            // .Value throws InvalidOperationException when the structure id is not found.
            Guid structureId = _structureManagerBC.GetStructureIdFromDbId(structureDbId).Value;
            KeyValuePair<Guid, long>? otId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDbId, typeof(Structure).Name);
            if (otId != null)
            {
                OrderTransaction ot = _orderTransactionManagerBC.Get(otId.Value.Key, otId.Value.Value);
                if (ot != null)
                {
                    // The structure is searched in the cached transaction first. If it is not
                    // there, it is searched in the refreshed transaction's structures.
                    structure = ot.Structures.FirstOrDefault(s => s.Id == structureId) ?? _orderTransactionManagerBC.RefreshTransaction(ot).Item3.Structures.FirstOrDefault(s => s.Id == structureId);
                    _structureManagerBC.UpdateAuditDescription(structure, ot.Reference);
                }
            }

            return structure;
        }

        private Item GetItem(long itemDbId)
        {
            Item item = null;
            KeyValuePair<Guid, long>? otId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(itemDbId, typeof(Item).Name);
            if (otId != null)
            {
                OrderTransaction ot = _orderTransactionManagerBC.Get(otId.Value.Key, otId.Value.Value);
                if (ot != null)
                {
                    // When the stored transaction timestamp is newer than the cached one, the
                    // cached transaction is evicted and reloaded so its item list is current.
                    if (ot.TimeStamp < _orderTransactionManagerBC.GetTransactionTimeStamp(ot.Id))
                    {
                        _orderTransactionManagerBC.RemoveOTFromCache(ot);
                        ot = _orderTransactionManagerBC.Get(otId.Value.Key, otId.Value.Value);
                    }
                    // SingleOrDefault throws if more than one item has this db id.
                    item = _itemManagerBC.GetItems(ot).SingleOrDefault(i => i.DatabaseId == itemDbId);
                }
            }

            return item;
        }

        /// <summary>
        /// Looks up names only in the items loaded by the last GetSelectionListIdFromName call. It
        /// returns null if none are loaded or the id is absent.
        /// </summary>
        public string ResolveAssociateName(Guid associateId)
        {
            return _selectionListItems?.FirstOrDefault(i => i.Id == associateId)?.Value;
        }

        #endregion Tracking Point Validation and Setting

        #region Callback methods

        /// <summary>
        /// Assigned as the auditor's name delegate in SetEditableItem.
        /// </summary>
        public string CurrentUserNameResolver(Guid userId)
        {
            return ResolveCurrentUserName(userId);
        }

        public Guid CurrentUserIdResolver()
        {
            return ResolveCurrentUserId();
        }

        private string ResolveCurrentUserName(Guid userId)
        {
            User user = GetUser(userId);
            if (user != null)
            {
                // Formats the name as full name followed by user name in parentheses, for example
                // "A B (ab)".
                return string.Format("{0} ({1})", user.FullName, user.UserName);
            }
            // An unknown user gives an empty name, not null.
            return string.Empty;
        }

        private Guid ResolveCurrentUserId()
        {
            // Returns the id stored by the latest SetEditableItem call, or Guid.Empty before the
            // first call.
            return _userId;
        }

        internal Guid? GetPersonnelIdFromName(Guid userId, SearchDataRowOwner owner, SearchDataField item, string userName)
        {
            Guid? id = null;

            // Blank names return null without running a query.
            if (string.IsNullOrWhiteSpace(userName))
            {
                return id;
            }

            ParseXmlOutParameters allData;
            string editColumnName;
            // The same query-and-lookup path as GetLookupValues, but it returns the "Id" of the
            // matching lookup row instead of the values.
            DataTable clonedTable = GetEditTable(owner, item, out allData, out editColumnName);

            // Ensure there is at least 1 Row required for applying edits.
            if (clonedTable.Rows.Count > 0)
            {
                DataRow clonedTableRow = clonedTable.Rows[0];
                DataColumn clonedColumn = clonedTable.Columns.OfType<DataColumn>().FirstOrDefault(x => x.ColumnName == editColumnName);

                if (clonedColumn != null)
                {
                    try
                    {
                        DataTable lookupValuesTable = DefaultEditableLookupValuesProvider.Instance.GetBusinessPropertyValues(clonedTableRow, clonedColumn);

                        if (lookupValuesTable == null)
                        {
                            lookupValuesTable = BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(clonedColumn.GetPropertyMetadata()) as DataTable;
                        }

                        if (lookupValuesTable != null && lookupValuesTable.Rows.Count > 0)
                        {
                            foreach (DataRow r in lookupValuesTable.Rows)
                            {
                                // The match is an exact, case-sensitive string comparison, and the
                                // first match wins.
                                if (r[lookupValuesTable.Columns["Value"]].ToString() == userName)
                                {
                                    // The Id cell is cast to Guid, and an InvalidCastException is
                                    // caught below.
                                    id = (Guid)r[lookupValuesTable.Columns["Id"]];
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EventLogUtils.WriteLormeNixEntry(ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                        // Unlike GetLookupValues, the message is also stored in _errorMessage,
                        // which EditTrackingPoint checks before updating.
                        _errorMessage = ex.Message;
                    }
                }
            }

            return id;
        }

        private Guid? GetSelectionListIdFromName(TrackingPoint trackingPoint, string newTextValue)
        {
            var selectionListCategoryManager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
            var definition = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().Get(trackingPoint.TrackingPointDefinitionId);
            // .Value throws InvalidOperationException if the definition has no selection list
            // category.
            var category = selectionListCategoryManager.Get(definition.SelectionListCategoryId.Value);
            // Kept in the field so that ResolveAssociateName, reached through the updater,
            // resolves names from this same category.
            _selectionListItems = category.ApplicationSelectionListItems;

            if (_selectionListItems == null)
                return null;

            // Items are matched on exact Value text, and the first match is taken.
            var selectionListItem = _selectionListItems.FirstOrDefault(x => x.Value == newTextValue);

            if (selectionListItem == null) 
                return null;

            return selectionListItem.Id;
        }

        #endregion Callback methods
        #endregion Private Methods
    }
}
