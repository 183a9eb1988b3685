using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.ProductionSortAdapter.Properties;
using LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.SapphireConnector;

namespace LormeNix.Management.ProductionSortAdapter
{
    [SuppressMessage("Microsoft.Naming", "CA1715", Justification = "The word Truss is correct. Reviewed. Suppression is OK here.")]
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        #region Member Variables

        /// <summary>
        /// Static, so every adapter instance shares these definitions.
        /// RefreshSendToSortCommandSettingDefinitions rebuilds them on each
        /// GetSendToSortCommandSettingDefinitions call.
        /// </summary>
        private static List<CriSettingDefinition> _sendToSortCommandConfigSettingDefinitions;
        /// <summary>
        /// Shared by all instances and set at most once. It stays null when no sort provider
        /// assembly is found, and every public operation then returns early.
        /// </summary>
        private static IProductionSortProvider _sortProvider;
        /// <summary>
        /// Starts as the home facility's id, or Guid.Empty when there is no home facility. It is
        /// passed to the settings dialog view model.
        /// </summary>
        private static Guid _currentFacilityId;
        private static readonly FacilityManagerBC _facilityManagerBC;

        private static readonly IntelligentStringComparer _intelligentStringComparer;

        /// <summary>
        /// Replaced wholesale whenever stored configuration XML is loaded or the dialog is
        /// accepted. It is never merged field by field.
        /// </summary>
        private SendToSortCommandConfigurationSettings _sendToSortCommandConfigSettings;

        private Structure _currentStructure;
        private OrderTransaction _currentOrderTransaction;
        private Project _currentProject;
        private Facility _currentFacility;
        private Guid? _currentShellId;
        private DateTime? _productionFileDeliveryDate;
        private string _currentProductionGroupReference;

        private Guid _currentFramingModelId;
        private string _currentFramingModelPath;

        private bool _sortedItemsContainsWalls;

        /// <summary>
        /// Keyed by item id. AddItemsToSortList reports an error when a sorted item cannot be found
        /// in this map.
        /// </summary>
        private Dictionary<Guid, ItemDetails> _itemIdMap;
        /// <summary>
        /// Maps piece or variable item ids to item ids. An unknown id produces the "piece
        /// identifier not found" message.
        /// </summary>
        private Dictionary<Guid, Guid> _pieceIdMap;

        private List<Item> _sortedItems;

        #endregion

        #region Class Constructor

