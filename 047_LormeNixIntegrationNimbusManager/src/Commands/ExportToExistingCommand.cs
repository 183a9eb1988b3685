/*
 * Exports the open job as a model file into an existing cloud sales item chosen by SalesItemId and
 * ModelFileName, as a state machine driven by the host command framework. RouteCommand starts at
 * ValidateExport, and the first GetNextCommandStep logs in, loads the target and source sales
 * items and, if nothing needs confirming, exports in that same step. If confirmation is needed,
 * the step carries an OK/Cancel warning, and CommandStepUserResults picks Export or Done for the
 * next step. After a successful export to a different item, the target model is opened and the
 * current view may be closed.
 */
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Resources;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Modeless;
using Daldaren.ServiceInterfaces;
using System.IO;
using static Daldaren.Shared.DisplayProperties.WarningProperties;

namespace LormeNix.Integration.Nimbus.Manager.Commands
{
    internal class ExportToExistingCommand : BaseCommand
    {
        enum InputState
        {
            Done,
            ValidateExport,
            Export,
            WarnUnsavedChanges
        }

        private InputState _currentState;
        /// <summary>
        /// _salesItem is the export target looked up by SalesItemId. _sourceSalesItem is the sales
        /// item found for the open job's file path, or null if there is none.
        /// </summary>
        private SalesItem _salesItem;
        private SalesItem _sourceSalesItem;
        private CloudService _cloudService;
        private readonly ProgressHelper _progressHelper;

        public ExportToExistingCommand(int commandID, IJobPortalEx portal, IEntityManager manager)
            : base(commandID, portal, manager)
        {
            _progressHelper = new ProgressHelper(4);
        }

        private IServices Services
        {
            get
            {
                return (EntityManager as NimbusManager).Services;
            }
        }

        /// <summary>
        /// Both must be set before the command runs. EnsureSalesItems stops with a
        /// missing-sales-item error when SalesItemId is null, and DoExport reads SalesItemId.Value
        /// and passes ModelFileName on unchanged.
        /// </summary>
        internal long? SalesItemId { get; set; }
        internal string ModelFileName { get; set; }

        public override bool RouteCommand(ViewType viewType)
        {
            _currentState = InputState.ValidateExport;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            var step = new CommandStep();

            switch (_currentState)
            {
                case InputState.Done:
                    {
                        step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    }
                    break;
                case InputState.ValidateExport:
                    {
                        // A new CloudService is built on each validation, so the current program
                        // settings are read every time the command runs.
                        _cloudService = new CloudService(NimbusIntegrationProperties.ProgramSettings);
                        if (!EnsureLoggedIn(step))
                        {
                            break;
                        }

                        // On failure, EnsureSalesItems has already set the state to Done or
                        // WarnUnsavedChanges and filled the step's message, so the step is
                        // returned as it is.
                        if (!EnsureSalesItems(step))
                        {
                            break;
                        }

                        _currentState = InputState.Export;
                        DoExport(step);
                    }
                    break;
                case InputState.Export:
                    {
                        DoExport(step);
                    }
                    break;
            }

            return step;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            if (_currentState == InputState.WarnUnsavedChanges)
            {
                // Only OK goes on to the export. Cancel or any other button ends the command
                // without saving or exporting.
                if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
                {
                    _currentState = InputState.Export;
                }
                else
                {
                    _currentState = InputState.Done;
                }
            }

            return true;
        }

        public override bool IsUndoable
        {
            get { return false; }
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            cmd.Enabled = cmd.Visible = Utilities.IsJobSupportedInCloud(JobPortal);
        }

        /// <summary>
        /// Resetting to Done makes the next GetNextCommandStep complete at once. The CloudService
        /// and _sourceSalesItem are left as they are.
        /// </summary>
        public override bool Abort()
        {
            _progressHelper.ClearProgress();
            _salesItem = null;
            _currentState = InputState.Done;
            return true;
        }

