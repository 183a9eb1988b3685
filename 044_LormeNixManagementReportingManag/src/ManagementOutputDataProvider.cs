/*
 * Turns report-engine command texts into data results for the Management domain. ProcessCommand
 * upper-cases the text and routes it: "SHOW AVAILABLE SOURCES" lists every command, the gadget
 * prefix resolves a saved QueryModel, the CustomData prefix goes to a plug-in data set, and any
 * other name first has its data selection corrected and then goes through a fixed switch to a
 * result factory. The _queryModel field is shared by ProcessCommand and ConfigureCustomResultSets,
 * so either may replace the model the other reuses. Listing gadget parameters registers their
 * business properties in GadgetSelectionList, which the selection-list methods later read.
 * Construction runs Initialize, and the finalizer runs Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Management.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Management.Reporting.DataAccess.Interfaces;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Serves the report engine as a data provider, a composite-item provider, a custom result-set
    /// provider and an external selection-list provider. Its result factories receive this instance
    /// as their first argument.
    /// </summary>
    public class ManagementOutputDataProvider : BaseOutputDataProvider, ICompositeItemDataProvider, ICustomResultSetProvider, IExternalSelectionListProvider
    {
        /// <summary>
        /// Backs Instance. The constructor is still public, so other instances can exist besides
        /// this one, and each of them runs Initialize again.
        /// </summary>
        private static ManagementOutputDataProvider _instance;
        public static ManagementOutputDataProvider Instance
        {
            get
            {
                // Created on first access and reused after that.
                if(_instance is null)
                {
                    _instance = new ManagementOutputDataProvider();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Upper-cased once so it can be compared directly with the upper-cased command text. A
        /// command "Gadget: Sales" becomes "GADGET: SALES", which starts with this prefix.
        /// </summary>
        private readonly string _queryPrefix = "Gadget: ".ToUpperInvariant();
        /// <summary>
        /// Matches the "CustomData" command name that GetCustomDataSets registers, after
        /// ProcessCommand upper-cases it.
        /// </summary>
        private readonly string _customDataPrefix = "CustomData".ToUpperInvariant();

        /// <summary>
        /// Loaded lazily by CustomDataSet. It stays null when no implementation is found.
        /// </summary>
        private IReportingCustomDataSet _customDataSet;
        /// <summary>
        /// Holds the last resolved or configured gadget query. ProcessCommand reuses it when the
        /// name matches, and ConfigureCustomResultSets overwrites it.
        /// </summary>
        private QueryModel _queryModel;

        public ManagementOutputDataProvider()
        {
            Initialize();
        }

        ~ManagementOutputDataProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Gets data providers names from where should be passed parts
        /// </summary>
        public string[] CompositeDataProviders => new []{ "SAPPHIRE" };

        /// <summary>
        /// Scans the root folder for IReportingCustomDataSet implementations in the named assembly
        /// and keeps the first one. If none is found the field stays null, so the scan runs again
        /// on the next access.
        /// </summary>
        private IReportingCustomDataSet CustomDataSet
        {
            get
            {
                if(_customDataSet is null)
                {
                    _customDataSet = TypeSearcher.GetInstancesFromRootFolder<IReportingCustomDataSet>(new List<string> { "LormeNix.Management.ThirdParty.AgilityDataProvider.dll" }).FirstOrDefault();
                }

                return _customDataSet;
            }
        }

        /// <param name="command">The command, e.g., RoofingItem</param>
        /// <param name="schemaOnly">Whether data for the schema should also be returned</param>
        /// <param name="outputJobId">Job id to differentiate between outputs</param>
        public override LormeNixDataResult ProcessCommand(LormeNixOutputCommand command, bool schemaOnly,
                                                       Guid outputJobId, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Upper-casing makes every comparison below independent of the caller's casing. For
            // example, "Project" matches the "PROJECT" case.
            var upperInvariantCommandText = command.CommandText.ToUpperInvariant();
            if(upperInvariantCommandText == "SHOW AVAILABLE SOURCES")
            {
                return GetAvailableSources();
            }

            // Gadget queries are matched by prefix because their names end with a user-chosen
            // model name.
            if(upperInvariantCommandText.StartsWith(_queryPrefix))
            {
                // The cached model is reused only when its prefixed name equals the command,
                // ignoring case. Otherwise it is looked up again and replaced, even with null.
                if(_queryModel is null || !string.Equals(GetQueryName(_queryModel), upperInvariantCommandText, StringComparison.InvariantCultureIgnoreCase))
                {
                    _queryModel = GetGadgetModel(upperInvariantCommandText);
                }

                if(_queryModel != null)
                {
                    return QueryResult.Create(this, command, schemaOnly, currentDataSelection, _queryModel);
                }

                // Reached when no gadget model matches the name. The message is formatted with the
                // command text as the caller sent it, not the upper-cased copy.
                throw new Exception(string.Format(ResourceHelper.GetResourceString("MissingQueryModel"), command.CommandText));
            }

            if(upperInvariantCommandText.StartsWith(_customDataPrefix))
            {
                // CustomDataSet may be null here when no plug-in was found. This branch and the
                // gadget branch return before the selection is corrected below, so both receive
                // the selection as passed.
                return CustomResult.Create(this, command, schemaOnly, currentDataSelection, CustomDataSet);
            }

            var foundConflict = false;
            // currentDataSelection.First() throws on an empty selection, so when data is requested
            // this path expects at least one selected part.
            if(!schemaOnly)
            {
                // If the selection comes from another data provider, walk up to its Management object context
                if(DataProviderManagerBC.Instance.PartFromAnotherDataProvider(currentDataSelection.First()))
                {
                    var currentContext = currentDataSelection.First();
                    while(currentContext.Parent != null)
                    {
                        currentContext = currentContext.Parent;

                        if(currentContext.PreferredAdaptor == "Management" && currentContext.ValueType == DataContextValueType.Object)
                        {
                            break;
                        }
                    }
                }
            }

            // Replaces the selection with a corrected one and reports through foundConflict
            // whether the original could not be used as it was.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection, out foundConflict);

            if(foundConflict)
            {
                // On a conflict only the schema is produced, so no data is returned for a
                // selection that had to be corrected.
                schemaOnly = true;
            }

            // Names must match exactly after upper-casing. The four "REPORT PARAMETER" cases share
            // one factory and differ only in the ReportingDataSetsEnum value that picks the data
            // set.
            switch(upperInvariantCommandText)
            {
                case "PROJECT":
                    return ProjectResult.Create(this, command, schemaOnly, currentDataSelection);
                case "ORDER TRANSACTION":
                    return OrderTransactionResult.Create(this, command, schemaOnly, currentDataSelection);
                case "STRUCTURE":
                    return StructureResult.Create(this, command, schemaOnly, currentDataSelection);
                case "MATERIAL":
                    return MaterialResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION GROUP":
                    return ProductionGroupResult.Create(this, command, schemaOnly, currentDataSelection);
                case "DELIVERY GROUP":
                    return DeliveryGroupResult.Create(this, command, schemaOnly, currentDataSelection);
                case "BANDING PACK":
                    return BandingPackResult.Create(this, command, schemaOnly, currentDataSelection);
                case "INVOICE GROUP":
                    return InvoiceGroupResult.Create(this, command, schemaOnly, currentDataSelection);
                case "SET":
                    return SetResult.Create(this, command, schemaOnly, currentDataSelection);
                case "COMPONENT ITEM":
                    return ComponentItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "ROOF":
                    return RoofItemResult.CreateRoofItem(this, command, schemaOnly, currentDataSelection);
                case "FLOOR":
                    return FloorItemResult.CreateFloorItem(this, command, schemaOnly, currentDataSelection);
                case "WALL":
                    return WallItemResult.CreateWallItem(this, command, schemaOnly, currentDataSelection);
                case "ANCILLARY ITEM":
                    return AncillaryItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "SERVICE ITEM":
                    return ServiceItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "ALL LINE ITEMS":
                    return AllLineItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "EMPLOYEE":
                    return EmployeeResult.Create(this, command, schemaOnly, currentDataSelection);
                case "CONTACT":
                    return ContactResult.Create(this, command, schemaOnly, currentDataSelection);
                case "CUSTOMER":
                    return CustomerResult.Create(this, command, schemaOnly, currentDataSelection);
                case "FACILITY":
                    return FacilityResult.Create(this, command, schemaOnly, currentDataSelection);
                case "COMPANY":
                    return CompanyResult.Create(this, command, schemaOnly, currentDataSelection);
                case "REPORT PARAMETER SALES PERSON":
                    return ReportParameterResult.Create(this, command, schemaOnly, currentDataSelection, ReportingDataSetsEnum.EmployeeSalesPerson);
                case "REPORT PARAMETER CUSTOMER":
                    return ReportParameterResult.Create(this, command, schemaOnly, currentDataSelection, ReportingDataSetsEnum.Customer);
                case "REPORT PARAMETER STATUS":
                    return ReportParameterResult.Create(this, command, schemaOnly, currentDataSelection, ReportingDataSetsEnum.Status);
                case "PRODUCTION SORTED MEMBER":
                    return ProductionSortedMemberResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION GROUP IDS":
                    return ProductionGroupIDsResult.Create(this, command, schemaOnly, currentDataSelection);
                case "BUSINESS":
                    return BusinessResult.Create(this, command, schemaOnly, currentDataSelection);
                case "TAXATION":
                    return TaxationResult.Create(this, command, schemaOnly, currentDataSelection);
                case "VALUES":
                    return ValuesResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PURCHASE ORDER NUMBER":
                    return PurchaseOrderNumberResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION SORTED ENTITY":
                    return ProductionSortedEntityResult.Create(this, command, schemaOnly, currentDataSelection);
                case "AUDIT TRACKING":
                    return AuditTrackingResult.Create(this, command, schemaOnly, currentDataSelection);
                case "COSTING CALCULATION DETAILS":
                    return LaborDetailsResult.Create(this, command, schemaOnly, currentDataSelection);
                case "REQUESTED PRODUCTS":
                    return RequestedProductsResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION GROUP ITEM":
                    return ProductionGroupItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "BEARING DETAILS":
                    return BearingResult.Create(this, command, schemaOnly, currentDataSelection);
                case "OT REFERENCE HISTORY":
                    return OTReferenceHistoryResult.Create(this, command, schemaOnly, currentDataSelection);
                case "REPORT PARAMETER EMPLOYEE SKILLS":
                    return ReportParameterResult.Create(this, command, schemaOnly, currentDataSelection, ReportingDataSetsEnum.EmployeeSkills);
                case "REPORT PARAMETER COMPANY TYPES":
                    return ReportParameterResult.Create(this, command, schemaOnly, currentDataSelection, ReportingDataSetsEnum.CompanyTypes);
                case "SUPPLIER GROUP":
                    return SupplierGroupResult.Create(this, command, schemaOnly, currentDataSelection);
                case "TRIP":
                    return TripResult.Create(this, command, schemaOnly, currentDataSelection);
                case "OPTION":
                    return OptionResult.Create(this, command, schemaOnly, currentDataSelection);
                case "SCHEDULING":
                    return SchedulingResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION PACK":
                    return ProductionPackResult.Create(this, command, schemaOnly, currentDataSelection);
                case "PRODUCTION PACK ITEM":
                    return ProductionPackItemResult.Create(this, command, schemaOnly, currentDataSelection);
                case "BUILDER":
                    return BuilderResult.Create(this, command, schemaOnly, currentDataSelection);
                default:
                    // Any name not listed above ends here, and the original command text goes into
                    // the exception message.
                    throw new NotImplementedException("Command " + command.CommandText + " is not implemented.");
            }
        }

        /// <summary>
        /// Runs before a scheme is processed. It clears the production-sorted, group-ID and
        /// exclusion tables kept by DataProviderManagerBC so that rows from an earlier run do not
        /// carry over.
        /// </summary>
        public override void BeforeProcessScheme(Guid outputJobId)
        {
            base.BeforeProcessScheme(outputJobId);
            DataProviderManagerBC.Instance.ClearProductionSortedEntitiesTable();
            DataProviderManagerBC.Instance.ClearProductionSortedMembersTable();
            DataProviderManagerBC.Instance.ClearProductionGroupIDsMemoryTable();
            DataProviderManagerBC.Instance.ClearItemsToExcludeList();
        }

        public override void AfterProcessScheme(Guid outputJobId)
        {
            base.AfterProcessScheme(outputJobId);
            // Empties the shared print-quantity collection once the scheme has finished.
            DataProviderManagerBC.Instance.GetPrintItemQuantities().Clear();
        }

        /// <summary>
        /// Resolve an include file into a complete path
        /// </summary>
        /// <param name="includeFileId">The internal ID of the resource</param>
        /// <param name="context">The current data context of the interpreter</param>
        /// <param name="configurationData">The configuration string that might be associated with the resource</param>
        /// <param name="runtimeInputValue">The value entered immediately before calling this API </param>
        public override string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context, string configurationData, string runtimeInputValue)
        {
            // Only the configurable PDF include file is supported here. Any other id throws
            // InvalidOperationException.
            if(includeFileId != ConfigurablePdfIncludeFileDefinition.IncludeFileId)
            {
                throw new InvalidOperationException(ResourceHelper.GetResourceString("UnexpectedFileInclusionId"));
            }

            // Path resolution is handed to the context manager, which is given the configuration
            // string and the runtime input.
            return ManagementContextManager.ConfigurablePdfIncludeFile.ResolvePath(configurationData, runtimeInputValue);
        }

        /// <summary>
        /// Resolve an include file into a complete path
        /// </summary>
        /// <param name="includeFileId">The internal ID of the resource</param>
        /// <param name="context">The current data context of the interpreter</param>
        /// <param name="configurationData">The configuration string that might be associated with the resource</param>
        /// <param name="runtimeInputValues">The values entered immediately before calling this API </param>
        public override ReadOnlyCollection<string> ResolveMultipleIncludeFiles(Guid includeFileId, ReadOnlyCollection<DataContextPart> context,
                                                                               string configurationData, List<string> runtimeInputValues)
        {
            var packageDetailsIncludeFileId = PackageDetailsIncludeFileDefinition.IncludeFileId;

            // The second test makes any non-empty id take this branch, so only Guid.Empty (unless
            // it equals the package id) reaches the null return.
            if(includeFileId == packageDetailsIncludeFileId || includeFileId != Guid.Empty)
            {
                // ReadOnlyCollection wraps the list rather than copying it, so later changes to
                // runtimeInputValues show through, and a null list throws ArgumentNullException.
                return new ReadOnlyCollection<string>(runtimeInputValues);
            }

            return null;
        }

        public override ProcessingCommand GetPrerequisiteProcessingCommand(ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // System settings are fetched by their type's GUID through the manager mapper.
            var systemSettings = ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>()
                                                .Get(typeof(SystemSettings).GUID);

            // When the setting is on, a connector-design check must run before output is produced.
            // Returning null means there is no prerequisite.
            if(systemSettings.PreventOutputWithIndeterminateConnectorDesigns)
            {
                return new CheckForIndeterminateConnectorDesignsCommand();
            }

            return null;
        }

        /// <summary>
        /// Looks up a displayable value for a value
        /// </summary>
        /// <param name="nameGroup">The name group</param>
        /// <param name="displayName">The value</param>
        public override string LookupDisplayName(string nameGroup, string displayName)
        {
            // Wraps both parts in a marker. For nameGroup "Status" and displayName "Open" the
            // result is "#Status:Open#".
            return "#" + nameGroup + ":" + displayName + "#";
        }

        /// <summary>
        /// No value sets are published, which is why GetSelectFromValuesSet rejects every name.
        /// </summary>
        public override List<string> SelectFromValuesSetsNames => new List<string>();

        public override SettingSelectFromValuesDictionary GetSelectFromValuesSet(string setName)
        {
            throw new ArgumentException("Unrecognized list name");
        }

        /// <summary>
        /// Resolve an include file into a complete path
        /// </summary>
        /// <param name="includeFileId">The internal ID of the resource</param>
        /// <param name="context">The current data context of the interpreter</param>
        public override string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context)
        {
            // Defers entirely to the base provider for the two-argument overload.
            return base.ResolveIncludeFile(includeFileId, context);
        }

        #region [NEW] IExternalSelectionListProvider

        public IExternalSelectionList GetSelectionList(Guid listId)
        {
            // Selection lists come from the GadgetSelectionList singleton, keyed by list id.
            return GadgetSelectionList.Instance.GetSpecificGadgetList(listId);
        }

        public Dictionary<string, ExternalSelectionListValue> GetValues(Guid listId, string configurationString)
        {
            return GadgetSelectionList.Instance.GetSelectionListValues(listId);
        }

        public List<IExternalSelectionList> GetSelectionLists()
        {
            // Copies the gadget lists into a new list, so callers can modify it without touching
            // GadgetSelectionList.
            var lists = new List<IExternalSelectionList>();
            lists.AddRange(GadgetSelectionList.Instance.GetAllGadgetLists());
            return lists;
        }

        /// <summary>
        /// Returns false and leaves selectedResultSetName equal to currentResultSetName when the
        /// dialog yields no model.
        /// </summary>
        public bool ConfigureCustomResultSets(string categoryName, string currentResultSetName, out string selectedResultSetName)
        {
            var configurationStatus = false;
            var dialogService = new SuiteDialogService();
            selectedResultSetName = currentResultSetName;
            // Unlike ProcessCommand, this name comparison is case-sensitive.
            if(_queryModel is null || GetQueryName(_queryModel) != currentResultSetName)
            {
                _queryModel = SelectGadgetModels().FirstOrDefault(x => GetQueryName(x) == currentResultSetName);
            }

            // Guid.Empty is passed when no saved gadget carries the current name, so the dialog
            // starts without a preselected model.
            var id = _queryModel != null ? _queryModel.Id : Guid.Empty;

            // The dialog result always replaces the cached model, including null, so a later
            // gadget command with the same name will look the model up again.
            _queryModel = dialogService.ConfigureQueryModels(id, FilterType.Gadget);

            if(_queryModel != null)
            {
                selectedResultSetName = GetQueryName(_queryModel);
                configurationStatus = true;
            }

            return configurationStatus;
        }

        public List<string> GetCustomCategoryNames()
        {
            // Only one custom category is offered, and it matches the "Gadget" filter type used
            // for the query models.
            return new List<string> { "Gadget" };
        }

        #endregion

        /// <summary>
        /// Runs on every construction. The system and model initializers come first, then the
        /// provider's BC factory is registered, and then the report settings this provider supports
        /// are declared.
        /// </summary>
        private void Initialize()
        {
            SystemInitializer.Initialize<ProjectManagement.BusinessManagers.Initializer>();
            ManagementModelInitializerAPI.Instance.Initialize();

            // now add the provider's BC into the NonEntityBCCompositeFactory so as to be able to use them in
            // our utility classes
            NonEntityBCCompositeFactory.Instance.AddFactories(new DataProviderBCFactory());

            this.PopulateSupportedDataProviderSettings(new List<IDataProviderReportSetting>
            {
                new ReportGroupListSetting(),
                new EntityTypeListSetting(),
                new ProductionWorkstationListSetting(),
                new FilePathSetting(),
                new StandardNoteListSetting(),
                new TrackingPointUserListSetting()
            });
        }

        /// <summary>
        /// Called only from the finalizer. It undoes the model initializer's setup.
        /// </summary>
        private void Cleanup()
        {
            ManagementModelInitializerAPI.Instance.Cleanup();
        }

        /// <summary>
        /// Returns the gadget-type query models the model manager returns for the currently
        /// logged-in user.
        /// </summary>
        private IEnumerable<QueryModel> SelectGadgetModels()
        {
            return ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>()
                                  .GetModelsByUser(LogonAPI.Instance.CurrentlyLoggedInUserId, FilterType.Gadget);
        }

        /// <summary>
        /// With a logged-in user, only that user's gadget models are searched. Without one, a
        /// public gadget with the name wins. Failing that, a private one is used only if exactly
        /// one has the name: two private models both called "Sales" yield null, and ProcessCommand
        /// then throws.
        /// </summary>
        private QueryModel GetGadgetModel(string commandText)
        {
            if(LogonAPI.Instance.CurrentlyLoggedInUserId != Guid.Empty)
            {
                return SelectGadgetModels()
                      .FirstOrDefault(qm => string.Equals(GetQueryName(qm), commandText, StringComparison.InvariantCultureIgnoreCase));
            }

            // HasFlag keeps models whose FilterType includes Gadget among other flags.
            var queryModels = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().GetAllItems().Cast<QueryModel>()
                .Where(qm => qm.FilterType.HasFlag(FilterType.Gadget));

            var matchedGadget = queryModels.Where(qm => qm.IsPublic).FirstOrDefault(x => string.Equals(GetQueryName(x), commandText, StringComparison.InvariantCultureIgnoreCase));

            if(matchedGadget != null)
            {
                return matchedGadget;
            }

            var sharedQueries = queryModels
                                     .Where(qm => !qm.IsPublic && string.Equals(GetQueryName(qm), commandText, StringComparison.InvariantCultureIgnoreCase));

            // Count and First each enumerate the deferred filter over the fetched items.
            return sharedQueries.Count() == 1 ? sharedQueries.First() : null;
        }

        /// <summary>
        /// Descriptors are built in order: built-in commands defined in this assembly with
        /// resource-localized text, then one per gadget, then CustomData. The names of the gadget
        /// and CustomData descriptors match the prefixes ProcessCommand tests, so a listed source
        /// can be sent back as a command.
        /// </summary>
        private LormeNixCommandDataResult GetAvailableSources()
        {
            Func<string, string> resourceSelectionFunc = key => ResourceHelper.GetResourceString(key);
            var commandDescriptors = DataProviderHelper.DefineCommandProperties(Assembly.GetExecutingAssembly(), resourceSelectionFunc);
            GetGadgetDataSets(commandDescriptors);
            GetCustomDataSets(commandDescriptors);
            return LormeNixCommandDataResult.Create(this, commandDescriptors);
        }

        private void GetCustomDataSets(IList<DataCommandDescriptor> commandDescriptors)
        {
            // The CustomData source is listed only when a custom data set implementation was
            // found.
            if(CustomDataSet != null)
            {
                DataCommandDescriptor customDataCommandDescriptor = new DataCommandDescriptor("CustomData");
                customDataCommandDescriptor.DisplayName = ResourceHelper.GetResourceString("Command_Category_CustomData");
                customDataCommandDescriptor.Category = ResourceHelper.GetResourceString("Command_Category_CustomData");
                customDataCommandDescriptor.Description = ResourceHelper.GetResourceString("Command_Category_CustomData");
                customDataCommandDescriptor.SupportsExternalFiltering = false;
                commandDescriptors.Add(customDataCommandDescriptor);
            }
        }

        private void GetGadgetDataSets(IList<DataCommandDescriptor> commandDescriptors)
        {
            // The user's selected gadgets are loaded only if an interactive gadget is met, and
            // then at most once per call.
            Lazy<IEnumerable<UserSelectedGadget>> userSelectedGadgets = new Lazy<IEnumerable<UserSelectedGadget>>(() =>
            {
                var logged = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
                return ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().GetAllByUser(logged.Id);
            });
            foreach(var gadgetModel in SelectGadgetModels())
            {
                // Naming the descriptor with GetQueryName gives it the gadget prefix, so
                // ProcessCommand routes it to the gadget branch.
                DataCommandDescriptor commandDescriptor = new DataCommandDescriptor(GetQueryName(gadgetModel));
                commandDescriptor.DisplayName = gadgetModel.Name;
                commandDescriptor.Category = ResourceHelper.GetResourceString("Command_Category_Gadget");
                commandDescriptor.Description = gadgetModel.Description;

                string filterContent = null;
                // Only interactive gadgets use the filter the user saved for that model. Other
                // gadgets parse with null filter content.
                if(gadgetModel.GadgetModel.IsInteractive)
                {
                    var userSelectedGadget = userSelectedGadgets.Value.FirstOrDefault(usg => usg.QueryModelId == gadgetModel.Id);
                    if(userSelectedGadget != null)
                    {
                        filterContent = userSelectedGadget.FilterContent;
                    }
                }

                // The gadget's XML content, together with any user filter, is parsed into the
                // packet whose filters become parameters.
                QueryPacket queryPacket = MetadataParser.GetPacketFromXML(gadgetModel.Content, false, filterContent);

                commandDescriptor.Parameters = new List<QueryParameterDescriptor>(GetQueryParameterDescriptors(queryPacket));

                commandDescriptor.SupportsExternalFiltering = false;

                commandDescriptors.Add(commandDescriptor);
            }
        }

        /// <summary>
        /// Keeps only report-parameter filters that have a business property. The index counts
        /// positions after filtering, so filters [A parameter, B not, C parameter] give A index 0
        /// and C index 1.
        /// </summary>
        private IEnumerable<QueryParameterDescriptor> GetQueryParameterDescriptors(QueryPacket packet)
        {
            return packet.QueryFilters.Where(x => x.IsReportParameter && x.BusinessProperty != null).Select((x, i) => GetQueryParameter((QueryFilter)x, i));
        }
        /// <summary>
        /// Builds one parameter descriptor and, as a side effect, registers the filter's business
        /// property in GadgetSelectionList.GadgetProperties.
        /// </summary>
        private static QueryParameterDescriptor GetQueryParameter(QueryFilter filter, int index)
        {
            // The property's DataType is used, with string as the fallback when it is null.
            var parameterType = filter.BusinessProperty.DataType ?? typeof(string);
            // An explicit type is loaded only when both the assembly name and the full type name
            // are present. A failed load keeps the fallback type.
            if(!string.IsNullOrWhiteSpace(filter.BusinessProperty.AssemblyDll) && !string.IsNullOrWhiteSpace(filter.BusinessProperty.TypeFullName))
            {
                try
                {
                    // If GetType does not find the type name, parameterType keeps the fallback.
                    parameterType = Assembly.Load(filter.BusinessProperty.AssemblyDll).GetType(filter.BusinessProperty.TypeFullName) ?? parameterType;
                }
                catch
                {
                    // It is indeed meant to eat the exception. This is a limitation when no special type parameter is configured
                }
            }

            // The resource key is the criterion's type name, an underscore and its ToString value,
            // so the label text follows the criterion.
            string criterion = GlobalResources.GetString(filter.Criterion.GetType().Name + "_" + filter.Criterion.ToString());

            // The name joins the property name and the index, such as "Width_0", which keeps two
            // filters on the same property apart. The label is the localized property name
            // followed by the criterion text.
            QueryParameterDescriptor qpd = new QueryParameterDescriptor(filter.BusinessProperty.Name + "_" + index, filter.BusinessProperty.LongName,
                                                                        MetadataHelper.GetBusinessPropertyLocalizedName(filter.BusinessProperty, true) + " " + criterion,
                                                                        index, parameterType);

            // Properties are keyed by their parsed DynamicId when one is set, otherwise by their
            // Id. The first registration for a key is kept. A DynamicId that fails TryParse is
            // registered under Guid.Empty.
            if(!string.IsNullOrEmpty(filter.BusinessProperty.DynamicId))
            {
                Guid dynamicId;
                Guid.TryParse(filter.BusinessProperty.DynamicId, out dynamicId);
                if(!GadgetSelectionList.Instance.GadgetProperties.Where(x => x.Key == dynamicId).Any())
                {
                    GadgetSelectionList.Instance.GadgetProperties.Add(dynamicId, filter.BusinessProperty);
                }
            }
            else
            {
                if(!GadgetSelectionList.Instance.GadgetProperties.Where(x => x.Key == filter.BusinessProperty.Id).Any())
                {
                    GadgetSelectionList.Instance.GadgetProperties.Add(filter.BusinessProperty.Id, filter.BusinessProperty);
                }
            }

            // Only fills the value-list id when the descriptor was created without one.
            if(qpd.ParameterValueListId == Guid.Empty)
            {
                // Tracking-point properties use their Id even when they carry a DynamicId.
                // Guid.Parse here throws FormatException on a DynamicId that is not a valid GUID.
                if(!string.IsNullOrEmpty(filter.BusinessProperty.DynamicId) && filter.BusinessProperty.BusinessObjectMetadataId != LormeNix.Common.BusinessEntities.Metadata.BusinessObjectTrackingPoint)
                {
                    qpd.ParameterValueListId = Guid.Parse(filter.BusinessProperty.DynamicId);
                }
                else
                {
                    qpd.ParameterValueListId = filter.BusinessProperty.Id;
                }
            }
            return qpd;
        }

        /// <summary>
        /// A null model gives an empty name, which matches no command. Otherwise the name is the
        /// upper-cased prefix followed by the model name, so "Sales" becomes "GADGET: Sales".
        /// </summary>
        private string GetQueryName(QueryModel queryModel)
        {
            var queryName = string.Empty;
            if(queryModel != null)
            {
                queryName = $"{_queryPrefix}{queryModel.Name}";
            }

            return queryName;
        }
    }
}