        /// <summary>
        /// The field initializers run first, then the sort provider, then the home facility, then
        /// the setting definitions. InitializeSendToSortCommandSettings runs last, after the
        /// provider and facility are set. If no provider is found the static constructor still
        /// completes, but if more than one is found it throws, and the type then cannot be used for
        /// the rest of the process.
        /// </summary>
        static ProductionSortAdapter()
        {
            // initialize the FacilityManagerBC
            _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

            // create the intelligent string comparer
            _intelligentStringComparer = new IntelligentStringComparer();

            // initialize the sort provider
            InitializeSortProvider();

            // initialize the FacilityManagerBC
            _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            // Guid.Empty stands for "no home facility".
            _currentFacilityId = _facilityManagerBC.GetHomeFacility()?.Id ?? Guid.Empty;

            // initialize the send-to-sort command settings

            InitializeSendToSortCommandSettings();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionSortAdapter"/> class.
        /// </summary>
        public ProductionSortAdapter()
        {
            // These start as empty defaults so a command can be checked or executed before any
            // saved settings are applied.
            _sendToSortCommandConfigSettings = new SendToSortCommandConfigurationSettings();
            _itemIdMap = new Dictionary<Guid, ItemDetails>();
            _pieceIdMap = new Dictionary<Guid, Guid>();
            _sortedItems = new List<Item>();
        }

        #endregion

        #region IProductionSortAdapter Members - Send to Sort Operation

        /// <summary>
        /// Gets a list of the settings that are needed for the send to sort command.
        /// </summary>
        /// <returns>A list of the custom report item setting for the send to sort commands.</returns>
        public List<CriSettingDefinition> GetSendToSortCommandSettingDefinitions()
        {
            // func to determine if ok to show Entity Sort and Member Sort options
            InitializeFacility(null);

            // set to replace current settings, descriptions may have changed after compilation
            RefreshSendToSortCommandSettingDefinitions();

            // Returns a copy, so callers can change the list without touching the shared static
            // definitions.
            return new List<CriSettingDefinition>(_sendToSortCommandConfigSettingDefinitions);
        }

        /// <summary>
        /// Applies the saved send-to-sort command settings.
        /// </summary>
        /// <param name="settings">The settings that are used to select the desired Sort Scheme and the operational parameters
        /// that control the sorting process.</param>
        public void ApplySavedSendToSortCommandSettings(Dictionary<string, object> settings)
        {
            // capture the value of each SendToSort configuration setting
            _sendToSortCommandConfigSettings.Description = ParseStringFromSetting(Resources.SendToSortCommandConfigSettings_Description, settings);
            // Each value is looked up by its resource key, so a translated resource name changes
            // which stored setting is read.
            _sendToSortCommandConfigSettings.DisplaySortDialog = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowSortDialog, settings);
            _sendToSortCommandConfigSettings.DisplaySortSchemeSelection = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowSortSchemeSelection, settings);
            _sendToSortCommandConfigSettings.DisplayIncludeSchemesOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowIncludeSchemesOption, settings);
            _sendToSortCommandConfigSettings.DisplayIncludeMultiSchemesOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowIncludeMultiSchemesOption, settings);
            _sendToSortCommandConfigSettings.DisplaySeparateTrussRunsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowSeparateTrussRunsOption, settings);
            _sendToSortCommandConfigSettings.DisplayEntitySortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowEntitySortOption, settings);
            _sendToSortCommandConfigSettings.DisplayMemberSortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowMemberSortOption, settings);
            _sendToSortCommandConfigSettings.DisplayFileOutputOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowFileOutputOption, settings);
            _sendToSortCommandConfigSettings.DisplayCreateProductionGroupsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowCreateProductionGroupsOption, settings);
            // see if there are any settings that are needed for the send to sort dialog
            _sendToSortCommandConfigSettings.SelectedSortSchemeName = ParseStringFromSetting(Resources.SendToSortCommandConfigSettings_SelectedSortSchemeName, settings);
            _sendToSortCommandConfigSettings.IncludeSchemesOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_IncludeSchemesOption, settings);
            _sendToSortCommandConfigSettings.IncludeMultiSchemesOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_IncludeMultiSchemesOption, settings);
            _sendToSortCommandConfigSettings.SeparateTrussRunsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_SeparateTrussRunsOption, settings);
            _sendToSortCommandConfigSettings.EntitySortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_EntitySortOption, settings);
            _sendToSortCommandConfigSettings.MemberSortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_MemberSortOption, settings);
            _sendToSortCommandConfigSettings.FileOutputOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_FileOutputOption, settings);
            _sendToSortCommandConfigSettings.CreateProductionGroupsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_CreateProductionGroupsOption, settings);
            _sendToSortCommandConfigSettings.DisplayCombiningGroupSelection = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowCombiningGroupSelection, settings);
            _sendToSortCommandConfigSettings.SelectedCombiningGroupName = ParseStringFromSetting(Resources.SendToSortCommandConfigSettings_SelectedCombiningGroupName, settings);
            _sendToSortCommandConfigSettings.DisplayClearPreviousSortResultsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowClearPreviousSortResultsOption, settings);
            _sendToSortCommandConfigSettings.ClearPreviousSortResultsOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ClearPreviousSortResultsOption, settings);
            // The Is...Allowed gates are always turned on here. Only the Display and option flags
            // come from the saved settings.
            _sendToSortCommandConfigSettings.IsFileOutputAllowed = true;
            _sendToSortCommandConfigSettings.IsProductionGroupCreationAllowed = true;
            _sendToSortCommandConfigSettings.DisplayUseSingleSortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowUseSingleSortOption, settings);
            _sendToSortCommandConfigSettings.UseSingleSortOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_UseSingleSortOption, settings);
            _sendToSortCommandConfigSettings.SelectedSingleSortName = ParseStringFromSetting(Resources.SendToSortCommandConfigSettings_SelectedSingleSortFileName, settings);
            _sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed = true;
            _sendToSortCommandConfigSettings.IsSeparateTrussRunsAllowed = true;
            _sendToSortCommandConfigSettings.DisplayOutputToDeviceOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_ShowOutputToDeviceOption, settings);
            _sendToSortCommandConfigSettings.OutputToDeviceOption = ParseBooleanFromSetting(Resources.SendToSortCommandConfigSettings_OutputToDeviceOption, settings);
            _sendToSortCommandConfigSettings.SelectedOutputDeviceName = ParseStringFromSetting(Resources.SendToSortCommandConfigSettings_SelectedOutputDeviceName, settings);
            _sendToSortCommandConfigSettings.IsOutputToDeviceAllowed = true;

            // The facility must be resolved before validation, because validation depends on it.
            // No data context is available at this point, so null is passed.
            InitializeFacility(null);
            ValidateSendToSortCommandSettings(null);
        }

        /// <summary>
        /// Gets the current configuration for the send-to-sort command.
        /// </summary>
        /// <param name="currentConfiguration">The current stored configuration.</param>
        /// <param name="currentDataSelection">The data selection on which to generate the Sort Blueprint.</param>
        /// <param name="isInPreviewMode">Indicates whether this operation is to be performed as an actual sort or a preview.</param>
        /// <returns>The configuration data that is stored and can be used to send the current data to a sawmill, for example.</returns>
        public string GetCurrentSendToSortCommandSettings(string currentConfiguration, ReadOnlyCollection<DataContextPart> currentDataSelection, bool isInPreviewMode)
        {
            // Filtered parts come back as a lazy Where sequence that is evaluated again on each
            // enumeration.
            IEnumerable<DataContextPart> contextParts = ValidateDataContextCollection(currentDataSelection);

            InitializeFacility(contextParts);
            ValidateSendToSortCommandSettings(contextParts);

            // The caller's file output choice is captured before any saved XML replaces the
            // settings, so it can be restored when not in preview mode.
            bool fileOutputOption = _sendToSortCommandConfigSettings.FileOutputOption;

            // This early result is returned when there is no provider, so callers still get the
            // current settings serialized as XML.
            string result = SendToSortCommandConfigurationSettings.ToXML(_sendToSortCommandConfigSettings);

            // if no sort provider was found then return the current settings
            if (_sortProvider == null)
            {
                return result;
            }

            // load saved config settings
            if (!string.IsNullOrWhiteSpace(currentConfiguration))
            {
                // The stored configuration replaces every setting applied earlier. It is validated
                // again against the current selection.
                _sendToSortCommandConfigSettings = SendToSortCommandConfigurationSettings.FromXML(currentConfiguration);
                ValidateSendToSortCommandSettings(contextParts);
            }

            if (isInPreviewMode)
            {
                // A preview never writes files, whatever the stored settings say.
                _sendToSortCommandConfigSettings.FileOutputOption = false;
            }
            else
            {
                // This restores the value captured before loading, so stored XML cannot turn file
                // output on or off for a real run.
                _sendToSortCommandConfigSettings.FileOutputOption = fileOutputOption;
            }

            // check to see if a send to sort dialog should be shown 
            if (_sendToSortCommandConfigSettings.DisplaySortDialog)
            {
                IEnumerable<string> dataContextInfo = GetDataContextInfo(contextParts);
                // The active window is made the owner so the modal dialog stays on top of it.
                SendToSortConfigurationWindow sendToSortConfigurationWindow = new SendToSortConfigurationWindow { Owner = FindActiveWindow() };
                SendToSortConfigurationViewModel viewModel =
                    new SendToSortConfigurationViewModel(_sortProvider, _currentFacilityId, _sendToSortCommandConfigSettings, dataContextInfo);

                sendToSortConfigurationWindow.DataContext = viewModel;
                // A null result (window closed) counts as cancel, the same as false.
                if (sendToSortConfigurationWindow.ShowDialog().GetValueOrDefault())
                {
                    // Only an accepted dialog replaces the settings, with the view model's copy.
                    _sendToSortCommandConfigSettings = viewModel.CurrentSettings;
                    result = SendToSortCommandConfigurationSettings.ToXML(_sendToSortCommandConfigSettings);
                }
                else
                {
                    // Cancelling aborts the whole command through ProcessingAbortException rather
                    // than returning the old settings.
                    throw new ProcessingAbortException(Resources.SendToSortCommandRuntimeConfigCanceled);
                }
            }
            else
            {
                result = SendToSortCommandConfigurationSettings.ToXML(_sendToSortCommandConfigSettings);
            }

            return result;
        }

        /// <summary>
        /// Determines whether this send to sort command can be executed, based on the current saved settings and a list of data context parts.
        /// </summary>
        /// <param name="configurationData">The current configuration data for this sort blueprint command.</param>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <returns>True if this command can be executed.</returns>
        public bool CanExecuteSendToSortCommand(string configurationData, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // No provider means the command is disabled. This check happens before the facility
            // lookup or any XML parsing.
            IEnumerable<DataContextPart> contextParts = ValidateDataContextCollection(currentDataSelection);

            // if no sort provider was found then the command cannot be executed
            if (_sortProvider == null)
            {
                return false;
            }

            // initialize current facility
            InitializeFacility(contextParts);

            // Blank configuration data keeps the settings already held by this instance.
            if (!string.IsNullOrWhiteSpace(configurationData))
            {
                _sendToSortCommandConfigSettings = SendToSortCommandConfigurationSettings.FromXML(configurationData);
                ValidateSendToSortCommandSettings(contextParts);
            }

            // check to see if the currently selected scheme is valid in the current environment
            if (!FindSortSchemeIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedSortSchemeName).HasValue)
            {
                return false;
            }

            // only allow the Send To Sort command if the current settings are valid
            if (!_sendToSortCommandConfigSettings.EntitySortOption && !_sendToSortCommandConfigSettings.MemberSortOption && !_sendToSortCommandConfigSettings.FileOutputOption)
            {
                return false;
            }

            // check to see if the data context has the correct data context types needed for this command
            bool enabled = false;

            // The last matching part decides the result. An order transaction after a structure
            // part can turn enabled back to false, and an empty selection leaves it false.
            foreach (DataContextPart dataContextPart in contextParts)
            {
                switch (dataContextPart.ContextType)
                {
                    case DataContextType.OrderTransactionIDCollection:
                    case DataContextType.OrderTransactionID:
                        // An order transaction is only enabled when all of its structures that
                        // have a model are linked to the same model.
                        enabled = OrderTransactionManagerBC.AreAllStructuresWithAModelLinkedToTheSameModel(GetOrderTransactionFromDataContextPart(dataContextPart));
                        break;

                    case DataContextType.StructureIDCollection:
                    case DataContextType.StructureID:
                    case DataContextType.MemberIDCollection:
                    case DataContextType.ProductionGroupIDCollection:
                    case DataContextType.ItemIdCollection:
                    case DataContextType.SortedItemIdsCollection:
                        enabled = true;
                        break;
                }
            }

            return enabled;
        }

        /// <summary>
        /// Executes the send to sort command.
        /// </summary>
        /// <param name="shellId">The id of the shell to be used.  If null is passed, the shell assigned to the structure is used.</param>
        /// <param name="configurationData">The configuration data that is used to peform the actions of this command.</param>
        /// <param name="currentDataSelection">The current data selection used to in the report.</param>
        /// <param name="itemsToExclude">The collection of ids for items to exclude from processing, can be null.</param>
        /// <param name="createProductionGroupListDelegate">Create the production group list delegate.</param>
        /// <param name="getProductionGroupIDsDelegate">Get the production group ids delegate.</param>
        /// <param name="createProductionSortedEntityListDelegate">Create the operational sequence list.</param>
        /// <param name="clearProductionSortedEntityListDelegate">Clear the operational sequence list.</param>
        /// <param name="clearProductionGroupListDelegate">Clear the production group list.</param>
        /// <param name="clearProductionSortedMemberListDelegate">Clear the production sorted member list.</param>
        /// <returns>An enumeration of sorted member groups that represents the result of the sort, which is used by the caller to show the sorted data.</returns>
        public IEnumerable<IProductionSortedMemberGroup> ExecuteSendToSortCommand(Guid? shellId, string configurationData, ReadOnlyCollection<DataContextPart> currentDataSelection, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            CreateProductionGroupListDelegate createProductionGroupListDelegate,
            GetProductionGroupIDsDelegate getProductionGroupIDsDelegate,
            CreateProductionSortedEntityListDelegate createProductionSortedEntityListDelegate,
            ClearProductionSortedEntityListDelegate clearProductionSortedEntityListDelegate,
            ClearProductionGroupListDelegate clearProductionGroupListDelegate,
            ClearProductionSortedMemberListDelegate clearProductionSortedMemberListDelegate)
        {
            // Clearing the delegates and returning an empty list both leave the caller with
            // nothing to show. No exception is raised when no provider or scheme is found.
            IEnumerable<DataContextPart> contextParts = ValidateDataContextCollection(currentDataSelection);

            IEnumerable<IProductionSortedMemberGroup> result = new List<IProductionSortedMemberGroup>();

            // if no sort provider was found then there is nothing to sort
            if (_sortProvider == null)
            {
                return result;
            }

            // initialize current facility
            InitializeFacility(contextParts);

            if (!string.IsNullOrWhiteSpace(configurationData))
            {
                _sendToSortCommandConfigSettings = SendToSortCommandConfigurationSettings.FromXML(configurationData);
                ValidateSendToSortCommandSettings(contextParts);
            }

            // check to see if the currently selected scheme is valid in the current environment
            Guid? sortSchemeId = FindSortSchemeIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedSortSchemeName);
            if (!sortSchemeId.HasValue)
            {
                return result;
            }

            // A null shell id is stored as is. The parameter docs say the structure's assigned
            // shell is then used.
            _currentShellId = shellId;

            // only generate entity sort if we are supposed to 
            if (_sendToSortCommandConfigSettings.EntitySortOption)
            {
                if (_sendToSortCommandConfigSettings.CreateProductionGroupsOption)
                {
                    // create new production groups based on the entity sort

                    // note: locks are acquired and released within this method on all structures and their child objects that
                    // make up this complete edit.
                    bool lockAcquired;
                    IList<LormeNix.Infrastructure.SoftLocking.Entity.EntityLock> entityLockList;

                    // Locks must be released on every path, including the early return below. An
                    // exception thrown after acquiring still reaches the release.
                    entityLockList = ValidateContextAndLockStructureAndProductionGroups(contextParts, out lockAcquired);
                    if (!lockAcquired)
                    {
                        ReleaseStructureAndProductionGroupsLocks(entityLockList);
                        return result;
                    }

                    try
                    {
                    // acquire the list of items to sort; add them in the list of items
                    IEnumerable<IProductionItem> items = AddItemsToSortList(contextParts.Where(dc => dc.ContextType != DataContextType.ProductionGroupIDCollection), itemsToExclude, false, _sendToSortCommandConfigSettings.SeparateTrussRunsOption);

                    if (items.Any())
                    {
                        // create the sort method common data
                        ProductionSortMethodCommonData commonData = CreateProductionSortMethodCommonData(sortSchemeId, items);

                        // create the sorted entity groups
                        IEnumerable<IProductionEntityGroup> sortedEntityResult = _sortProvider.PerformEntitySort(commonData, true);
                        // Fixup runs without a null check here, unlike the branch that does not
                        // create groups, so the result must not be null on this path.
                        FixupComponentItemDataInSortedEntityGroups(sortedEntityResult, true);

                        Guid? structureId = null;

                        if (_currentStructure != null)
                        {
                            structureId = _currentStructure.Id;
                        }
                        else if (_currentOrderTransaction != null)
                        {
                            // First() throws if the order transaction has no structures.
                            structureId = _currentOrderTransaction.Structures.First().Id;
                        }

                        // With neither a structure nor an order transaction, the sort runs but no
                        // groups are created.
                        if (structureId != null)
                        {
                            // create the new production groups based on the current sort here
                            GroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                            IEnumerable<long> productionGroupIds = groupManagerBC.CreateProductionGroups(structureId.Value, sortedEntityResult);

                            // clear the current sorted entity list, add the new sorted entity groups
                            if (createProductionGroupListDelegate != null)
                            {
                                // The old list is cleared only when a create delegate exists, so
                                // results are never cleared without being replaced.
                                if (_sendToSortCommandConfigSettings.ClearPreviousSortResultsOption && (clearProductionGroupListDelegate != null))
                                {
                                    clearProductionGroupListDelegate();
                                }

                                createProductionGroupListDelegate(productionGroupIds);
                            }
                        }
                    }
                    }
                    finally
                    {
                        ReleaseStructureAndProductionGroupsLocks(entityLockList);
                    }
                }
                else
                {
                    // acquire the list of items to sort; add them in the list of items
                    IEnumerable<IProductionItem> items = AddItemsToSortList(contextParts, itemsToExclude, false, _sendToSortCommandConfigSettings.SeparateTrussRunsOption);

                    if (items.Any())
                    {
                        // create the sort method common data
                        ProductionSortMethodCommonData commonData = CreateProductionSortMethodCommonData(sortSchemeId, items);

                        // create the sorted entity groups
                        IEnumerable<IProductionEntityGroup> sortedEntityResult = _sortProvider.PerformEntitySort(commonData, true);

                        if (sortedEntityResult != null)
                        {
                            FixupComponentItemDataInSortedEntityGroups(sortedEntityResult, false);
                            ApplyCombiningGroupSettingsToSortedEntities(sortedEntityResult);

                            // clear the current sorted entity list, add the new sorted entity groups
                            if (createProductionSortedEntityListDelegate != null)
                            {
                                if (_sendToSortCommandConfigSettings.ClearPreviousSortResultsOption && (clearProductionSortedEntityListDelegate != null))
                                {
                                    clearProductionSortedEntityListDelegate();
                                }

                                // An empty result is not passed to the create delegate, but the
                                // old list may already have been cleared.
                                if (sortedEntityResult.Any())
                                {
                                    createProductionSortedEntityListDelegate(sortedEntityResult);
                                }
                            }
                        }
                    }
                }
            }

            // only generate member sort if we are supposed to 
            if (_sendToSortCommandConfigSettings.MemberSortOption || _sendToSortCommandConfigSettings.FileOutputOption)
            {
                // create the production groups list (contextParts) using the production group context ids
                List<DataContextPart> productionGroupDataContext = new List<DataContextPart>();

                IEnumerable<long> idList = null;

                // if a list of new production groups was requested, get the list of group ids that were created
                if (getProductionGroupIDsDelegate != null)
                {
                    idList = getProductionGroupIDsDelegate();
                }

                if (idList != null && idList.Any())
                {
                    foreach (long id in idList)
                    {
                        productionGroupDataContext.Add(new DataContextPart(DataContextType.ProductionGroupIDCollection, id.ToString(), DataContextValueType.Id));
                    }
                }
                else
                {
                    // With no group ids, the member sort runs on the original selection, including
                    // any production group parts.
                    productionGroupDataContext.AddRange(contextParts);
                }

                // acquire the list of items to sort; add them in the list of items
                IEnumerable<IProductionItem> items = AddItemsToSortList(productionGroupDataContext, itemsToExclude, false, false);

                if (items.Any())
                {
                    // create the sort method common data
                    ProductionSortMethodCommonData commonData = CreateProductionSortMethodCommonData(sortSchemeId, items);

                    // create a single sort option info
                    Guid? singleSortFileId = null;
                    if (_sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed && _sendToSortCommandConfigSettings.UseSingleSortOption)
                    {
                        // The scheme name and the single sort name are both needed, because the
                        // single sort file is looked up within that scheme.
                        singleSortFileId = FindSingleSortFileIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedSortSchemeName, _sendToSortCommandConfigSettings.SelectedSingleSortName);
                    }

                    // create the output to device sort option info
                    Guid? outputDeviceId = null;
                    if (_sendToSortCommandConfigSettings.IsOutputToDeviceAllowed && _sendToSortCommandConfigSettings.OutputToDeviceOption)
                    {
                        outputDeviceId = FindOutputDeviceIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedOutputDeviceName);
                    }

                    // Create the member sort or the file output
                    if (_sendToSortCommandConfigSettings.MemberSortOption)
                    {
                        // A missing single sort file or device is passed as Guid.Empty, which the
                        // provider reads as "none".
                        result = _sortProvider.PerformMemberSort(commonData, _sendToSortCommandConfigSettings.FileOutputOption, singleSortFileId ?? Guid.Empty, outputDeviceId ?? Guid.Empty);
                        // The sorted member list is cleared only after the sort completes. If the
                        // sort throws, the old list is kept.
                        if (_sendToSortCommandConfigSettings.ClearPreviousSortResultsOption && (clearProductionSortedMemberListDelegate != null))
                        {
                            clearProductionSortedMemberListDelegate();
                        }
                    }
                    else if (_sendToSortCommandConfigSettings.FileOutputOption)
                    {
                        // File output alone discards the sort result, so the method returns the
                        // empty list created at the start.
                        _sortProvider.PerformMemberSort(commonData, _sendToSortCommandConfigSettings.FileOutputOption, singleSortFileId ?? Guid.Empty, outputDeviceId ?? Guid.Empty);
                    }

                    FixupComponentItemDataInSortedMembers(result);
                }
            }

            return result;
        }
        #endregion

        #region Private Methods - Send to Sort Operation

        /// <summary>
        /// Removes the structure collection context when it is the only one and other context data is present.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <returns>The data context parts to process.</returns>
        [SuppressMessage("Style", "IDE0046:Convert to conditional expression", Justification = "Reviewed. Suppression is OK here.")]
        private IEnumerable<DataContextPart> ValidateDataContextCollection(IEnumerable<DataContextPart> currentDataSelection)
        {
            // Only a single structure collection part is dropped, and only when other parts are
            // present. Two or more such parts are kept.
            if (currentDataSelection.Count(dc => dc.ContextType == DataContextType.StructureIDCollection) == 1)
            {
                if (currentDataSelection.Any(dc => dc.ContextType != DataContextType.StructureIDCollection))
                {
                    return currentDataSelection.Where(dc => dc.ContextType != DataContextType.StructureIDCollection);
                }
            }

            return currentDataSelection;
        }

        /// <summary>
        /// Inialize the current instance of ProductionSortProvider
        /// </summary>
        private static void InitializeSortProvider()
        {
            if (_sortProvider != null)
            {
                return;
            }

            // Searches the root folder for assemblies matching "LormeNix.*Sort*.dll". Finding none
            // leaves the provider null, which disables the command instead of throwing.
            IEnumerable<IProductionSortProvider> sortProviders = TypeSearcher.GetInstancesFromRootFolder<IProductionSortProvider>(new[] { "LormeNix.*Sort*.dll" });
            if (sortProviders != null && sortProviders.Any())
            {
                int sortProviderCount = sortProviders.Count();
                // Exactly one provider is allowed. With two or more there is no way to know which
                // to use, so the static constructor fails.
                if (sortProviderCount != 1)
                {
                    throw new ApplicationException(string.Format(Resources.Exception_TooManySortProvidersFound, nameof(IProductionSortProvider), sortProviderCount));
                }

                _sortProvider = sortProviders.First();
            }
        }
        #endregion
    }
}
