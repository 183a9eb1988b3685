/*
 * Builds two kinds of state for the sort adapter: the list of setting definitions for the
 * send-to-sort command, and the manufacturing facility in use. The settings list depends on which
 * features the static _sortProvider reports. Most features add a pair of entries: a "show" boolean
 * in the display-options group, and a default value in the default-settings group. Name-choice
 * settings take their allowed values from lists filled by GetSortProviderCollectionNames.
 * InitializeFacility goes from the first working data context to a structure or order transaction
 * and reads its facility id. It falls back to the home facility, and leaves the result in
 * _currentFacility and _currentFacilityId for the rest of the partial class.
 */
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Win32;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.Exceptions;
using LormeNix.Management.ProductionSortAdapter.Properties;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter

    {
        /// <summary>
        /// Rebuilds _sendToSortCommandConfigSettingDefinitions from the provider's capability
        /// flags, in a fixed order: description, show-dialog, schemes, entity sorts, member sorts,
        /// file output, single sort file, combining groups, clear-previous, output device. With
        /// every flag true the list ends with 28 entries (2 + 6 + 6 + 2 + 2 + 3 + 2 + 2 + 3). With
        /// every flag false it ends with only the 4 unconditional ones: description, show-dialog
        /// and the clear-previous pair.
        /// </summary>
        private static void InitializeSendToSortCommandSettings()
        {
            // A fresh list replaces any earlier one on each call, so repeated calls do not stack
            // up duplicate definitions, and readers never see null.
            _sendToSortCommandConfigSettingDefinitions = new List<CriSettingDefinition>();

            // With no provider the list is left empty rather than null, so no send-to-sort
            // settings exist at all, not even the unconditional ones below.
            if (_sortProvider == null)
            {
                return;
            }

            // These four lists become the allowed-value choices of the scheme, single-sort-file,
            // combining-group and output-device name settings. Each list is used only if its
            // matching capability flag adds that setting.
            List<string> allSortFileNames = new List<string>();
            List<string> allSortSchemeNames = new List<string>();
            List<string> allCombiningGroupNames = new List<string>();
            List<string> allOutputDeviceNames = new List<string>();

            // The lists start empty and are passed to GetSortProviderCollectionNames before any
            // definition is built. Whatever it leaves in them is what the string settings later
            // offer as choices.
            GetSortProviderCollectionNames(allSortFileNames, allSortSchemeNames, allCombiningGroupNames, allOutputDeviceNames);

            // Always added: a free-text string setting with no choice list (null) and an empty
            // default.
            _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                Resources.SendToSortCommandConfigSettings_Description,
                Resources.SendToSortCommandConfigSettings_DescriptionDescription,
                Reporting.ReportEngine.Integration.SettingValueType.String,
                null, String.Empty));

            // Defaults are passed as the strings "True" and "False", not as bool values, matching
            // the SettingValueType given alongside them.
            _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                Resources.SendToSortCommandConfigSettings_ShowSortDialog,
                Resources.SendToSortCommandConfigSettings_ShowSortDialogDescription,
                Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                null,
                "True"));

            // Sort schemes
            if (_sortProvider.SupportsSortSchemes || _sortProvider.SupportsSortMultiSchemes)
            {
                // Either scheme flag is enough to add the scheme selection pair. For example, a
                // provider with only multi-schemes adds this entry, the next one, and the two
                // multi-scheme entries, but skips the include-schemes pair.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowSortSchemeSelection,
                    Resources.SendToSortCommandConfigSettings_ShowSortSchemeSelectionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                // Its choices come from allSortSchemeNames, and its default is an empty string.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_SelectedSortSchemeName,
                    Resources.SendToSortCommandConfigSettings_SelectedSortSchemeNameDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.String,
                    allSortSchemeNames,
                    String.Empty));

                // Nested check: the include-schemes pair needs plain scheme support, not just
                // either flag.
                if (_sortProvider.SupportsSortSchemes)
                {
                    _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                        Resources.SendToSortCommandConfigSettings_ShowIncludeSchemesOption,
                        Resources.SendToSortCommandConfigSettings_ShowIncludeSchemesOptionDescription,
                        Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                        null,
                        "True"));

                    _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                        Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                        Resources.SendToSortCommandConfigSettings_IncludeSchemesOption,
                        Resources.SendToSortCommandConfigSettings_IncludeSchemesOptionDescription,
                        Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                        null,
                        "True"));
                }

                // Checked separately from the block above, so a provider with both flags gets both
                // include pairs: six scheme entries in all.
                if (_sortProvider.SupportsSortMultiSchemes)
                {
                    _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                        Resources.SendToSortCommandConfigSettings_ShowIncludeMultiSchemesOption,
                        Resources.SendToSortCommandConfigSettings_ShowIncludeMultiSchemesOptionDescription,
                        Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                        null,
                        "True"));

                    _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                        Resources.SendToSortCommandConfigSettings_IncludeMultiSchemesOption,
                        Resources.SendToSortCommandConfigSettings_IncludeMultiSchemesOptionDescription,
                        Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                        null,
                        "True"));
                }
            }

            // Entity sorts
            if (_sortProvider.SupportsEntitySorts)
            {
                // Entity sorts add three show/default pairs: entity sort, create production
                // groups, and separate truss runs. Each show entry defaults to "True" and each
                // value entry to "False".
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowEntitySortOption,
                    Resources.SendToSortCommandConfigSettings_ShowEntitySortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_EntitySortOption,
                    Resources.SendToSortCommandConfigSettings_EntitySortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowCreateProductionGroupsOption,
                    Resources.SendToSortCommandConfigSettings_ShowCreateProductionGroupsOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_CreateProductionGroupsOption,
                    Resources.SendToSortCommandConfigSettings_CreateProductionGroupsOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowSeparateTrussRunsOption,
                    Resources.SendToSortCommandConfigSettings_ShowSeparateTrussRunsOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                // Like the other two value entries in this block, separate truss runs starts off
                // ("False") but its checkbox is shown.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_SeparateTrussRunsOption,
                    Resources.SendToSortCommandConfigSettings_SeparateTrussRunsOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));
            }

            // Member sorts
            if (_sortProvider.SupportsMemberSorts)
            {
                // Unlike the entity-sort option, the member-sort value itself defaults to "True".
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowMemberSortOption,
                    Resources.SendToSortCommandConfigSettings_ShowMemberSortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_MemberSortOption,
                    Resources.SendToSortCommandConfigSettings_MemberSortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));
            }

            //File output
            if (_sortProvider.SupportsFileOutput)
            {
                // Both the show flag and the value default to "True" when the provider can write
                // files.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowFileOutputOption,
                    Resources.SendToSortCommandConfigSettings_ShowFileOutputOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_FileOutputOption,
                    Resources.SendToSortCommandConfigSettings_FileOutputOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));
            }

            // Single sort file output
            if (_sortProvider.SupportsSingleSortFileOutput)
            {
                // This block adds three entries. Its show flag defaults to "False", unlike most
                // show flags, so the option is hidden unless configured.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowUseSingleSortOption,
                    Resources.SendToSortCommandConfigSettings_ShowUseSingleSortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_UseSingleSortOption,
                    Resources.SendToSortCommandConfigSettings_UseSingleSortOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                // Picks which file the single-sort option uses. Its choices come from
                // allSortFileNames, and its default is an empty string.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_SelectedSingleSortFileName,
                    Resources.SendToSortCommandConfigSettings_SelectedSingleSortFileNameDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.String,
                    allSortFileNames,
                    String.Empty));
            }

            // Combining groups
            if (_sortProvider.SupportsCombiningGroups)
            {
                // Its choices come from allCombiningGroupNames, which feeds the name setting
                // below.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowCombiningGroupSelection,
                    Resources.SendToSortCommandConfigSettings_ShowCombiningGroupSelectionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "True"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_SelectedCombiningGroupName,
                    Resources.SendToSortCommandConfigSettings_SelectedCombiningGroupNameDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.String,
                    allCombiningGroupNames,
                    String.Empty));
            }

            // Added regardless of provider flags. The show flag defaults to "False" while the
            // value below defaults to "True", so by default previous results are cleared without
            // the option being shown.
            _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                Resources.SendToSortCommandConfigSettings_ShowClearPreviousSortResultsOption,
                Resources.SendToSortCommandConfigSettings_ShowClearPreviousSortResultsOptionDescription,
                Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                null,
                "False"));

            _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                Resources.SendToSortCommandConfigSettings_ClearPreviousSortResultsOption,
                Resources.SendToSortCommandConfigSettings_ClearPreviousSortResultsOptionDescription,
                Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                null,
                "True"));

            // Output to Device
            if (_sortProvider.SupportsOutputToDevice)
            {
                // Three entries: a hidden show flag, a value that starts off, and a device name
                // chosen from allOutputDeviceNames. All three defaults are "False" or empty.
                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(Resources.SendToSortCommandConfigSettings_DisplayOptionsGroup,
                    Resources.SendToSortCommandConfigSettings_ShowOutputToDeviceOption,
                    Resources.SendToSortCommandConfigSettings_ShowOutputToDeviceOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_OutputToDeviceOption,
                    Resources.SendToSortCommandConfigSettings_OutputToDeviceOptionDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.Boolean,
                    null,
                    "False"));

                _sendToSortCommandConfigSettingDefinitions.Add(new CriSettingDefinition(
                    Resources.SendToSortCommandConfigSettings_DefaultSettingsGroup,
                    Resources.SendToSortCommandConfigSettings_SelectedOutputDeviceName,
                    Resources.SendToSortCommandConfigSettings_SelectedOutputDeviceNameDescription,
                    Reporting.ReportEngine.Integration.SettingValueType.String,
                    allOutputDeviceNames,
                    String.Empty));
            }
        }

        /// <summary>
        /// Sets _currentFacility and _currentFacilityId from the first working data context. Group,
        /// set and item contexts lead to a structure. Invoice-group and transaction contexts lead
        /// to an order transaction. That entity's ManufacturingFacilityId is used when it is
        /// present and not Guid.Empty; otherwise the home facility is used.
        /// </summary>
        private void InitializeFacility(IEnumerable<Reporting.ReportEngine.DataContext.DataContextPart> workingDataContexts)
        {
            // Stays null when there are no contexts, when the context type is unhandled, or when
            // no entity is found. Any of these sends control to the home-facility branch.
            Guid? currentFacilityId = null;

            // Only the first part is examined; any further context parts have no effect on the
            // chosen facility.
            if (workingDataContexts != null && workingDataContexts.Any())
            {
                ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure = null;
                ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction = null;
                Reporting.ReportEngine.DataContext.DataContextPart dataContextPart = workingDataContexts.First();
                // Both managers are fetched before the switch, even for context types that use
                // neither.
                GroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.Structure>();

                // Group-like contexts (production, delivery, banding pack) find their containing
                // structure through groupManagerBC. Set and item contexts load the structure by
                // their StructureId. Invoice groups and transactions yield an order transaction
                // instead.
                switch (dataContextPart.ContextType)
                {
                    case Reporting.ReportEngine.DataContext.DataContextType.ProductionGroup:
                        StructureProductionGroup structureProductionGroup = GetProductionGroupFromDataContextPart(dataContextPart);
                        // Each helper result is null-checked before use, so an unresolved part
                        // leaves structure null and leads to the home-facility fallback.
                        if (structureProductionGroup != null)
                        {
                            structure = groupManagerBC.GetStructureContainingGroup(structureProductionGroup);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.DeliveryGroup:
                        StructureDeliveryGroup structureDeliveryGroup = GetDeliveryGroupFromDataContextPart(dataContextPart);
                        if (structureDeliveryGroup != null)
                        {
                            structure = groupManagerBC.GetStructureContainingGroup(structureDeliveryGroup);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.BandingPack:
                        ProjectManagement.BusinessEntities.Groups.BandingPack bandingPack = GetBandingPackFromDataContextPart(dataContextPart);
                        if (bandingPack != null)
                        {
                            structure = groupManagerBC.GetStructureContainingGroup(bandingPack);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.Structure:
                        // A structure context needs no lookup; its facility id is read straight
                        // from the resolved structure.
                        structure = GetStructureFromDataContextPart(dataContextPart);
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.Set:
                        ProjectManagement.BusinessEntities.ProductItemStructures.Set set = GetSetFromDataContextPart(dataContextPart);
                        if (set != null)
                        {
                            // Set and item both carry the id of their owning structure, which is
                            // loaded through structureManagerBC.
                            structure = structureManagerBC.Get(set.StructureId, null, false);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.Item:
                        ProjectManagement.BusinessEntities.ProductItemStructures.Item item = GetItemFromDataContextPart(dataContextPart);
                        if (item != null)
                        {
                            structure = structureManagerBC.Get(item.StructureId, null, false);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.InvoiceGroup:
                        ProjectManagement.BusinessEntities.Groups.InvoiceGroup invoiceGroup = GetInvoiceGroupFromDataContextPart(dataContextPart);
                        if (invoiceGroup != null)
                        {
                            // The invoice group's GroupContainerId is used as the order
                            // transaction id for the lookup.
                            orderTransaction = ManagerBCMapper.Instance.GetManagerBC<ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionManagerBC,
                                ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>().Get(invoiceGroup.GroupContainerId, null, false);
                        }
                        break;

                    case Reporting.ReportEngine.DataContext.DataContextType.Transaction:
                        orderTransaction = GetOrderTransactionFromDataContextPart(dataContextPart);
                        break;

                    // Any other context type sets neither entity, so the home facility is used.
                    default:
                        break;
                }

                // Each case sets at most one of structure or orderTransaction, so the structure
                // branch never hides a transaction found by the same switch.
                if (structure != null)
                {
                    currentFacilityId = structure.ManufacturingFacilityId;
                }
                else if (orderTransaction != null)
                {
                    currentFacilityId = orderTransaction.ManufacturingFacilityId;
                }
            }

            // An empty Guid counts the same as no id. For example, a structure whose
            // ManufacturingFacilityId is Guid.Empty ends up using the home facility.
            if (!currentFacilityId.HasValue || (currentFacilityId.Value == Guid.Empty))
            {
                _currentFacility = ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>().GetHomeFacility();
                // If no home facility is returned, _currentFacility is null and _currentFacilityId
                // is Guid.Empty.
                _currentFacilityId = _currentFacility != null ? _currentFacility.Id : Guid.Empty;
            }
            else
            {
                // The id comes from the context entity, not from the loaded facility, and it is
                // kept whatever the Get call below returns.
                _currentFacilityId = currentFacilityId.Value;
                _currentFacility = ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityManagerBC,
                    Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>().Get(_currentFacilityId, null, false);
            }
        }
    }
}
