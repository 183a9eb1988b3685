/*
 * Sends the transaction selection to a production sort adapter plug-in found at run time and
 * stores the sort result in the data provider manager's tables. The first construction scans DLLs
 * matching a name pattern and keeps the adapter in a static field shared by every instance; each
 * member falls back to a neutral result when none was found. SelectInputValue, CanExecute and
 * Execute each pass the selection through CorrectDataSelection before the adapter sees it. Execute
 * also hands the adapter delegates over the manager's group-id, sorted-entity and sorted-member
 * tables so it can fill, read and clear them during the sort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Integration.Production;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
    public class SendToSortCommand : ProcessingCommand, IInteractiveCommand, ICriSettingsManager
    {
        /// <summary>
        /// Null until an adapter is found; while it stays null, every new instance repeats the
        /// search.
        /// </summary>
        private static IProductionSortAdapter _sortAdapter;

        public SendToSortCommand()
            : base(new System.Guid("43F1E3F8-B6B7-4F3E-BA45-F3804229A059"),
            ResourceHelper.GetResourceString("Command_DisplayName_SendToSort"),
            DataContextType.Transaction, ProcessingCommandRunningMode.Serial, true)
        {
            InitializeSortAdapter();
        }

        private void InitializeSortAdapter()
        {
            if (_sortAdapter != null)
            {
                return;
            }
            // When several matching instances are returned, only the first is used.
            var sortAdapter = TypeSearcher.GetInstancesFromRootFolder<IProductionSortAdapter>(new List<string> { "LormeNix.*SortAdapter*.dll" });
            if (sortAdapter != null && sortAdapter.Any())
            {
                _sortAdapter = sortAdapter.First();
            }
        }

        /// <summary>
        /// Saved settings are passed to the adapter; without an adapter they are dropped.
        /// </summary>
        public void ApplySettings(Dictionary<string, object> settings)
        {
            if (_sortAdapter == null)
            {
                return;
            }
            _sortAdapter.ApplySavedSendToSortCommandSettings(settings);
        }

        public string GetCriDescription()
        {
            return ResourceHelper.GetResourceString("Command_Description_SendToSort");
        }

        /// <summary>
        /// An empty list instead of null, so callers can enumerate the result without a check.
        /// </summary>
        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            if (_sortAdapter == null)
            {
                return new List<CriSettingDefinition>();
            }
            return _sortAdapter.GetSendToSortCommandSettingDefinitions();
        }

        /// <summary>
        /// Without an adapter, the initial input comes back unchanged. The adapter is told whether
        /// the command runs in Preview mode.
        /// </summary>
        public string SelectInputValue(string configurationData, string initialInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            if (_sortAdapter == null)
            {
                return initialInputValue;
            }
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            return _sortAdapter.GetCurrentSendToSortCommandSettings(initialInputValue, currentDataSelection, ExecutionMode == ProcessingCommandExecutionMode.Preview);
        }

        public override bool CanExecute(string configurationData, string runtimeInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // Without an adapter the result is false, and the tables below are still cleared.
            var result = _sortAdapter != null && _sortAdapter.CanExecuteSendToSortCommand(runtimeInputValue, currentDataSelection);
            if (!result)
            {
                // On any false result, the group-id, sorted-member and sorted-entity tables are
                // emptied, so no rows from an earlier sort remain in them.
                DataProviderManagerBC.Instance.ClearProductionGroupIDsMemoryTable();
                DataProviderManagerBC.Instance.ClearProductionSortedMembersTable();
                DataProviderManagerBC.Instance.ClearProductionSortedEntitiesTable();
            }

            return result;
        }

        public override bool Execute(string configurationData, string runtimeInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            if (_sortAdapter == null)
            {
                return false;
            }

            // Stays null when the WPF host is not an IShellView; the adapter receives it either
            // way.
            Guid? shellGuid = null;
            var shell = WindowHelper.WpfHost as IShellView;
            if (shell != null)
            {
                shellGuid = shell.ShellId;
            }
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // Blocks until the adapter returns the sorted member groups. The manager's exclusion
            // list is passed in, and the delegates let the adapter fill, read and clear the
            // manager's tables while it sorts.
            IEnumerable<IProductionSortedMemberGroup> sortedMapping = _sortAdapter.ExecuteSendToSortCommand(shellGuid, runtimeInputValue, currentDataSelection, DataProviderManagerBC.Instance.GetItemsToExcludeList(),
                new CreateProductionGroupListDelegate(DataProviderManagerBC.Instance.PopulateProductionGroupIDsMemoryTable),
                new GetProductionGroupIDsDelegate(DataProviderManagerBC.Instance.GetProductionGroupIDsFromMemoryTable),
                new CreateProductionSortedEntityListDelegate(DataProviderManagerBC.Instance.PopulateProductionSortedEntitiesTable),
                new ClearProductionSortedEntityListDelegate(DataProviderManagerBC.Instance.ClearProductionSortedEntitiesTable),
                new ClearProductionGroupListDelegate(DataProviderManagerBC.Instance.ClearProductionGroupIDsMemoryTable),
                new ClearProductionSortedMemberListDelegate(DataProviderManagerBC.Instance.ClearProductionSortedMembersTable));
            
                // The returned groups are written to the sorted members table only after the
                // adapter finishes. Execute then returns true whatever the mapping contains.
                DataProviderManagerBC.Instance.PopulateProductionSortedMembersTable(sortedMapping);
            return true;
        }
    }
}
