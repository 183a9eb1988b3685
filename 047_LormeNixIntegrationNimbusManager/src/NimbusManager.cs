using System;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Manager.Commands;
using LormeNix.Integration.Nimbus.Models;
using Attachment = LormeNix.Integration.Nimbus.Models.Attachment;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using Daldaren;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;

namespace LormeNix.Integration.Nimbus.Manager
{
    /// <summary>
    /// Implements the IEntityManager interface for the Nimbus Integration DLL.
    /// </summary>
    public class NimbusManager : EntityManagerBase
    {
        #region Fields

        // Daldaren command IDs.
        private static readonly Guid CommandId_ExportJob = new Guid("161940b4-836a-4452-b568-f41c193a0f06");
        private static readonly Guid CommandId_ExportJobToExisting = new Guid("8333bd5c-4a94-4d4f-9bc4-50a46985f11c");
        private static readonly Guid CommandId_ImportAttachment = new Guid("6b5115dc-751d-4861-a75e-5092200aae24");

        private readonly IArchiveManager _archiveManager;

        private ExecutableCommandCollection _managerCommands;

        private string _newJobPath;
        /// <summary>
        /// Revision captured before a job replace, written back afterwards so undo or redo does not
        /// roll it back.
        /// </summary>
        private long _undoRedoRevision;
        /// <summary>
        /// Set once load cleanup runs and cleared when a command completes; while set, entity
        /// changes do not mark the job as changed since the last sync.
        /// </summary>
        private bool _jobIsLoading;

        public static Attachment ImportAttachment;
        public static string ImportToModelPath;

        #endregion Fields

        public NimbusManager(IJobPortalEx jobPortal) : base(jobPortal)
        {
            Services = ServicesFactory.Services();

            _archiveManager = new ArchiveManager();

            JobPortal.AddEntityChangedHandler(JobEntityChanged);
        }

        #region Private Properties

        /// <summary>
        /// Created on first use, so the command set exists before AddCommands registers any
        /// definitions with it.
        /// </summary>
        private ExecutableCommandCollection ManagerCommands
        {
            get
            {
                if (_managerCommands == null)
                {
                    _managerCommands = new ExecutableCommandCollection(ExecutableCommandCollectionMode.CreateAll);
                    _managerCommands.AddAssemblyTypes(this);
                }
                return _managerCommands;
            }
        }

        #endregion Private Properties

        #region Internals

        internal Daldaren.Interfaces.IServices Services { get; }

        /// <summary>
        /// Persisted in the job's properties; the setter only saves when the value actually
        /// changes, so repeated sets avoid extra saves.
        /// </summary>
        internal bool HasChangeSinceLastSync
        {
            get
            {
                var dnp = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();
                return dnp.HasChangesSinceLastSync;
            }
            set
            {
                var dnp = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();
                if (value != dnp.HasChangesSinceLastSync)
                {
                    dnp.HasChangesSinceLastSync = value;
                    JobPortal.Job.SavePropertiesType(dnp);
                }
            }
        }
        #endregion Internals

        #region IEntityManager Implementation

        #region Public Methods

        /// <summary>
        /// Return the friendly name of the entity manager so the main
        /// program can display it to the user if necessary.
        /// </summary>
        public override string GetFriendlyName()
        {
            return Strings.Text(Strings.ID.CloudTitle);
        }

