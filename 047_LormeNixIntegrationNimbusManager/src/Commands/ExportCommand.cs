/*
 * Exports the open job to the cloud service as a small state machine driven by the host:
 * RouteCommand starts it, GetNextCommandStep does the work for the current state, and
 * CommandStepUserResults reads the user's answer to a dialog and picks the next state. The first
 * pass logs in, fetches clients, looks up an existing cloud item for the job's path and compares
 * revisions. A job that has no cloud item needs a client chosen in a dialog. A job that already
 * has one goes straight to export. Before exporting, the job's stored revision and
 * unsynced-changes flag are updated, and they are written back if the export fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Integration.Nimbus.Manager.DisplayProperties;
using LormeNix.Integration.Nimbus.Manager.Properties;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Settings;

namespace LormeNix.Integration.Nimbus.Manager.Commands
{
    internal class ExportCommand : BaseCommand
    {
        #region Enumerations (1)

        /// <summary>
        /// Steps of the export. Done is zero, so a newly built or aborted instance reports
        /// completion when asked for its next step.
        /// </summary>
        private enum InputState
        {
            Done = 0,
            SelectClient,
            WarnStale,
            Export
        }

        #endregion Enumerations

        #region Fields (8)

        /// <summary>
        /// Clients fetched on the SelectClient pass. GetClients replaces a null service result with
        /// an empty sequence.
        /// </summary>
        IEnumerable<Client> _clients;
        /// <summary>
        /// Client the export is sent to. It is either the one matched to the existing item's
        /// ClientId or the one picked in the dialog. It stays null when the existing item's client
        /// is not in the fetched list.
        /// </summary>
        Client _client;
        /// <summary>
        /// Existing cloud item for this job's path. A non-null value skips the client dialog.
        /// </summary>
        SalesItem _salesItem;
        /// <summary>
        /// Cloud model revision captured by EnsureJobState, or -1 when there is no existing item or
        /// no revision. UpdateJobState writes this plus one, and RevertJobStateChanges writes it
        /// back unchanged.
        /// </summary>
        private long _currentRevision = -1;
        /// <summary>
        /// Local unsynced-changes flag as it was read before export, kept so that a failed export
        /// can restore it.
        /// </summary>
        private bool _currentHasChangesSinceLastSync;
        private InputState _currentState;
        private CloudService _cloudService;
        private ProgressHelper _progressHelper;

        #endregion Fields

        #region Constructors (1)

        public ExportCommand(int commandID, IJobPortalEx portal, IEntityManager manager) : base(commandID, portal, manager)
        {
            _progressHelper = new ProgressHelper(6);
        }

        #endregion Constructors

        #region Properties (2)

        // Private Properties (1) 

        private IServices Services
        {
            get
            {
                // Throws InvalidCastException if the owning entity manager is not a NimbusManager.
                return ((NimbusManager)this.EntityManager).Services;
            }
        }

        /// <summary>
        /// When set, the command runs silently while the job closes. Errors set no message, a job
        /// with no matching cloud item or client completes without exporting, and a successful
        /// export opens neither the browser view nor the model.
        /// </summary>
        internal bool ClosingJob { get; set; }

        #endregion Properties

        #region Methods (6)

        // Public Methods (6) 

        public override bool RouteCommand(ViewType viewType)
        {
            // Every run starts at client selection, which also performs the login and the
            // existing-item checks.
            _currentState = InputState.SelectClient;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            var step = new CommandStep();

            switch (_currentState)
            {
                case InputState.SelectClient:
                    // A new service is created on every SelectClient pass, so login repeats each
                    // time the command is routed.
                    _cloudService = new CloudService(NimbusIntegrationProperties.ProgramSettings);
                    // Each check that fails has already filled the step and set the next state
                    // (Done, or WarnStale for a stale job), so the step is returned as it is.
                    if (!EnsureLoggedIn(step))
                    {
                        return step;
                    }

                    if (!EnsureClients(step))
                    {
                        return step;
                    }

                    if (!CheckExistingJobInfo(step))
                    {
                        return step;
                    }

                    if (!EnsureJobState(step))
                    {
                        return step;
                    }

                    // With no existing cloud item, the user picks a client in a modal grid, and
                    // CommandStepUserResults reads the choice.
                    if (_salesItem == null)
                    {
                        UpdateProgress(NimbusStrings.NimbusProgress_SelectClient);

                        var displayProperties = new DisplayExportProperties(_clients);
                        step.ModalGridStyle = new PropertyGridDesignedFormStyle(displayProperties.DisplayPropertyTypeName, displayProperties, typeof(DisplayExportPropertiesDialog));
                        break;
                    }
                    else
                    {
                        // An existing item already fixes the client, so the export runs within
                        // this same step.
                        _currentState = InputState.Export;
                        goto case InputState.Export;
                    }

                case InputState.Export:
                    DoExport(step);
                    break;

                case InputState.Done:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    break;
            }

            return step;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            switch (_currentState)
            {
                case InputState.SelectClient:
                    // Cancelling the client dialog ends the command.
                    if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
                    {
                        // The grid's properties object is the DisplayExportProperties built in
                        // GetNextCommandStep. Its SelectedClient becomes the export target.
                        var exportProps = step.ModalGridStyle.Properties as DisplayExportProperties;
                        _client = exportProps.SelectedClient;
                        _currentState = InputState.Export;
                    }
                    else
                    {
                        _currentState = InputState.Done;
                    }

                    break;

                case InputState.WarnStale:
                    // OK on the stale-revision warning proceeds to export anyway. Any other button
                    // ends the command.
                    if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
                    {
                        _currentState = InputState.Export;
                    }
                    else
                    {
                        _currentState = InputState.Done;
                    }

                    break;
            }

            return true;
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
            // Enabled and visibility follow the same test, so the command is hidden wherever it is
            // disabled.
            cmd.Enabled = cmd.Visible = Utilities.IsJobSupportedInCloud(JobPortal);
        }

        public override bool Abort()
        {
            // Clears progress and cached cloud data and sets Done, so the next step reports
            // completion. The unsynced-changes flag and the service instance are left as they are.
            _progressHelper.ClearProgress();
            _salesItem = null;
            _currentRevision = -1;
            _currentState = InputState.Done;
            _client = null;
            _clients = null;
            return true;
        }

        #endregion Methods

        #region Methods (10)

        private bool EnsureLoggedIn(CommandStep step)
        {
            UpdateProgress(NimbusStrings.NimbusProgress_Login);

            // On failure the state becomes Done. SetErrorMessage shows the error only when the job
            // is not closing.
            if (!_cloudService.Login())
            {
                SetErrorMessage(step, NimbusStrings.Message_LoginFailed, NimbusStrings.Caption_LoginFailed);
                _currentState = InputState.Done;
                return false;
            }

            return true;
        }

        private bool EnsureClients(CommandStep step)
        {
            _clients = GetClients();
            // GetClients never returns null, so in practice this fails when the service returns no
            // clients.
            if (_clients == null || !_clients.Any())
            {
                SetErrorMessage(step, NimbusStrings.Message_MissingClient, NimbusStrings.Caption_MissingClient);
                _currentState = InputState.Done;
                return false;
            }

            return true;
        }

        private IEnumerable<Client> GetClients()
        {
            UpdateProgress(NimbusStrings.NimbusProgress_GetClients);
            IEnumerable<Client> clients = _cloudService.GetClients();
            if (clients == null)
            {
                clients = Enumerable.Empty<Client>();
            }

            return clients;
        }

        private bool CheckExistingJobInfo(CommandStep step)
        {
            UpdateProgress(NimbusStrings.NimbusProgress_CheckForExistingWebJob);

            // Looks up the cloud item by the job's full file path, then matches its client by Id
            // against the list from EnsureClients.
            _salesItem = _cloudService.GetExistingSalesItem(JobPortal.Job.FullPath);
            if (_salesItem != null)
            {
                _client = _clients.FirstOrDefault(x => x.Id == _salesItem.ClientId);
            }


            // While closing, a job that was never exported, or whose client is not in the list,
            // finishes quietly without a message.
            if (ClosingJob && (_salesItem == null || _client == null))
            {
                _currentState = InputState.Done;
                step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                return false;
            }

            return true;
        }

        private bool EnsureJobState(CommandStep step)
        {
            var jobInfo = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();

            // Reset on each pass so that a job with no cloud item writes revision 0 on export.
            _currentRevision = -1;
            _currentHasChangesSinceLastSync = jobInfo.HasChangesSinceLastSync;

            if (_salesItem != null)
            {
                var modelRevision = _cloudService.GetModelFileRevision(_salesItem.ProjectId, _salesItem.Reference, Path.GetFileNameWithoutExtension(JobPortal.Job.Name));
                _currentRevision = modelRevision ?? -1;
                // Example: local revision 3 against cloud revision 4 gives 3 < 4, so the user is
                // warned. An equal or higher local revision, or no cloud revision at all,
                // continues straight on.
                if (modelRevision.HasValue && jobInfo.Revision < modelRevision.Value)
                {
                    step.UserMessage.SetMessage(WarningProperties.PriorityLevel.Critical, NimbusStrings.JobStaleTitle.Text(), NimbusStrings.JobStaleMessage.Text(), CommandStep.MessageSettings.MessageButtons.ShowOKCancel, NimbusStrings.JobStaleTitle.ToString());
                    _currentState = InputState.WarnStale;
                    return false;
                }
            }

            return true;
        }

        private void UpdateJobState()
        {
            var jobInfo = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();

            var saveProperties = false;

            // Example: cloud revision 4 makes the local revision 5; with no cloud item (-1) it
            // becomes 0. Properties are saved only if the revision or the flag actually changes.
            var newRevision = _currentRevision + 1;
            if (jobInfo.Revision != newRevision)
            {
                jobInfo.Revision = newRevision;
                saveProperties = true;
            }

            if (_currentHasChangesSinceLastSync)
            {
                jobInfo.HasChangesSinceLastSync = false;
                saveProperties = true;
            }

            if (saveProperties)
            {
                JobPortal.Job.SavePropertiesType(jobInfo);
            }
        }

        private void RevertJobStateChanges()
        {
            var jobInfo = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();

            // Restores the captured cloud revision (or -1) and the original flag, saving
            // unconditionally.
            jobInfo.Revision = _currentRevision;
            jobInfo.HasChangesSinceLastSync = _currentHasChangesSinceLastSync;

            JobPortal.Job.SavePropertiesType(jobInfo);
        }

        private void DoExport(CommandStep step)
        {
            // Properties are updated before SaveJob, so the saved job already carries the new
            // revision and the cleared flag when ExportJob runs.
            UpdateJobState();

            Services.SaveJob(JobPortal);

            UpdateProgress(NimbusStrings.NimbusProgress_Exporting, Path.GetFileName(this.JobPortal.FullName));
            var result = _cloudService.ExportJob(JobPortal, _client);
            if (result.Success)
            {
                if (!ClosingJob)
                {
                    Utilities.GetNimbusBrowserView(JobPortal)?.NavigateToProjectDetails(result.SalesItemId);
                    // Only a first export of a job that the portal allows to close opens the cloud
                    // model, and it refreshes the current view when that view supports routing.
                    if (result.IsNew && JobPortal.JobAllowedToClose())
                    {
                        _cloudService.OpenModel(result.SalesItemReference, result.SalesItemReference, false);

                        var refreshableView = JobPortal.CurrentView as IViewRouterEx;
                        if (refreshableView != null)
                        {
                            step.ViewChange = new ViewUpdate(refreshableView, ViewUpdate.ActionType.Refresh, CommandIds.ViewId_LormeNixPlanWorkspace);
                        }
                    }
                }
            }
            else
            {
                // A failed export undoes the property changes made by UpdateJobState.
                RevertJobStateChanges();
            }

            // The command completes after this step whether the export succeeded or failed.
            _currentState = InputState.Done;
            step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
        }

        private void UpdateProgress(NimbusStrings msgId, params string[] msgParams)
        {
            _progressHelper.UpdateProgress(msgId, msgParams);
        }

        /// <summary>
        /// Returns whether a message was set, though callers ignore it. While closing, nothing is
        /// set, yet callers still move the state to Done.
        /// </summary>
        private bool SetErrorMessage(CommandStep step, NimbusStrings message, NimbusStrings caption)
        {
            if (ClosingJob)
            {
                return false;
            }

            step.UserMessage.SetMessage(WarningProperties.PriorityLevel.Critical, message.Text(), caption.Text(), CommandStep.MessageSettings.MessageButtons.RetryCancel, message.ToString());
            return true;
        }

        #endregion Methods
    }
}
