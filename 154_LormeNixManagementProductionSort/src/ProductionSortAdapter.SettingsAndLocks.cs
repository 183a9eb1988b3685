/*
 * Supports the production sort adapter's send-to-sort command: it fills the settings' selectable
 * value lists from the current sort provider, reads typed values from a settings dictionary, and
 * reconciles the shared _sendToSortCommandConfigSettings with what the provider supports and with
 * the working data contexts. It also caches the framing model id and path. It locks the order
 * transaction and production groups reached from each context, and releases those locks. The
 * class-level fields _sortProvider, _currentFacilityId, _sendToSortCommandConfigSettings and
 * _sendToSortCommandConfigSettingDefinitions are shared state here, so the provider and facility
 * must be set before the list and validation methods run.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Integration.Production;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Infrastructure.LogonComponent;

using SettingsHelper = LormeNix.Reporting.ReportEngine.CustomReportItems.CriSettingsHelper;


#endregion

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        #region Private Methods
        /// <summary>
        /// Method to get Production Sort Provider (PSP) collections
        /// </summary>
        /// <param name="sortFileNames"></param>
        /// <param name="sortSchemeNames"></param>
        /// <param name="combiningGroupNames"></param>
        /// <param name="outputDeviceNames"></param>
        private static void GetSortProviderCollectionNames(List<string> sortFileNames, List<string> sortSchemeNames, List<string> combiningGroupNames, List<string> outputDeviceNames)
        {
            // Sort files are fetched on every call, with string.Empty as the scheme argument. Only
            // each pair's Value is kept, ordered with the shared _intelligentStringComparer.
            IEnumerable<IdValuePair> sortFilesInScheme = _sortProvider.GetSortFilesInScheme(_currentFacilityId, string.Empty);
            sortFileNames.AddRange(sortFilesInScheme.Select(file => file.Value).OrderBy(s => s, _intelligentStringComparer));
            // The blank entry is inserted after sorting so it always sits at index 0, giving e.g.
            // ["", first, second, ...] as the list of choices.
            sortFileNames.Insert(0, string.Empty);

            // The scheme list is filled when either single or multi-scheme sorting is supported,
            // and both capability flags are passed to GetSortSchemes. When neither is supported,
            // the list stays completely empty, without even the blank first entry.
            if (_sortProvider.SupportsSortSchemes || _sortProvider.SupportsSortMultiSchemes)
            {
                IEnumerable<IdValuePair> sortSchemes = _sortProvider.GetSortSchemes(_currentFacilityId, _sortProvider.SupportsSortSchemes, _sortProvider.SupportsSortMultiSchemes);
                sortSchemeNames.AddRange(sortSchemes.Select(scheme => scheme.Value).OrderBy(s => s, _intelligentStringComparer));
                sortSchemeNames.Insert(0, string.Empty);
            }

            // Combining groups are listed only when the provider supports them; otherwise the list
            // stays empty.
            if (_sortProvider.SupportsCombiningGroups)
            {
                IEnumerable<IdValuePair> combiningGroups = _sortProvider.GetCombiningGroups(_currentFacilityId);
                combiningGroupNames.AddRange(combiningGroups.Select(group => group.Value).OrderBy(s => s, _intelligentStringComparer));
                combiningGroupNames.Insert(0, string.Empty);
            }

            // Output devices come from the provider's production workstations for the current
            // facility, again sorted with a leading blank.
            if (_sortProvider.SupportsOutputToDevice)
            {
                IEnumerable<IdValuePair> productionWorkstations = _sortProvider.GetProductionWorkstations(_currentFacilityId);
                outputDeviceNames.AddRange(productionWorkstations.Select(device => device.Value).OrderBy(s => s, _intelligentStringComparer));
                outputDeviceNames.Insert(0, string.Empty);
            }
        }

        /// <summary>
        /// Method to refresh the information available in the SendToSortCommandSettingsDefintions Single Parameter
        /// </summary>
        private void RefreshSendToSortCommandSettingDefinitions()
        {
            // Fresh lists on every call, so the definitions receive the provider's current state
            // rather than values left from an earlier refresh.
            var sortFileNames = new List<string>();
            var sortSchemeNames = new List<string>();
            var combiningGroupNames = new List<string>();
            var outputDeviceNames = new List<string>();

            // The helper fills these four lists in place; any list for an unsupported feature
            // comes back empty.
            GetSortProviderCollectionNames(sortFileNames, sortSchemeNames, combiningGroupNames, outputDeviceNames);

            // Definitions are found by comparing Name with resource strings; if no definition
            // matches, that list is skipped without error.
            CriSettingDefinition file = _sendToSortCommandConfigSettingDefinitions.FirstOrDefault(d => d.Name == Properties.Resources.SendToSortCommandConfigSettings_SelectedSingleSortFileName);

            if (file != null)
            {
                // Clear before AddRange replaces the choices rather than appending, so repeated
                // refreshes do not duplicate entries.
                file.SelectFromValues.Clear();
                file.SelectFromValues.AddRange(sortFileNames);
            }

            CriSettingDefinition scheme = _sendToSortCommandConfigSettingDefinitions.FirstOrDefault(d => d.Name == Properties.Resources.SendToSortCommandConfigSettings_SelectedSortSchemeName);
            if (scheme != null)
            {
                scheme.SelectFromValues.Clear();
                scheme.SelectFromValues.AddRange(sortSchemeNames);
            }

            CriSettingDefinition combiningGroup = _sendToSortCommandConfigSettingDefinitions.FirstOrDefault(d => d.Name == Properties.Resources.SendToSortCommandConfigSettings_SelectedCombiningGroupName);
            if (combiningGroup != null)
            {
                combiningGroup.SelectFromValues.Clear();
                combiningGroup.SelectFromValues.AddRange(combiningGroupNames);
            }

            // This definition receives the output device names gathered above.
            CriSettingDefinition key = _sendToSortCommandConfigSettingDefinitions.FirstOrDefault(d => d.Name == Properties.Resources.SendToSortCommandConfigSettings_SelectedOutputDeviceName);
            if (key != null)
            {
                key.SelectFromValues.Clear();
                key.SelectFromValues.AddRange(outputDeviceNames);
            }
        }

        /// <summary>
        /// Cache Framing Model Path and Framing Model Identification
        /// </summary>
        /// <param name="modelId">Model Identification</param>
        /// <returns>True if framing model found; otherwise, False</returns>
        private bool InitialiseFramingModelData(Guid modelId)
        {
            // The model path is resolved from the id before anything is cached, so the cache is
            // only updated once the file is confirmed.
            string filePath = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
            // When the file does not exist, both cached values are cleared rather than left
            // pointing at a previously loaded model.
            if (!FileSystemLogger.File.Exists(filePath, "InitialiseFramingModelData"))
            {
                ResetFramingModelInfo();
                return false;
            }
            // Id and path are set together only on success, keeping the pair consistent.
            _currentFramingModelId = modelId;
            _currentFramingModelPath = filePath;
            return true;
        }

        /// <summary>
        /// Resets the Cached Framing model and Framing Model Path
        /// </summary>
        private void ResetFramingModelInfo()
        {
            // Guid.Empty and string.Empty together mark that no framing model is cached.
            _currentFramingModelId = Guid.Empty;
            _currentFramingModelPath = string.Empty;
        }

        /// <summary>
        /// Method to get the given boolean setting value from the given dictionary of settings
        /// </summary>
        /// <param name="settingName">settings name in the form of a string</param>
        /// <param name="settings">a dictionary of available settings</param>
        /// <returns>calculated boolean setting value</returns>
        private bool ParseBooleanFromSetting(string settingName, Dictionary<string, object> settings)
        {
            // The lookup is given both the passed dictionary and
            // _sendToSortCommandConfigSettingDefinitions, so the value may come from either.
            object value = SettingsHelper.GetSettingValue(settingName, settings, _sendToSortCommandConfigSettingDefinitions);

            if (value == null)
            {
                // A setting that resolves to null reads as false.
                return false;
            }

            // The value is turned to text first, so EvalSettingValue always receives a string
            // whatever type the dictionary held; its result is cast to bool.
            return (bool)SettingsHelper.EvalSettingValue(value.ToString(), SettingValueType.Boolean);
        }

        /// <summary>
        /// Method to get the given string setting value from the given dictionary of settings
        /// </summary>
        /// <param name="settingName">settings name in the form of a string</param>
        /// <param name="settings">a dictionary of available settings</param>
        /// <returns>calculated string setting value</returns>
        private string ParseStringFromSetting(string settingName, Dictionary<string, object> settings)
        {
            object value = SettingsHelper.GetSettingValue(settingName, settings, _sendToSortCommandConfigSettingDefinitions);

            if (value == null)
            {
                // A setting that resolves to null reads as an empty string rather than null.
                return string.Empty;
            }

            // Same text round trip as the boolean parser, with the evaluated result cast to
            // string.
            return (string)SettingsHelper.EvalSettingValue(value.ToString(), SettingValueType.String);
        }

        /// <summary>
        /// Method to validate send to sort command settings and to adjust them if necessary
        /// </summary>
        /// <param name="workingDataContexts"> Parameter options if pre checks are needed <para> DataContexts that may determine prechecks </para> </param>
        private void ValidateSendToSortCommandSettings(IEnumerable<DataContextPart> workingDataContexts)
        {
            // Without a sort provider, the settings are left exactly as they are.
            if (_sortProvider == null)
            {
                return;
            }

            //Set disallowed settings based on the Sort Provider
            if (!_sortProvider.SupportsSortSchemes)
            {
                // When a capability is missing, both the display flag and the option value are
                // cleared, so the option is neither shown nor applied.
                _sendToSortCommandConfigSettings.DisplayIncludeSchemesOption = false;
                _sendToSortCommandConfigSettings.IncludeSchemesOption = false;
            }
            if (!_sortProvider.SupportsSortMultiSchemes)
            {
                _sendToSortCommandConfigSettings.DisplayIncludeMultiSchemesOption = false;
                _sendToSortCommandConfigSettings.IncludeMultiSchemesOption = false;
            }
            if (!_sortProvider.SupportsEntitySorts)
            {
                _sendToSortCommandConfigSettings.DisplayEntitySortOption = false;
                _sendToSortCommandConfigSettings.EntitySortOption = false;

                // Missing entity sorts also remove production group creation and separate truss
                // runs, the same options the cascade below ties to EntitySortOption.
                _sendToSortCommandConfigSettings.DisplayCreateProductionGroupsOption = false;
                _sendToSortCommandConfigSettings.CreateProductionGroupsOption = false;
                _sendToSortCommandConfigSettings.IsProductionGroupCreationAllowed = false;
                _sendToSortCommandConfigSettings.IsSeparateTrussRunsAllowed = false;
                _sendToSortCommandConfigSettings.DisplaySeparateTrussRunsOption = false;
                _sendToSortCommandConfigSettings.SeparateTrussRunsOption = false;
            }
            if (!_sortProvider.SupportsMemberSorts)
            {
                _sendToSortCommandConfigSettings.DisplayMemberSortOption = false;
                _sendToSortCommandConfigSettings.MemberSortOption = false;
            }
            if (!_sortProvider.SupportsFileOutput)
            {
                _sendToSortCommandConfigSettings.DisplayFileOutputOption = false;
                _sendToSortCommandConfigSettings.FileOutputOption = false;
                _sendToSortCommandConfigSettings.IsFileOutputAllowed = false;

                // Missing file output also removes single sort and output to device; the two
                // checks that follow clear the same flags again when their own capability is
                // missing, which has no further effect.
                _sendToSortCommandConfigSettings.DisplayUseSingleSortOption = false;
                _sendToSortCommandConfigSettings.UseSingleSortOption = false;
                _sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed = false;

                _sendToSortCommandConfigSettings.DisplayOutputToDeviceOption = false;
                _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
                _sendToSortCommandConfigSettings.IsOutputToDeviceAllowed = false;
            }
            if (!_sortProvider.SupportsSingleSortFileOutput)
            {
                _sendToSortCommandConfigSettings.DisplayUseSingleSortOption = false;
                _sendToSortCommandConfigSettings.UseSingleSortOption = false;
                _sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed = false;
            }
            if (!_sortProvider.SupportsOutputToDevice)
            {
                _sendToSortCommandConfigSettings.DisplayOutputToDeviceOption = false;
                _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
                _sendToSortCommandConfigSettings.IsOutputToDeviceAllowed = false;
            }

            //disable sub-options accordingly
            if (!_sendToSortCommandConfigSettings.EntitySortOption)
            {
                // This cascade runs after the capability step, so a parent option that was
                // switched off there, or was already off in the stored settings, also clears its
                // children.
                _sendToSortCommandConfigSettings.CreateProductionGroupsOption = false;
                _sendToSortCommandConfigSettings.SeparateTrussRunsOption = false;
            }
            if (!_sendToSortCommandConfigSettings.DisplaySortSchemeSelection)
            {
                // Only the display flags are cleared here; the stored IncludeSchemesOption and
                // IncludeMultiSchemesOption values are kept.
                _sendToSortCommandConfigSettings.DisplayIncludeSchemesOption = false;
                _sendToSortCommandConfigSettings.DisplayIncludeMultiSchemesOption = false;
            }
            if (!_sendToSortCommandConfigSettings.FileOutputOption)
            {
                _sendToSortCommandConfigSettings.UseSingleSortOption = false;
                _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
            }

            //Now fetch provider and perform default vs provider checks
            Guid? sortSchemeId = FindSortSchemeIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedSortSchemeName);
            // DisplaySortDialog is only ever set to true in this method, never back to false, so
            // any failed lookup below leaves it set.
            if (!sortSchemeId.HasValue)
            {
                _sendToSortCommandConfigSettings.DisplaySortDialog = true;
            }
            if (_sendToSortCommandConfigSettings.UseSingleSortOption)
            {
                // The single sort file is looked up by both the selected scheme name and the
                // single sort name.
                Guid? singleSortFileId = FindSingleSortFileIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedSortSchemeName, _sendToSortCommandConfigSettings.SelectedSingleSortName);
                if (!singleSortFileId.HasValue)
                {
                    _sendToSortCommandConfigSettings.DisplaySortDialog = true;
                }
            }
            if (_sendToSortCommandConfigSettings.OutputToDeviceOption)
            {
                // The device lookup runs before the conflict rule below, so a device name that
                // cannot be found can set DisplaySortDialog even though device output is then
                // turned off.
                Guid? deviceId = FindOutputDeviceIdFromSortProvider(_sendToSortCommandConfigSettings.SelectedOutputDeviceName);
                if (!deviceId.HasValue)
                {
                    _sendToSortCommandConfigSettings.DisplaySortDialog = true;
                }
            }
            // Example: UseSingleSortOption true, OutputToDeviceOption true, device name not found
            // → DisplaySortDialog becomes true, then OutputToDeviceOption becomes false and the
            // device name "".
            if (_sendToSortCommandConfigSettings.UseSingleSortOption && _sendToSortCommandConfigSettings.OutputToDeviceOption)
            {
				//By default if single sort and output to device are selected then file ouput takes precedence, no output to device sort is performed
                _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
                _sendToSortCommandConfigSettings.SelectedOutputDeviceName = string.Empty;
            }
            
            // Context specific: if the working data contexts contains materialBilling contexts, make sure file output is unchecked.
            if (workingDataContexts != null)
            {
                // The context rules run last, so they override everything decided above. Note that
                // the Display flags are not cleared here; only the allowed flags and option values
                // change.
                if (workingDataContexts.Any(dc => dc.ContextType == DataContextType.Invoicing))
                {
                    _sendToSortCommandConfigSettings.IsFileOutputAllowed = false;
                    _sendToSortCommandConfigSettings.FileOutputOption = false;

                    _sendToSortCommandConfigSettings.IsProductionGroupCreationAllowed = false;
                    _sendToSortCommandConfigSettings.CreateProductionGroupsOption = false;

                    _sendToSortCommandConfigSettings.UseSingleSortOption = false;
                    _sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed = false;
                    _sendToSortCommandConfigSettings.IsSeparateTrussRunsAllowed = false;

                    _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
                    _sendToSortCommandConfigSettings.IsOutputToDeviceAllowed = false;
                }

                // Banding pack, production group or delivery group contexts only block separate
                // truss runs; the other options are untouched.
                if (workingDataContexts.Any(dc => dc.ContextType == DataContextType.BandingPack || dc.ContextType == DataContextType.ProductionGroup || dc.ContextType == DataContextType.DeliveryGroup))
                {
                    _sendToSortCommandConfigSettings.IsSeparateTrussRunsAllowed = false;
                }

                if (workingDataContexts.Any(dc => dc.ContextType == DataContextType.Transaction))
                {
                    // Only the first Transaction context is examined. If its order transaction
                    // holds more than one structure (e.g. Count() = 2), the same restrictions as
                    // for invoicing apply.
                    var orderTransactionContext = workingDataContexts.FirstOrDefault(dc => dc.ContextType == DataContextType.Transaction);
                    if (orderTransactionContext != null)
                    {
                        var orderTransaction = GetOrderTransactionFromDataContextPart(orderTransactionContext);
                        if (orderTransaction != null && orderTransaction.Structures.Count() > 1)
                        {
                            _sendToSortCommandConfigSettings.IsFileOutputAllowed = false;
                            _sendToSortCommandConfigSettings.FileOutputOption = false;

                            _sendToSortCommandConfigSettings.IsProductionGroupCreationAllowed = false;
                            _sendToSortCommandConfigSettings.CreateProductionGroupsOption = false;

                            _sendToSortCommandConfigSettings.UseSingleSortOption = false;
                            _sendToSortCommandConfigSettings.IsSingleSortFileOutputAllowed = false;
                            _sendToSortCommandConfigSettings.IsSeparateTrussRunsAllowed = false;

                            _sendToSortCommandConfigSettings.OutputToDeviceOption = false;
                            _sendToSortCommandConfigSettings.IsOutputToDeviceAllowed = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to validate the context and lock the structures + production groups in order to perform the SendToSort for the gvieen contexts
        /// </summary>
        /// <param name="contexts">contexts to be checked and locked</param>
        /// <param name="lockSuccessful">flag determining CLIENT SIDE lock outcome</param>
        /// <returns>locked entities</returns>
        private IList<EntityLock> ValidateContextAndLockStructureAndProductionGroups(IEnumerable<DataContextPart> contexts, out bool lockSuccessful)
        {
            // The flag starts true and is passed by ref to every helper; this method never sets it
            // back, so any change a helper makes carries over to the remaining contexts and to the
            // caller.
            lockSuccessful = true;
            // One list collects the locks for all contexts, and it is returned whatever the flag
            // ends up as; it is the input that ReleaseStructureAndProductionGroupsLocks takes.
            List<EntityLock> lockedEntities = new List<EntityLock>();

            foreach (DataContextPart context in contexts)
            {
                switch (context.ContextType)
                {
                    case DataContextType.ProductionGroup:
                        AddLocksForProductionGroupToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.DeliveryGroup:
                        AddLocksForDeliveryGroupToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.Structure:
                        AddLocksForStructureToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.Set:
                        AddLocksForSetToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.Item:
                        AddLocksForItemToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.Invoicing:
                        AddLocksForInvoiceGroupToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    case DataContextType.Transaction:
                        AddLocksForOrderTransactionToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    // Select, FramingModel, DeliveryGroupRange and OrderTransactionRange contexts
                    // add no locks.
                    case DataContextType.Select:
                        break;
                    case DataContextType.FramingModel:
                        break;
                    case DataContextType.DeliveryGroupRange:
                        break;
                    case DataContextType.OrderTransactionRange:
                        break;
                    case DataContextType.BandingPack:
                        AddLocksForBandingPackToLockList(context, lockedEntities, ref lockSuccessful);
                        break;
                    // Unlisted context types are skipped; continue acts the same as break here
                    // because nothing follows the switch.
                    default:
                        continue;
                }
            }

            return lockedEntities;
        }

        /// <summary>
        /// Method to release locked structures and production groups
        /// </summary>
        /// <param name="entityLocks"></param>
        private void ReleaseStructureAndProductionGroupsLocks(IEnumerable<EntityLock> entityLocks)
        {
            // A null list is accepted and does nothing.
            if (entityLocks == null)
            {
                return;
            }

            foreach (EntityLock entityLock in entityLocks)
            {
                // Locks are released one at a time, in the order of the sequence.
                LockHelper.UnlockEntity(entityLock);
            }
        }

        private void AddLocksForOrderTransactionToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            // If the context part does not resolve to an order transaction, no lock is added and
            // the flag is left untouched.
            var orderTransaction = GetOrderTransactionFromDataContextPart(dcPart);
            if (orderTransaction == null)
            {
                return;
            }

            // With structure and pg both null, the whole order transaction is the starting point
            // for locking.
            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: null, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        private void AddLocksForStructureToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            // Each helper below walks from its entity up to the owning order transaction and then
            // makes the same locking call.
            var structure = GetStructureFromDataContextPart(dcPart);
            if (structure == null)
            {
                return;
            }

            // The order transaction is fetched by the structure's TransactionsId.
            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);

            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: structure, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        private void AddLocksForSetToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var set = GetSetFromDataContextPart(dcPart);
            if (set == null)
            {
                return;
            }

            // A set reaches its structure through StructureId; if that structure is not found, the
            // set adds no locks.
            var structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(set.StructureId);

            if (structure == null)
            {
                return;
            }

            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);

            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: structure, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        private void AddLocksForItemToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var item = GetItemFromDataContextPart(dcPart);
            if (item == null)
            {
                return;
            }


            // An item reaches its structure through StructureId in the same way as a set.
            var structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(item.StructureId);

            if (structure == null)
            {
                return;
            }

            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);

            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: structure, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        private void AddLocksForProductionGroupToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var pg = GetProductionGroupFromDataContextPart(dcPart);
            if (pg == null)
            {
                return;
            }

            // A production group reaches its structure through
            // GroupManagerBC.GetStructureContainingGroup; if none is found, it adds no locks.
            var structure = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetStructureContainingGroup(pg);

            if (structure == null)
            {
                return;
            }

            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);

            // The pg argument is passed as null here as well, so this call has the same form as
            // the one made for a structure context.
            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: structure, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        private void AddLocksForDeliveryGroupToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var dg = GetDeliveryGroupFromDataContextPart(dcPart);
            if (dg == null)
            {
                return;
            }

            // A delivery group uses the same containing-structure lookup as a production group.
            var structure = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetStructureContainingGroup(dg);
            if (structure == null)
            {
                return;
            }

            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);

            LockOrderTransactionAndAllProductionGroups(orderTransaction: orderTransaction, structure: structure, pg: null, entityLocks: entityLocks, lockSuccessful: ref lockSuccessful);
        }

        #endregion
    }
}
