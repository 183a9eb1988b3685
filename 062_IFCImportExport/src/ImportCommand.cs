/*
 * Runs an IFC file import as a sequence of host-driven steps that follows inputState. Each
 * GetNextCommandStep call builds the step for the current state, and each CommandStepUserResults
 * call reads the answer and either advances the state or aborts through IUserInput. The order is:
 * a file dialog, then a Yes/No confirmation combined with the importer's pre-check on the chosen
 * path, then an asynchronous import, then Done. selectedFilePath and the lazily created importer
 * are shared across the states, and RouteCommand must run first to put the sequence back at the
 * dialog.
 */
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using LormeNix.AddIn.Resources.IFC;
using LormeNix.Plugin.IFCImporter;

namespace IFCImportExport
{
    internal partial class ImportCommand : BaseCommand
    {
        /// <summary>
        /// Each successful result handler moves the state forward exactly one place; Done has no
        /// result handler.
        /// </summary>
        private enum InputState
        {
            DoChooseFileDialog,
            CheckPreImportConditions,
            ImportAsync,
            Done
        };

        /// <summary>
        /// Defaults to DoChooseFileDialog, the first member, even before RouteCommand runs.
        /// </summary>
        private InputState inputState;

        /// <summary>
        /// Filled from the dialog and read by both the pre-check and the asynchronous import; Abort
        /// clears it.
        /// </summary>
        private string selectedFilePath;

        private LormeNix.Plugin.IFCImporter.IFCImporter importer;
        /// <summary>
        /// Created on first use and then kept, so the pre-check and the import call the same
        /// importer instance.
        /// </summary>
        private LormeNix.Plugin.IFCImporter.IFCImporter Importer
        {
            get
            {
                if (importer == null)
                {
                    importer = new LormeNix.Plugin.IFCImporter.IFCImporter();
                }
                return importer;
            }
            set
            {
                importer = value;
            }
        }

        public ImportCommand(int CommandID, IJobPortalEx jobPortal, IFCImportExportManager parentManager)
          : base(CommandID, jobPortal, parentManager) { }

        public override bool RouteCommand(Command cmd, ViewType viewType)
        {
            // Resets only the state, so every routed run starts at the file dialog; an importer
            // created in an earlier run is kept.
            inputState = InputState.DoChooseFileDialog;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep step = new CommandStep();
            switch (inputState)
            {
                case InputState.DoChooseFileDialog:
                    GetNextCommandStep_DoChooseFileDialog(step);
                    break;
                case InputState.CheckPreImportConditions:
                    GetNextCommandStep_CheckPreImportConditions(step);
                    break;
                case InputState.ImportAsync:
                    GetNextCommandStep_ImportAsync(step);
                    break;
                case InputState.Done:
                    GetNextCommandStep_Done(step);
                    break;
            }
            return step;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            bool ret = false;
            // Done has no case, so results arriving in that state return false.
            switch (inputState)
            {
                case InputState.DoChooseFileDialog:
                    ret = CommandStepUserResults_DoChooseFileDialog(step);
                    break;
                case InputState.CheckPreImportConditions:
                    ret = CommandStepUserResults_CheckPreImportConditions(step);
                    break;
                case InputState.ImportAsync:
                    ret = CommandStepUserResults_ImportAsync(step);
                    break;
            }
            return ret;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Always shown and enabled here; whether import is offered at all is decided when the
            // manager registers it.
            cmd.Enabled = cmd.Visible = true;
        }

        public override bool Abort()
        {
            selectedFilePath = null;
            return true;
        }

        public override bool IsUndoable => true;

        private void GetNextCommandStep_DoChooseFileDialog(CommandStep step)
        {
            step.Prompt = AddInStrings.Text(IFCStrings.ImportFilenamePrompt);
            step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.OpenFileMessage;
            step.UserMessage.Filter = GetIFCFileFilter();
        }

        // Returns FALSE to abort the command.
        private bool CommandStepUserResults_DoChooseFileDialog(CommandStep step)
        {
            bool ret = false;
            // Only OK with a non-empty path advances. OK with an empty path returns false without
            // calling AbortCommand, while any other button aborts the command.
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
            {
                selectedFilePath = step.UserMessage.Message;
                if (!string.IsNullOrEmpty(selectedFilePath))
                {
                    ret = true;
                    inputState = InputState.CheckPreImportConditions;
                }
            }
            else
            {
                (JobPortal as IUserInput).AbortCommand();
            }
            return ret;
        }

        private void GetNextCommandStep_CheckPreImportConditions(CommandStep step)
        {
            step.Prompt = AddInStrings.Text(IFCStrings.ImportClearJobQuestion);
            step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.MessageBox;
            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.YesNo;
            step.UserMessage.MessagePriority = WarningProperties.PriorityLevel.Medium;
        }

        // Returns FALSE to abort the command.
        private bool CommandStepUserResults_CheckPreImportConditions(CommandStep step)
        {
            // Because && short-circuits, the importer's pre-check runs only after a Yes; No or a
            // failing check aborts the command.
            bool ret = false;
            // Moving on needs a Yes answer and what the importer reports for the chosen file.
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Yes &&
                Importer.CheckPreImportConditions(selectedFilePath))
            {
                inputState = InputState.ImportAsync;
                ret = true;
            }
            else
            {
                (JobPortal as IUserInput).AbortCommand();
            }
            return ret;
        }

        private void GetNextCommandStep_ImportAsync(CommandStep step)
        {
            // The next results call treats only a non-cancelled step whose Result is the boolean
            // true as success.
            step.AsynchronousStep = new AsyncStep(AsynchronousStep_ImportAsync);
            step.AsynchronousStep.CommandTitle = AddInStrings.Text(IFCStrings.ImportCommand) + "...";
        }

        private object AsynchronousStep_ImportAsync(AsyncStepArgs args)
        {
            // Hands the step's progress and token to the importer, so it can report progress and
            // receive the token during the import.
            ReportProgressArgs progressArgs = new ReportProgressArgs(args.Progress, args.Token);
            return Importer.ImportFile(selectedFilePath, (IJobPortal)JobPortal, progressArgs);
        }

        // Returns FALSE to abort the command.
        private bool CommandStepUserResults_ImportAsync(CommandStep step)
        {
            bool ret = false;
            // A missing step, cancellation, a non-bool result, or false all abort the command; for
            // example, a boxed true from ImportFile moves the state to Done.
            if (step.AsynchronousStep != null && !step.AsynchronousStep.Cancelled &&
                step.AsynchronousStep.Result is bool && (bool)step.AsynchronousStep.Result)
            {
                ret = true;
                inputState = InputState.Done;
            }
            else
            {
                (JobPortal as IUserInput).AbortCommand();
            }
            return ret;
        }

        private string GetIFCFileFilter()
        {
            // Appends one "*.ext;" pattern per extension after the localized filter text; two
            // extensions a and b would append "*.a;*.b;", leaving a trailing semicolon.
            string exts = AddInStrings.Text(IFCStrings.ImportFileFilter);
            foreach (string ext in IFCImporter.IFCFileExtensions)
            {
                exts += ("*." + ext + ";");
            }
            return exts;
        }
    }
}
