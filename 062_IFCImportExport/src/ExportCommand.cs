/*
 * Runs an IFC export of the open job as a small state machine driven by the host's command loop.
 * RouteCommand resets the state; with parameters it fills _cachedProperties from them and jumps to
 * DoExport, and without them it stays at DoChooseExportOptions. GetNextCommandStep acts on the
 * current InputState by showing the options dialog, exporting, or showing exporter errors, and
 * CommandStepUserResults moves the state after the user answers. ExportIFC sets the state to Done
 * or ShowErrors, and _errors carries the exporter's messages to the error box. The levels from
 * GetAvalibleLODs bound the parameter checks and the defaults, are passed to the dialog, and
 * decide whether the command is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IFCImportExport.Dialogs;
using IFCImportExport.Dialogs.Properties;
using LormeNix.AddIn.Resources.IFC;
using LormeNix.DisplayProperties;
using LormeNix.Plugin.IFCExporter;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Favorites;
using Daldaren.Shared.Logging;
using Daldaren.Utilities;

namespace IFCImportExport
{
    internal class ExportCommand : BaseCommand
    {
        /// <summary>
        /// The state of the command used in GetNextCommandStep and CommandStepUserResults.
        /// </summary>
        enum InputState
        {
            DoChooseExportOptions,
            DoExport,
            ShowErrors,
            Done
        }

        /// <summary>
        /// The current state of the command used in GetNextCommandStep and CommandStepUserResults.
        /// </summary>
        private InputState inputState;

        /// <summary>
        /// Export settings shared across the command's steps. They are filled from parameters in
        /// RouteCommand, or from defaults when the dialog is first built, then replaced by the
        /// dialog's result and read by ExportIFC.
        /// </summary>
        private IFCExportDialogProperties _cachedProperties;

        /// <summary>
        /// Messages shown in the ShowErrors step. The list is reset on each run in RouteCommand and
        /// replaced by the exporter's list when the exporter reports any.
        /// </summary>
        private List<string> _errors;

        #region Parameter Names

        /// <summary>
        /// RouteCommand compares each normalized parameter name against these. The switch has no
        /// default, so a parameter with any other name is ignored.
        /// </summary>
        public const string ParamFileName = "FileName";
        public const string ParamLODWall = "LODWall";
        public const string ParamLODTruss = "LODTruss";
        public const string ParamUnitScheme = "UnitScheme";
        public const string ParamSchemaVersion = "SchemaVersion";

        public const string ParamUseVisibility = "UseVisibility";
        public const string ParamVisibilityScheme = "VisibilityScheme";

        public const string ParamPropertyScheme = "PropertyScheme";

        #endregion Parameter Names

        public ExportCommand(int CommandID, IJobPortalEx jobPortal, IFCImportExportManager parentManager) :
            base(CommandID, jobPortal, (Daldaren.ServiceInterfaces.IEntityManager) parentManager)
        {
        }

        /// <summary>
        /// Reads the export options from the command parameters, if any were given.
        /// </summary>
        /// <returns>true if the command does not abort</returns>
        public override bool RouteCommand(Command cmd, ViewType viewType)
        {
            // Each run starts at the dialog state with an empty error list. Without parameters
            // nothing else changes here, so the dialog is shown next.
            this.inputState = InputState.DoChooseExportOptions;
            _errors = new List<string>();

            bool success = true;
            if (cmd.HasParameters)
            {
                // Parameters apply on top of fresh defaults. The three lists are fetched once, so
                // every lookup in the loop checks against the same licensed levels and schemes.
                _cachedProperties = CreateDefaultExportProperties();
                List<ComboBoxDisplayWrapper<VisibilityChecker>> availableVisibilitySwitches = GetAvailableVisibilitySwitches();
                List<ComboBoxDisplayWrapper<FavoriteProperties>> availableFavoritePropSchemes = GetAvailableFavoritePropSchemes();
                AvailableIFCExportOptions avaliableIfcOptions = GetAvalibleLODs();

                IEnumerable<UserCommandParameter> parameters = cmd.Parameters.PopAll();
                parameters = cmd.Definition.Parameters.NormalizeParameters(parameters);

                foreach (UserCommandParameter param in parameters)
                {
                    string paramName = param.Name;
                    switch (paramName)
                    {
                        // FileName
                        case ParamFileName:
                            // FileName is taken as given, with no check of folder or extension.
                            // ExportIFC later picks the writer from the extension, and a FileName
                            // value never passes through CreateUniqueFileName.
                            _cachedProperties.FilePath = param.Value.ToString();
                            break;
                        // LODWall
                        case ParamLODWall:
                            // The picker starts from the current value, and the code treats a
                            // SelectString result above -1 as a match. A match is kept only if the
                            // picked level is also in the licensed wall list; for example "LOD4"
                            // passes only when the wall LOD4 option added LOD4 to
                            // AvailableWallLODs.
                            EnumPicker wallLODPicker = new EnumPicker(_cachedProperties.WallLOD);
                            int wallLODIndex = wallLODPicker.SelectString(param.Value.ToString(), false);
                            bool isLODAllowed = avaliableIfcOptions.AvailableWallLODs.Contains((IFCLOD)wallLODPicker.CurrentData);
                            if (wallLODIndex > -1 && isLODAllowed)
                            {
                                _cachedProperties.WallLOD = (IFCLOD)wallLODPicker.CurrentData;
                            }
                            else
                            {
                                // A rejected value publishes a warning and clears success. The
                                // loop then stops after this parameter, and RouteCommand returns
                                // false.
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{param.Value}\" is not a valid parameter value for {ParamLODWall}");
                                success = false;
                            }
                            break;
                        case ParamLODTruss:
                            // Works like the wall case but checks the truss list, where the fourth
                            // licence option adds IFCTruss_Full rather than LOD4.
                            EnumPicker trussLODPicker = new EnumPicker(_cachedProperties.TrussLOD);
                            int trussLODIndex = trussLODPicker.SelectString(param.Value.ToString(), false);
                            isLODAllowed = avaliableIfcOptions.AvailableTrussLODs.Contains((IFCLOD)trussLODPicker.CurrentData);
                            if (trussLODIndex > -1 && isLODAllowed)
                            {
                                _cachedProperties.TrussLOD = (IFCLOD)trussLODPicker.CurrentData;
                            }
                            else
                            {
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{param.Value}\" is not a valid parameter value for {ParamLODTruss}");
                                success = false;
                            }
                            break;
                        // UnitScheme
                        case ParamUnitScheme:
                            // Units and schema version need only a matching enum name; no licence
                            // option limits them.
                            EnumPicker unitSchemePicker = new EnumPicker(_cachedProperties.ExportUnits);
                            if (unitSchemePicker.SelectString(param.Value.ToString(), false) > -1) // success
                            {
                                _cachedProperties.ExportUnits = (IFCExportUnits)unitSchemePicker.CurrentData;
                            }
                            else
                            {
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{param.Value}\" is not a valid parameter value for {ParamUnitScheme}");
                                success = false;
                            }
                            break;
                        // SchemaVersion
                        case ParamSchemaVersion:
                            EnumPicker schemaVersionPicker = new EnumPicker(_cachedProperties.SchemaVersion);
                            if (schemaVersionPicker.SelectString(param.Value.ToString(), false) > -1) // success
                            {
                                _cachedProperties.SchemaVersion = (IFCVersion)schemaVersionPicker.CurrentData;
                            }
                            else
                            {
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{param.Value}\" is not a valid parameter value for {ParamSchemaVersion}");
                                success = false;
                            }
                            break;
                        // UseVisibility
                        case ParamUseVisibility:
                            // When TryGetValue fails, the parameter is skipped silently: no
                            // warning is published and success stays true.
                            bool paramUseVisibility = false;
                            if (!param.TryGetValue(out paramUseVisibility))
                                break;
                            // Turning the filter on preselects the current-view scheme by its
                            // display text, an entry that exists only when the current view is a
                            // projection view. If a VisibilityScheme parameter came first, the
                            // filter is already on, so that explicit scheme is kept.
                            if (paramUseVisibility &&
                                _cachedProperties.ExportFilterOptions == ExportFilterOptions.NoFilter)
                            {
                                string visibilitySchemeName = AddInStrings.Text(IFCStrings.ifc_co_viewvisibility);
                                ComboBoxDisplayWrapper<VisibilityChecker> currentVisibilityScheme =
                                    availableVisibilitySwitches.FirstOrDefault(wrapper =>
                                        string.Equals(wrapper.Name, visibilitySchemeName,
                                            StringComparison.CurrentCultureIgnoreCase));
                                if (currentVisibilityScheme != null)
                                {
                                    _cachedProperties.SelectedVisibilityScheme = currentVisibilityScheme;
                                }
                            }
                            // False switches the filter off but leaves any scheme that is already
                            // selected in place.
                            _cachedProperties.ExportFilterOptions = paramUseVisibility
                                ? ExportFilterOptions.VisibilityScheme
                                : ExportFilterOptions.NoFilter;
                            break;
                        // VisibilityScheme
                        case ParamVisibilityScheme:
                            // Names match case-insensitively under the current culture. A found
                            // scheme also turns the filter on, so this parameter alone is enough
                            // to filter.
                            string visibilitySchemeName1 = param.Value.ToString();
                            ComboBoxDisplayWrapper<VisibilityChecker> visibilityScheme =
                                availableVisibilitySwitches.FirstOrDefault(wrapper => string.Equals(wrapper.Name,
                                    visibilitySchemeName1, StringComparison.CurrentCultureIgnoreCase));
                            if (visibilityScheme != null)
                            {
                                _cachedProperties.SelectedVisibilityScheme = visibilityScheme;
                                _cachedProperties.ExportFilterOptions = ExportFilterOptions.VisibilityScheme;
                            }
                            else
                            {
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{param.Value}\" is not a valid parameter value for {ParamVisibilityScheme}");
                                success = false;
                            }
                            break;
                        // PropertyScheme
                        case ParamPropertyScheme:
                            // The lookup list starts with the no-export entry, so that entry's
                            // display text is also an accepted value.
                            string propertySchemeName = param.Value.ToString();
                            ComboBoxDisplayWrapper<FavoriteProperties> propertyScheme =
                                availableFavoritePropSchemes.FirstOrDefault(wrapper => string.Equals(wrapper.Name,
                                    propertySchemeName, StringComparison.CurrentCultureIgnoreCase));
                            if (propertyScheme != null)
                            {
                                _cachedProperties.SelectedPropertiesScheme = propertyScheme;
                            }
                            else
                            {
                                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning,
                                    "Invalid Parameter Value",
                                    $"\"{param.Value}\" is not a valid parameter value for {ParamPropertyScheme}");
                                success = false;
                            }
                            break;
                    }

                    // Processing stops at the first rejected parameter, and later parameters are
                    // not applied.
                    if (success == false)
                        break;
                }

                // The filter needs a scheme: from the current view or from a VisibilityScheme
                // parameter, in either order.
                if (success && _cachedProperties.ExportFilterOptions == ExportFilterOptions.VisibilityScheme &&
                    _cachedProperties.SelectedVisibilityScheme == null)
                {
                    // Example: UseVisibility=true with no projection view open and no
                    // VisibilityScheme parameter leaves the filter on with no scheme. That case is
                    // reported against UseVisibility.
                    AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Warning, "Invalid Parameter Value", $"\"{bool.TrueString}\" is not a valid parameter value for {ParamUseVisibility}");
                    success = false;
                }

                // export only if file path was provided
                if (!string.IsNullOrWhiteSpace(_cachedProperties.FilePath))
                    this.inputState = InputState.DoExport;
                else
                    success = false;
            }

            // success is false after a rejected parameter, after a filter with no scheme, or when
            // the path is blank; a blank path publishes no warning. The default path is the job
            // path with .ifc, so the path is blank only when a FileName value or the job path is
            // blank.
            return success;
        }

        /// <summary>
        /// Builds the next step of the command from the current input state.
        /// </summary>
        /// <returns>CommandStep</returns>
        public override CommandStep GetNextCommandStep()
        {
            CommandStep commandStepToReturn = new CommandStep();

            switch (inputState)
            {
                case InputState.DoChooseExportOptions:
                    ExportIFCDoChooseExportOptions(commandStepToReturn);
                    break;

                case InputState.DoExport:
                    // On the dialog route the path was already made unique when the dialog was
                    // built; on the parameter route it is used exactly as given.
                    ExportIFC(_cachedProperties);
                    // The step is marked Complete right after the export, while ExportIFC has
                    // moved inputState to Done or ShowErrors.
                    commandStepToReturn.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    commandStepToReturn.ClearPrompts = true;
                    break;
                // Reached after an export reported errors. The user's Close is handled in
                // CommandStepUserResults, which moves the state to Done.
                case InputState.ShowErrors:
                    GetNextCommandStep_ShowErrors(commandStepToReturn);
                    break;
                case InputState.Done:
                    // Done ends the command through AbortCommand instead of returning a filled
                    // step.
                    JobPortal.AbortCommand();
                    break;
            }

            return commandStepToReturn;
        }

        /// <summary>
        /// Receives the result of some user interaction and does some work or moves the input state.
        /// </summary>
        /// <param name="step">CommandStep that contains the user input results (CommandStep.UserResults)</param>
        /// <returns>true if the command does not abort</returns>
        public override bool CommandStepUserResults(CommandStep step)
        {
            bool success = false;

            switch (inputState)
            {
                case InputState.DoChooseExportOptions:
                    // Only OK accepts the dialog. Its properties object replaces _cachedProperties
                    // wholesale, so the dialog's edits become the export settings.
                    if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
                    {
                        DisplayIFCExportDialogProperties userProps = step.ModalGridStyle.Properties as DisplayIFCExportDialogProperties;
                        _cachedProperties = userProps.ContainedProperties;
                        this.inputState = InputState.DoExport;
                        success = true; // special return case - break routing
                    }
                    else
                    {
                        // Any other button aborts the command, and success stays false.
                        JobPortal.AbortCommand();
                    }
                    break;
                // Closing the error box moves the state to Done, which GetNextCommandStep handles
                // by aborting the command.
                case InputState.ShowErrors:
                    this.inputState = InputState.Done;
                    success = true; // special return case - break routing
                    break;
            }
            // States other than these two return false.
            return success;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // The command is shown and enabled only while at least one truss or wall level is
            // licensed. The licence options are read anew on every call.
            AvailableIFCExportOptions avalibleOptions = GetAvalibleLODs();
            cmd.Enabled = cmd.Visible = avalibleOptions.AvailableTrussLODs.Any() || avalibleOptions.AvailableWallLODs.Any();
        }

        #region GetNextCommandStep Helpers

        /// <summary>
        /// Gets the optional values available to the user to select in the IFC export dialog.
        /// </summary>
        private void ExportIFCDoChooseExportOptions(CommandStep step)
        {
            // Properties from an earlier step or from parameters are reused; defaults are created
            // only when none exist yet.
            if (_cachedProperties == null)
            {
                _cachedProperties = CreateDefaultExportProperties();
            }

            // The suggested path is made unique in its folder each time the dialog is built; for
            // example, a taken house.ifc becomes house (1).ifc.
            _cachedProperties.FilePath = this.CreateUniqueFileName(_cachedProperties.FilePath);

            // The dialog receives fresh lists of licensed levels, visibility schemes and property
            // schemes alongside the current settings.
            DisplayIFCExportDialogProperties displayPropsToShow = new DisplayIFCExportDialogProperties(
                _cachedProperties, GetAvalibleLODs(), GetAvailableVisibilitySwitches(), GetAvailableFavoritePropSchemes());

            step.ModalGridStyle = new PropertyGridDesignedFormStyle(AddInStrings.Text(IFCStrings.ifc_me_exportifc),
                displayPropsToShow, typeof(IFCExportDialog)) {ManagerHandlesCancel = true};
        }

        /// <summary>
        /// Shows the error messages collected during the export.
        /// </summary>
        private void GetNextCommandStep_ShowErrors(CommandStep step)
        {
            // The step is a message box with a Close button. Its text is the heading, a blank
            // line, then one exporter error per line.
            step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.MessageBox;
            step.UserMessage.IconName = "ifc.convert.ico";
            step.UserMessage.MessageTitle = AddInStrings.Text(IFCStrings.ifc_me_exportifc);
            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.Close;
            step.UserMessage.MessagePriority = WarningProperties.PriorityLevel.High;

            StringBuilder message = new StringBuilder();
            message.AppendLine(AddInStrings.Text(IFCStrings.ifc_me_exporterrors));
            message.AppendLine();
            foreach (string error in _errors)
            {
                message.AppendLine(error);
            }

            step.UserMessage.Message = message.ToString();
        }

        private IFCExportDialogProperties CreateDefaultExportProperties()
        {
            IFCExportDialogProperties ifcProps = new IFCExportDialogProperties();
            // The default target sits beside the job file with the same name and an .ifc
            // extension, and the schema starts at IFC2X3.
            ifcProps.FilePath = Path.ChangeExtension(JobPortal.Job.FullPath, ".ifc");
            ifcProps.SchemaVersion = IFCVersion.IFC2X3;

            // Check which LODs are available
            AvailableIFCExportOptions avalibaleOptions = GetAvalibleLODs();

            // We want to select the most featureful LOD by default so we take the last entry
            // of each available lod list.
            if (avalibaleOptions.AvailableTrussLODs.Any())
            {
                // Example: with truss options for LOD2 and LOD3 the list is [LOD2, LOD3], so
                // TrussLOD becomes LOD3. With no options, TrussLOD keeps whatever the new
                // properties object holds.
                ifcProps.TrussLOD =  avalibaleOptions.AvailableTrussLODs.Last();
            }

            if (avalibaleOptions.AvailableWallLODs.Any())
            {
                ifcProps.WallLOD = avalibaleOptions.AvailableWallLODs.Last();
            }

            // Imperial is the fallback; only the metric configuration switches the units.
            ifcProps.ExportUnits = IFCExportUnits.Imperial;

            // ALMEDEX-9369 : Only change the form to metric if Metric properties are in effect
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Metric))
            {
                ifcProps.ExportUnits = IFCExportUnits.Metric;
            }

            // The default property scheme is an entry built with only a display name, matching the
            // first entry of GetAvailableFavoritePropSchemes.
            ifcProps.SelectedPropertiesScheme = new ComboBoxDisplayWrapper<FavoriteProperties>(AddInStrings.Text(IFCStrings.ifc_co_nopropexport));

            return ifcProps;
        }

        /// <summary>
        /// Gets the LODs accesible by this user given his Security level.
        /// </summary>
        private AvailableIFCExportOptions GetAvalibleLODs()
        {
            // Levels are added from lowest to highest, which CreateDefaultExportProperties relies
            // on when it takes Last() as the richest level. The fourth truss option maps to
            // IFCTruss_Full, while the fourth wall option maps to LOD4.
            AvailableIFCExportOptions returnValue = new AvailableIFCExportOptions();

            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD2))
                returnValue.AddTrussLOD(IFCLOD.LOD2);
            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD3))
                returnValue.AddTrussLOD(IFCLOD.LOD3);
            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD4))
                returnValue.AddTrussLOD(IFCLOD.IFCTruss_Full);

            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD2))
                returnValue.AddWallLOD(IFCLOD.LOD2);

            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD3))
                returnValue.AddWallLOD(IFCLOD.LOD3);

            if (SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD4))
                returnValue.AddWallLOD(IFCLOD.LOD4);
            return returnValue;
        }

        #endregion GetNextCommandStep Helpers

        /// <summary>
        /// Command can't be undone.
        /// </summary>
        public override bool IsUndoable
        {
            get { return false; }
        }

        /// <summary>
        /// Export the currently loaded designer file as an IFC file with the given properties.
        /// </summary>
        /// <param name="ifcExportProps">Properties to use during the export.</param>
        private bool ExportIFC(IFCExportDialogProperties ifcExportProps)
        {
            // didExport stays false when the extension is neither .ifc nor .ifcxml. In that case
            // no exporter is created, and the state still moves to Done.
            bool didExport = false;
            VisibilityChecker visChecker = null;
            // A visibility filter passes the selected scheme's checker; with NoFilter the checker
            // stays null.
            if (ifcExportProps.ExportFilterOptions == ExportFilterOptions.VisibilityScheme)
            {
                visChecker = ifcExportProps.SelectedVisibilityScheme.WrappedObject;
            }
            // The property scheme is passed only for the top levels, IFCTruss_Full for trusses or
            // LOD4 for walls; at lower levels the export receives null.
            FavoriteProperties wallFavoriteProps = 
                ifcExportProps.TrussLOD == IFCLOD.IFCTruss_Full ||
                ifcExportProps.WallLOD == IFCLOD.LOD4 ? 
                ifcExportProps.SelectedPropertiesScheme.WrappedObject 
                : null;

            IFCExportCreationArgs creationArgs = new IFCExportCreationArgs(ifcExportProps.SchemaVersion,
                ifcExportProps.TrussLOD, ifcExportProps.WallLOD, ifcExportProps.ExportUnits, visChecker, wallFavoriteProps);

            string fileExtension = Path.GetExtension(ifcExportProps.FilePath);
            IFCExporter ifcExporter = null;
            // The extension picks the writer, ignoring case: .ifc gives IFCExporter, and .ifcxml
            // gives IfcXmlExporter, which is used through the IFCExporter type.
            if (fileExtension.Equals(".ifc", StringComparison.InvariantCultureIgnoreCase))
            {
                ifcExporter = new IFCExporter();
            }
            else if (fileExtension.Equals(".ifcxml",
                StringComparison.InvariantCultureIgnoreCase))
            {
                ifcExporter = new IfcXmlExporter();
            }

            // Done is set before exporting, so every path out of this method leaves a final state.
            // Reported errors then override it with ShowErrors.
            inputState = InputState.Done;
            if (ifcExporter != null)
            {
                didExport = ifcExporter.ExportFileBase(ifcExportProps.FilePath, JobPortal, false, creationArgs);

                if (ifcExporter.ErrorMessages.Any())
                {
                    // The messages are copied into a new list, which the ShowErrors step reads.
                    _errors = new List<string>(ifcExporter.ErrorMessages);
                    inputState = InputState.ShowErrors;
                }
            }

            return didExport;
        }

        /// <summary>
        /// Ensures that a file path does not already exist. If a path already does
        /// exist the the path is returned with a incremental number append at the
        /// desired export folder.
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <returns>Valid file path</returns>
        private string CreateUniqueFileName(string filePath)
        {
            // Trace: when dir\house (2).ifc exists, shortName becomes house, and dir\house
            // (1).ifc, dir\house (2).ifc and so on are tried until one is not in the folder. A
            // path that does not exist is returned unchanged, suffix included.
            string shortName = Path.GetFileNameWithoutExtension(filePath);

            // Remove any incremental increase from the file name (e.g remove (1) from file name (1).ifc
            shortName = Regex.Replace(shortName, @"(\s+\(\d+\))", "");

            string directory = Path.GetDirectoryName(filePath);
            string extension = Path.GetExtension(filePath);

            // The folder is listed once. A candidate counts as taken only if it equals a listed
            // path exactly as a string, including directory and letter case.
            List<string> currentFilesInExport = Directory.GetFiles(directory).ToList();
            string currentFilePath = filePath;
            // Each candidate is the directory, a backslash, the name, a space, the count in
            // parentheses and the extension.
            string formatString = @"{0}\{1} ({2}){3}";
            int count = 1;
            // The count starts at 1 and rises by one per taken candidate, so the first free number
            // is used.
            while (currentFilesInExport.Contains(currentFilePath))
            {
                currentFilePath = string.Format(formatString, directory, shortName, count, extension);
                count++;
            }

            return currentFilePath;
        }

        private List<ComboBoxDisplayWrapper<VisibilityChecker>> GetAvailableVisibilitySwitches()
        {
            List<ComboBoxDisplayWrapper<VisibilityChecker>> wrappedObject = new List<ComboBoxDisplayWrapper<VisibilityChecker>>();

            // Adds one entry per projection display scheme of the job facility's organization,
            // each named by the scheme's SettingName.
            foreach (Scheme schemeListForFacility in SchemeTemplateManager
                .GetSchemeListForFacility(
                    typeof(DisplaySwitchProjectionViewProperties).ToString(),
                    JobPortal.Job.FacilityAccessor.Organization).OfType<Scheme>())
            {
                SwitchViewProperties switchViewProperties =
                    (SwitchViewProperties) schemeListForFacility.Properties;
                // Schemes without switch info are left out of the list.
                if (switchViewProperties.SwitchInfoCollection == null)
                {
                    continue;
                }

                // Each collection is set to ProjectionView before a checker is built on it with a
                // new EntityVisibilitySwitches.
                switchViewProperties.SwitchInfoCollection.ViewType = ViewType.ProjectionView;
                VisibilityChecker param =
                    new VisibilityChecker(switchViewProperties.SwitchInfoCollection,
                        new EntityVisibilitySwitches());
                wrappedObject.Add(new ComboBoxDisplayWrapper<VisibilityChecker>(
                    schemeListForFacility.SettingName, param));
            }

            // When the current view is a projection view, its own checker is inserted at index 0
            // under the view-visibility text. The UseVisibility parameter looks up that entry by
            // name.
            if (((IJobInformationProvider)JobPortal).CurrentView != null &&
                ((IJobInformationProvider)JobPortal).CurrentView.ViewType == ViewType.ProjectionView)
            {
                VisibilityChecker currentViewVisibility =
                    ((IViewRouterEx) ((IJobInformationProvider)JobPortal).CurrentView)
                    .ViewVisibilityChecker;

                wrappedObject.Insert(0,
                    new ComboBoxDisplayWrapper<VisibilityChecker>(
                        AddInStrings.Text(IFCStrings.ifc_co_viewvisibility),
                        currentViewVisibility));
            }

            return wrappedObject;
        }

        private List<ComboBoxDisplayWrapper<FavoriteProperties>> GetAvailableFavoritePropSchemes()
        {
            List<ComboBoxDisplayWrapper<FavoriteProperties>> comboValues = new List<ComboBoxDisplayWrapper<FavoriteProperties>>();

            // The first entry carries only a display name and matches the default selection made
            // in CreateDefaultExportProperties.
            comboValues.Add(new ComboBoxDisplayWrapper<FavoriteProperties>(AddInStrings.Text(IFCStrings.ifc_co_nopropexport)));

            // Then one entry is added per entity favorite in the FavoriteSettingContainer program
            // setting, named by the favorite's Name.
            foreach (FavoriteProperties current in ProgramSettings
                .GetProgramSetting(typeof(FavoriteSettingContainer)) is FavoriteSettingContainer programSetting
                ? programSetting.EntityFavorites
                : (PropertiesBase)null)
            {
                comboValues.Add(new ComboBoxDisplayWrapper<FavoriteProperties>(current.Name, current));
            }

            return comboValues;
        }
    }
}