        /// <summary>
        /// This method will be invoked just once by the main program in order
        /// to add all of the commands that the entity manager supports.
        /// </summary>
        public override void AddCommands()
        {
            // Without a license no commands are registered at all, not even the hidden menu root.
            if (!NimbusIntegrationProperties.IsLicensed)
                return; //Toolbar settings are loaded locally on the client, no commands must be registered for navigation bar to load.

            var viewType = ViewType.AllViews;

            // The top menu.
            var MenuCommand = new Command(
                new CommandDefinition(GlobalStrings.CmdIDRootTopMenu, "NimbusNav",
                    new Guid("9132a5d5-abbd-4baa-8182-25f8c3309c81"),
                    Strings.ID.CloudTitle, "CADTool.inputRevisionCloud.ico"),
                viewType, MenuCategories.ToolsContainer,
                BarCategories.HomeModify, 0, 0)
            {
                // The root stays hidden; only its sub-commands are shown in the menu.
                AllowCommandToBeDisplayed = false
            };

            AllValidCommands.Add(MenuCommand);

            //Add commands to the root commands menu that will be displayed in the menu
            //system.
            MenuCommand.SubCommands.Add(new Command(
                ManagerCommands.CreateCommandDefinition(typeof(ExportCommand), CommandId_ExportJob,
                    Strings.ID.CloudExportCmdText, "CADTool.inputRevisionCloud.ico"),
                viewType, MenuCategories.Edit,
                BarCategories.CopyPaste, 0, 5));

            MenuCommand.SubCommands.Add(new Command(
                ManagerCommands.CreateCommandDefinition(typeof(ShowProjectDetailsCommand), new Guid("82ff57e1-5729-4c1b-a112-3f48fe8164f8"),
                    Strings.ID.CloudDetailsTitle, "DesignPanel_ModelStatus.ico"),
                viewType, MenuCategories.Edit,
                BarCategories.CopyPaste, 0, 10));

            //Import attachment and export to existing commands are called from navigation view instead of menu.
            var importCommandCommand = new Command(
                ManagerCommands.CreateCommandDefinition(typeof(ImportAttachmentCommand), CommandId_ImportAttachment,
                    Strings.ID.CloudImportAttachment, ""),
                viewType, MenuCategories.ToolsContainer,
                BarCategories.HomeModify, 0, 15)
            {
                // Hidden because it is only ever routed from code through CheckForImport.
                AllowCommandToBeDisplayed = false
            };
            MenuCommand.SubCommands.Add(importCommandCommand);

            var exportToExistingCommand = new Command(
                ManagerCommands.CreateCommandDefinition(typeof(ExportToExistingCommand), CommandId_ExportJobToExisting),
                viewType, MenuCategories.ToolsContainer,
                BarCategories.HomeModify, 0, 16)
            {
                // Hidden because it is only ever routed from code through AttachModelToWorkItem.
                AllowCommandToBeDisplayed = false
            };
            MenuCommand.SubCommands.Add(exportToExistingCommand);

            //Create all commands - this should be done at the very end of this method.
            ManagerCommands.InstantiateAllCommands(JobPortal, this);
        }

        /// <summary>
        /// This method routes user interface events to this from the main program.
        /// </summary>
        /// <param name="command">The command to route</param>
        /// <param name="viewType">The requesting view type.</param>
        /// <returns></returns>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            if (!ManagerCommands.ContainsID(command.CommandID))
                return false;

            ManagerCommands.SetActiveCommand(command.CommandID);

            return ManagerCommands.ActiveCommand.RouteCommand(viewType);
        }

        /// <summary>
        /// Returns true if the passed command is an undoable command.
        /// </summary>
        /// <param name="commandID">The passed command Id to check.</param>
        public override bool IsUndoableCommand(int commandID)
        {
            return ManagerCommands.ContainsID(commandID)
                   && ManagerCommands[commandID].IsUndoable;
        }