        private bool EnsureLoggedIn(CommandStep step)
        {
            UpdateProgress(NimbusStrings.NimbusProgress_Login);

            if (!_cloudService.Login())
            {
                SetErrorMessage(step, NimbusStrings.Message_LoginFailed, NimbusStrings.Caption_LoginFailed);
                _currentState = InputState.Done;
                return false;
            }

            return true;
        }

        private bool EnsureSalesItems(CommandStep step)
        {
            UpdateProgress(NimbusStrings.NimbusProgress_CheckForExistingWebJob);

            _salesItem = null;
            if (SalesItemId != null)
            {
                _salesItem = _cloudService.GetExistingSalesItemById(SalesItemId.Value);
            }

            if (_salesItem == null)
            {
                SetErrorMessage(step, NimbusStrings.Message_MissingSalesItem, NimbusStrings.Caption_MissingSalesItem);
                _currentState = InputState.Done;
                return false;
            }

            _sourceSalesItem = _cloudService.GetExistingSalesItem(JobPortal.FullName);

            // The warning appears only when all three conditions hold. For example, an unsaved job
            // linked to item A that is being exported into item B gets the warning. An unsaved job
            // already linked to B, or one with no linked item, goes straight to the export and is
            // saved there.
            if (JobPortal.HasUnsavedChanges && _sourceSalesItem != null && _sourceSalesItem.Reference != _salesItem.Reference)
            {
                var msg = string.Format(NimbusStrings.Message_SourceJobHasUnsavedChanges.Text(), _sourceSalesItem.Reference, _salesItem.Reference);
                step.UserMessage.SetMessage(PriorityLevel.Error, msg, NimbusStrings.Caption_SourceJobHasUnsavedChanges.Text(), CommandStep.MessageSettings.MessageButtons.ShowOKCancel, NimbusStrings.Message_SourceJobHasUnsavedChanges.ToString());
                _currentState = InputState.WarnUnsavedChanges;
                return false;
            }

            return true;
        }

        private void DoExport(CommandStep step)
        {
            // The save runs on both paths, after the user confirmed the warning or when no warning
            // was needed, so the export call sees the saved job.
            if (JobPortal.HasUnsavedChanges)
            {
                Services.SaveJob(JobPortal);
            }

            UpdateProgress(NimbusStrings.NimbusProgress_ExportingToExisting, new string[] { System.IO.Path.GetFileName(JobPortal.FullName), _salesItem.Reference});
            var result = _cloudService.ExportModelFileToExistingProject(JobPortal, SalesItemId.Value, ModelFileName);

            if (result.Success)
            {
                // The reopen and close happen only when the job had no linked item or was linked
                // to another one. If the source and target references match, the open job already
                // belongs to the target and stays open.
                if (_sourceSalesItem == null || _sourceSalesItem.Reference != _salesItem.Reference)
                {
                    _cloudService.OpenModel(result.SalesItemReference, result.SalesItemReference, true);
                    // The view is closed only when the portal lets the job close and the current
                    // view is an IViewRouterEx. Otherwise the step carries no view change.
                    if (JobPortal.JobAllowedToClose())
                    {
                        var router = JobPortal.CurrentView as IViewRouterEx;
                        if (router != null)
                        {
                            step.ViewChange = new ViewUpdate(router, ViewUpdate.ActionType.CloseView, ViewType.SimpleTextView);
                        }
                    }
                }
            }

            // This is reached whether or not the export succeeded. A failed result shows no
            // message here, and the command simply completes.
            _currentState = InputState.Done;
            step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
        }

        private void UpdateProgress(NimbusStrings msgId, params string[] msgParams)
        {
            _progressHelper.UpdateProgress(msgId, msgParams);
        }

        /// <summary>
        /// Fills the step with an error that has a single OK button and uses the resource id's name
        /// as the message key. The returned value is always true.
        /// </summary>
        private bool SetErrorMessage(CommandStep step, NimbusStrings message, NimbusStrings caption)
        {
            step.UserMessage.SetMessage(PriorityLevel.Error,
                                            message.Text(),
                                            caption.Text(),
                                            CommandStep.MessageSettings.MessageButtons.OK,
                                            message.ToString());
            return true;
        }
    }
}
