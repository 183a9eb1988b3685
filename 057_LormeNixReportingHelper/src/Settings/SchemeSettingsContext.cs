using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessLogic.Settings;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.Helper.Settings
{
    /// <summary>
    /// Gathers the processing commands reachable from a scheme's collation flow and builds one
    /// report settings group per command that exposes setting definitions.
    /// </summary>
    internal class SchemeSettingsContext
    {
        #region Fields

        private OutputScheme _scheme;
        private IContextManager _primaryContextManager;
        private Dictionary<Guid, ProcessingCommand> _commandsByInstanceId;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="SchemeSettingsContext"/> class.
        /// </summary>
        /// <param name="scheme">The output scheme for which the settings context is being instantiated.</param>
        public SchemeSettingsContext(OutputScheme scheme)
        {
            _scheme = scheme;
            // A default flow, or a scheme without a flow, leaves the context manager null, so no
            // commands are gathered and CreateSettings returns an empty set of groups.
            if (scheme.CollationFlow != null && !scheme.CollationFlow.DefaultFlow)
            {
                List<IOutputDataProvider> providers = EntityDataProviderHelper.GetDataProvidersFromScheme(scheme);
                if (providers.Count > 0)
                {
                    // Only the first data provider is used to resolve commands; any later
                    // providers are ignored.
                    IOutputDataProvider primaryDataProvider = providers[0];
                    _primaryContextManager = DataProviderHelper.LoadDataProviderContextManager(primaryDataProvider);
                }
            }

            _commandsByInstanceId = new Dictionary<Guid, ProcessingCommand>();

            // The null check matters because a non-default flow with no data providers also leaves
            // the context manager unset, and AccumulateProcessingCommands would otherwise
            // dereference it.
            if (_primaryContextManager != null && scheme.CollationFlow != null && !scheme.CollationFlow.DefaultFlow)
            {
                AccumulateProcessingCommands(scheme.CollationFlow.Root);
            }
        }

        #endregion Constructors

        #region Methods

        #region Public Methods

        /// <summary>
        /// Creates the report definition settings to use when processing reports using the allocated output scheme.
        /// </summary>
        /// <param name="settingValues">The setting values to apply to the settings.</param>
        /// <returns>The report definition settings containing any applicable settings for the output scheme.</returns>
        public ReportDefinitionSettings CreateSettings(ReportingSettings settingValues)
        {
            Dictionary<string, ReportDefinitionSettingGroup> settingsGroups = new Dictionary<string, ReportDefinitionSettingGroup>();
            // With no setting values, an empty CriSettings is used, so every group is built with
            // whatever the indexer returns for a missing instance.
            CriSettings criSettings = settingValues == null
                ? new CriSettings()
                : new CriSettings(ReportingSettingsBC.GetSectionXml(settingValues, CriSettings.RootEntityName));

            // For each of the processing commands, determine whether there is a settings management object and create the report settings.
            foreach (KeyValuePair<Guid, ProcessingCommand> entry in _commandsByInstanceId)
            {
                // Keys are upper-cased so they match the instance ids under which CriSettings
                // stores saved values.
                string instanceId = entry.Key.ToString().ToUpperInvariant();
                ProcessingCommand processingCommand = entry.Value;

                ICriSettingsManager settingsManager = processingCommand as ICriSettingsManager;

                CriSetting values = criSettings[instanceId];

                // Commands that do not implement ICriSettingsManager, or that define no settings,
                // contribute no group.
                if (settingsManager != null)
                {
                    List<CriSettingDefinition> definitions = settingsManager.GetSettingDefinitions();
                    if (definitions != null && definitions.Count > 0)
                    {
                        ReportDefinitionSettingGroup settingsGroup = ReportDefinitionSettingsHelper.CreateSettingsGroup(instanceId, processingCommand.Id.ToString(), settingsManager, values);
                        if (settingsGroup != null)
                        {
                            // Each instance id comes from a unique dictionary key, so Add cannot
                            // collide here.
                            settingsGroups.Add(instanceId, settingsGroup);
                        }
                    }
                }
            }

            return new ReportDefinitionSettings(settingsGroups);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Recursively accumulates the processing commands that apply to the output scheme.
        /// </summary>
        /// <param name="node">The collation flow node.</param>
        private void AccumulateProcessingCommands(CollationFlowNode node)
        {
            // A processing command node is treated as a leaf; its children are never visited.
            ProcessingCommandNode processingCommandNode = node as ProcessingCommandNode;
            if (processingCommandNode == null)
            {
                foreach (CollationFlowNode childNode in node.Children)
                {
                    AccumulateProcessingCommands(childNode);
                }
            }
            else
            {
                // Commands the context manager cannot resolve are skipped rather than raising an
                // error.
                ProcessingCommand processingCommand = _primaryContextManager.GetProcessingCommand(processingCommandNode.CommandId);
                if (processingCommand != null)
                {
                    // Add throws if two nodes in the flow share the same Id.
                    _commandsByInstanceId.Add(processingCommandNode.Id, processingCommand);
                }
            }
        }

        #endregion Private Methods

        #region Base Class Overrides

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0} : {1} Processing Commands", _scheme.Name, _commandsByInstanceId.Count);
        }

        #endregion Base Class Overrides

        #endregion Methods
    }
}