        /// <summary>
        /// This method updates the interface look of the command.  Used to gray
        /// out the command for example.
        /// </summary>
        /// <param name="cmd">The command to be updated.</param>
        /// <param name="args">The arrugments of the object to update such as running at
        /// design time or runtime.</param>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if (ManagerCommands.ContainsID(cmd.CommandID))
            {
                ManagerCommands[cmd.CommandID].UpdateUIClues(cmd, args);
            }
        }

        /// <summary>
        /// Does the requested command belong to this entity manager?
        /// </summary>
        /// <param name="commandID">The command ID to check.</param>
        /// <returns></returns>
        public override bool IsMyCommand(int commandID)
        {
            return ManagerCommands.ContainsID(commandID);
        }

        /// <summary>
        /// Return true if the command has not completed its command.
        /// A command in not complete when it has stated a command but the command is
        /// expecting to receive more user interaction input to complete
        /// the command.
        /// </summary>
        public override bool HasActiveCommand()
        {
            return ((ManagerCommands.ActiveCommand != null)
                    && (!(ManagerCommands.ActiveCommand is NoCommand))
                    && (!ManagerCommands.ActiveCommand.CommandComplete));
        }

        /// <summary>
        /// This will return the current command Id that is active.
        /// </summary>
        /// <returns></returns>
        public override int GetCurrentCommandID()
        {
            return ManagerCommands.ActiveCommandID;
        }

        /// <summary>
        /// This allows the main program to ask the entity manager what commands
        /// need to be displayed next to the end user.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            if (!ManagerCommands.HasActiveCommand)
                return new CommandStep();

            return ManagerCommands.ActiveCommand.GetNextCommandStep();
        }

        /// <summary>
        /// This called by the main driver to notify the entity manager the
        /// user response for the current step needed for the command.
        /// </summary>
        /// <param name="step"></param>
        /// <returns>True if the user results where correct for this command step</returns>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (!ManagerCommands.HasActiveCommand)
                return false;

            return ManagerCommands.ActiveCommand.CommandStepUserResults(step);
        }

        /// <summary>
        /// This allows a command user who is executing a command the option to override it.
        /// Not all command allow the user to override them.
        /// </summary>
        public override bool AbortCommand()
        {
            if (ManagerCommands.HasActiveCommand
                && ManagerCommands.ActiveCommand.Abort())
            {
                ManagerCommands.ClearActiveCommand();
                return true;
            }
            return false;
        }

        #endregion Public Methods

        #region Entity Methods

        /// <summary>
        /// Ask the plugin to add its own
        /// built in entity managers to the
        /// services parent entity manager.
        /// </summary>
        public override void AddSubEntityManagers()
        {
            //-- No Sub-Entity managers required
        }

        /// <summary>
        /// Is the desired entity something that the current manager can manage.
        /// Used to determine the proper manger for a entity that has been selected.
        /// </summary>
        /// <param name="entity">The entity being compared.</param>
        public override bool IsMyEntity(IEntity entity)
        {
            return false;
        }

        #region Save and Load Display Properties
        /// <summary>
        /// Returns the display properties that this entity manager can provide for a given
        /// entity if any.
        /// </summary>
        /// <param name="entity">The passed entity to check if your entity manager
        /// Display properties are available.</param>
        /// <returns>Returns null if not available</returns>
        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            // No display properties to return.
            return null;
        }

        /// <summary>
        /// Sets the passed in display properties for the given entity. If the passed in
        /// display properties can not be resolved, the entity manager should either contine
        /// to user the default display properties or figure out how to apply these display
        /// properties to its entity in the closest manner possible.
        /// </summary>
        /// <param name="entity">The passed entity to set the display properties environment.</param>
        /// <param name="displayProperties">The defined passed display properties.</param>
        /// <returns>Return true if the passed display properties are able to be adhered to.
        /// false to stop trying to apply these display properties to the entity.</returns>
        public override bool SetDisplayProperties(IEntity entity,
                                                  DisplayPropertiesBase displayProperties)
        {
            return false;
        }
        #endregion
        #endregion Entity Methods

        #region Job Methods

        public override void OnCommandIsComplete()
        {
            base.OnCommandIsComplete();
            // Clears whichever command just finished so HasActiveCommand reports false before the
            // next close or view check.
            AbortCommand();

            // Entity changes made from here on count as user edits for the sync flag.
            _jobIsLoading = false;
        }

        public override bool CleanUpAfterJobLoad()
        {
            _jobIsLoading = true;
            return base.CleanUpAfterJobLoad();
        }

        public override void CleanUpAfterNewJob()
        {
            base.CleanUpAfterNewJob();

            // Remembered so that when this job is next opened in a view, CheckForNewJob can finish
            // the in-process export.
            _newJobPath = JobPortal.Job.FullPath;
        }

        private void CheckForNewJob(object viewedEntity)
        {
            //Check if a job has been opened from browser as part of in process export mechanism
            if (!string.IsNullOrWhiteSpace(_newJobPath)
                && viewedEntity is IJob job
                && job.FullPath == _newJobPath)
            {
                //Inprocess export workflow has been completed
                if (JobPortal.IsJobSupportedInCloud())
                {
                    var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
                    if (cs.Login())
                    {
                        // The flag is cleared before saving so the saved file records that no
                        // changes are pending after the export.
                        HasChangeSinceLastSync = false;
                        Services.SaveJob(JobPortal);
                        cs.ExportNewJobToExistingProject(JobPortal);
                    }
                }

                // Cleared whether or not the login worked, so the export is tried only once per
                // new job.
                _newJobPath = null;
            }
        }

        public override void ReplaceJobOccuring()
        {
            base.ReplaceJobOccuring();
            //stash revision to restore, in case, due to redo
            var dnp = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();
            _undoRedoRevision = dnp.Revision;
        }

        public override void ReplaceJobOccured()
        {
            base.ReplaceJobOccured();
            //restore Job revision from undo/redo operation
            var dnp = JobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();
            // The revision is only written back when undo or redo changed it, which avoids a
            // needless property save.
            if (_undoRedoRevision != dnp.Revision)
            {
                dnp.Revision = _undoRedoRevision;
                JobPortal.Job.SavePropertiesType(dnp);
            }
        }

        /// <summary>
        /// Decisions collected in JobAllowedToClose and carried out later in CleanUpBeforeJobClose.
        /// </summary>
        private struct OnCloseActions
        {
            public bool DoSync { get; set; }
            public bool ReleaseLock { get; set; }
            public bool DeleteLocalFiles { get; set; }

            public void Reset()
            {
                DoSync = false;
                ReleaseLock = false;
                DeleteLocalFiles = false;
            }
        }

        private OnCloseActions _onClose;

        //Close this entity manager's resources. Return false if done internally. True otherwise.
        public override bool JobAllowedToClose()
        {
            // Earlier choices must not leak into this close attempt, including the early returns
            // below.
            _onClose.Reset();

            //If not uptodate don't ask
            if (!JobPortal.IsJobSupportedInCloud()
                || HasActiveCommand()
                || !HasValidView)
            {
                return true;
            }

            //2. Ask if user wants to save changes
            var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
            var salesItem = cs.GetExistingSalesItem(JobPortal.FullName);
            // Only the user who holds the cloud lock is asked anything; everyone else closes
            // without prompts.
            if (salesItem == null || !cs.IsLockedByCurrentUser(salesItem, JobPortal))
            {
                return true;
            }

            bool allowedToWarn;
            if (JobPortal.HasUnsavedChanges)
            {
                // Unsaved edits win over the sync question; answering yes leads to the same sync
                // question afterwards.
                allowedToWarn = HandleCloseUnsavedChanges(salesItem);
            }
            else if (HasChangeSinceLastSync)
            {
                allowedToWarn = HandleCloseAskFinalSync(salesItem);
            }
            else
            {
                //No Unsaved, no sync, release lock
                allowedToWarn = true;
                _onClose.ReleaseLock = true;
                // Nothing is left to sync, so the lock is released and local files are removed
                // only if the sales item asks for that.
                _onClose.DeleteLocalFiles = salesItem.DeleteLocalModelOnSync;
            }

            return allowedToWarn;
        }

        /// <summary>
        /// Returns false when the user cancels, which keeps the job open; yes saves the job and
        /// then asks about syncing.
        /// </summary>
        bool HandleCloseUnsavedChanges(SalesItem salesItem)
        {
            var allowedToWarn = true;

            #region Handle User Response
            //User is stalling close, either yes, no, or cancel option shown.
            var userMsg = new CommandStep();
            userMsg.UserMessage.SetMessage(
                WarningProperties.PriorityLevel.YesNo,
                string.Format(Strings.Text(Strings.ID.CloudCloseQuestion), JobPortal.Name),
                Strings.Text(Strings.ID.CloudCloseSpecificAsk),
                CommandStep.MessageSettings.MessageButtons.YesNoCancel,
                Strings.ID.CloudCloseQuestion.ToString());
            JobPortal.ShowUserMessage(userMsg);

            //YES in this case means save and stash to Nimbus
            if (userMsg.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Yes)
            {                
                // The job must be saved before syncing, otherwise the export would send the last
                // saved state without the current edits.
                Services.SaveJob(JobPortal);
                allowedToWarn = HandleCloseAskFinalSync(salesItem);
            }
            else
            {
                if (userMsg.UserMessage.Buttons
                    != CommandStep.MessageSettings.MessageButtons.Cancel)
                {
                    // Closing without saving deletes the local model here, so the user is asked to
                    // confirm discarding the changes first.
                    if (salesItem.DeleteLocalModelOnSync)
                    {
                        userMsg = new CommandStep();
                        userMsg.UserMessage.SetMessage(WarningProperties.PriorityLevel.YesNo,
                                                       NimbusStringsExt.Text(NimbusStrings.NimbusCloseJob_LoseChangesMessage),
                                                       NimbusStringsExt.Text(NimbusStrings.NimbusCloseJob_LoseChangesCaption),
                                                       CommandStep.MessageSettings.MessageButtons.YesNoCancel,
                                                       NimbusStrings.NimbusCloseJob_LoseChangesMessage.ToString());
                        JobPortal.ShowUserMessage(userMsg);
                        if (userMsg.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Yes)
                        {
                            // Marked as saved so the host does not ask a second time to save the
                            // changes being discarded.
                            JobPortal.HasUnsavedChanges = false;
                            _onClose.ReleaseLock = true;
                            _onClose.DeleteLocalFiles = true;
                        }
                        else
                            allowedToWarn = false;
                    }
                    else
                    {
                        // Without deletion, discarding just releases the lock and leaves the local
                        // files in place.
                        JobPortal.HasUnsavedChanges = false;
                        _onClose.ReleaseLock = true;
                    }
                }
                else
                    allowedToWarn = false;
            }
            #endregion

            return allowedToWarn;
        }

        /// <summary>
        /// Yes syncs and releases the lock, No closes but keeps the lock, and Cancel returns false.
        /// </summary>
        bool HandleCloseAskFinalSync(SalesItem salesItem)
        {
            var allowedToWarn = true;

            #region Handle User Response

            var userMsg = new CommandStep();
            userMsg.UserMessage.SetMessage(
                WarningProperties.PriorityLevel.YesNo,
                string.Format(NimbusStringsExt.Text(NimbusStrings.NimbusCloseJob_FinalSyncMessage), JobPortal.Name),
                NimbusStringsExt.Text(NimbusStrings.NimbusCloseJob_FinalSyncCaption),
                CommandStep.MessageSettings.MessageButtons.YesNoCancel,
                NimbusStrings.NimbusCloseJob_FinalSyncMessage.ToString());

            JobPortal.ShowUserMessage(userMsg);
            //2.a. YES - synchronize local changes to cloud item
            if (userMsg.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Yes)
            {
                _onClose.DoSync = true;
                _onClose.ReleaseLock = true;
                _onClose.DeleteLocalFiles = salesItem.DeleteLocalModelOnSync;
            }
            //2.b. CANCEL - keep the job open
            else if (userMsg.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Cancel)
            {
                allowedToWarn = false;
            }
            #endregion //Handle user response

            return allowedToWarn;
        }

        //Very last method called on entity managers before job is closed.
        //Cleanup of any resources should be done at this point.  Return value is ignored.
        public override void CleanUpBeforeJobClose()
        {
            // These are the same guards used in JobAllowedToClose, so flags are only acted on in
            // the state where they were set.
            if (!JobPortal.IsJobSupportedInCloud()
                || HasActiveCommand()
                || !HasValidView)
            {
                return;
            }

            if (_onClose.DoSync)
            {
                // Sync runs first, while the lock is still held and the local files still exist.
                RunExportCommand();
            }

            if (_onClose.ReleaseLock)
            {
                var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
                // The lock is released before deletion so the files are no longer locked when they
                // are removed.
                cs.ReleaseFileLock(JobPortal);
            }

            if (_onClose.DeleteLocalFiles)
            {
                DeleteJobFiles(JobPortal.Job.FullPath);
            }

            // Reset so a later close starts with no leftover actions.
            _onClose.Reset();
        }

        void RunExportCommand()
        {
            var exportCommand = FindCommand(CommandId_ExportJob);
            if (exportCommand != null
                && exportCommand.Enabled
                && JobPortal.CurrentView.RouteCommand(exportCommand, ViewType.NavbarItem))
            {
                ((ExportCommand)ManagerCommands.ActiveCommand).ClosingJob = true;
                // Pushes the routed command forward at once instead of waiting for user input.
                JobPortal.ForceNextCommandStep();
            }
        }

        void DeleteJobFiles(string modelFilePath)
        {
            // Deletes the model's files using the structure lock file extension.
            IFileInfo lockFile = new FileInfoWrapper(modelFilePath);
            _archiveManager.DeleteFile(lockFile, FileUtilities.StructureLockFileExtension);
        }
    #endregion Job Methods

    #endregion IEntityManager Implementation

    #region Private Methods
    void JobEntityChanged(IEntityChangeToken change)
    {
        if (!JobPortal.IsJobSupportedInCloud() || !HasValidView)
            return;

        // Only committed changes to editable entities count; tentative changes and changes made
        // during load are ignored. The flag is only ever set here, never cleared.
        if (!_jobIsLoading && change.ChangeType > EntityChangeType.ProvisionalPositionChanged
            && change.EntityChanged.IsEditable && !HasChangeSinceLastSync)
            HasChangeSinceLastSync = true;
    }

    bool HasValidView
    {
        get
        {
            return JobPortal.CurrentView != null && JobPortal.CurrentView.View != null;
        }
    }
    #endregion Private Methods

    #region Public Methods
    /// <summary>
    /// This is to General Main to ask entity Manages to process the View Change.
    /// This give the opportunity to resolve any Logical View Requirements before the GUI
    /// updates to reflect the new View.
    /// </summary>
    /// <returns>True to Proceed with View proceessing, false to cancel any further processing
    /// of the View and let external processing contiune out to the GUI level</returns>
    public override bool OnCurrentViewChange(ViewChangedEventArgs args)
    {
        if (HasActiveCommand())
        {
            // While a command is running it is pushed forward, and the new-job and import checks
            // are skipped until a later view change.
            JobPortal.ForceNextCommandStep();
        }
        else
        {
            if (args.IsOpening && args.CurrDetails.IsJob)
            {
                CheckForNewJob(JobPortal.Job);
            }
            if (!args.IsClosing)
            {
                CheckForImport();
            }
        }
        return base.OnCurrentViewChange(args);
    }

    /// <summary>
    /// Is there an attachment on model to import
    /// </summary>
    public void CheckForImport()
    {
        // Runs only when the pending attachment targets the job that is now open; the path match
        // is an exact, case-sensitive comparison.
        if (!string.IsNullOrWhiteSpace(ImportToModelPath)
            && ImportAttachment != null
            && string.Compare(ImportToModelPath, JobPortal.Job.FullPath) == 0)
        {
            var importCommand = FindCommand(CommandId_ImportAttachment);
            if (importCommand != null
                && importCommand.Enabled
                && JobPortal.CurrentView.RouteCommand(importCommand, ViewType.NavbarItem))
            {
                JobPortal.ForceNextCommandStep();
            }
            // The pending import is cleared even when the command cannot be routed, so it is never
            // tried again.
            ImportToModelPath = null;
            ImportAttachment = null;
        }
    }

    /// <summary>
    /// Attaches the job's model to the sales item of the reference (part 092's portal message), as
    /// AttachModelToWorkItem does to a sales item of known id, under the job's own file name.
    /// </summary>
    public void AttachModelToSalesItem(string reference)
    {
        var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
        var salesItem = cs.Login() ? cs.GetExistingSalesItemByReference(reference) : null;
        if (salesItem != null)
            AttachModelToWorkItem(salesItem.Id, null);
    }

    public void AttachModelToWorkItem(Int64? salesItemId, string modelFileName)
    {
        var command = FindCommand(CommandId_ExportJobToExisting);
        if (command != null
            && command.Enabled
            && JobPortal.CurrentView.RouteCommand(command, ViewType.NavbarItem))
        {
            ((ExportToExistingCommand)ManagerCommands.ActiveCommand).SalesItemId = salesItemId;
            ((ExportToExistingCommand)ManagerCommands.ActiveCommand).ModelFileName = modelFileName;
            JobPortal.ForceNextCommandStep();
        }
    }

    #endregion Public Methods
  }
}
