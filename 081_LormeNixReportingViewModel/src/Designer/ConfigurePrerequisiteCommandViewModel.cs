/*
 * Edits one DesignPrerequisiteCommand of the designer's report in a dialog. The constructor builds
 * a name-sorted list of the report's available processing commands, with a placeholder entry whose
 * Id is Guid.Empty, and preselects the entry whose Id matches the command's stored CommandId.
 * ConfigureCmd edits the selected command in one of two ways: commands implementing
 * ICriSettingsManager get a settings window whose accepted result is held in CommandSettings, and
 * other configurable commands edit a configuration string held in ConfigurationValue. OkCmd then
 * calls Validate, Save and Close in that order, and Save writes the selection, the configuration
 * string and the settings flag back to the edited command and the DesignReport.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Processing;
using LormeNix.Reporting.Resources;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
    /// So named due to the fact that this control is not just for PrerequisiteCommands, but can be used to control
    /// any processing command required e.g. DirtableCreation command 
    /// </summary>
    internal class ConfigurePrerequisiteCommandViewModel : BaseViewModel
    {
        #region Fields

        private DesignPrerequisiteCommand _prerequisiteCommand;
        private ListCollectionView _availableCommands;
        private ProcessingCommand _selectedCommand;
        private String _configurationValue;
        private DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// Holds the settings accepted in the settings window; it stays null until the user
        /// confirms that window at least once, and Save applies it only when it contains a group
        /// keyed by the selected command's upper-case Id.
        /// </summary>
        private IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> _commandSettings;

        /// <summary>
        /// Both commands are created on the first read of their property and reused after that.
        /// </summary>
        private ICommand _OkCommand;
        private ICommand _configureCommand;

        #endregion

        #region Ctor...

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurePrerequisiteCommandViewModel" /> class.
        /// </summary>
        /// <param name="designerMainViewModel">The designer main view model.</param>
        /// <param name="prerequisiteCommand">The prerequisite command under edit.</param>
        public ConfigurePrerequisiteCommandViewModel(DesignerMainViewModel designerMainViewModel, DesignPrerequisiteCommand prerequisiteCommand)
        {
            this._designerMainViewModel = designerMainViewModel;
            this._prerequisiteCommand = prerequisiteCommand;
            // The configuration string is copied here, so edits made in the dialog reach the
            // command only when Save writes them back.
            this._configurationValue = prerequisiteCommand.CommandConfiguration;

            // Whether the report offers any commands decides the placeholder's text: a "no
            // command" choice when there are real commands, or a "none available" message when the
            // list is empty.
            List<ProcessingCommand> processingCommands = designerMainViewModel.DesignReport.GetAvailableProcessingCommands();

            String noCommandMessage;
            if (processingCommands.Count > 0)
            {
                noCommandMessage = ReportingResourceHelper.GetResourceString("PrerequisiteCommand_NoCommandOption");
            }
            else
            {
                noCommandMessage = ReportingResourceHelper.GetResourceString("PrerequisiteCommand_NoCommandsAvailable");
            }

            // The placeholder uses Guid.Empty as its Id, so choosing it and saving stores
            // Guid.Empty as the command's CommandId.
            ProcessingCommand noCommandOption = new ProcessingCommand(Guid.Empty, noCommandMessage, DataContextType.All, ProcessingCommandRunningMode.Unknown, false);

            // Inserting at index 0 does not fix the placeholder's place on screen, because the
            // view sorts by Name; its position follows from its message text.
            processingCommands.Insert(0, noCommandOption);

            this._availableCommands = new ListCollectionView(processingCommands);
            // The sort is applied before the search below, so the loop walks the commands in
            // displayed order.
            this._availableCommands.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // The placeholder is the fallback: if no available command has the stored CommandId,
            // it stays selected. A stored Guid.Empty matches the placeholder itself.
            ProcessingCommand selectedCommand = noCommandOption;
            foreach (ProcessingCommand processingCommand in this._availableCommands)
            {
                if (processingCommand.Id == prerequisiteCommand.CommandId)
                {
                    selectedCommand = processingCommand;
                    // Only the first command with a matching Id in sorted order is taken.
                    break;
                }
            }
            // Assigning through the property, not the field, raises the change notification for
            // SelectedCommand.
            this.SelectedCommand = selectedCommand;
        }
        #endregion
        #region Properties...


        /// <summary>
        /// Gets the designer main view model.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return this._designerMainViewModel;
            }
        }

        /// <summary>
        /// Gets the prerequisite command under edit.
        /// </summary>
        public DesignPrerequisiteCommand PrerequisiteCommand
        {
            get
            {
                return this._prerequisiteCommand;
            }
            set
            {
                // Notification is raised only when the value actually changes, so assigning the
                // same command twice causes no refresh.
                if (this._prerequisiteCommand != value)
                {
                    this._prerequisiteCommand = value;
                    // The notified property name matches the property so bindings refresh.
                    this.OnPropertyChanged("PrerequisiteCommand");
                }
            }
        }

        /// <summary>
        /// Gets/sets the list of available commands for the command selection combobox.
        /// </summary>
        public ListCollectionView AvailableCommands
        {
            get
            {
                return this._availableCommands;
            }
            set
            {
                if (this._availableCommands != value)
                {
                    this._availableCommands = value;
                    this.OnPropertyChanged("AvailableCommands");
                }
            }
        }

        /// <summary>
        /// Gets/sets the selected command from the list of available commands.
        /// </summary>
        public ProcessingCommand SelectedCommand
        {
            get
            {
                return this._selectedCommand;
            }
            set
            {
                if (this._selectedCommand != value)
                {
                    this._selectedCommand = value;
                    this.OnPropertyChanged("SelectedCommand");
                }
            }
        }

        /// <summary>
        /// Gets the configuration value
        /// </summary>
        public String ConfigurationValue
        {
            get { return this._configurationValue; }
            set 
            {
                if (this._configurationValue != value)
                {
                    _configurationValue = value;
                    this.OnPropertyChanged("ConfigurationValue");
                }            
            }
        }

        /// <summary>
        /// Gets/sets the report settings from the Command Settings editor
        /// </summary>
        private IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> CommandSettings
        {
            get { return this._commandSettings; }
            // Unlike the public setters, this one has no equality check and raises the
            // notification on every assignment.
            set
            {
                this._commandSettings = value;
                this.OnPropertyChanged("CommandSettings");
            }
        }

       
        #endregion

        #region Commands

        /// <summary>
        /// Gets the Ok command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this._OkCommand == null)
                {
                    this._OkCommand = new OkCmd(this);
                }
                return this._OkCommand;
            }
        }
        /// <summary>
        /// Gets the configure command.
        /// </summary>
        public ICommand ConfigureCommand
        {
            get
            {
                if (this._configureCommand == null)
                {
                    this._configureCommand = new ConfigureCmd(this);
                }
                return this._configureCommand;
            }
        }


        #endregion
        #region Methods...


        /// <summary>
        /// Validates the view model.
        /// </summary>
        /// <returns>true if view model is valid.</returns>
        public Boolean Validate()
        {
            // This always returns true, so OkCmd always goes on to Save and Close.
            return true;
        }

        /// <summary>
        /// Saves view model data to edited prerequisite command.
        /// </summary>
        public void Save()
        {
            // The old Id is captured before it is overwritten, so the change test further down can
            // compare it with the new selection.
            Guid originalCommandId = this.PrerequisiteCommand.CommandId;

            this.PrerequisiteCommand.CommandId = this.SelectedCommand.Id;

            // A command that is not configurable gets an empty configuration string, so a string
            // left over from an earlier selection is not kept.
            if (this.SelectedCommand.IsConfigurable)
            {
                this.PrerequisiteCommand.CommandConfiguration = this.ConfigurationValue; 
            }
            else
            {
                PrerequisiteCommand.CommandConfiguration = String.Empty;
            }

            // The flag follows the selected command's type: only commands implementing
            // ICriSettingsManager mark the prerequisite as using settings.
            this.PrerequisiteCommand.UsesSettings = this.SelectedCommand is ICriSettingsManager;


            DesignReport designReport = this.DesignerMainViewModel.DesignReport;

            // Settings are marked modified and reprocessed only when the selected command differs
            // from the one stored before. Pressing OK again with the same command skips this step.
            if (originalCommandId != this.SelectedCommand.Id)
            {
                designReport.SettingsDataModified = true;
                designReport.ProcessAnySettingsChanges();
            }

            // The key is built the same way as the thumbprint in ConfigureCmd, upper-case Id text,
            // so the lookup finds the group created there.
            String commandKey = this.SelectedCommand.Id.ToString().ToUpperInvariant();

            // The whole settings map replaces the report's Settings only if it contains the
            // selected command's group. Settings edited for a command that was later deselected
            // are therefore not applied.
            if (this.CommandSettings != null && ReportDefinitionSettingsHelper.ContainsGroup(this.CommandSettings, commandKey))
            {
                designReport.Settings = this.CommandSettings;
            }
        }



        /// <summary>
        /// Views model's can close callback after close event raised.
        /// </summary>
        /// <param name="closeResult">Dialog's result after 'Close()' was issued.</param>
        /// <returns>true if view model is ready to close.</returns>
        public override Boolean CanClose(Boolean closeResult)
        {
            // A close with a false result, such as a cancel, is always allowed at once; only a
            // close with a true result is passed to the base check.
            if (!closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }
        #endregion

        #region Command Implementations

        /// <summary>
        /// Command implementation used to apply any changes and close the window.
        /// </summary>
        private class OkCmd : BaseCommand<ConfigurePrerequisiteCommandViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="OkCmd" /> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public OkCmd(ConfigurePrerequisiteCommandViewModel viewModel)
                : base(viewModel)
            {
            }
            /// <summary>
            /// Invokes command.
            /// </summary>
            /// <param name="parameter">Command parameter.</param>
            public override void Execute(Object parameter)
            {
                // Save and Close run only after Validate succeeds, and Close receives true so
                // CanClose defers to the base check.
                if (this.ViewModel.Validate())
                {
                    this.ViewModel.Save();
                    this.ViewModel.Close(true);
                }
            }
        }
        /// <summary>
        /// Command implementation to supply configuration information.
        /// </summary>
        private class ConfigureCmd : BaseCommand<ConfigurePrerequisiteCommandViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ConfigureCmd" /> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public ConfigureCmd(ConfigurePrerequisiteCommandViewModel viewModel) : base(viewModel)
            {
            }

            /// <summary>
            /// Determines whether this instance can execute the command with the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            ///   <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override Boolean CanExecute(Object parameter)
            {
                ProcessingCommand selectedCommand = this.ViewModel.SelectedCommand;
                // The command is enabled only for a selected command that has a configuration
                // string to edit or that manages settings groups.
                return (selectedCommand != null) && (selectedCommand.IsConfigurable || selectedCommand is ICriSettingsManager);
            }

            /// <summary>
            /// Invokes command.
            /// </summary>
            public override void Execute(Object parameter)
            {
                // Execute repeats the null check instead of relying on CanExecute having been
                // consulted.
                ProcessingCommand selectedCommand = this.ViewModel.SelectedCommand;

                if (selectedCommand != null)
                {
                    ICriSettingsManager settingsManager = selectedCommand as ICriSettingsManager;
                    // The settings path takes precedence: a command that both manages settings and
                    // is configurable opens only the settings window.
                    if (settingsManager != null)
                    {
                        String commandThumbprint = selectedCommand.Id.ToString().ToUpperInvariant();

                        IDictionary<ReportingSettingsOwnerType,ReportDefinitionSettings> reportSettings;

                        // The starting map is chosen in order: a copy of previously accepted
                        // CommandSettings if they already hold this command's group, then a copy
                        // of the report's own Settings, then an empty map.
                        if (this.ViewModel.CommandSettings != null && ReportDefinitionSettingsHelper.ContainsGroup(this.ViewModel.CommandSettings, commandThumbprint))
                        {
                            reportSettings = ReportDefinitionSettingsHelper.CloneHierarchy(this.ViewModel.CommandSettings);
                        }
                        else
                        {
                            if (this.ViewModel.DesignerMainViewModel.DesignReport.Settings != null)
                            {
                                reportSettings = ReportDefinitionSettingsHelper.CloneHierarchy(this.ViewModel.DesignerMainViewModel.DesignReport.Settings);
                            }
                            else
                            {
                                // A report without settings starts from an empty map; ownerRange
                                // entries missing from it are filled in below.
                                reportSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();
                            }
                        }

                        // The command's group is added only when it is missing, so reopening the
                        // window after an earlier edit keeps the values accepted then.
                        if (!ReportDefinitionSettingsHelper.ContainsGroup(reportSettings, commandThumbprint))
                        {
                            ReportingSettingsOwnerType[] ownerRange = BusinessManagers.Settings.ReportingSettingsManagerBC.GetOwnerTypesRange(
                            ReportingSettingsOwnerType.User,
                            true,
                            SecurityContext.Instance.IsLormeNixUser);

                            // This store is used only as the source of groups for owner types
                            // already present in the map.
                            ReportDefinitionSettings commandOnlySettingsStore = ReportDefinitionSettingsHelper.CreateSingleGroupSettings(
                                    commandThumbprint,
                                    ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_GroupType"),
                                    settingsManager,
                                    null,
                                    ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_DisplayName"));

                            foreach (ReportingSettingsOwnerType ownerType in ownerRange)
                            {
                                // Each owner type present receives the same group objects from one
                                // store; a missing owner type gets a store of its own.
                                if (reportSettings.ContainsKey(ownerType))
                                {
                                    reportSettings[ownerType].AddGroups(commandOnlySettingsStore.Groups);
                                }
                                else
                                {
                                    reportSettings[ownerType] = ReportDefinitionSettingsHelper.CreateSingleGroupSettings(
                                        commandThumbprint,
                                        ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_GroupType"),
                                        settingsManager,
                                        null,
                                        ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_DisplayName"));
                                }
                            }
                        }

                        // The display mode limits the window to the prerequisite command's
                        // settings, and ShowGroupsList is switched off below before the window is
                        // shown.
                        ReportDefinitionSettingsViewModel viewModel = new ReportDefinitionSettingsViewModel(
                            reportSettings, 
                            null, 
                            ReportDefinitionSettingsViewModel.DisplayMode.ShowOnlyPrerequisiteCommand, 
                            false);

                        ReportDefinitionSettingsWindow settingsWindow = new ReportDefinitionSettingsWindow(
                            ReportDefinitionSettingsWindow.HelpContextKey.PrerequisiteCommand);
                        viewModel.ShowGroupsList = false;
                        settingsWindow.DataContext = viewModel;

                        // ShowDialog returns a nullable Boolean, so only an explicit true keeps
                        // the edit; a cancel or a null result leaves CommandSettings unchanged.
                        if (settingsWindow.ShowDialog() == true)
                        {
                            // The accepted settings stay on the view model until Save decides
                            // whether to hand them to the DesignReport.
                            this.ViewModel.CommandSettings = viewModel.SettingsByOwner;
                        }

                    }
                    else if (selectedCommand.IsConfigurable)
                    {
                        // The help topic override and the progress task both wrap the edit call
                        // and are disposed in reverse order when it returns.
                        using (new TopicOverride(@"Shared\ExternalWindows\ConfigureCommandWindow.htm"))
                        using(ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("CollationFlowViewModel_ProcessCommandConfig_ProgressFormat"), selectedCommand.Name))
                        {
                            // The command's editor receives the active window as its owner and the
                            // current string, and its return value replaces ConfigurationValue,
                            // which notifies only if the text changed.
                            this.ViewModel.ConfigurationValue = selectedCommand.EditConfiguration(WindowHelper.GetActiveWindow(), this.ViewModel.ConfigurationValue);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
