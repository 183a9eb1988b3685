/*
 * Imports an MXF file as 3D trace objects through a small state machine. RouteCommand sets
 * DoOpenFileDialog. GetNextCommandStep then emits the open-file prompt, the level picker or the
 * final import, depending on inputState. CommandStepUserResults reads each answer and advances the
 * state. importFileName and importLevel carry the chosen file and target level from those answers
 * to CreateTraceObjects, which runs in the Done step.
 */
using System;
using System.Collections.Generic;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Daldaren.MxfImporter;
using Daldaren.Entity;
using Daldaren.MxfUtilities;

namespace Daldaren.EntityManager
{
    class ImportMxfCommand : BaseCommand
    {
        public override string HelpTopicName
        {
            get
            {
                // No help topic is linked to this command.
                return null;
            }
        }

        private enum InputState
        {
            /// <summary>
            /// Done is the enum's zero value, so it is also inputState's value until RouteCommand
            /// runs.
            /// </summary>
            Done,
            DoOpenFileDialog,
            SelectImportLevel
        }

        private InputState inputState;

        /// <summary>
        /// Set either from the level picker or, for a job with at most one level, to the current
        /// level. CreateTraceObjects adds the new traces to it.
        /// </summary>
        private BribeLio importLevel = null;
        private string importFileName = String.Empty;

        public ImportMxfCommand(int cmdID, IJobPortalEx theJobPortal)
            : base(cmdID, theJobPortal, null)
        {

        }

        public override bool RouteCommand(ViewType viewType)
        {
            inputState = InputState.DoOpenFileDialog;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep retVal = new CommandStep();

            switch (inputState)
            {
                case InputState.DoOpenFileDialog:
                    // Asks the host for an open-file dialog restricted by the localized MXF
                    // filter. The chosen path comes back in UserMessage.Message.
                    retVal.UserMessage.Form = CommandStep.MessageSettings.MessageForm.OpenFileMessage;
                    retVal.UserMessage.Filter = Strings.Text(Strings.ID.OpenMxfFileFilter);
                    retVal.UserMessage.MessagePriority = Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.High;
                    break;
                case InputState.SelectImportLevel:
                    // Maps each level's ID to its name for the picker. Dictionary.Add throws if
                    // two levels share an ID.
                    Dictionary<Guid, string> levelsDisplayData = new Dictionary<Guid, string>();
                    foreach (BribeLio level in JobPortal.Job.Levels)
                        levelsDisplayData.Add(level.ID, level.EntityName);
                    DisplaySelectLevelImportProperties propLevelSelection = new DisplaySelectLevelImportProperties(JobPortal.Job.CurrentLevel.ID, levelsDisplayData);
                    retVal.ModalGridStyle = new PropertyGridSingleObjectStyle(propLevelSelection.DisplayPropertyName, propLevelSelection);
                    retVal.ModalGridStyle.ManagerHandlesCancel = false;
                    break;
                case InputState.Done:
                    // Both paths end here: the single-level path straight from the file answer,
                    // and the multi-level path after a level is picked.
                    CreateTraceObjects();
                    retVal.Prompt = String.Empty;
                    retVal.ModelessGridStyle = null;
                    retVal.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    JobPortal.AbortCommand();
                    break;
            }
            return retVal;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            bool commandContinues = false;
            switch (inputState)
            {
                case InputState.DoOpenFileDialog:
                    // If no message came back, commandContinues stays false and the command is not
                    // aborted here.
                    if (step.UserMessage != null)
                    {
                        string result = step.UserMessage.Message;
                        // Only an OK answer with a non-null path is accepted; any other answer
                        // aborts the command.
                        if (
                            (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK) &&
                            (result != null))
                        {
                            importFileName = result;
                            // Example: with three levels the picker step follows; with one level
                            // the current level is used and the import runs next.
                            if (JobPortal.Job.Levels.Count > 1)
                            {
                                inputState = InputState.SelectImportLevel;
                            }
                            else
                            {
                                importLevel = JobPortal.Job.CurrentLevel;
                                inputState = InputState.Done;
                            }
                            commandContinues = true;
                        }
                        else
                        {
                            JobPortal.AbortCommand();
                        }
                    }
                    break;

                case InputState.SelectImportLevel:
                    // The grid's properties are cast back to the picker type, and the chosen level
                    // is found among the job's levels by ID. The 'as' casts yield null if the
                    // types do not match.
                    DisplaySelectLevelImportProperties displayLevelSelection = step.ModalGridStyle.Properties as DisplaySelectLevelImportProperties;
                    importLevel = EntityEnumerableUtilities.FindChildEntity(
                        JobPortal.Job.Levels,
                        displayLevelSelection.SelectedLevelID,
                        false) as BribeLio;
                    inputState = InputState.Done;
                    commandContinues = true;
                    break;
            }
            return commandContinues;
        }
        
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Always enabled, whatever the menu or selection.
            cmd.Enabled = true;
        }

        private void CreateTraceObjects()
        {
            MXFJobImporter importer = new MXFJobImporter();
            // MXFVersion is read only after GetBuildData has processed the file, and each item is
            // built with that version.
            List<MxfEntityData> data = importer.GetBuildData(importFileName, JobPortal);
            Version version = importer.MXFVersion;
            foreach (MxfEntityData item in data)
            {
                ITraceEntity3D traceObject = Trace3DFactory.CreateTraceObject(item, version);
                // Items for which the factory returns no trace object are skipped.
                if (traceObject != null)
                    importLevel.AddEntity(traceObject);
            }
        }
    }
}
