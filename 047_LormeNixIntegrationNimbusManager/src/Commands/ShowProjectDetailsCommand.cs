/*
 * Opens the cloud project details for the current job in one step: it logs in, looks up the cloud
 * item id by the job's file path, and either navigates the browser view to it or sets a not-found
 * prompt. Afterwards the command aborts itself through the job portal. No user answer is ever
 * awaited.
 */
using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Resources;

namespace LormeNix.Integration.Nimbus.Manager.Commands
{
    internal class ShowProjectDetailsCommand : BaseCommand
    {
        /// <summary>
        /// Done is zero, so an unrouted or aborted instance does nothing on GetNextCommandStep and
        /// returns an empty step.
        /// </summary>
        private enum InputState
        {
            Done = 0,
            ShowDetails
        }

        #region Fields (2)

        private readonly ProgressHelper _progressHelper;
        private InputState _currentState;

        #endregion Fields

        #region Constructors (1)

        public ShowProjectDetailsCommand(int commandID, IJobPortalEx portal, IEntityManager manager)
            : base(commandID, portal, manager)
        {
            _progressHelper = new ProgressHelper(3);
        }

        #endregion Constructors

        #region Methods (6)

        // Public Methods (6) 

        public override bool RouteCommand(ViewType viewType)
        {
            _currentState = InputState.ShowDetails;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            var step = new CommandStep();
            // All work happens in this single pass. Any later call finds Done and returns an empty
            // step.
            if (_currentState == InputState.ShowDetails)
            {
                UpdateProgress(NimbusStrings.NimbusProgress_Login);

                var cloudService = new CloudService(NimbusIntegrationProperties.ProgramSettings);
                // On login failure the error message is returned with the state set to Done, but
                // EndCommand is not called on this path.
                if (!cloudService.Login())
                {
                    step.UserMessage.SetMessage(WarningProperties.PriorityLevel.Critical, NimbusStrings.Message_LoginFailed.Text(), NimbusStrings.Caption_LoginFailed.Text(), CommandStep.MessageSettings.MessageButtons.RetryCancel, NimbusStrings.Message_LoginFailed.ToString());
                    _currentState = InputState.Done;
                    return step;
                }

                UpdateProgress(NimbusStrings.NimbusProgress_CheckForExistingWebJob);

                // Only the id is needed here, so the lookup returns a nullable id rather than a
                // full item.
                var salesItemId = cloudService.GetExistingSalesItemId(JobPortal.Job.FullPath);
                if (salesItemId.HasValue)
                {
                    // Nothing happens when no browser view is available for the job.
                    Utilities.GetNimbusBrowserView(JobPortal)?.NavigateToProjectDetails(salesItemId.Value);
                }
                else
                {
                    step.Prompt = NimbusStrings.NimbusViewWebJob_NotFound.Text();
                }

                // Aborting through the portal ends the command right after this step, which is why
                // CommandStepUserResults never has a result to process.
                EndCommand();
                _currentState = InputState.Done;
            }

            return step;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            // Always false: this command shows no dialog whose answer it reads.
            return false;
        }

        public override bool IsUndoable
        {
            get
            {
                return false;
            }
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Shown and enabled only when the job is supported in the cloud.
            cmd.Enabled = cmd.Visible = Utilities.IsJobSupportedInCloud(JobPortal);
        }

        public override bool Abort()
        {
            _currentState = InputState.Done;
            _progressHelper.ClearProgress();

            return true;
        }

        #endregion Methods

        #region Methods (2)

        // Private Methods (2) 

        private void EndCommand()
        {
            JobPortal.AbortCommand();
        }

        private void UpdateProgress(NimbusStrings msgId, params string[] msgParams)
        {
            _progressHelper.UpdateProgress(msgId, msgParams);
        }

        #endregion Methods
    }
}
