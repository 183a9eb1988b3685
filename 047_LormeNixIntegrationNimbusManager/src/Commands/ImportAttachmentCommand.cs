/*
 * Imports the attachment held in NimbusManager.ImportAttachment into the open job. It writes the
 * attachment stream as a file in the job folder and passes that file to Services.ImportFile.
 * RouteCommand starts at DoImport when the current view is a plan view, and otherwise at
 * SwitchToPlanView, whose step inserts a docked plan view before the next step imports. Failures
 * found after an attachment is present are shown through separate messages on the job portal, not
 * through the returned step.
 */
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.DisplayProperties.WarningProperties;
using Daldaren.Shared.Modeless;
using Daldaren.ServiceInterfaces;
using System;
using LormeNix.Integration.Nimbus.Models;
using Attachment = LormeNix.Integration.Nimbus.Models.Attachment;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;

namespace LormeNix.Integration.Nimbus.Manager.Commands
{
    internal class ImportAttachmentCommand : BaseCommand
    {
        enum InputState
        {
            Done,
            SwitchToPlanView,
            DoImport
        }

        private InputState _currentState;
        private readonly IPath _path = new PathWrapper();
        private readonly IFileUtilities _fileUtilities = new FileUtilities();

        public ImportAttachmentCommand(int commandID, IJobPortalEx portal, IEntityManager manager)
            : base(commandID, portal, manager)
        {
        }


        private IServices Services
        {
            get { return (EntityManager as NimbusManager).Services; }
        }

        private Attachment ImportAttachment
        {
            get { return NimbusManager.ImportAttachment; }
        }

        public override bool RouteCommand(ViewType viewType)
        {
            if (JobPortal.CurrentView.ViewType == ViewType.PlanView)
            {
                _currentState = InputState.DoImport;
            }
            else
            {
                _currentState = InputState.SwitchToPlanView;
            }

            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            var step = new CommandStep();

            switch (_currentState)
            {
                case InputState.SwitchToPlanView:
                    {
                        var router = JobPortal.NewViewRouter();
                        router.RequestedViewAttributes = ViewOptions.Dock;
                        step.ViewChange = new ViewUpdate(router, ViewUpdate.ActionType.InsertNewView, ViewType.PlanView);
                        _currentState = InputState.DoImport;
                    }
                    break;
                case InputState.DoImport:
                    {
                        DoImport();
                        _currentState = InputState.Done;
                    }
                    break;
            }

            return step;
        }

        /// <summary>
        /// Returns true only while in DoImport and then moves to Done. In any other state it
        /// returns false and leaves the state unchanged.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (_currentState == InputState.DoImport)
            {
                _currentState = InputState.Done;

                return true;
            }

            return false;
        }

        public override bool IsUndoable
        {
            get { return false; }
        }

        /// <summary>
        /// The command is always hidden, so it is never offered as a visible UI command. Only its
        /// enabled state follows the job's cloud support.
        /// </summary>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            cmd.Enabled = Utilities.IsJobSupportedInCloud(JobPortal);
            cmd.Visible = false;
        }

        public override bool Abort()
        {
            _currentState = InputState.Done;
            return true;
        }

        private void DoImport()
        {
            // With no pending attachment, the command ends without any message.
            if (ImportAttachment == null)
            {
                return;
            }

            var jobFolder = _fileUtilities.GetJobFolder(JobPortal);
            var zipFilename = _path.Combine(jobFolder, ImportAttachment.FileName);
            // Rejects file names that resolve outside the job folder. For a job folder C:\Jobs\A,
            // the name ..\B\x.zip combines to C:\Jobs\B\x.zip, which fails the check, so nothing
            // is written.
            if (!IsInsideFolder(jobFolder, zipFilename))
            {
                ShowImportFailedMessage(NimbusStrings.fileExtractFailed.Text());
                return;
            }

            var result = _fileUtilities.SaveFile(zipFilename, ImportAttachment.Stream);
            if (!result)
            {
                ShowImportFailedMessage(NimbusStrings.fileExtractFailed.Text());
                return;
            }

            // Exceptions from ImportFile are caught and their message is shown. The earlier path
            // check and save steps are not inside this try.
            try
            {
                var success = Services.ImportFile(zipFilename, JobPortal);
                if (!success)
                {
                    ShowImportFailedMessage(NimbusStrings.importFailedMessage.Text());
                }
            }
            catch (Exception ex)
            {
                ShowImportFailedMessage(ex.Message);
            }
        }

        /// <summary>
        /// Compares absolute paths. An empty or null folder means the current directory, and a
        /// trailing separator is added so that C:\Jobs\A does not match C:\Jobs\AB\x.zip. The
        /// prefix test ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            var folderFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!folderFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                folderFull += System.IO.Path.DirectorySeparatorChar;
            }

            var fileFull = System.IO.Path.GetFullPath(filePath);
            return fileFull.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds its own CommandStep and shows it at once through the job portal, separate from
        /// the step that GetNextCommandStep returns.
        /// </summary>
        private void ShowImportFailedMessage(string message)
        {
            var step = new CommandStep();
            step.UserMessage.SetMessage(PriorityLevel.Error, message, NimbusStrings.NimbusImport_ImportFailed_Caption.Text(), CommandStep.MessageSettings.MessageButtons.OK, NimbusStrings.NimbusImport_ImportFailed_Caption.ToString());
            JobPortal.ShowUserMessage(step);
        }
    }
}
