/*
 * Provides "Create TRE(s)" by forwarding to an export command found by reflection in the
 * engineering reporting provider assembly. The found command is created once and cached in static
 * fields shared by every instance, and both CanExecute and Execute reach it through the property
 * that triggers that lookup. Execute turns the transaction selection into component parts,
 * converts each into truss engineering batch parts and passes those to the found command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
    public class ManagementExportToTreProcessingCommand : ProcessingCommand
    {
        /// <summary>
        /// Set after a lookup completes even when no command was found, so an unsuccessful search
        /// is not repeated. If Assembly.Load throws, the flag stays false and the next access tries
        /// again.
        /// </summary>
        private static bool _initialized;
        private static ProcessingCommand _exportToTreProcessingCommand;

        public ManagementExportToTreProcessingCommand()
            : base(new Guid("EE2F0C1A-9E42-44A9-9244-A306B0EF970A"), "Create TRE(s)", DataContextType.Transaction, ProcessingCommandRunningMode.Serial, false)
        {
        }

        private static void InitializeCommand()
        {
            if (!_initialized)
            {
                var engineeringAssembly = Assembly.Load("LormeNix.Engineering.Reporting.Provider");
                if (engineeringAssembly != null)
                {
                    var abstractCommandType = typeof(ProcessingCommand);
                    // Search for the export-to-TRE processing command.
                    var commandType = engineeringAssembly.GetExportedTypes()
                        .Where(t => t.IsSubclassOf(abstractCommandType))
                        .Where(t => t.Name.Contains("ExportToTre"))
                        .FirstOrDefault();
                    if (commandType != null)
                    {
                        _exportToTreProcessingCommand = Activator.CreateInstance(commandType) as ProcessingCommand;
                    }
                }
                _initialized = true;
            }
        }

        private static ProcessingCommand ExportToTreProcessingCommand
        {
            get
            {
                InitializeCommand();
                return _exportToTreProcessingCommand;
            }
        }

        public override bool CanExecute(string configurationData, string runtimeInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // With no export command found, CanExecute is false without looking at the selection.
            return ExportToTreProcessingCommand != null && ExportToTreProcessingCommand.CanExecute(configurationData, runtimeInputValue, currentDataSelection);
        }

        public override bool Execute(string configurationData, string runtimeInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            if (ExportToTreProcessingCommand == null)
            {
                return false;
            }

            var selection = new List<DataContextPart>();
            // Component parts already in the selection are used as they are. Other parts are
            // ignored as long as at least one component is present.
            var treItems = currentDataSelection.Where(dcp => dcp.ContextType == DataContextType.Component).ToList();
            if (!treItems.Any())
            {
                // Runs only when the selection holds no component: the selection is resolved to
                // items, and a component part is built for each item id with the first selection
                // part passed as its context.
                var result = DataProviderManagerBC.Instance.ResolveContextAndGetItems(currentDataSelection);
                foreach (var itemInfo in result)
                {
                    treItems.Add(ReportingContextHelper.CreateManagementDataContextPart(DataContextType.Component, itemInfo.ItemsId.ToString(), currentDataSelection.First(), null));
                }
            }

            if (treItems.Any())
            {
                foreach (var treItem in treItems)
                {
                    // One component may convert into zero, one or more batch parts; a null or
                    // empty result adds nothing.
                    var convertedParts = ManagementContextManager.ConvertContextPartFromDifferentDataProvider(DataContextType.TrussEngineeringBatch, DataContextType.Component, treItem);
                    if (convertedParts != null && convertedParts.Any())
                    {
                        selection.AddRange(convertedParts);
                    }
                }
            }

            // If no batch part was produced, the result is false and the export command is never
            // called.
            return selection.Any() && ExportToTreProcessingCommand.Execute(configurationData, runtimeInputValue, new ReadOnlyCollection<DataContextPart>(selection));
        }
    }
}
