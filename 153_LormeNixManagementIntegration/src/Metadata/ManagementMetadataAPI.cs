/*
 * Exposes saved queries and business object metadata to the management integration layer. It lists
 * queries, describes their columns and filters, runs them into DataTables with per-column display
 * information, and reads selected property values for one structure. Most query paths load a
 * QueryModel through a fresh QueryService on the current data context, parse its XML into a
 * packet, adjust the packet's filters, parse it again against the business object metadata and
 * execute it with QueryManagerBC. The DataContext setter keeps the transaction manager bound to
 * the same context, so the two change together. Validation failures go through ProcessException,
 * which logs and throws ArgumentException, and file, attachment and editing calls are forwarded to
 * helper objects created per call.
 */
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.FilterConfiguration;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.Models.Query;
// Both imported namespaces hold a QueryModel; the queries read here are the Entity Framework models.
using QueryModel = LormeNix.Management.Projects.EntityFramework.Models.Query.QueryModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.QueryService;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace LormeNix.Management.Integration.Metadata
{
    using Metadata = LormeNix.Common.BusinessEntities.Metadata;

    public sealed class ManagementMetadataAPI : BaseManagementAPI, IManagementMetadataAPI
    {
        /// <summary>
        /// The data context used by query services and search execution; it is only assigned
        /// through the DataContext setter, so it never becomes null after construction.
        /// </summary>
        private IDataContext _dataContext;
        /// <summary>
        /// Built from _dataContext in the setter and used for custom function calls such as the
        /// structure DbId lookup and the employee id lookup during tracking point permission
        /// checks.
        /// </summary>
        private TransactionManager _transactionManager;

        /// <summary>
        /// Starts on the default context; callers can swap it afterwards through DataContext, which
        /// also rebuilds the transaction manager.
        /// </summary>
        public ManagementMetadataAPI() : base(false)
        {
            DataContext = DataContextBuilder.DefaultContext;
        }

        public IDataContext DataContext
        {
            get => _dataContext;
            // Assigning null throws ArgumentNullException before either field changes, so both
            // keep their previous values. Each accepted assignment creates a new
            // TransactionManager for the new context.
            set
            {
                _dataContext = value ?? throw new ArgumentNullException(nameof(DataContext));
                _transactionManager = new TransactionManager(_dataContext);
            }
        }

        /// <summary>
        /// Shows the add-field dialog for the given business object and turns the user's pick into
        /// a property descriptor, or returns null when the dialog is not confirmed. An unknown
        /// metadata id throws through GetBusinessObjectMetadata before any window opens.
        /// </summary>
        public IBusinessObjectMetadataProperty SelectBusinessObjectProperty(Guid businessObjectMetadataId)
        {
            var businessObjMetadata = GetBusinessObjectMetadata(businessObjectMetadataId);

            var addFieldWindow = new AddFieldWindow();
            var addFieldWindowViewModel = new AddFieldWindowViewModel(businessObjMetadata);
            addFieldWindow.ViewModel = addFieldWindowViewModel;

            var activeWindow = WindowHelper.GetActiveWindow();
            // The dialog cannot own itself, so the owner is set only when a different window is
            // active.
            if (activeWindow != addFieldWindow)
            {
                addFieldWindow.Owner = activeWindow;
            }

            var result = addFieldWindow.ShowDialog();
            BusinessObjectMetadataProperty businessObjectMetadataProperty = null;
            // ShowDialog returns a nullable bool; only an explicit true counts as acceptance,
            // while null and false both leave the result null.
            if (result.HasValue && result.Value)
            {
                var selProperty = addFieldWindow.ViewModel.SelectedProperty;
                // DisplayName is the localized property name, which
                // SelectBusinessObjectPropertyAndGetValue later compares with result column names.
                // Alias is not set here.
                businessObjectMetadataProperty = new BusinessObjectMetadataProperty
                {
                    BusinessPropertyMetadata = selProperty,
                    DisplayName = MetadataHelper.GetBusinessPropertyLocalizedName(addFieldWindow.ViewModel.SelectedProperty, true),
                    PropertyFullPath = QueryBuilderService.GetBusinessPropertyMetadataPath(selProperty),
                };
            }

            return businessObjectMetadataProperty;
        }

        /// <summary>
        /// Lets the user pick one property, then fetches its value for the structure identified by
        /// queriedObjectId. The ref xml receives packet XML holding just that property; when the
        /// dialog is cancelled xml is left unchanged and null is returned.
        /// </summary>
        public IBusinessObjectMetadataPropertyValue SelectBusinessObjectPropertyAndGetValue(Guid businessObjectMetadataId, Guid queriedObjectId, ref string xml)
        {
            // Resolved first so an unknown id throws before the dialog appears;
            // SelectBusinessObjectProperty performs the same lookup again.
            var businessObjMetadata = GetBusinessObjectMetadata(businessObjectMetadataId);

            var businessObjectMetadataProperty = SelectBusinessObjectProperty(businessObjectMetadataId);
            if (businessObjectMetadataProperty == null)
            {
                return null;
            }

            var packet = GetAllSelectedBusinessAttributesPacket(new[] { businessObjectMetadataProperty }, businessObjectMetadataId);
            // The XML is captured before GetBusinessAttributesValues appends its primary key
            // filter to this same packet, so the returned XML contains the selected property and
            // no filter.
            xml = packet.BuildXML();

            // Keys are result column names; the dictionary is empty when the structure has no
            // DbId, which makes the method return null below.
            var propertyValues = GetBusinessAttributesValues(packet, queriedObjectId, businessObjMetadata);

            BusinessObjectMetadataPropertyValue businessObjectMetadataPropertyValue = null;

            // The value is found by comparing column names with the localized display name; when
            // no column carries that name the result is null even though a property was chosen.
            // Dictionary keys are unique, so at most one match exists.
            foreach (var key in propertyValues.Keys)
            {
                if (key == businessObjectMetadataProperty.DisplayName)
                {
                    businessObjectMetadataPropertyValue = new BusinessObjectMetadataPropertyValue
                    {
                        BusinessObjectMetadataProperty = businessObjectMetadataProperty,
                        Value = propertyValues[key]
                    };
                }
            }

            return businessObjectMetadataPropertyValue;
        }

        /// <summary>
        /// Rebuilds property descriptors from saved packet XML, keeping each query property's
        /// alias. Query properties whose BusinessProperty is not a BusinessPropertyMetadata are
        /// skipped, so the list can be shorter than the packet's property list.
        /// </summary>
        public IList<IBusinessObjectMetadataProperty> GetSelectedBusinessObjectMetadataProperties(string selectedBusinessObjectMetadataPropertiesXML)
        {
            var queryHelper = MetadataParser.GetPacketFromXML(selectedBusinessObjectMetadataPropertiesXML);
            var businessObjectMetadataPropertying = new List<IBusinessObjectMetadataProperty>();
            foreach (var queryProperty in queryHelper.QueryProperties)
            {
                if (queryProperty.BusinessProperty is BusinessPropertyMetadata selProperty)
                {
                    var businessObjectMetadataProperty = new BusinessObjectMetadataProperty
                    {
                        BusinessPropertyMetadata = selProperty,
                        DisplayName = MetadataHelper.GetBusinessPropertyLocalizedName(selProperty, true),
                        Alias = queryProperty.Alias,
                        PropertyFullPath = QueryBuilderService.GetBusinessPropertyMetadataPath(selProperty),
                    };

                    businessObjectMetadataPropertying.Add(businessObjectMetadataProperty);
                }
            }

            return businessObjectMetadataPropertying;
        }

        /// <summary>
        /// Pairs each saved property with a value from one query against the structure. Pairing is
        /// by position: the i-th property takes the value under the i-th dictionary key and gets
        /// null when there are fewer values than properties. Example: three saved properties and a
        /// two-column result give values to the first two and null to the third; if the structure
        /// has no DbId, every value is null.
        /// </summary>
        public IList<IBusinessObjectMetadataPropertyValue> GetSelectedBusinessObjectMetadataPropertyValues(
            string selectedBusinessObjectMetadataPropertiesXML,
            Guid queriedObjectId,
            Guid businessObjectMetadataId)
        {
            var businessObjMetadata = GetBusinessObjectMetadata(businessObjectMetadataId);

            var businessObjectMetadataProperties = GetSelectedBusinessObjectMetadataProperties(selectedBusinessObjectMetadataPropertiesXML);

            // The XML is parsed again inside this overload into its own packet, so the primary key
            // filter added during retrieval stays out of the caller's string.
            var propertyValues = GetBusinessAttributesValues(selectedBusinessObjectMetadataPropertiesXML, queriedObjectId, businessObjMetadata);

            // Select is lazy; the ToList below runs it once, after the dictionary is already
            // filled, and ElementAt walks the keys for each index.
            var metadataPropertyValues = businessObjectMetadataProperties.Select((metadataProperty, count) => new BusinessObjectMetadataPropertyValue
            {
                BusinessObjectMetadataProperty = metadataProperty,
                Value = propertyValues.Count > count ? propertyValues[propertyValues.Keys.ElementAt(count)] : null
            });

            return metadataPropertyValues.Cast<IBusinessObjectMetadataPropertyValue>().ToList();
        }

        /// <summary>
        /// Serializes the given properties into packet XML with no filters. The business object id
        /// is only looked up, so an unknown id throws, and each element must be a
        /// BusinessObjectMetadataProperty because the packet builder casts to that class.
        /// </summary>
        public string GetAllSelectedBusinessAttributesXML(IEnumerable<IBusinessObjectMetadataProperty> selectedAttributes, Guid businessObjectMetadataId)
        {
            var packet = GetAllSelectedBusinessAttributesPacket(selectedAttributes, businessObjectMetadataId);

            return packet.BuildXML();
        }

        /// <summary>
        /// Lists the user's queries of the given filter type for gadget use, sorted by name. A
        /// query qualifies when it has no gadget model, or when its gadget type equals displayType
        /// and, if interactiveOnly is set, the gadget is interactive; each result's search type is
        /// computed from its flags.
        /// </summary>
        public IReadOnlyList<Search> GetAvailableGadgetQueriesByUserId(
            Guid userId,
            FilterType type = FilterType.Query,
            GadgetType displayType = GadgetType.Grid,
            bool interactiveOnly = false)
        {
            // These are queries only used for the grid display of gadgetModel results
            return GetQueryService().GetModelsByUser(userId, type, q => q.GadgetModel == null ||
                                                       (q.GadgetModel != null &&
                                                        q.GadgetModel.GadgetType == (byte)displayType &&
                                                        (!interactiveOnly || q.GadgetModel.IsInteractive)))
                .Select(q => new Search
                {
                    Id = q.QueriesId,
                    Name = q.QueryName,
                    SearchType = GetSearchType(q)
                })
                .OrderBy(s => s.Name)
                .ToArray();
        }

        /// <summary>
        /// Returns public grid queries only for SearchType.Search; every other value yields an
        /// empty array. A query qualifies when its FilterType has the Query bit set, so a value
        /// combining Query and Function still matches, and its gadget type is Grid. Every result is
        /// tagged with the requested type rather than one computed from its flags.
        /// </summary>
        public IReadOnlyList<Search> GetAllQueries(SearchType queryType)
        {
            Search[] results = Array.Empty<Search>();
            if (queryType == SearchType.Search)
            {
                results = GetQueryService()
                    .GetQueryModels(q => q.IsPublic && (q.FilterType & (int)FilterType.Query) == (int)FilterType.Query && q.GadgetModel.GadgetType == (byte) GadgetType.Grid)
                    .Select(q => new Search
                    {
                        Id = q.QueriesId,
                        Name = q.QueryName,
                        SearchType = queryType
                    })
                    .ToArray();
            }

            return results;
        }

        /// <summary>
        /// Describes a saved query without running it: its columns as SearchDataField entries and
        /// its filters as display strings that GetQueryFilters can read back. No result row or user
        /// is passed on, so the tracking point permission check in GetSearchDataField is skipped
        /// and editability comes from metadata alone.
        /// </summary>
        public QueryData GetQueryData(Guid searchId)
        {
            // ProcessException logs and always throws, so execution stops here on an empty id.
            if (searchId == Guid.Empty)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField, nameof(GetQueryData), nameof(searchId)));

            // get the query
            var query = GetQueryService().GetQuery(searchId);
            // The same holds for a missing query; the code below relies on query being non-null.
            if (query == null)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    nameof(GetQueryData),
                    nameof(Guid),
                    nameof(searchId),
                    searchId));

            // Queries without a gadget model are treated as not editable.
            var isQueryEditable = query.GadgetModel?.IsEditable ?? false;

            // deserialize the XML string for the search criteria
            var packet = MetadataParser.GetPacketFromXML(query.QueryContent);

            // get the primary key columns
            var editablePkColumnNames = new List<Guid>();
            // Every quick-filter property is reported here, whereas the executing path marks quick
            // filters only when search text is supplied.
            foreach (var queryFilter in packet.Filters)
            {
                if (queryFilter.UseQuickFilter)
                    editablePkColumnNames.Add(queryFilter.BusinessProperty.Id);
            }

            // get the datatype info for the columns returned from the SQL query
            var businessObjMetadata = GetBusinessObjectMetadata(query.BusinessObjectMetaDataId);
            // The packet is rebuilt to XML and parsed against the business object so that
            // SelectedProperties gives metadata for each output column; the parsed query and error
            // text are discarded.
            var xml = packet.BuildXML();
            MetadataParser.ParseXML(xml, businessObjMetadata, true, out var parseXmlOutParameters, out var parsedQuery1, out var errorMsg, true);
            
            var fieldProps = new List<SearchDataField>();
            foreach (var propMetadata in parseXmlOutParameters.SelectedProperties)
            {
                // A packet property matches on Id, and when the parsed property has a DynamicId
                // the packet property must also be a BusinessPropertyMetadata with that same
                // DynamicId, which keeps several dynamic fields sharing one Id apart.
                var queryProp = packet.QueryProperties.FirstOrDefault(qp =>
                {
                    if (qp.BusinessProperty.Id == propMetadata.Id)
                    {
                        if (!string.IsNullOrWhiteSpace(propMetadata.DynamicId))
                        {
                            return qp.BusinessProperty is BusinessPropertyMetadata bpm && bpm.DynamicId == propMetadata.DynamicId;
                        }

                        return true;
                    }

                    return false;
                    });
                BusinessPropertyMetadata sourceProperty = null;

                // Check for source foreign key, such as "Production Task: FirstPartMark"
                if (queryProp == null && propMetadata.SourcePropertyId != Guid.Empty)
                {
                    // A parsed property with no direct packet entry but with a SourcePropertyId is
                    // resolved through its source property, and the source's packet entry then
                    // supplies the query settings.
                    sourceProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(propMetadata);
                    if (sourceProperty != null)
                    {
                        queryProp = packet.QueryProperties.FirstOrDefault(qp => qp.BusinessProperty.IsSame(sourceProperty));
                    }
                }

                // queryProp may still be null here, in which case the field is neither editable,
                // grouped nor summarized.
                fieldProps.Add(GetSearchDataField(null, null, null, propMetadata, editablePkColumnNames, queryProp, isQueryEditable, sourceProperty, false));
            }

            // Calculated values are appended after all parsed properties in their stored order;
            // the executing path instead places them by ItemOrderInQuery.
            if (query.CalculatedValues != null)
            {
                foreach (var calculatedValue in query.CalculatedValues)
                {
                    var queryProp = packet.QueryProperties.FirstOrDefault(qp => qp.BusinessProperty.Id == calculatedValue.Id);
                    fieldProps.Add(GetSearchDataField(calculatedValue, editablePkColumnNames, queryProp, isQueryEditable));
                }
            }

            var queryFilterDatas = new List<QueryFilterData>();
            // Each filter is described with localized names and display strings: InformationSource
            // is the localized business object name, and PropertyLevel is the dynamic object
            // type's display string, or null for ordinary properties.
            if (packet.QueryFilters.Any())
            {
                foreach (var queryFilter in packet.QueryFilters)
                {
                    var relatedBusinessObject = GetBusinessObjectMetadata(queryFilter.BusinessProperty.BusinessObjectMetadataId);
                    queryFilterDatas.Add(new QueryFilterData
                    {
                        InformationSource = MetadataHelper.GetBusinessObjectLocalizedName(relatedBusinessObject),
                        PropertyName = MetadataHelper.GetBusinessPropertyLocalizedName(queryFilter.BusinessProperty, true),
                        PropertyLevel = queryFilter.BusinessProperty.DynamicDataBusinessObjectType?.ToDisplayString(),
                        Value = queryFilter.Value,
                        OpenParenthesis = queryFilter.OpenParenthesis.ToDisplayString(),
                        Criterion = queryFilter.Criterion.ToDisplayString(),
                        CloseParenthesis = queryFilter.CloseParenthesis.ToDisplayString(),
                        Operand = queryFilter.Operand.ToDisplayString(),
                        UseQuickFilter = queryFilter.UseQuickFilter
                    });
                }
            }

            // The description carries columns and filters only; no table is produced.
            var queryData = new QueryData
            {
                Id = searchId,
                Name = query.QueryName,
                QueryProperties = fieldProps.ToArray(),
                QueryFilters = queryFilterDatas.ToArray()
            };

            return queryData;
        }

        /// <summary>
        /// Runs the saved query for a user with optional quick-search text and replacement filters,
        /// without an owner restriction and with the mobile flag off.
        /// </summary>
        public SearchDataResults GetGadgetQueryResult(Guid userId, Guid searchId, string searchText = null, QueryFilterData[] queryFilters = null)
        {
            if (searchId == Guid.Empty)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField, nameof(GetGadgetQueryResult), nameof(searchId)));

            // get the query
            var query = GetQueryService().GetQuery(searchId);
            if (query == null)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, nameof(GetGadgetQueryResult), nameof(Guid), nameof(searchId), searchId));

            var businessObjMetadata = GetBusinessObjectMetadata(query.BusinessObjectMetaDataId);
            var results = GetQueryData(userId, businessObjMetadata, query, query.CalculatedValues, searchText, queryFilters: queryFilters);
            return results;
        }

        /// <summary>
        /// Unlike ExecuteSearch, a missing query gives null instead of an exception, and no user or
        /// calculated values are passed, so no calculated columns are added and ParseXML receives a
        /// null user id.
        /// </summary>
        public SearchDataResults GetQueryDataResult(Guid queryID)
        {
            SearchDataResults results = null;
            var query = GetQueryService().GetQuery(queryID);
            if (query != null)
            {
                var businessObjMetadata = GetBusinessObjectMetadata(query.BusinessObjectMetaDataId);
                results = GetQueryData(null, businessObjMetadata, query, null);
            }
            return results;
        }

        public SuiteInformation GetSuiteInformation()
        {
            var suiteInformation = new SuiteInformation
            {
                SuiteVersion = LormeNixProductInformation.Instance.SuiteVersion.ToString()
            };

            return suiteInformation;
        }

        /// <summary>
        /// Without business object ids, returns all of the user's search queries with types
        /// computed from their flags, in the service's order. With ids, concatenates each object's
        /// searches; each block is sorted by name on its own, and every entry gets the fixed type
        /// from the QueryHelper overload of GetSearchType.
        /// </summary>
        public IEnumerable<Search> GetSearches(Guid userId, Guid[] businessObjMetadataIds = null)
        {
            var searches = new List<Search>();
            if (businessObjMetadataIds == null || !businessObjMetadataIds.Any())
            {
                var data = GetQueryService().GetAllSearchQueryIdsAndNames(userId);
                searches = data.Select(q => new Search
                {
                    Id = q.QueriesId,
                    Name = q.QueryName,
                    SearchType = GetSearchType(q),
                }).ToList();
            }
            else
            {
                foreach (var businessObjMetadataId in businessObjMetadataIds)
                {
                    searches.AddRange(GetTypeSearches(userId, businessObjMetadataId));
                }
            }


            return searches;
        }

        /// <summary>
        /// The full execution path: validates the id, loads the query and hands over to the private
        /// GetQueryData with its calculated values, search text, optional owner DbId, replacement
        /// filters and mobile flag.
        /// </summary>
        public SearchDataResults ExecuteSearch(Guid userId, Guid searchId, string searchText = null, long? ownerDbId = null, QueryFilterData[] queryFilters = null, bool fromMobilePortal = false)
        {
            if (searchId == Guid.Empty)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField, nameof(ExecuteSearch), nameof(searchId)));

            // get the query
            var query = GetQueryService().GetQuery(searchId);
            if (query == null)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, nameof(ExecuteSearch), nameof(Guid), nameof(searchId), searchId));

            var businessObjMetadata = GetBusinessObjectMetadata(query.BusinessObjectMetaDataId);
            var results = GetQueryData(userId, businessObjMetadata, query, query.CalculatedValues, searchText, ownerDbId, queryFilters, fromMobilePortal);

            return results;
        }

        /// <summary>
        /// Converts unit-bearing columns to display strings in place. Columns and fields are paired
        /// by position, so the table needs exactly one column per field in the same order, as
        /// GetQueryData returns them; columns whose field has no converter keep their type.
        /// </summary>
        public void ConvertInternalValuesToDisplay(DataTable table, List<SearchDataField> fieldProps)
        {
            if (table.Columns.Count != fieldProps.Count)
                throw new ArgumentException("Column count on table does not match length of fieldProps");

            for (var i = 0; i < fieldProps.Count; i++)
                ConvertColumnToDisplay(table, table.Columns[i], fieldProps[i]);
        }

        /// <summary>
        /// Delegates to a new FileApiHelper with the owner's id, DbId and business object id.
        /// </summary>
        public byte[] GetModelFile(SearchDataRowOwner owner, out string errorMessage, out string fileName)
        {
            var fileApiHelper = new FileApiHelper();

            return fileApiHelper.GetModelFile(owner.OwnerId, owner.OwnerDbId, owner.BusinessObjectMetadataId, out errorMessage, out fileName);
        }

        #region helper functions
        /// <summary>
        /// Core of every execution path. It rewrites the packet's filters with replacement filters,
        /// quick-search text and an optional owner restriction, parses and executes it, then builds
        /// one field per result column, inserts calculated columns, drops unselected ones and
        /// adjusts date cells. Hidden entries are removed from Fields and Table by the same index,
        /// so the two are expected to stay index-aligned.
        /// </summary>
        private SearchDataResults GetQueryData(Guid? userId, BusinessObjectMetadata businessObjMetadata, QueryModel query, IEnumerable<ICalculatedValue> calculatedValues, string searchText = null, long? ownerDbId = null, QueryFilterData[] queryFilters = null, bool fromMobilePortal = false)
        {
            var isQueryEditable = false;
            if (query != null)
            {
                isQueryEditable = query.GadgetModel?.IsEditable ?? false;
            }
            // deserialize the XML string for the search criteria
            string sQuery = query.QueryContent;
            
            // get the primary key columns
            var editablePkColumnNames = new List<Guid>();
            var packet = MetadataParser.GetPacketFromXML(sQuery);

            // Null search text becomes empty, which the quick filter step below treats as no
            // search.
            var text = searchText ?? string.Empty;

            // If the UI passes in filters to use instead of the query's filter values, we should build a new XML using those,
            // making sure to remove any props that are no longer used.
            if (queryFilters != null)
            {
                // GetQueryFilters throws through ProcessException on the first entry it cannot
                // resolve, before the packet is changed.
                var newFilters = GetQueryFilters(businessObjMetadata, queryFilters);
                packet.Filters.Clear();
                foreach (var filter in newFilters)
                {
                    packet.Filters.Add(filter);
                }
                // After the filter list is replaced, the operand of the last filter is cleared so
                // that the built expression does not end with a dangling And/Or. If no replacement
                // filters were supplied, there is no operand to clear.
                if (packet.QueryFilters.Any())
                    packet.QueryFilters.Last().Operand = QueryFilterOperand.None;

                try
                {
                    // Any validation exception is re-raised as a logged ArgumentException carrying
                    // only its message.
                    MetadataParser.IsValidPacket(packet);
                }
                catch (Exception ex)
                {
                    ProcessException(ex.Message);
                }
            }

            // Pass in search text (if query supports it)
            foreach (var queryFilter in packet.Filters)
            {
                // Every quick-filter entry receives the same search text and is recorded so its
                // column is flagged as a quick filter; with blank text the saved filter values
                // stay and no column is flagged.
                if (queryFilter.UseQuickFilter && !string.IsNullOrWhiteSpace(text))
                {
                    queryFilter.Value = text;
                    editablePkColumnNames.Add(queryFilter.BusinessProperty.Id);
                }
            }

            // Pass in owner id (if query supports it)
            var useOwnerFilter = ownerDbId != null;
            // The owner restriction is an equality filter on the primary key, placed first with an
            // And operand so it joins the existing chain. Example: filters A And, B None become
            // Owner And, A And, B None; with no filters, Owner is also the last one and its
            // operand is reset to None.
            if (useOwnerFilter)
            {
                var qf = new LormeNix.Common.BusinessEntities.FilterConfiguration.QueryFilter(QueryFilterOpenParenthesis.None,
                                                                                           businessObjMetadata.PrimaryKeyProperty,
                                                                                           QueryFilterCriterion.EqualTo,
                                                                                           ownerDbId.ToString(),
                                                                                           QueryFilterCloseParenthesis.None,
                                                                                           QueryFilterOperand.And,
                                                                                           false,
                                                                                           false);

                packet.QueryFilters.Insert(0, qf);
                packet.QueryFilters.Last().Operand = QueryFilterOperand.None;
            }

            // parse Xml return business object metadata and out parameters
            string parsedQuery = MetadataParser.ParseXML(packet.BuildXML(false, text, false), businessObjMetadata, true, out var parseXmlOutParameters, out string _, out string _, true, null, useOwnerFilter, fromMobilePortal, false, userId);
            
            // execute the query
            var table = QueryManagerBC.ExecuteSearchAndProcessResults(parsedQuery, parseXmlOutParameters, _dataContext);

            // Only the first row is passed on; GetSearchDataField uses it for tracking point
            // permission checks, and with no rows that check is skipped.
            var firstRow = table.Rows.Count > 0 ? table.Rows[0] : null;
            // Column infos link each table column back to its property Id and DynamicId.
            var columnInfos = DataColumnPropertyInfo.GetPropertyInfos(table);

            var fieldProps = new List<SearchDataField>();

            var propsToHide = new List<Guid>();
            
            // Each selected property produces exactly one field, in parse order.
            foreach (var propMetadata in parseXmlOutParameters.SelectedProperties)
            {
                var queryProp = packet.QueryProperties.FirstOrDefault(qp =>
                    {
                        if (qp.BusinessProperty.Id == propMetadata.Id)
                        {
                            if (!string.IsNullOrWhiteSpace(propMetadata.DynamicId))
                            {
                                return qp.BusinessProperty is BusinessPropertyMetadata bpm && bpm.DynamicId == propMetadata.DynamicId;
                            }

                            return true;
                        }

                        return false;
                    });

                BusinessPropertyMetadata sourceProperty = null;

                // Check for source foreign key, such as "Production Task: FirstPartMark"
                if (queryProp == null && propMetadata.SourcePropertyId != Guid.Empty)
                {
                    sourceProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(propMetadata);
                    if (sourceProperty != null)
                    {
                        queryProp = packet.QueryProperties.FirstOrDefault(qp => qp.BusinessProperty.IsSame(sourceProperty));
                    }
                }

                // First throws InvalidOperationException when no column has the property's Id and
                // DynamicId, so each parsed property must appear in the result table.
                var columnInfo = columnInfos.First(ci => ci.Property.Id == propMetadata.Id && ci.Property.DynamicId == propMetadata.DynamicId);
                fieldProps.Add(GetSearchDataField(userId, firstRow, columnInfo.ColumnName, propMetadata, editablePkColumnNames, queryProp, isQueryEditable, sourceProperty, useOwnerFilter));

                // Removal is deferred until after calculated columns are inserted, so the insert
                // positions below still count these fields.
                if (queryProp != null && !queryProp.IsSelected)
                {
                    // Don't display the value on UI, but keep it here for has lookup values, etc
                    propsToHide.Add(propMetadata.Id);
                }
            }

            // add in the calculated columns
            if (calculatedValues != null)
            {
                // Created once and used only when an expression mentions the home facility
                // placeholder.
                var orgBM = new FacilityManagerBC();
                var calculatedValuesToUse = new List<ICalculatedValue>();
                foreach (var cv in calculatedValues)
                {
                    // Placeholder matching ignores case. With a user, that user's home facility
                    // name replaces it; without one, the name of the first facility from
                    // GetAllFacilities is used.
                    if (cv.Expression.IndexOf("%Home Facility%", System.StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        // The as-cast targets the Entity Framework calculated value model, and the
                        // substituted expression is written into that same object before it is
                        // added to the list the columns are built from.
                        var dynCv = cv as LormeNix.Management.Projects.EntityFramework.Models.Query.CalculatedValueModel;
                        

                        var homeFac = userId.HasValue ? orgBM.GetHomeFacility(userId.Value).Name : orgBM.GetAllFacilities().First().Name;
                        dynCv.Expression = Regex.Replace(cv.Expression, "%Home Facility%", homeFac, RegexOptions.IgnoreCase);
                        calculatedValuesToUse.Add(dynCv);
                    }
                    else
                    {
                        calculatedValuesToUse.Add(cv);
                    }
                }

                // Adds the calculated columns to the table from calculatedValuesToUse, so
                // substituted expressions are the ones evaluated, with the registered custom
                // functions available.
                DataTableUtilities.AddCalculatedValueDataColumnsToTable(table, calculatedValuesToUse, CustomFunctionService.CustomFunctions, packet.QueryProperties.Count);
                var calcValueCount = 0;
                // Ordering by ItemOrderInQuery handles the -1 entries first. A positioned value is
                // inserted at its own index; an unpositioned one goes after the query properties
                // plus the calculated fields placed so far. Example: four query properties, four
                // fields and two unpositioned values give indexes 4 and 5; a value ordered 2 then
                // lands at index 2 and shifts later fields right.
                foreach (var calculatedValue in calculatedValues.OrderBy(cv => cv.ItemOrderInQuery))
                {
                    var queryProp = packet.QueryProperties.FirstOrDefault(qp => qp.BusinessProperty.Id == calculatedValue.Id);
                    if (calculatedValue.ItemOrderInQuery != -1)
                    {
                        fieldProps.Insert((int)calculatedValue.ItemOrderInQuery, GetSearchDataField(calculatedValue, editablePkColumnNames, queryProp, isQueryEditable));
                        ++calcValueCount;
                    }
                    else
                    {
                        fieldProps.Insert(packet.QueryProperties.Count + calcValueCount, GetSearchDataField(calculatedValue, editablePkColumnNames, queryProp, isQueryEditable));
                        ++calcValueCount;
                    }

                    // Unselected calculated values are removed below together with the hidden
                    // properties.
                    if (!calculatedValue.IsSelected)
                    {
                        propsToHide.Add(calculatedValue.Id);
                    }
                }
            }

            // Each field whose Id is listed is removed together with the table column at the same
            // index.
            if (propsToHide.Any())
            {
                // We need to delete backwards, because fieldProps and table.Columns shouldn't be shifted due to deleted fields
                for (int i = fieldProps.Count - 1; i >= 0; --i)
                {
                    if (propsToHide.Contains(fieldProps[i].Id))
                    {
                        fieldProps.RemoveAt(i);
                        table.Columns.RemoveAt(i);
                    }
                }
            }

            // In process of converting values to their current UI renderable version, need to handle DBNull -> blank (instead of server's default date)
            foreach (DataColumn dc in table.Columns)
            {
                // Only DateTime columns are touched. A DBNull cell first becomes new DateTime(),
                // the minimum DateTime value, and any cell in year 1900, month 1, day 1 gets 100
                // years added, ending in year 2000 with the same month, day and time of day.
                if (dc.DataType == typeof(DateTime))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row[dc] == DBNull.Value)
                        {
                            row[dc] = new DateTime();
                        }

                        var val = row[dc];
                        if (val is DateTime dt)
                        {
                            if (dt.Year == 1900 && dt.Month == 1 && dt.Day == 1)
                            {
                                row[dc] = dt.AddYears(100);
                            }
                        }
                    }
                }
            }

            // The table returned is the executed one, now with calculated columns added and hidden
            // columns removed.
            return new SearchDataResults
            {
                Table = table,
                Fields = fieldProps,
                BusinessObjectMetadataId = businessObjMetadata.Id
            };
        }
        /// <summary>
        /// Replaces the column's values with strings from the field's unit converter using
        /// invariant culture; fields without a converter are left unchanged. The last argument is
        /// true when the field has a non-empty business object id.
        /// </summary>
        private void ConvertColumnToDisplay(DataTable table, DataColumn column, SearchDataField sdf)
        {
            var converter = GetConverter(sdf);
            if (converter != null)
                DataTableUtilities.ConvertColumnType(table, column.ColumnName, typeof(string), converter, null, CultureInfo.InvariantCulture, sdf.BusinessObjectMetadataId != Guid.Empty);
        }
        /// <summary>
        /// Only unit and percentage display types have converters: Distance and Length share the
        /// length converter and SpecialVolume has its own, while every other type, including
        /// Currency, Numeric and Date, returns null.
        /// </summary>
        internal static IValueConverter GetConverter(SearchDataField sdf)
        {
            // added extended converters for handling mixed type mixed units
            switch (sdf.DisplayType)
            {
                case SearchDataFieldDisplayType.Area:
                    return QueryPropertyConverterHelper.AreaConverter;
                case SearchDataFieldDisplayType.Distance:
                case SearchDataFieldDisplayType.Length:
                    return QueryPropertyConverterHelper.LengthConverter;
                case SearchDataFieldDisplayType.Force:
                    return QueryPropertyConverterHelper.ForceConverter;
                case SearchDataFieldDisplayType.Volume:
                    return QueryPropertyConverterHelper.VolumeConverter;
                case SearchDataFieldDisplayType.SpecialVolume:
                    return QueryPropertyConverterHelper.VolumeSpecialConverter;
                case SearchDataFieldDisplayType.Percentage:
                    return QueryPropertyConverterHelper.PercentageConverter;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a SearchDataField out of the various parameters.
        /// </summary>
        /// <param name="userId">Current user</param>
        /// <param name="row">Row used to check the edit permission</param>
        /// <param name="columnName">Name of column to get value from</param>
        /// <param name="businessPropMetadata">Information about BusinessProperty being displayed corresponding to column of column name</param>
        /// <param name="quickFilterIds">Ids of the properties used as quick filters</param>
        /// <param name="queryProp">UI QueryProperty from selected query</param>
        /// <param name="isQueryEditable">Whether the query allows editing</param>
        /// <param name="sourceProperty">Source property of a proxy property</param>
        /// <param name="singleOwner">Whether the results are filtered to a single owner</param>
        private SearchDataField GetSearchDataField(Guid? userId, DataRow row, string columnName, BusinessPropertyMetadata businessPropMetadata, List<Guid> quickFilterIds, QueryProperty queryProp, bool isQueryEditable, BusinessPropertyMetadata sourceProperty, bool singleOwner)
        {
            var isEditable = false;
            var useGroupBy = false;
            var useSummaryView = false;
            // Without a query property the field is never editable, grouped or summarized; with
            // one, editing needs both the query and the query property to allow it.
            if (queryProp != null)
            {
                isEditable = isQueryEditable && queryProp.IsEditable;
                useGroupBy = queryProp.UseMobileGroupBy;
                useSummaryView = queryProp.UseMobileSummaryView;
            }

            // Description stays blank for properties of dynamic object types and for Guid
            // properties. IsEditable further requires the property itself to be editable and not a
            // UDF time, and IsHidden is set by the metadata Hide flag or by an unselected query
            // property.
            var searchDataField = new SearchDataField
            {
                Id = businessPropMetadata.Id,
                FieldName = businessPropMetadata.FieldName,
                IsGroupBy = useGroupBy,
                IsSummaryField = useSummaryView,
                IsQuickFilter = quickFilterIds.Contains(businessPropMetadata.Id),
                HasLookupValues = GetHasLookupValues(businessPropMetadata),
                BusinessObjectMetadataId = businessPropMetadata.BusinessObjectMetadataId,
                // the description contains the DB display name which should be displayed for the column header
                Description = businessPropMetadata.DynamicDataBusinessObjectType != null || businessPropMetadata.DataType == typeof(Guid) ? string.Empty : MetadataHelper.GetBusinessPropertyLocalizedDescription(businessPropMetadata),
                IsEditable = isEditable && businessPropMetadata.IsEditable && !businessPropMetadata.IsUDFTime,
                IsHidden = businessPropMetadata.Hide || (queryProp != null && !queryProp.IsSelected),
                Type = businessPropMetadata.DataType == null ? string.Empty : businessPropMetadata.DataType.ToString(),
                DisplayType = GetDisplayType(businessPropMetadata),
                DynamicId = sourceProperty == null ? businessPropMetadata.DynamicId : sourceProperty.DynamicId,
                DynamicName = sourceProperty == null ? businessPropMetadata.DynamicName : sourceProperty.DynamicName,
                ForeignObjectMetadataId = businessPropMetadata.ForeignObjectMetadataId,
                ForeignPropertyMetadataId = businessPropMetadata.ForeignPropertyMetadataId,
                GroupName = businessPropMetadata.GroupName,
                SubGroupName = businessPropMetadata.SubGroupName,
                IsSecured = false
            };

            // IsSecured applies to user-defined fields and tracking point objects only: the
            // DynamicId is parsed and unwrapped into entity ids, and the first id with a privilege
            // marks the field secured and ends the loop. An empty DynamicId leaves it false.
            if (businessPropMetadata.BusinessObjectMetadataId == Metadata.BusinessObjectUserDefinedField ||
                businessPropMetadata.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint ||
                businessPropMetadata.BusinessObjectMetadataId == Metadata.FlattenedTrackingPoint)
            {
                if (!String.IsNullOrEmpty(searchDataField.DynamicId))
                {
                    foreach (Guid Id in DynamicId.Parse(searchDataField.DynamicId).Unwrap())
                    {
                        if (SecurityAPI.Instance.CheckIfPrivilegeExistsForEntityId(Id))
                        {
                            searchDataField.IsSecured = true;
                            break;
                        }
                    }
                }
            }

            // Tracking point columns get a second, per-user check, run only when metadata already
            // allows editing and both a result row and a user exist. The entity key comes from the
            // given row, which is the first result row, and a user without an employee id is
            // checked with Guid.Empty.
            if (searchDataField.IsEditable && row != null && userId != null)
            {
                if (businessPropMetadata.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint ||
                    businessPropMetadata.BusinessObjectMetadataId == Metadata.FlattenedTrackingPoint
                    )
                {
                    var entityKey = DataTableUtilities.GetEntityKey(row, row.Table.Columns[columnName]);
                    var employeeId = _transactionManager.ExecuteMethodInNonEntityBC<Guid?, LormeNix.Infrastructure.LogonComponent.LogonBC>(LormeNix.Infrastructure.LogonComponent.LogonBC.CustomFunction.GetEmployeeIdByUserId, new object[] { userId });
                    var editRequest = new EditBusinessObjectRequest(entityKey, userId.Value, employeeId ?? Guid.Empty, businessPropMetadata);
                    var gadgetTrackingPointPermission = new GadgetTrackingPointPermission(new TrackingPointDynamicDataProvider());
                    // For a single-owner result the row-level CanEdit decides, otherwise
                    // CanEditColumn decides; only Full permission keeps the field editable.
                    searchDataField.IsEditable = singleOwner ? gadgetTrackingPointPermission.CanEdit(editRequest) == BusinessObjectPermission.Full : gadgetTrackingPointPermission.CanEditColumn(editRequest) == BusinessObjectPermission.Full;
                }
            }

            return searchDataField;
        }
        /// <summary>
        /// Builds a field for a calculated column. It has no lookup values and is given no business
        /// object id; the alias serves as the header description and IsHidden follows the value's
        /// own IsSelected flag.
        /// </summary>
        private SearchDataField GetSearchDataField(ICalculatedValue calculatedValue, List<Guid> quickFilterIds, QueryProperty queryProp, bool isQueryEditable = false)
        {
            var isEditable = false;
            var useGroupBy = false;
            var useSummaryView = false;
            if (queryProp != null)
            {
                isEditable = isQueryEditable && queryProp.IsEditable;
                useGroupBy = queryProp.UseMobileGroupBy;
                useSummaryView = queryProp.UseMobileSummaryView;
            }

            var searchDataField = new SearchDataField
            {
                Id = calculatedValue.Id,
                FieldName = calculatedValue.FieldName,
                IsGroupBy = useGroupBy,
                IsSummaryField = useSummaryView,
                IsQuickFilter = quickFilterIds.Contains(calculatedValue.Id),
                HasLookupValues = false,
                // the description contains the DB display name which should be displayed for the column header
                Description = calculatedValue.Alias,
                IsHidden = !calculatedValue.IsSelected,
                Type = GetDataType(calculatedValue),
                DisplayType = GetDisplayType(calculatedValue),
            };

            return searchDataField;
        }

        /// <summary>
        /// Lookup values apply to properties pointing at selection list items, personnel or
        /// facility relations, and to five named order transaction properties. For user-defined
        /// fields that match alone is not enough: the dynamic metadata must hold a DataType entry
        /// whose text is not "Text".
        /// </summary>
        private bool GetHasLookupValues(BusinessPropertyMetadata propertyMetadata)
        {
            var hasLookupValues = false;
            if (
                propertyMetadata.ForeignObjectMetadataId == Metadata.ApplicationSelectionListItem ||
                propertyMetadata.ForeignObjectMetadataId == Metadata.BusinessObjectPersonnel ||
                propertyMetadata.ForeignObjectMetadataId == Metadata.BusinessObjectFacilityRelation ||
                propertyMetadata.Id == Metadata.OrderTransactionBusinessPropertyOTEstimator ||
                propertyMetadata.Id == Metadata.OrderTransactionBusinessPropertyOTDesigner ||
                propertyMetadata.Id == Metadata.OrderTransactionBusinessPropertyOTDesignFacility ||
                propertyMetadata.Id == Metadata.OrderTransactionBusinessPropertyOTManufacturingFacility ||
                propertyMetadata.Id == Metadata.OrderTransactionBusinessPropertyOTShippingFacility
               )
            {
                if (propertyMetadata.BusinessObjectMetadataId == Metadata.BusinessObjectUserDefinedField)
                {
                    if (propertyMetadata.DynamicMetadata.Any() && propertyMetadata.DynamicMetadata.TryGetValue("DataType", out var dynMetaData) && !dynMetaData.ToString().Equals("Text"))
                    {
                        hasLookupValues = true;
                    }
                }
                else
                {
                    hasLookupValues = true;
                }
            }

            return hasLookupValues;
        }

        /// <summary>
        /// Dynamic DataType metadata wins when present; otherwise the flags are tested in a fixed
        /// order and the first true one decides. Example: a property flagged both IsCurrency and
        /// IsLength shows as Currency, and one with none of the flags shows as Text.
        /// </summary>
        private SearchDataFieldDisplayType GetDisplayType(BusinessPropertyMetadata propMetadata)
        {
            var displayType = SearchDataFieldDisplayType.Text;
            DataType dataType = default;
            if (propMetadata.TryGetDynamicMetadata<DataType>("DataType", out dataType))
            {
                // Dynamic DataType values without a case here, Text among them, fall to Text.
                switch (dataType)
                {
                    case DataType.Boolean:
                        displayType = SearchDataFieldDisplayType.Bool;
                        break;
                    case DataType.Currency:
                        displayType = SearchDataFieldDisplayType.Currency;
                        break;
                    case DataType.Date:
                        displayType = SearchDataFieldDisplayType.Date;
                        break;
                    case DataType.DateTime:
                        displayType = SearchDataFieldDisplayType.DateTime;
                        break;
                    case DataType.Length:
                        displayType = SearchDataFieldDisplayType.Length;
                        break;
                    case DataType.Volume:
                        displayType = SearchDataFieldDisplayType.Volume;
                        break;
                    case DataType.Force:
                        displayType = SearchDataFieldDisplayType.Force;
                        break;
                    case DataType.Percentage:
                        displayType = SearchDataFieldDisplayType.Percentage;
                        break;
                    case DataType.Numeric:
                        displayType = SearchDataFieldDisplayType.Numeric;
                        break;
                    case DataType.Time:
                        displayType = SearchDataFieldDisplayType.Time;
                        break;
                    default:
                        displayType = SearchDataFieldDisplayType.Text;
                        break;
                }
            }
            else if (propMetadata.IsCurrency)
            {
                displayType = SearchDataFieldDisplayType.Currency;
            }
            else if (propMetadata.IsPercentage)
            {
                displayType = SearchDataFieldDisplayType.Percentage;
            }
            else if (propMetadata.IsDistance)
            {
                displayType = SearchDataFieldDisplayType.Distance;
            }
            else if (propMetadata.IsArea)
            {
                displayType = SearchDataFieldDisplayType.Area;
            }
            else if (propMetadata.IsBool)
            {
                displayType = SearchDataFieldDisplayType.Bool;
            }
            else if (propMetadata.IsLength)
            {
                displayType = SearchDataFieldDisplayType.Length;
            }
            else if (propMetadata.IsVolume)
            {
                displayType = SearchDataFieldDisplayType.Volume;
            }
            else if (propMetadata.IsSpecialVolume)
            {
                displayType = SearchDataFieldDisplayType.SpecialVolume;
            }
            else if (propMetadata.IsForce)
            {
                displayType = SearchDataFieldDisplayType.Force;
            }
            else if (propMetadata.IsUniqueIdentifier)
            {
                displayType = SearchDataFieldDisplayType.UniqueIdentifier;
            }
            else if (propMetadata.IsForeignKey)
            {
                displayType = SearchDataFieldDisplayType.ForiegnKey;
            }
            else if (propMetadata.IsDate)
            {
                // Within dates, IsDateWithBlankTime keeps Date and is tested before IsTime, so a
                // property with both stays Date; IsTime alone gives DateTime and IsDayOfWeek gives
                // DayOfWeek.
                displayType = SearchDataFieldDisplayType.Date;
                if (propMetadata.IsDateWithBlankTime)
                {
                    displayType = SearchDataFieldDisplayType.Date;
                }
                else if (propMetadata.IsTime)
                {
                    displayType = SearchDataFieldDisplayType.DateTime;
                }
                else if (propMetadata.IsDayOfWeek)
                {
                    displayType = SearchDataFieldDisplayType.DayOfWeek;
                }
            }
            else if (propMetadata.IsTimestamp)
            {
                displayType = SearchDataFieldDisplayType.Timestamp;
            }
            else if (propMetadata.IsAddress)
            {
                displayType = SearchDataFieldDisplayType.Address;
            }

            return displayType;
        }
        /// <summary>
        /// Calculated values support fewer types than properties: DateTime, Volume, Force and Time
        /// fall through to Text.
        /// </summary>
        private SearchDataFieldDisplayType GetDisplayType(ICalculatedValue calculatedValue)
        {
            var displayType = SearchDataFieldDisplayType.Text;
            switch (calculatedValue.DataType)
            {
                case DataType.Boolean:
                    displayType = SearchDataFieldDisplayType.Bool;
                    break;
                case DataType.Currency:
                    displayType = SearchDataFieldDisplayType.Currency;
                    break;
                case DataType.Date:
                    displayType = SearchDataFieldDisplayType.Date;
                    break;
                case DataType.Length:
                    displayType = SearchDataFieldDisplayType.Length;
                    break;
                case DataType.Percentage:
                    displayType = SearchDataFieldDisplayType.Percentage;
                    break;
                case DataType.Numeric:
                    displayType = SearchDataFieldDisplayType.Numeric;
                    break;
                case DataType.Text:
                default:
                    displayType = SearchDataFieldDisplayType.Text;
                    break;
            }

            return displayType;
        }

        /// <summary>
        /// The type name of the value's data type, or an empty string when that type is object.
        /// </summary>
        private string GetDataType(ICalculatedValue calculatedValue)
        {
            var dataType = calculatedValue.TypeOfDataType;
            return (dataType != typeof(object)) ? dataType.ToString() : string.Empty;
        }

        /// <summary>
        /// Each query flag adds its SearchType bit on its own. Distributed execution maps to
        /// DistributedExecution for the management portal and to MobileDistributedExecution for the
        /// mobile portal, and gadget flags count only when a gadget model exists. Example: a Query
        /// plus Function query with an interactive gadget gives Search, Function and Interactive.
        /// </summary>
        private SearchType GetSearchType(QueryModel q)
        {
            var searchType = SearchType.None;
            if (q.QueryType.HasFlag(FilterType.Query))
            {
                searchType |= SearchType.Search;
            }

            if (q.QueryType.HasFlag(FilterType.Function))
            {
                searchType |= SearchType.Function;
            }

            if (q.QueryType.HasFlag(FilterType.DesignerFile))
            {
                searchType |= SearchType.DesignerFile;
            }

            if (q.QueryType.HasFlag(FilterType.AttachmentFile))
            {
                searchType |= SearchType.AttachmentFile;
            }

            if (q.QueryType.HasFlag(FilterType.DistributedExecution) && q.PortalTypeEnum == PortalType.Management)
            {
                searchType |= SearchType.DistributedExecution;
            }

            if (q.QueryType.HasFlag(FilterType.DistributedExecution) && q.PortalTypeEnum == PortalType.Mobile)
            {
                searchType |= SearchType.MobileDistributedExecution;
            }

            if (q.GadgetModel?.IsInteractive ?? false)
            {
                searchType |= SearchType.Interactive;
            }

            if (q.GadgetModel?.IsSortable ?? false)
            {
                searchType |= SearchType.Sortable;
            }

            return searchType;
        }

        /// <summary>
        /// Returns one fixed combination whatever helper is passed: the numeric value of
        /// FilterType.Query read as a SearchType, combined with Interactive.
        /// </summary>
        private static SearchType GetSearchType(QueryHelper q)
        {
            return (SearchType)FilterType.Query | SearchType.Interactive;
        }

        /// <summary>
        /// Static, so it runs through the default TransactionManager rather than this instance's
        /// data context. Results are the user's search queries for one business object, sorted by
        /// name.
        /// </summary>
        internal static IEnumerable<Search> GetTypeSearches(Guid userId, Guid businessObjMetadataId)
        {
            var results = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<QueryHelper>, Query>(LormeNix.Common.BusinessLogic.FilterConfiguration.QueryBC.CustomFunction.GetSearchQueryIdsAndNamesByBusinessObjectMetadataId, businessObjMetadataId, userId)
                .Select(q => new Search
                {
                    Id = q.Id,
                    Name = q.Name,
                    SearchType = GetSearchType(q),
                })
                .OrderBy(q => q.Name)
                .ToList();

            return results;
        }

        /// <summary>
        /// Never returns null: an unknown id is logged and thrown as ArgumentException by
        /// ProcessException.
        /// </summary>
        private BusinessObjectMetadata GetBusinessObjectMetadata(Guid businessObjectMetadataId)
        {
            var businessObjMetadata = Metadata.GetBusinessObjectMetadata(businessObjectMetadataId);
            if (businessObjMetadata == null)
                ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    nameof(GetBusinessObjectMetadata), 
                    nameof(Guid),
                    nameof(businessObjectMetadataId), 
                    businessObjectMetadataId));
            return businessObjMetadata;
        }

        /// <summary>
        /// Creates a packet with one selected query property per attribute, keeping each alias; the
        /// metadata lookup only validates the id. The foreach casts every element to
        /// BusinessObjectMetadataProperty, so another implementation of the interface throws
        /// InvalidCastException.
        /// </summary>
        private QueryPacket GetAllSelectedBusinessAttributesPacket(IEnumerable<IBusinessObjectMetadataProperty> selectedAttributes, Guid businessObjectMetadataId)
        {
            var packet = new QueryPacket();
            var businessObjMetadata = GetBusinessObjectMetadata(businessObjectMetadataId);

            foreach (BusinessObjectMetadataProperty s in selectedAttributes)
            {
                var prop = new QueryProperty(s.BusinessPropertyMetadata, true)
                {
                    Alias = s.Alias
                };
                packet.QueryProperties.Add(prop);
            }

            return packet;
        }

        /// <summary>
        /// Runs the packet against one structure and maps column name to value for the first result
        /// row. The packet passed in is changed: a primary key filter is appended before the XML is
        /// built.
        /// </summary>
        private IDictionary<string, object> GetBusinessAttributesValues(QueryPacket packet, Guid queriedObjectId, BusinessObjectMetadata metadata)
        {
            IDictionary<string, object> propertyValues = new Dictionary<string, object>();
            // The structure's DbId is the key filtered on; when the lookup yields null the method
            // returns an empty dictionary without querying.
            var foreignKey = GetStructureDbId(queriedObjectId);

            if (foreignKey == null)
            {
                return propertyValues;
            }

            // The filter compares the primary key with the DbId as text, so a DbId of 42 becomes
            // the string "42".
            var filter = new LormeNix.Common.BusinessEntities.FilterConfiguration.QueryFilter
            {
                BusinessProperty = metadata.PrimaryKeyProperty,
                Criterion = QueryFilterCriterion.EqualTo,
                Value = foreignKey.Value.ToString(),
            };

            packet.QueryFilters.Add(filter);

            string xml = packet.BuildXML();
            var parsedQuery = MetadataParser.ParseXML(xml, metadata, true, out var outputParameters, true);
            // Missing output parameters from ParseXML are treated as a failure and thrown as a
            // plain Exception.
            if (outputParameters == null)
            {
                throw new Exception("Invalid output");
            }

            var table = QueryManagerBC.ExecuteSearchAndProcessResults(parsedQuery, outputParameters, _dataContext);

            // Only the first row of the default view is read, so the primary key filter is
            // expected to match a single row.
            var view = table.DefaultView;
            foreach (DataColumn column in table.Columns)
            {
                var value = view[0][column.ColumnName];

                var propertyMetadata = outputParameters.SelectedProperties.FirstOrDefault(p => MetadataParser.GetPropertyName(p) == column.ColumnName);

                // Properties that use the date display template become the short date string of
                // the current culture, dropping the time part; other values are stored as
                // returned.
                if (propertyMetadata != null && QueryPropertiesTemplateHelper.UseDateTimeDisplayTemplate(propertyMetadata) && value is System.DateTime dateValue)
                {
                    value = dateValue.ToString("d");
                }

                propertyValues.Add(column.ColumnName, value);
            }

            return propertyValues;
        }

        /// <summary>
        /// Overload that parses the XML into a new packet first, so the appended filter never
        /// reaches the caller's XML string.
        /// </summary>
        private IDictionary<string, object> GetBusinessAttributesValues(string xml, Guid queriedObjectId, BusinessObjectMetadata metadata)
        {
            var packet = MetadataParser.GetPacketFromXML(xml);
            return GetBusinessAttributesValues(packet, queriedObjectId, metadata);
        }

        /// <summary>
        /// An empty structure id throws ArgumentException; otherwise the DbId comes from a
        /// StructureBC custom function run through this instance's transaction manager.
        /// </summary>
        private long? GetStructureDbId(Guid structureId)
        {
            if (structureId == Guid.Empty)
            {
                throw new ArgumentException("A valid structure Id must be provided.");
            }

            return (long?)_transactionManager.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), new object[] { structureId });
        }

        /// <summary>
        /// A new QueryService is made on each call, bound to whatever data context is current at
        /// that moment.
        /// </summary>
        private QueryService GetQueryService()
        {
            return new QueryService(_dataContext);
        }

        /// <summary>
        /// Maps display strings to open parenthesis counts: a single space means none, and one to
        /// five "(" characters map to One through Quintuple. Any other string, an empty one
        /// included, gives null, which GetQueryFilters reports as an invalid value.
        /// </summary>
        private QueryFilterOpenParenthesis? GetQueryFilterOpenParenthesis(string openParenthesis)
        {
            QueryFilterOpenParenthesis? parenthesis = null;
            switch (openParenthesis)
            {
                case " ":
                    parenthesis = QueryFilterOpenParenthesis.None;
                    break;
                case "(":
                    parenthesis = QueryFilterOpenParenthesis.One;
                    break;
                case "((":
                    parenthesis = QueryFilterOpenParenthesis.Double;
                    break;
                case "(((":
                    parenthesis = QueryFilterOpenParenthesis.Triple;
                    break;
                case "((((":
                    parenthesis = QueryFilterOpenParenthesis.Quadruple;
                    break;
                case "(((((":
                    parenthesis = QueryFilterOpenParenthesis.Quintuple;
                    break;
            }

            return parenthesis;
        }

        /// <summary>
        /// Mirror of the open mapping for ")" strings, with the same single-space rule for none and
        /// null for anything else.
        /// </summary>
        private QueryFilterCloseParenthesis? GetQueryFilterCloseParenthesis(string closeParenthesis)
        {
            QueryFilterCloseParenthesis? parenthesis = null;
            switch (closeParenthesis)
            {
                case " ":
                    parenthesis = QueryFilterCloseParenthesis.None;
                    break;
                case ")":
                    parenthesis = QueryFilterCloseParenthesis.One;
                    break;
                case "))":
                    parenthesis = QueryFilterCloseParenthesis.Double;
                    break;
                case ")))":
                    parenthesis = QueryFilterCloseParenthesis.Triple;
                    break;
                case "))))":
                    parenthesis = QueryFilterCloseParenthesis.Quadruple;
                    break;
                case ")))))":
                    parenthesis = QueryFilterCloseParenthesis.Quintuple;
                    break;
            }

            return parenthesis;
        }

        /// <summary>
        /// Exact, case-sensitive match on symbolic operators and lower-case words such as "like",
        /// "in" and "current"; for example "LIKE" or "!=" give null.
        /// </summary>
        private QueryFilterCriterion? GetQueryFilterCriterion(string criterion)
        {
            QueryFilterCriterion? c = null;
            switch (criterion)
            {
                case "=":
                    c = QueryFilterCriterion.EqualTo;
                    break;
                case "<":
                    c = QueryFilterCriterion.LessThan;
                    break;
                case ">":
                    c = QueryFilterCriterion.GreaterThan;
                    break;
                case ">=":
                    c = QueryFilterCriterion.GreaterThanOrEqual;
                    break;
                case "<=":
                    c = QueryFilterCriterion.LessThanOrEqual;
                    break;
                case "<>":
                    c = QueryFilterCriterion.DoesNotEqual;
                    break;
                case "like":
                    c = QueryFilterCriterion.Like;
                    break;
                case "contains":
                    c = QueryFilterCriterion.Contains;
                    break;
                case "in":
                    c = QueryFilterCriterion.In;
                    break;
                case "next":
                    c = QueryFilterCriterion.Next;
                    break;
                case "last":
                    c = QueryFilterCriterion.Last;
                    break;
                case "start":
                    c = QueryFilterCriterion.Start;
                    break;
                case "end":
                    c = QueryFilterCriterion.End;
                    break;
                case "current":
                    c = QueryFilterCriterion.Current;
                    break;
            }

            return c;
        }

        /// <summary>
        /// Only a single space, "And" and "Or" are accepted, with exactly this casing.
        /// </summary>
        private QueryFilterOperand? GetQueryFilterOperand(string operand)
        {
            QueryFilterOperand? o = null;
            switch (operand)
            {
                case " ":
                    o = QueryFilterOperand.None;
                    break;
                case "And":
                    o = QueryFilterOperand.And;
                    break;
                case "Or":
                    o = QueryFilterOperand.Or;
                    break;
            }

            return o;
        }

        /// <summary>
        /// Turns caller-supplied filter descriptions back into QueryFilter objects for the given
        /// business object, in input order; null or empty input gives an empty list. Each entry is
        /// checked field by field and the first problem throws through ProcessException.
        /// </summary>
        private IEnumerable<QueryFilter> GetQueryFilters(BusinessObjectMetadata businessObjMetadata, QueryFilterData[] queryFilterDatas)
        {
            var qFilters = new List<QueryFilter>();
            if (queryFilterDatas == null || !queryFilterDatas.Any() )
            {
                return qFilters;
            }

            var boMetadatas = new Dictionary<string, BusinessObjectMetadata>();
            var bpMetadatas = new Dictionary<string, List<BusinessPropertyMetadata>>();
            // Both lookups are keyed by localized business object name, the same text GetQueryData
            // puts in InformationSource; when two related objects share a localized name, the
            // later one replaces the earlier.
            var relatedBusinessObjMetadatas = MetadataParser.GetRelatedBusinessObjects(businessObjMetadata);
            foreach (var boMetadata in relatedBusinessObjMetadatas)
            {
                var localizedBoName = MetadataHelper.GetBusinessObjectLocalizedName(boMetadata);
                boMetadatas[localizedBoName] = boMetadata;

                // For objects with a dynamic field name, displayed properties are gathered
                // relative to the queried business object; for others no parent object is passed.
                if (string.IsNullOrWhiteSpace(boMetadata.DynamicFieldName))
                {
                    bpMetadatas[localizedBoName] = MetadataHelper.DisplayedProperties(boMetadata, null);
                }
                else
                {
                    bpMetadatas[localizedBoName] = MetadataHelper.DisplayedProperties(boMetadata, businessObjMetadata);
                }
            }

            foreach (var queryFilterData in queryFilterDatas)
            {
                if (string.IsNullOrWhiteSpace(queryFilterData.InformationSource))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.InformationSource)));
                }

                // InformationSource must equal a key exactly, including case.
                if (boMetadatas.Keys.All(k => k != queryFilterData.InformationSource))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(GetQueryFilters),
                        nameof(QueryFilterData),
                        nameof(queryFilterData.InformationSource),
                        queryFilterData.InformationSource));
                }

                var sourceMetadata = boMetadatas[queryFilterData.InformationSource];

                if (string.IsNullOrWhiteSpace(queryFilterData.PropertyName))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.PropertyName)));
                }

                // For objects with a dynamic field name, PropertyLevel is required as well.
                if (!string.IsNullOrWhiteSpace(sourceMetadata.DynamicFieldName) && string.IsNullOrWhiteSpace(queryFilterData.PropertyLevel))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                        nameof(GetQueryFilters),
                        nameof(queryFilterData.PropertyLevel)));
                }

                BusinessPropertyMetadata bpMetadata;

                // Ordinary objects take the first displayed property whose localized name equals
                // PropertyName.
                if (string.IsNullOrWhiteSpace(sourceMetadata.DynamicFieldName))
                {
                    bpMetadata = bpMetadatas[queryFilterData.InformationSource].FirstOrDefault(bp => queryFilterData.PropertyName == MetadataHelper.GetBusinessPropertyLocalizedName(bp, true));
                    if (bpMetadata == null)
                    {
                        ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                            nameof(GetQueryFilters),
                            nameof(QueryFilterData),
                            nameof(queryFilterData.PropertyName),
                            queryFilterData.PropertyName));
                    }
                }
                else
                {
                    // Dynamic objects can show several properties with one name, so PropertyLevel
                    // picks among them by comparing it with the display string of each property's
                    // dynamic object type, as GetQueryData writes it.
                    List<BusinessPropertyMetadata> bpMetadatasOfSameName = bpMetadatas[queryFilterData.InformationSource].FindAll(bp => queryFilterData.PropertyName == MetadataHelper.GetBusinessPropertyLocalizedName(bp, true));

                    if (!bpMetadatasOfSameName.Any())
                    {
                        ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                            nameof(GetQueryFilters),
                            nameof(QueryFilterData),
                            nameof(queryFilterData.PropertyName),
                            queryFilterData.PropertyName));
                    }

                    bpMetadata = bpMetadatasOfSameName.FirstOrDefault(bp =>
                            bp.DynamicDataBusinessObjectType != null &&
                            bp.DynamicDataBusinessObjectType.ToDisplayString() == queryFilterData.PropertyLevel
                    );

                    if (bpMetadata == null)
                    {
                        ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                            nameof(GetQueryFilters),
                            nameof(QueryFilterData),
                            nameof(queryFilterData.PropertyLevel),
                            queryFilterData.PropertyLevel));
                    }
                }

                // Parenthesis, criterion and operand strings must be non-empty and must map to a
                // known value; an empty string fails as a missing field, an unrecognized one as an
                // invalid value.
                if (string.IsNullOrEmpty(queryFilterData.OpenParenthesis))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.OpenParenthesis)));
                }

                var openParenthesis = GetQueryFilterOpenParenthesis(queryFilterData.OpenParenthesis);
                if (!openParenthesis.HasValue)
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(GetQueryFilters),
                        nameof(QueryFilterData),
                        nameof(queryFilterData.OpenParenthesis),
                        queryFilterData.OpenParenthesis));
                }

                if (string.IsNullOrEmpty(queryFilterData.Criterion))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.Criterion)));
                }

                var criterion = GetQueryFilterCriterion(queryFilterData.Criterion);
                if (!criterion.HasValue)
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(GetQueryFilters),
                        nameof(QueryFilterData),
                        nameof(queryFilterData.Criterion),
                        queryFilterData.Criterion));
                }

                if (string.IsNullOrEmpty(queryFilterData.CloseParenthesis))
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.CloseParenthesis)));
                }

                var closeParenthesis = GetQueryFilterCloseParenthesis(queryFilterData.CloseParenthesis);
                if (!closeParenthesis.HasValue)
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(GetQueryFilters),
                        nameof(QueryFilterData),
                        nameof(queryFilterData.CloseParenthesis),
                        queryFilterData.CloseParenthesis));
                }

                if (string.IsNullOrEmpty(queryFilterData.Operand)) 
                {
                   ProcessException(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                            nameof(GetQueryFilters),
                            nameof(queryFilterData.Operand)));
                }

                var operand = GetQueryFilterOperand(queryFilterData.Operand);
                if (!operand.HasValue)
                {
                    ProcessException(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(GetQueryFilters),
                        nameof(QueryFilterData),
                        nameof(queryFilterData.Operand),
                        queryFilterData.Operand));
                }

                // Value is passed on as given, without checking it against the property's data
                // type.
                var filter = new QueryFilter(openParenthesis.Value, 
                                             bpMetadata, 
                                             criterion.Value, 
                                             queryFilterData.Value, 
                                             closeParenthesis.Value, 
                                             operand.Value, 
                                             queryFilterData.UseQuickFilter,
                                             false);

                qFilters.Add(filter);
            }

            return qFilters;
        }

        /// <summary>
        /// Every validation failure is logged through SuiteLogger and then thrown as
        /// ArgumentException with the same text, so this method never returns normally.
        /// </summary>
        private void ProcessException(string error)
        {
            SuiteLogger.Instance.WriteError(error);
            throw new ArgumentException(error);
        }


        /// <summary>
        /// Returns the attachments associated with a space. This method will perform the logic necessary to determine if:
        /// 1) There are any space attachments at all. 2) We can only see the first attachment(s) given our login but other folders also exist.
        /// </summary>
        /// <param name="userId">The user that initiated the request.</param>
        /// <param name="owner">The owner of the attachments - the space for which we are retrieving attachments.</param>
        /// <param name="rootFolderPath">Out parameter containing the root folder path from the app config.</param>
        /// <param name="errorMessage">Out parameter containing an error message if any errors were encountered.</param>
        /// <param name="canCheckOut">Out parameter containing a bool. If true, the space has a structure and the structure has a file.</param>
        /// <param name="canCheckIn">Out parameter containing a bool. If true, the space has a structure and the structure isn't checked out by another user.</param>
        /// <param name="isStructureCheckedOut">Out parameter containing a bool. If true, the space has a structure and the structure has been checked out by the user that initiated the request.</param>
        public List<LormeNix.ManagementApp.Interfaces.Attachments.AttachmentItem> GetAttachments(Guid userId, SearchDataRowOwner owner, out string rootFolderPath, out string errorMessage, out bool canCheckOut, out bool canCheckIn, out bool isStructureCheckedOut, Guid? parentBOMDId = null)
        {
            // A new helper is created for each call; the owner's id, DbId and business object id
            // are passed on with the optional parent metadata id.
            var attachmentApiHelper = new AttachmentApiHelper();

            return attachmentApiHelper.GetAttachments(userId, owner.OwnerId, owner.OwnerDbId, owner.BusinessObjectMetadataId, out rootFolderPath, out errorMessage, out canCheckOut, out canCheckIn, out isStructureCheckedOut, parentBOMDId);
        }

        /// <summary>
        /// Reads one attachment by path for the owner through a fresh helper, passing the owner's
        /// id and DbId.
        /// </summary>
        public byte[] GetAttachment(Guid userId, SearchDataRowOwner owner, string path)
        {
            var attachmentApiHelper = new AttachmentApiHelper();

            return attachmentApiHelper.GetAttachment(userId, owner.OwnerId, owner.OwnerDbId, path);
        }

        /// <summary>
        /// Uploads the content under the given path and returns the helper's result unchanged.
        /// </summary>
        public bool UploadAttachment(Guid userId, SearchDataRowOwner owner, string path, byte[] content)
        {
            var attachmentApiHelper = new AttachmentApiHelper();

            return attachmentApiHelper.UploadAttachment(userId, owner.OwnerId, owner.OwnerDbId, path, content);
        }

        /// <summary>
        /// Checks out the owner's structure file through a fresh FileApiHelper, returning its bytes
        /// with the file name and any error text.
        /// </summary>
        public byte[] CheckOutStructure(Guid userId, SearchDataRowOwner owner, out string errorMessage, out string fileName)
        {
            var fileApiHelper = new FileApiHelper();

            return fileApiHelper.CheckOutStructure(userId, owner.OwnerId, owner.OwnerDbId, out errorMessage, out fileName);
        }

        /// <summary>
        /// Checks the given content back in for the owner's structure; the helper's success flag
        /// and error text are returned as is.
        /// </summary>
        public bool CheckInStructure(Guid userId, SearchDataRowOwner owner, byte[] content, out string errorMessage)
        {
            var fileApiHelper = new FileApiHelper();

            return fileApiHelper.CheckInStructure(userId, owner.OwnerId, owner.OwnerDbId, content, out errorMessage);
        }

        /// <summary>
        /// Lookup values for an editable field come from a fresh EditableApiHelper for the owner
        /// row.
        /// </summary>
        public string[] GetLookupValues(Guid userId, SearchDataRowOwner owner, SearchDataField item)
        {
            var editableApiHelper = new EditableApiHelper();

            return editableApiHelper.GetLookupValues(userId, owner, item);
        }

        /// <summary>
        /// Writes a new value for an editable field through a fresh EditableApiHelper, passing the
        /// recost and mobile portal flags through unchanged.
        /// </summary>
        public bool SetEditableItem(Guid userId, SearchDataRowOwner owner, SearchDataField item, object newVal, out string errorMessage, bool recostRequested = true, bool isMobilePortal = false)
        {
            var editableApiHelper = new EditableApiHelper();

            return editableApiHelper.SetEditableItem(userId, owner, item, newVal, out errorMessage, recostRequested, isMobilePortal);
        }

        #endregion
    }
}
