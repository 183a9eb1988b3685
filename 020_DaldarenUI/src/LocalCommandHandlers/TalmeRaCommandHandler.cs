/*
 * Runs the TalmeRa-specific file commands as a step-driven state machine: opening a job from the
 * remote service, saving a job or a PDF of the active view to it, and creating new jobs that are
 * linked to a remote project. RouteCommand records the active command and an input state.
 * GetNextCommandStep and CommandStepUserResults then show dialogs, advance the input state and, on
 * many paths, call AbortCommand to reset both. When the service is unavailable, every command
 * except OpenTalmeRaProject is forwarded to the FileCommandHandler, and the Offline flag makes the
 * later step calls forward too. ShowTalmeRaProjectDialog fills _bCCJobInfoProps, which the save
 * and upload steps read afterwards. When a job closes, JobAllowedToClose and SaveLocalCopy decide
 * whether its local copy under the upload root is saved, uploaded or deleted.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BCCExternalControls;
using LormeNix.TalmeRa.WebIntegration;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.JobNavigation;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI.LocalCommandHandlers
{
	/// <summary>
	/// Local command handler whose command and input state live in static fields at the end of the
	/// class, so every instance shares one active command. The per-job properties, file names and
	/// attachment type are instance fields carried from one step to the next.
	/// </summary>
	public class TalmeRaCommandHandler : LocalCommandHandlerBase
	{
		#region Fields

		/// <summary>
		/// Reference to MainFrame.
		/// </summary>
		private readonly MainFrame _mainFrame;
		
		/// <summary>
		/// Attachment type of the current BCC upload.
		/// </summary>
		private BCCAttachmentType _bccAttachmentType;

		/// <summary>
		/// Current BCC Job Info properties
		/// </summary>
		private IBCCJobInfoProperties? _bCCJobInfoProps;

		/// <summary>
		/// RouteCommand sets this on every call. It is true when the command was forwarded because
		/// the service was unavailable, and false otherwise. GetNextCommandStep and
		/// CommandStepUserResults read it to keep forwarding the same command.
		/// </summary>
		private bool _offline;
		#endregion

		#region Properties

		/// <summary>
		/// Read-only view of _offline for other handlers in the assembly.
		/// </summary>
		internal bool Offline => _offline;

		/// <summary>
		/// The "is true" pattern makes a missing view router count as not in draft mode. When this
		/// is true, both save commands are refused with a critical message before any dialog is
		/// shown.
		/// </summary>
		private bool SaveToTalmeRaNotAllowed =>
			_mainFrame.ActiveViewRouter?.InDraftMode is true &&
			ProgramSettings.TalmeRaProperties.TalmeRaActive;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TalmeRaCommandHandler"/> class.
		/// </summary>
		/// <param name="frame">The main frame.</param>
		public TalmeRaCommandHandler(MainFrame frame)
		{
			// The frame is kept for the rest of the handler's life; every step reads the active
			// view and the FileCommandHandler through it.
			_mainFrame = frame;
			// Start folder for the save dialogs that take lastFolderViewed by ref. SaveLocal and
			// FileCommandHandler.SaveAs can move it to the folder the user last chose.
			lastFolderViewed = DefaultOpenJobLocation;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// BCC integration service.
		/// </summary>
		internal IBCCIntegrationService? BCCServices => ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService;

		#endregion

		#region Public Methods


		/// <summary>
		/// The four file commands are claimed only while TalmeRa is active, so the plain file
		/// handling keeps them otherwise. SaveTalmeRaPDF is claimed whatever the setting, and every
		/// other ID returns false.
		/// </summary>
		public override bool IsMyCommand(int commandID)
		{
			switch ((LocalCommands)commandID)
			{
				case LocalCommands.NewFile:
				case LocalCommands.NewJob:
				case LocalCommands.SaveJobAs:
				case LocalCommands.OpenTalmeRaProject:
					return ProgramSettings.TalmeRaProperties.TalmeRaActive;
				case LocalCommands.SaveTalmeRaPDF:
					return true;
				default:
					return false;
			}
		}


		/// <summary>
		/// Updates the UI clues.
		/// </summary>
		/// <param name="cmd">The CMD.</param>
		/// <param name="args">The arguments.</param>
		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
			// The framework can pass a null command; nothing is updated then.
			if (cmd is null){return;}

			switch ((LocalCommands)cmd.CommandID)
			{
				case LocalCommands.SaveTalmeRaPDF:
					// The PDF command starts disabled. It is enabled and shown only when the
					// active view's job has a project and a LocationId other than -1. If those
					// checks fail, Visible keeps whatever value it had before.
					cmd.Enabled = false;

					BaseView? activeView = _mainFrame.ActiveMdiChild as BaseView;
					if (activeView?.ViewRouter is not null)
					{
						IJob job = activeView.ViewRouter.JobPortalEx().Job;
						// This overwrites the cached job properties with the active job's on every
						// UI refresh, so _bCCJobInfoProps follows the active view between
						// commands.
						_bCCJobInfoProps = job.BCCJobInfoProperties;

						if (_bCCJobInfoProps.ContainedProperties.Project is not null &&
							_bCCJobInfoProps.ContainedProperties.LocationId != -1)
						{
							cmd.Visible = cmd.Enabled = ProgramSettings.TalmeRaProperties.TalmeRaActive;
						}
					}
					break;

				case LocalCommands.NewFile:
				case LocalCommands.NewJob:
				case LocalCommands.SaveJobAs:
				case LocalCommands.OpenTalmeRaProject:
					// These commands mirror the active setting for both visibility and enabled
					// state.
					cmd.Visible = cmd.Enabled = ProgramSettings.TalmeRaProperties.TalmeRaActive;
					break;

				default:
					// Commands this handler does not know are disabled rather than left as they
					// were.
					cmd.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Aborts the command.
		/// </summary>
		/// <returns><see langword="true"/> if the command was aborted successfully, or <see langword="false"/> if not.</returns>
		public override bool AbortCommand()
		{
			// After command aborted - we need to clear out the current inputstate
			_inputState = TalmeRaCommandInputState.None;

			// After command aborted - we need to clear out the CurrentCommand
			_currentCommand = LocalCommands.NoCommand;

			// Resetting cannot fail, so true is returned unconditionally.
			return true;
		}

		/// <summary>
		/// Routes the command.
		/// </summary>
		/// <param name="command">The command to route.</param>
		/// <param name="viewType">The type of view to route the command to.</param>
		/// <returns><see langword="true"/> if the command was routed successfully, or <see langword="false"/> if not.</returns>
		public override bool RouteCommand(Command command, ViewType viewType)
		{
			// Exctract our LocalCommand from the incoming command
			LocalCommands myCommand = (LocalCommands)command.CommandID;

			// If TalmeRa off-line - then route command to the FileCommandHandler.
			bool talmeRaAccessability = ProgramSettings.TalmeRaProperties.TalmeRaAvailable;

			// When the service is unavailable, every command except OpenTalmeRaProject is handed
			// to the FileCommandHandler. OpenTalmeRaProject stays here so that it can report the
			// outage through the TalmeRaUnavailable state.
			if (!talmeRaAccessability && myCommand != LocalCommands.OpenTalmeRaProject)
			{
				// The flag stays set until a later RouteCommand finds the service available again.
				_offline = true;
				// The forwarded call's result becomes this handler's result, so the framework sees
				// the file handler's answer.
				return _mainFrame.FileCommandHandler.RouteCommand(command, viewType);
			}

			_offline = false;
			bool commandRouted = false;
			// The drawing view is only needed for SaveJobAs. Without one, SaveJobAs is not routed
			// and the method returns false.
			DrawingView? dv = _mainFrame.ActiveView as DrawingView;

			switch (myCommand)
			{
				case LocalCommands.SaveJobAs:
					{
						if (dv is not null)
						{
							_inputState = TalmeRaCommandInputState.ShowTalmeRaProjectDialog;
							_currentCommand = LocalCommands.SaveJobAs;
							commandRouted = true;
						}
					}
					break;

				case LocalCommands.NewFile:
					_inputState = TalmeRaCommandInputState.ShowTemplateSelectorDialog;
					_currentCommand = LocalCommands.NewFile;
					commandRouted = true;
					break;

				case LocalCommands.NewJob:
					_inputState = TalmeRaCommandInputState.ShowTemplateSelectorDialog;
					_currentCommand = LocalCommands.NewJob;
					commandRouted = true;
					break;

				case LocalCommands.OpenTalmeRaProject:
					// OpenTalmeRaProject is the only command that reaches this switch while the
					// service is unavailable. In that case it is routed into the
					// TalmeRaUnavailable state so the next step can show the outage message.
					if (talmeRaAccessability)
						_inputState = TalmeRaCommandInputState.ShowTalmeRaFileOpenDialog;
					else
						_inputState = TalmeRaCommandInputState.TalmeRaUnavailable;
					_currentCommand = LocalCommands.OpenTalmeRaProject;
					commandRouted = true;
					break;

				case LocalCommands.SaveTalmeRaPDF:
					if (talmeRaAccessability)
						_inputState = TalmeRaCommandInputState.ShowTalmeRaPDFSaveDialog;
					else
						_inputState = TalmeRaCommandInputState.TalmeRaUnavailable;
					_currentCommand = LocalCommands.SaveTalmeRaPDF;
					commandRouted = true;
					break;
			}

			// False means the command was not taken (for example, SaveJobAs with no drawing view
			// active). The static state is then left as it was.
			return commandRouted;
		}

		/// <summary>
		/// Handles whether this command handler currently has an active command or not.
		/// </summary>
		/// <returns><see langword="true"/> if there is an active command, or <see langword="false"/> if not.</returns>
		public override bool HasActiveCommand()
		{
			// A command counts as active from RouteCommand until AbortCommand resets it to
			// NoCommand.
			return _currentCommand != LocalCommands.NoCommand;
		}

		/// <summary>
		/// Commands manager adds its commands to the MainFrame.
		/// </summary>
		public override void AddCommands()
		{
			// Commands are registered only when TalmeRa is active, matching IsMyCommand, which
			// claims the file commands only in that case.
			if (ProgramSettings.TalmeRaProperties.TalmeRaActive)
            {
                // The identifier, caption string ID and icon name tie the menu entry to
                // LocalCommands.OpenTalmeRaProject.
                Command newTalmeRaJob = new Command(new CommandDefinition((int)LocalCommands.OpenTalmeRaProject,
					LocalCommands.OpenTalmeRaProject.ToString(),
					new Guid("910B9C30-AA55-4625-9D32-BAA6D437379C"),
					Strings.ID.CmdBCOpenFromBCC, "talmera.open.ico"), ViewType.None, MenuCategories.File, BarCategories.All, 6, 6);
                AllValidCommands.Add(newTalmeRaJob);

                Command saveTalmeRaPDF = new Command(new CommandDefinition((int)LocalCommands.SaveTalmeRaPDF,
					LocalCommands.SaveTalmeRaPDF.ToString(),
					new Guid("22B57005-24BC-465D-9A66-9A60FFF61C49"),
					Strings.ID.CmdBCSaveToBCC, "standard.save.ico"), ViewType.None, MenuCategories.File, BarCategories.All, 6, 6);
                AllValidCommands.Add(saveTalmeRaPDF);

				// The three shared commands come from FileCommandHandler, so both handlers
				// register the same Command objects. IsMyCommand decides which handler runs them.
				AllValidCommands.Add(FileCommandHandler.SaveJobAsCommand);
				AllValidCommands.Add(FileCommandHandler.NewJobCommand);
				AllValidCommands.Add(FileCommandHandler.NewFileCommand);
            }
		}

		/// <summary>
		/// Gets the next command step.
		/// </summary>
		/// <returns>A CommandStep.</returns>
		public override CommandStep GetNextCommandStep()
		{
			// A forwarded command keeps being driven by the file handler for all of its steps.
			if (Offline)
			{
				return _mainFrame.FileCommandHandler.GetNextCommandStep();
			}
			
			// A fresh step is returned on every call. Branches that leave it untouched hand back a
			// step with default values.
			CommandStep commandStep = new CommandStep();

			switch (_currentCommand)
			{
				case LocalCommands.SaveJobAs:
				case LocalCommands.SaveTalmeRaPDF:
					{
						// Both save commands share the draft-mode check. On refusal the command is
						// reset and the step is returned as Cancelled with a critical OK message.
						if (SaveToTalmeRaNotAllowed)
						{
							commandStep.UserMessage.MessagePriority = WarningProperties.PriorityLevel.Critical;
							commandStep.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
							commandStep.UserMessage.Message = Strings.Text(Strings.ID.BCC_SaveToTalmeRaNotAllowedDB);
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Cancelled;
						}
						else if (_currentCommand == LocalCommands.SaveJobAs)
						{
							// SaveJobAs goes through the same input-state dispatcher as NewFile
							// and NewJob, starting in ShowTalmeRaProjectDialog as set by
							// RouteCommand.
							ProcessSaveInputState(commandStep);
						}
						else if(_inputState == TalmeRaCommandInputState.ShowTalmeRaPDFSaveDialog)
						{
							BaseView? activeView = _mainFrame.ActiveMdiChild as BaseView;
							if (activeView is not null)
							{
								IJobPortalEx jobPortal = activeView.ViewRouter.JobPortalEx();
								IJob job = jobPortal.Job;
								_bCCJobInfoProps = job.BCCJobInfoProperties;

								// This is the same project and location check that UpdateUIClues
								// uses to enable the command. A job without them falls through to
								// the reset below without showing a dialog.
								if (_bCCJobInfoProps.ContainedProperties.Project is not null &&
									_bCCJobInfoProps.ContainedProperties.LocationId != -1)
								{
									string currentExtension = Strings.Text(Strings.ID.BCC_FileFieldSaveExtension);
									// The default name is the job file's name without its
									// extension, followed by Constants.UnderScore and the view
									// type name. For example, a job file House plus a view type X
									// gives House, the separator, then X.
									string fileName =
										Path.GetFileNameWithoutExtension(((IJobInformationProvider)jobPortal).FullName) +
										Constants.UnderScore +
										activeView.ViewType.ToString();
									BCCFileSave fileSaveDialog =
										new BCCFileSave(BCCServices,
											_bCCJobInfoProps.ContainedProperties.LocationId,
											_bCCJobInfoProps.ContainedProperties.DealerOrganizationID,
											_bCCJobInfoProps.ContainedProperties.BuilderNumber,
											_bCCJobInfoProps.ContainedProperties.Project.ProjectId,
											fileName, 
											BCCAttachmentType.PDFFile,
											currentExtension, 
											false);

									// Only OK continues. Any other result goes straight to the
									// reset after the nested blocks.
									if(fileSaveDialog.ShowDialog() == DialogResult.OK)
									{
										string containingDirectory;
										string fileToAccessDir;
										string newFullFileName = fileSaveDialog.NewFileName;
										string newFileName;

										// The directory chosen in the remote dialog is only used
										// as the upload destination. The PDF itself is written
										// next to the job file.
										fileToAccessDir = fileSaveDialog.NewFileDir;

										// The comparison ignores case, so a name that already ends
										// with the extension in another case is not given a second
										// extension.
										if (!newFullFileName.EndsWith(currentExtension, StringComparison.CurrentCultureIgnoreCase))
										{
											newFullFileName += currentExtension;
										}

										containingDirectory = Path.GetDirectoryName(((IJobInformationProvider)jobPortal).FullName);
										// The local PDF path is the job's directory, then
										// Constants.BackSlash, then the name chosen in the dialog.
										newFileName = containingDirectory + Constants.BackSlash + newFullFileName;

										// An over-long path skips both the export and the upload,
										// and the command still ends below.
										if (FileInfoWrapper.CheckFileNameLength(newFileName))
										{
											// The exporter is looked up from the file name, so the
											// extension appended above decides which exporter is
											// found.
											IFileExporter? exporter = Program.Services.InteropServices.FileExporters.FindExporterForFile(newFileName);
											if(exporter is not null)
											{
												// The export call goes through SecurityChecker,
												// which receives the exporter, the member name
												// "ExportFile" and its arguments: the target path
												// and the job portal.
												SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent(
													"ExportFile",
													exporter,
													new object[] { newFileName, activeView.ViewRouter.JobPortalEx() });
											}

											// The local PDF path is passed for validation and the
											// remote directory as the destination. The upload is
											// not forced to open from a timer.
											BCCServices.PostToUploader(job: activeView.ViewRouter.JobPortalEx(),
												attachmentType: BCCAttachmentType.PDFFile,
												locationToValidate: newFileName,
												destinationLocation: fileToAccessDir,
												forceOpenFileFromTimer: false);
										}
									}
								}
							}
							// The command is reset, and the step ends with status Error whatever
							// the dialog returned. The upload and project branches end with the
							// same status.
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
						}
					}
					break;

				case LocalCommands.NewFile:
				case LocalCommands.NewJob:
					// New jobs start in ShowTemplateSelectorDialog. After CommandStepUserResults
					// accepts the template, the next call lands in ShowTalmeRaProjectDialog.
					ProcessSaveInputState(commandStep);
					break;

				case LocalCommands.OpenTalmeRaProject:
					switch (_inputState)
					{
						case TalmeRaCommandInputState.ShowTalmeRaFileOpenDialog:
						{
							// The open dialog gets a single filter entry that maps the localized
							// display text to the .mmdl extension. The same text is also passed as
							// the default filter.
							Dictionary<string, List<string>> filter = new Dictionary<string, List<string>>();
							string coreString = Strings.Text(Strings.ID.BCC_FileFieldOpenCoreString);
							List<string> extension = new List<string> {".mmdl"};
							filter.Add(coreString, extension);

							BCCFileOpenV5 fileOpenDialog =
								new BCCFileOpenV5(BCCServices, filter, coreString, BCCLocationAttachmentType.MmdlAttachment, Strings.Text(Strings.ID.OpenDlg_Title), "Open");

							// On OK the chosen file and remote subfolder are stored, and goto case
							// opens the file in this same step without another framework round
							// trip.
							if (fileOpenDialog.ShowDialog() == DialogResult.OK)
							{
								_newFileName = fileOpenDialog.FileToAccess;
								_newFileSubDir = fileOpenDialog.FileToAccessSubDir;
								_inputState = TalmeRaCommandInputState.OpenFile;
								goto case TalmeRaCommandInputState.OpenFile;
							}

							// Cancelling the open dialog resets the command and reports Error.
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
						}
						break;

						case TalmeRaCommandInputState.TalmeRaUnavailable:
							// The outage message is built from the command tooltip as its title
							// and two localized texts joined by a space.
							commandStep.UserMessage.MessageTitle = Strings.Text(Strings.ID.BCC_CmdBCOpenFromBCC_ToolTip);
							commandStep.UserMessage.MessagePriority = WarningProperties.PriorityLevel.Critical;
							commandStep.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
							commandStep.UserMessage.Message = Strings.Text(Strings.ID.BCC_ServiceUnavailable) + Constants.Space + Strings.Text(Strings.ID.BCC_ServiceUnavailableDetail);
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
						break;

						case TalmeRaCommandInputState.OpenFile:
							// Opening is delegated to FileCommandHandler.OpenJob with the path
							// returned by the open dialog and no application style.
							_mainFrame.FileCommandHandler.OpenJob(_newFileName, JobApplicationStyle.Undefined, null);
							break;
					}

					break;
				default:
					break;
			}

			return commandStep;
		}

		/// <summary>
		/// Processes the current input state of a new job or save-as command.
		/// </summary>
		/// <param name="commandStep">The current command step.</param>
		private void ProcessSaveInputState(CommandStep commandStep)
		{
			// States that this handler does not list fall through without touching the step.
			switch (_inputState)
			{
				case TalmeRaCommandInputState.ShowTalmeRaProjectDialog:
					// The && chain runs each stage only if the previous one returned true.
					// ShowTalmeRaProjectDialog returns false only when posting a new project
					// fails. After a cancelled dialog it returns true, but AbortCommand has
					// already set the command to NoCommand, so SaveTalmeRaJob takes a fallback
					// branch and returns false.
					if (ShowTalmeRaProjectDialog(commandStep, false) && SaveTalmeRaJob(commandStep))
						UploadSavedJob(commandStep);
					break;

				case TalmeRaCommandInputState.Save:
					if (SaveTalmeRaJob(commandStep))
						UploadSavedJob(commandStep);
					break;

				case TalmeRaCommandInputState.UpdateProjectInfo:
					UploadSavedJob(commandStep);
					break;

				case TalmeRaCommandInputState.ShowTemplateSelectorDialog:
					_inputState = TalmeRaCommandInputState.ShowTemplateSelectorDialog;
					// The template selector is shown through the step with false.
					// CommandStepUserResults later calls it again with true to apply the user's
					// choice.
					Program.Services.TemplateSelectorPropertyGrid(commandStep, false);
					break;
			}
		}

		/// <summary>
		/// Creates or saves the job, either in the BCC database or as a local file.
		/// </summary>
		/// <param name="commandStep">The current command step.</param>
		/// <returns><see langword="true"/> if the saved job should be uploaded, otherwise <see langword="false"/>.</returns>
		private bool SaveTalmeRaJob(CommandStep commandStep)
		{
			// The loop repeats only when a remote save dialog returns Retry and the project dialog
			// is shown again with the current properties. Every other outcome returns.
			while (true)
			{
				// ShowTalmeRaProjectDialog writes this setting from the user's choice just before,
				// so the branch follows what the user picked in the project dialog.
				if (ProgramSettings.TalmeRaProperties.SaveMMDLFileToDB)
				{
					string directoryPath;
					// The temporary directory path is built from the location and project IDs, and
					// the directory is created when it does not exist yet.
					directoryPath = BCCServices.CreateBRAVERIATempDirectoryPath(
						_bCCJobInfoProps.ContainedProperties.LocationId, _bCCJobInfoProps.ContainedProperties.ProjectId);
					if (!Directory.Exists(directoryPath))
					{
						Directory.CreateDirectory(directoryPath);
					}

					if (_currentCommand == LocalCommands.NewFile || _currentCommand == LocalCommands.NewJob)
					{
						BCCFileSave fileSaveDialog;
						// New jobs get no suggested name and use the .mmdl extension.
						fileSaveDialog = new BCCFileSave(BCCServices, _bCCJobInfoProps.ContainedProperties.LocationId,
							_bCCJobInfoProps.ContainedProperties.DealerOrganizationID, _bCCJobInfoProps.ContainedProperties.BuilderNumber,
							_bCCJobInfoProps.ContainedProperties.Project.ProjectId, string.Empty, BCCAttachmentType.MiveLor, _mmdl, true);

						DialogResult DialogResult = fileSaveDialog.ShowDialog();
						if (DialogResult == DialogResult.OK)
						{
							// The full path is the temp directory string followed directly by the
							// dialog's name. The dialog's directory is kept separately as the
							// remote subfolder.
							_newFileName = directoryPath + fileSaveDialog.NewFileName;
							_newFileSubDir = fileSaveDialog.NewFileDir;
							_mainFrame.FileCommandHandler.CreateNewJob(commandStep, _mainFrame, null, null, _newFileName);

							// The active MDI child is read after CreateNewJob. With none, true is
							// returned without the property and recent-list updates, and
							// UploadSavedJob then stops at its own null check.
							BaseView? activeMDIChild = _mainFrame.ActiveMdiChild as BaseView;
							if (activeMDIChild is null)
								return true;

							IJobPortalEx jobPortal = activeMDIChild.ViewRouter.JobPortalEx();

							// The remote subfolder and the chosen project properties are stored in
							// the template before the job is saved, so the saved file carries
							// them.
							jobPortal.Job.TemplateInstance.BCCData.SubFolder = _newFileSubDir;
							jobPortal.Job.TemplateInstance.SavePropertiesType(_bCCJobInfoProps as DisplayBCCJobInformationProperties);

							Program.Services.SaveJob(jobPortal);

							FileCommandHandler.AddToRecentlyOpenedJobNames(_mainFrame, activeMDIChild.ViewRouter);

							// MiveLor is the attachment type that UploadSavedJob posts for jobs
							// stored in the database.
							_bccAttachmentType = BCCAttachmentType.MiveLor;
							return true;
						}
						else if (DialogResult == DialogResult.Retry)
						{
							// Retry reopens the project dialog keeping the edited properties. Only
							// a failed project post ends the save here.
							if (!ShowTalmeRaProjectDialog(commandStep, true))
								return false;
							continue;
						}
						else
						{
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
							return false;
						}
					}
					else if (_currentCommand == LocalCommands.SaveJobAs)
					{
						// For save-as, the dialog suggests the active view's caption as the file
						// name.
						string fileName = _mainFrame.ActiveView.Text;
						BCCFileSave fileSaveDialog = new BCCFileSave(BCCServices, _bCCJobInfoProps.ContainedProperties.LocationId,
							_bCCJobInfoProps.ContainedProperties.DealerOrganizationID, _bCCJobInfoProps.ContainedProperties.BuilderNumber,
							_bCCJobInfoProps.ContainedProperties.Project.ProjectId, fileName, BCCAttachmentType.MiveLor, _mmdl, true);

						DialogResult DialogResult = fileSaveDialog.ShowDialog();
						if (DialogResult == DialogResult.OK)
						{
							_newFileName = directoryPath + fileSaveDialog.NewFileName;
							_newFileSubDir = fileSaveDialog.NewFileDir;

							BaseView? activeMDIChild = _mainFrame.ActiveMdiChild as BaseView;
							if (activeMDIChild is null)
								return true;

							IJobPortalEx jobPortal = activeMDIChild.ViewRouter.JobPortalEx();

							// The copy is cut loose from its previous remote record:
							// ready-or-cancelled is cleared, full access is granted, BCCData is
							// dropped and the ticket attachment status is reset. This happens
							// before the properties are stored and the file is saved under its new
							// name.
							jobPortal.TalmeRaJobReadyForOptimizationOrCancelled = false;
							jobPortal.AccessRights = AccessRights.FullAccess;

							jobPortal.Job.TemplateInstance.BCCData = null;
							jobPortal.Job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus = false;
							jobPortal.Job.TemplateInstance.SavePropertiesType(_bCCJobInfoProps as DisplayBCCJobInformationProperties);

							Program.Services.SaveJobAs(jobPortal, _newFileName);

							// The frame is told about the new job name before the job is saved
							// again and listed in the recent jobs.
							_mainFrame.JobNameChanged(activeMDIChild.ViewRouter, true);

							Program.Services.SaveJob(jobPortal);

							FileCommandHandler.AddToRecentlyOpenedJobNames(_mainFrame, activeMDIChild.ViewRouter);

							// This deletes the file recorded by ShowTalmeRaProjectDialog when
							// the job already had an attachment, but only when that file lies
							// under the upload root.
							DeleteOldFile();

							_oldFileName = string.Empty;
							_bccAttachmentType = BCCAttachmentType.MiveLor;
							return true;
						}
						else if (DialogResult == DialogResult.Retry)
						{
							if (!ShowTalmeRaProjectDialog(commandStep, true))
								return false;
							continue;
						}
						else
						{
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
							return false;
						}
					}
					else
					{
						// A command other than the three save commands cannot be stored and ends
						// the command.
						AbortCommand();
						commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
						return false;
					}
				}
				else // no DB storage
				{
					if (_currentCommand == LocalCommands.SaveJobAs)
					{
						// Without database storage, the job's remote metadata is detached before
						// SaveAs. If SaveAs returns false, the metadata is put back so a cancelled
						// save keeps the link.
						BaseView? activeMDIChild = _mainFrame.ActiveMdiChild as BaseView;
						IBCCModelData? bccMetaData = null;
						IJobPortalEx? jobPortal = null;
						if (activeMDIChild is not null)
						{
							jobPortal = activeMDIChild.ViewRouter.JobPortalEx();
							bccMetaData = jobPortal.Job.TemplateInstance.BCCData;
							jobPortal.Job.TemplateInstance.BCCData = null;
						}

						bool attachmentStatus = _mainFrame.FileCommandHandler.SaveAs(_mainFrame, ref lastFolderViewed, true, false, false, null);
						if (!attachmentStatus && jobPortal is not null && bccMetaData is not null)
						{
							jobPortal.Job.TemplateInstance.BCCData = bccMetaData;
						}
						else
						{
							// After a successful save-as, the ready-or-cancelled flag is cleared
							// so JobAllowedToClose asks about the job again.
							jobPortal!.TalmeRaJobReadyForOptimizationOrCancelled = false;
						}

						DeleteOldFile();

						// Locally saved jobs are uploaded as Misc attachments instead of MiveLor.
						_bccAttachmentType = BCCAttachmentType.Misc;
					}
					else if (_currentCommand == LocalCommands.NewFile || _currentCommand == LocalCommands.NewJob)
					{
						// The file dialog supplies the new job's path. Cancelling resets the
						// command and stops before any upload.
						if (FileCommandHandler.ShowSaveJobDialog(_currentCommand, _mainFrame, ref lastFolderViewed, out _newFileName))
						{
							_mainFrame.FileCommandHandler.CreateNewJob(commandStep, _mainFrame, null, null, _newFileName);
							_bccAttachmentType = BCCAttachmentType.Misc;
						}
						else
						{
							AbortCommand();
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
							return false;
						}
					}
					else
					{
						// Other commands return false, so no upload follows.
						return false;
					}

					// Reaching here means a local save or new job succeeded, and
					// ProcessSaveInputState goes on to UploadSavedJob.
					return true;
				}
			}
		}

		/// <summary>
		/// Stores the BCC data of the saved job and uploads it to TalmeRa.
		/// </summary>
		/// <param name="commandStep">The current command step.</param>
		private void UploadSavedJob(CommandStep commandStep)
		{
			// With no active job view, nothing is stored or uploaded, and the command is not reset
			// here.
			BaseView? baseView = _mainFrame.ActiveMdiChild as BaseView;
			if (baseView is null)
				return;

			IJobPortalEx jPortal = baseView.ViewRouter.JobPortalEx();
			// The subfolder from the save dialog and the chosen properties are written into the
			// job before it is saved. The upload therefore sends a file that contains them.
			jPortal.Job.TemplateInstance.BCCData.SubFolder = _newFileSubDir;

			jPortal.Job.TemplateInstance.SavePropertiesType(_bCCJobInfoProps as DisplayBCCJobInformationProperties);
			jPortal.Job.SetSettings(new DisplayBCCAnnotationProperties(_bCCJobInfoProps.ContainedProperties));
			Program.Services.SaveJob(jPortal);

			// The material list is created before the post, and the attachment IDs are read from
			// the metadata after it to update the job's status.
			BCCServices.CreateMaterialList(jPortal);
			BCCServices.PostToUploader(jPortal, _bccAttachmentType, null, null, false);

			IBCCModelData metaData = baseView.ViewRouter.JobPortalEx().Job.TemplateInstance.BCCData;
			(jPortal.Job.BCCJobInfoProperties as DisplayBCCJobInformationProperties)!
				.UpdateStatus(metaData.AttachmentID, metaData.MaterialListAttachmentID);
			FileCommandHandler.AddToRecentlyOpenedJobNames(_mainFrame, baseView.ViewRouter);

			// The material list is linked to the design service ticket only once. The flag is set
			// after a successful link, and only when the metadata holds a ticket number other than
			// 0.
			if (!jPortal.Job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus && metaData.BCC_DesignServiceTicket != 0)
				if (BCCServices.AssociateMaterialList(jPortal))
					jPortal.Job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus = true;

			// The command ends here after the upload, with status Error like the other terminal
			// branches of this handler.
			AbortCommand();
			commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Error;
		}

		/// <summary>
		/// Shows the BC connect project dialog.
		/// </summary>
		private bool ShowTalmeRaProjectDialog(CommandStep step, bool useCurrentPropertyState)
		{
			// The result becomes false only when the dialog was accepted and posting a new project
			// returned null. Cancelling still returns true after resetting the command.
			bool takeThisOut = true;
			BaseView? baseView = _mainFrame.ActiveMdiChild as BaseView;
			// Get the bcc job properties
			if (baseView is not null && _currentCommand == LocalCommands.SaveJobAs)
			{
				IJobPortalEx jobPortal = baseView.ViewRouter.JobPortalEx();
				IJob job = jobPortal.Job;
				if (!useCurrentPropertyState)
					_bCCJobInfoProps = new DisplayBCCJobInformationProperties(new BCCJobInformationProperties(job.BCCJobInfoProperties.ContainedProperties));

				// A job that already has an attachment ID has its current path recorded, and
				// DeleteOldFile removes it after the save-as.
				if ((job.TemplateInstance.BCCData is not null) && !string.IsNullOrWhiteSpace(job.TemplateInstance.BCCData.AttachmentID))
					_oldFileName = ((IJobInformationProvider)jobPortal).FullName;

				// The properties shown for save-as start without a design service ticket, even
				// when the current state is reused.
				_bCCJobInfoProps.DesignServiceTicket = null;
			}
			else if (!useCurrentPropertyState)
			{
				// New jobs take their properties from the current template, falling back to empty
				// properties when the template has none.
				_bCCJobInfoProps = Program.Services.GetDisplayPropertiesFromCurrentTemplate(typeof(DisplayBCCJobInformationProperties)) as DisplayBCCJobInformationProperties;
				if(_bCCJobInfoProps is null)
				{
					_bCCJobInfoProps = new DisplayBCCJobInformationProperties();
				}
			}

			// Schemed information is set up only for new jobs and only on the first display, so a
			// Retry keeps what the user entered.
			if ((_currentCommand != LocalCommands.SaveJobAs) && !useCurrentPropertyState)
				_bCCJobInfoProps.SetupSchemedInfo();

			_bCCJobInfoProps.PopulateTalmeRaData(_currentCommand == LocalCommands.SaveJobAs);

			_bCCJobInfoProps.BCCJobInfoDisplayed = true;
			_bCCJobInfoProps.BCCJobInfoDisplayedInDialog = true;

			// Show the bcc job properties dialog
			BCCExternalControls.BCCJobPropertyDialog projDialog = new BCCExternalControls.BCCJobPropertyDialog(_bCCJobInfoProps as DisplayBCCJobInformationProperties, ProgramSettings.TalmeRaProperties);
			if (projDialog.ShowDialog() == DialogResult.OK)
			{
				// The user's choice of database storage is saved to the program settings.
				// SaveTalmeRaJob reads that setting next to choose its branch.
				ProgramSettings.TalmeRaProperties.SaveMMDLFileToDB = projDialog.SaveJobToDB;
				Program.Services.SetProgramSetting(ProgramSettings.TalmeRaProperties);

				// Get the dialog props
				_bCCJobInfoProps = projDialog.DisplayBCCJobInformationProperties;

				DisplayBCCJobInformationProperties displayJobProps = _bCCJobInfoProps as DisplayBCCJobInformationProperties;

				// A builder created in the dialog is posted first. On success it replaces the
				// local builder, and the project's BuilderId is updated to match.
				if (projDialog.NewBuilderCreated)
				{
					IBuilderData? builder = BCCServices.PostBuilder(displayJobProps.ContainedProperties.Builder);
					if (builder is not null)
					{
						displayJobProps.ContainedProperties.Builder = builder;
						if (displayJobProps.ContainedProperties.Project is not null)
						{
							displayJobProps.ContainedProperties.Project.BuilderId = displayJobProps.ContainedProperties.Builder.BuilderId;
						}
					}
				}

				// A missing builder is replaced by a placeholder named with the localized Unknown
				// text and the default unknown ID, and the project is pointed at that ID.
				if (displayJobProps.ContainedProperties.Builder is null)
				{
					IBuilderData builder = BCCServices.NewBuilder();

					builder.Name = Strings.Text(Strings.ID.BCC_Unknown);
					builder.BuilderId = TalmeRaHelper.BCCDefaultID.UnknownId;

					// Assign new builder to the job properties
					displayJobProps.ContainedProperties.Builder = builder;
					displayJobProps.ContainedProperties.Project.BuilderId = TalmeRaHelper.BCCDefaultID.UnknownId;
				}

				if (displayJobProps.ContainedProperties.Dealer is null)
				{
					IDealerData dealer = BCCServices.NewDealer();

					dealer.Name = Strings.Text(Strings.ID.BCC_Unknown);
					dealer.OrganizationId = TalmeRaHelper.BCCDefaultID.UnknownId;

					// Assign new dealer to the job properties
					displayJobProps.ContainedProperties.Dealer = dealer;
					displayJobProps.ContainedProperties.Project.DealerId = TalmeRaHelper.BCCDefaultID.UnknownId;
				}

				// The sales status is read before any project post, and it decides below whether a
				// default ticket is created.
				string? salesStatusDefinition = ((ProjectData)displayJobProps.ContainedProperties.Project).SalesStatusDefinition;

				// A new project is posted. If the builder name contains the Unknown text, the plan
				// name is cleared before posting.
				if (projDialog.NewProjectCreated)
				{
					if (displayJobProps.ContainedProperties.Builder.Name.Contains(Strings.Text(Strings.ID.BCC_Unknown)))
						displayJobProps.ContainedProperties.Project.PlanName = string.Empty;
					IProjectData? newProject = BCCServices.PostProject(displayJobProps.ContainedProperties.Project);
					if (newProject is not null)
					{
						displayJobProps.ContainedProperties.Project = newProject;
					}
					else
					{
						// A failed project post shows a message and makes the method return false,
						// which stops the save in its callers.
						takeThisOut = false;
						DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
							   "Project was not created.", Strings.Text(Strings.ID.BCC_UI_ATTRIBUTEEDITOR), CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.BCC_UI_ATTRIBUTEEDITOR.ToString());
					}
				}

				// Create the new DST
				IDesignServiceTicketData? newDST = null;

				// A ticket created in the dialog is tied to the project's ID and builder ID before
				// it is posted.
				if (projDialog.NewDSTCreated)
				{
					displayJobProps.ContainedProperties.DesignServiceTicket.ProjectId = displayJobProps.ContainedProperties.Project.ProjectId;
					displayJobProps.ContainedProperties.DesignServiceTicket.BuilderId = displayJobProps.ContainedProperties.Project.BuilderId;

					newDST = displayJobProps.ContainedProperties.DesignServiceTicket;
				}
				else if (displayJobProps.ContainedProperties.DesignServiceTicket is null && salesStatusDefinition is not null)
				{
					// Without a ticket but with a sales status, a default ticket is created for
					// the location, builder number and project.
					newDST = BCCServices.NewDefaultDesignServiceTicket(
						displayJobProps.ContainedProperties.LocationId,
						displayJobProps.ContainedProperties.BuilderNumber,
						displayJobProps.ContainedProperties.Project.ProjectId);

					displayJobProps.ContainedProperties.DesignServiceTicket = newDST;
				}

				if (newDST is not null && displayJobProps.ContainedProperties.DesignServiceTicket is not null)
				{
					// A missing requested finish is filled with the text of DateTime.MinValue,
					// formatted in the current culture.
					if (newDST.RequestedFinish is null)
					{
						newDST.RequestedFinish = DateTime.MinValue.ToString();
					}

					newDST.DisplayId = Constants.EmptyString;
					// The display ID is emptied before posting. If the post returns null, the
					// unposted ticket stays in the properties.
					newDST = BCCServices.PostDesignServiceTicket(newDST);
					if (newDST is not null)
					{
						displayJobProps.ContainedProperties.DesignServiceTicket = newDST;
					}
				}
			}
			else
			{
				// A cancelled dialog resets the command and marks the step Error. The method still
				// returns true.
				AbortCommand();
				step.CommandCurrentStatus = CommandStep.CommandStatus.Error;
			}
			return takeThisOut;
		}

		/// <summary>
		/// Commands the step user results.
		/// </summary>
		/// <param name="step">The step.</param>
		/// <returns><see langword="true"/> if the command step user results are valid, or <see langword="false"/> if not.</returns>
		public override bool CommandStepUserResults(CommandStep step)
		{
			// A forwarded command gets its user results handled by the file handler as well.
			if (Offline)
			{
				return _mainFrame.FileCommandHandler.CommandStepUserResults(step);
			}
			
			bool commandIncomplete = false;

			switch (_currentCommand)
			{
				case LocalCommands.NewFile:
				case LocalCommands.NewJob:
					// After the template selector, any answer except Cancel applies the selection
					// and moves the new job on to the project dialog.
					if (_inputState == TalmeRaCommandInputState.ShowTemplateSelectorDialog
						&& step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.Cancel)
					{
						Program.Services.TemplateSelectorPropertyGrid(step, true);
						_inputState = TalmeRaCommandInputState.ShowTalmeRaProjectDialog;
						// True reports the command as unfinished, so it is not reset below.
						commandIncomplete = true;
					}
					break;
				case LocalCommands.OpenTalmeRaProject:
					// Open commands always report themselves unfinished here and are never reset
					// by this method.
					commandIncomplete = true;
					break;
			}

			// Every other case resets the command and returns false.
			if (!commandIncomplete)
				AbortCommand();

			return commandIncomplete;
		}

		/// <summary>
		/// Saves the local copy.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="uploadRootDir">The upload root dir.</param>
		/// <returns>A bool.</returns>
		internal bool SaveLocalCopy(BaseView view, string uploadRootDir)
		{
			// The return value only says whether the warning was shown. It is true for a job under
			// the upload root even when the user answers No.
			bool savingLocalCopy = false;
			IJobPortalEx? job = view.ViewRouter.JobPortalEx();
			if (job is not null)
			{
				string location = ((IJobInformationProvider)job).FullName;
				// The test is a plain, case-sensitive substring match of the upload root within
				// the job path.
				if (location.Contains(uploadRootDir))
				{
					savingLocalCopy = true;

					DialogResult result = MessageBox.Show(Strings.Text(Strings.ID.BCC_ServiceUnavailable) + Constants.Space +
						Strings.Text(Strings.ID.BCC_SaveWarningMessage), Strings.Text(Strings.ID.BCC_SaveAsTitle) + Constants.QuestionMark,
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

					if (result == DialogResult.Yes)
					{
						//Copy local to local
						SaveLocal(lastFolderViewed, view, view.ViewRouter.JobPortalEx(), true, uploadRootDir);
					}

					// The dialog answer, the async-upload setting and the job path are reported to
					// the service whatever the user chose.
					BCCServices.LocalCopyResult("Local Copy Save Dialog:", result.ToString(), ProgramSettings.TalmeRaProperties.UseAsyncUpload, location);
				}
			}

			return savingLocalCopy;
		}

		/// <summary>Saves the local.</summary>
		/// <param name="defaultPath">The default path.</param>
		/// <param name="view">The view.</param>
		/// <param name="job">The job.</param>
		/// <param name="triggerRenreRio">if set to <see langword="true"/> [trigger model mirror].</param>
		/// <param name="tempFileLocation">The temp file location.</param>
		internal void SaveLocal(string defaultPath, BaseView view, IJobPortal job, bool triggerRenreRio, string tempFileLocation)
		{
			// The current path is kept as the source that FileCommandHandler.SaveAs copies from.
			string jobFolder = ((IJobInformationProvider)job).FullName;

			SaveJobDialog saveJobDialog = new SaveJobDialog(Program.Services.DBEnvironment, ((IJobInformationProvider)job).Name, Program.Services.GetOpenedJobPaths(_mainFrame.UniqueAppID));
			saveJobDialog.Mode = JobDialogMode.Save;
			saveJobDialog.Title = "Save Local Copy";
			saveJobDialog.Filter = Strings.Text(Strings.ID.SaveDlg_Filter);
			saveJobDialog.CurrentFolder = defaultPath;
			saveJobDialog.OverwritePrompt = true;

			bool fileSet = false;
			// The dialog is shown again until the user cancels or picks a valid target. A valid
			// target has an accepted length, lies outside tempFileLocation, and uses exactly the
			// job's file name. For example, a job House.x saved as Other.x shows a warning, keeps
			// the chosen folder and resets the name.
			while (!fileSet)
			{
				saveJobDialog.ShowDialogEx(_mainFrame);
				FileInfo file = new FileInfo(saveJobDialog.JobName);
				if (saveJobDialog.DialogResult == DialogResult.Cancel)
					fileSet = true;
				else if (!FileInfoWrapper.CheckFileNameLength(saveJobDialog.JobName))
				{
					saveJobDialog.CurrentFolder = defaultPath;
					saveJobDialog.JobName = ((IJobInformationProvider)job).Name;
				}
				else if (file.FullName.Contains(tempFileLocation))
				{
					MessageBox.Show(Strings.Text(Strings.ID.BCC_SaveWarningLocalMessageInvalidFolder), Strings.Text(Strings.ID.BCC_SaveWarningLocalTitleInvalidFolder), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					saveJobDialog.CurrentFolder = defaultPath;
					saveJobDialog.JobName = ((IJobInformationProvider)job).Name;
				}
				else if (!file.Name.Equals(((IJobInformationProvider)job).Name))
				{
					MessageBox.Show(Strings.Text(Strings.ID.BCC_SaveWarningLocalMessageInvalidName), Strings.Text(Strings.ID.BCC_SaveWarningLocalTitleInvalidName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					saveJobDialog.CurrentFolder = file.DirectoryName;
					saveJobDialog.JobName = ((IJobInformationProvider)job).Name;
				}
				else
					fileSet = true;
			}

			// Only an OK result saves. The runtime timer is reset and the chosen folder becomes
			// the next default.
			if (saveJobDialog.DialogResult == DialogResult.OK)
			{
				_mainFrame.RuntimeTimerReset();

				lastFolderViewed = saveJobDialog.CurrentFolder;
				Cursor.Current = Cursors.WaitCursor;
				_mainFrame.FileCommandHandler.SaveAs(saveJobDialog.JobName, jobFolder, view, job, triggerRenreRio);
			}

		}

		/// <summary>
		/// Deletes the old file.
		/// </summary>
		private void DeleteOldFile()
		{
			// The property is read once into a local variable of the same name for the checks
			// below.
			IBCCIntegrationService? BCCServices = this.BCCServices;
			// The file is deleted only when the path is non-blank, the file exists and the path
			// contains the service's upload root. The field is cleared in every case.
			if (!string.IsNullOrWhiteSpace(_oldFileName) &&
				BCCServices is not null &&
				File.Exists(_oldFileName))
				if (_oldFileName.Contains(BCCServices.UploadRoot))
					File.Delete(_oldFileName);
			_oldFileName = string.Empty;
		}

		/// <summary>
		/// Determines if a job is allowed to close.
		/// </summary>
		/// <param name="view">View to close.</param>
		/// <param name="mainFrame">Main frame.</param>
		/// <param name="jobPortal">Active job.</param>
		/// <returns><see langword="true"/> if the view is ready for closing, otherwise <see langword="false"/>.</returns>
		internal bool JobAllowedToClose(BaseView view, MainFrame mainFrame, IJobPortalEx jobPortal)
		{
			// Returns true when the view may close. Cancel in the dialog keeps the job open.
			CommandStep.MessageSettings.MessageButtons result;
			bool fileStatus = false;
			bool bccFileStatus = false;
			bool savedInPlace = false;

			// Jobs marked ready for optimization or cancelled skip the dialog and are treated as a
			// No answer.
			if (!jobPortal.TalmeRaJobReadyForOptimizationOrCancelled)
			{
				bool showTalmeRaJobAllowedToClose = ShowTalmeRaJobAllowedToClose(jobPortal);

				// The dialog is offered only when the job has a live connection with a ticket, or
				// has unsaved changes that may be saved.
				result = TalmeRaJobAllowedToClose(jobPortal, mainFrame, showTalmeRaJobAllowedToClose, jobPortal.HasUnsavedChanges && jobPortal.SavingIsAllowed);
			}
			else
			{
				result = CommandStep.MessageSettings.MessageButtons.No;
			}

			// Trace: for a job under the upload root, with the service available, the user picks
			// Yes, the in-place save succeeds and the upload succeeds. The local file is deleted
			// inside this branch, and the final delete is skipped because savedInPlace is true.
			if (result == CommandStep.MessageSettings.MessageButtons.Yes)
			{
				// Save Local copy
				// If TalmeRa set but is not available - do a SaveAs instead
				if (ProgramSettings.TalmeRaProperties.TalmeRaActive &&
					BCCServices is not null &&
					!ProgramSettings.TalmeRaProperties.TalmeRaAvailable)
				{
					fileStatus = SaveLocalCopy(view, BCCServices.UploadRoot);
				}

				if (!fileStatus)
				{
					// savedInPlace records that the job was saved where it is, which stops the
					// deletion at the end of the method.
					fileStatus = savedInPlace = mainFrame.SaveFile(view, jobPortal);

					if (fileStatus && ProgramSettings.TalmeRaProperties.TalmeRaActive &&
						ProgramSettings.TalmeRaProperties.TalmeRaAvailable &&
						BCCServices is not null)
					{
						IBCCModelData metaData = view.ViewRouter.JobPortalEx().Job.TemplateInstance.BCCData;
						if (metaData is not null)
						{
							bccFileStatus = TalmeRaCommandsHelper.UploadBCCFile(view, metaData, BCCServices, mainFrame, mainFrame.FileCommandHandler.WarnedFiles, ((IJobInformationProvider)jobPortal).FullName);

							//If the file upload to BCC was sucessfull then, delete back up file from TalmeRa Folder
							if (bccFileStatus && BCCServices.UploadRoot is not null &&
								((IJobInformationProvider)jobPortal).FullName.IndexOf(BCCServices.UploadRoot, StringComparison.OrdinalIgnoreCase) >= 0)
							{
								File.Delete(((IJobInformationProvider)jobPortal).FullName);
							}

							// After a successful upload, the job's ticket properties are sent as
							// an additional update using the organization and ticket from the
							// metadata.
							if (bccFileStatus &&
								view.ViewRouter.JobPortalEx().Job.BCCJobInfoProperties.DesignServiceTicket is not null)
							{
								BCCServices.PostDesignServiceTicketAdditionalPropsUpdate(
									metaData.BCC_Organization,
									metaData.BCC_DesignServiceTicket,
									view.ViewRouter.JobPortalEx().Job.BCCJobInfoProperties.DesignServiceTicket);
							}
						}
					}
				}
			}
			else if (result == CommandStep.MessageSettings.MessageButtons.Cancel)
			{
				// Cancel keeps the view open and skips the final delete.
				fileStatus = false;
			}
			else
			{
				// No, or a job that skipped the dialog, closes without saving.
				fileStatus = true;
			}

			// Delete local file: a job closed unsaved, or offered a local copy elsewhere. A job saved
			// in place is not deleted here: once uploaded it was deleted above, else it is kept.
			if (fileStatus && !savedInPlace && BCCServices is not null &&
				BCCServices.UploadRoot is not null &&
				((IJobInformationProvider)jobPortal).FullName.IndexOf(BCCServices.UploadRoot, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				File.Delete(((IJobInformationProvider)jobPortal).FullName);
			}

			return fileStatus;
		}

		/// <summary>
		/// TalmeRas the job allowed to close.
		/// </summary>
		/// <param name="jobPortal">Job to classify for closing.</param>
		/// <param name="mainFrame">Current main frame.</param>
		/// <param name="liveConnectionAndDST">Live connection and status here.</param>
		/// <param name="unsavedChanges">Unsaved changes status.</param>
		/// <returns>CommandStep.MessageSettings.MessageButtons.Yes, .No, or .Cancel</returns>
		private CommandStep.MessageSettings.MessageButtons TalmeRaJobAllowedToClose(IJobPortalEx jobPortal, MainFrame mainFrame, bool liveConnectionAndDST, bool unsavedChanges)
		{
			CommandStep.MessageSettings.MessageButtons result;

			// With no live ticket and no unsaved changes, the answer is No without showing a
			// dialog.
			if (liveConnectionAndDST || unsavedChanges)
			{
				bool metaDataChanged = false;
				string originalName = string.Empty;
				List<string> statusTypes = new List<string>();
				IBCCModelData? metaData = jobPortal.Job.TemplateInstance.BCCData;
				// The dialog is told the metadata changed when the job name differs, ignoring
				// case, from the original file name and a material list attachment exists. For
				// example, a job renamed from A to B counts.
				if ((metaData is not null)
					&& !jobPortal.Job.Name.Equals(metaData.OriginalFileName, StringComparison.CurrentCultureIgnoreCase)
					&& !string.IsNullOrWhiteSpace(metaData.MaterialListAttachmentID))
				{
					originalName = metaData.OriginalFileName;
					metaDataChanged = true;
				}

				if (ProgramSettings.TalmeRaProperties.BCCIntegrationService is not null)
				{
					// The status types are read only when an integration service is set; otherwise
					// the dialog gets an empty list.
					statusTypes = new List<string>(BCCServices.DesignServiceStatusTypes);
				}

				System.Windows.Forms.Form unsavedChangesDialog = new Daldaren.UI.Controls.CustomUnsavedChangesDialog(jobPortal.Job.BCCJobInfoProperties, ((IJobInformationProvider)jobPortal).Name, statusTypes, metaDataChanged, originalName);
				// The dialog is registered with the window saver, and the frame is shown and
				// focused before the modal dialog opens over it.
				global::Daldaren.Utilities.WindowSaver.RegisterWindow(unsavedChangesDialog);
				WindowWrapper.ShowAndSetFocus(mainFrame);
				DialogResult dr = unsavedChangesDialog.ShowDialog(mainFrame);

				// OK maps to Yes and No maps to No. Any other result, such as closing the dialog,
				// counts as Cancel.
				if (dr == DialogResult.OK)
				{
					result = CommandStep.MessageSettings.MessageButtons.Yes;
				}
				else if (dr == DialogResult.No)
				{
					result = CommandStep.MessageSettings.MessageButtons.No;
				}
				else
				{
					result = CommandStep.MessageSettings.MessageButtons.Cancel;
				}
			}
			else
			{
				result = CommandStep.MessageSettings.MessageButtons.No;
			}
			return result;
		}

		/// <summary>
		/// Determines whether to show allowed to close.
		/// </summary>
		/// <param name="jobPortal">Job to classify for closing.</param>
		/// <returns>True or false</returns>
		private static bool ShowTalmeRaJobAllowedToClose(IJobPortalEx jobPortal)
		{
			// The close dialog shows its TalmeRa part only when TalmeRa is active, the service is
			// available and the job has a design service ticket.
			bool dstAvailable = (jobPortal.Job.BCCJobInfoProperties.ContainedProperties.DesignServiceTicket is not null);
			return (ProgramSettings.TalmeRaProperties.TalmeRaActive && ProgramSettings.TalmeRaProperties.TalmeRaAvailable) && dstAvailable;
		}

		#endregion

		#region Implementation of IReflectionIdentity

		/// <summary>
		/// Gets a friendly name assigned to this object so that it can be more easily identified in the reflection service.
		/// </summary>
		/// <returns>A friendly name for this class.</returns>
		public override string GetFriendlyName()
		{
			// The reflection service shows the localized caption of the menu entry.
			return Strings.Text(Strings.ID.BCC_MenuCaption_BCC);
		}

		#endregion

		/// <summary>
		/// Static, so the active command is shared by all instances. AbortCommand puts it back to
		/// NoCommand.
		/// </summary>
		private static LocalCommands _currentCommand = LocalCommands.NoCommand;
		/// <summary>
		/// Path chosen in the last save or open dialog, used by CreateNewJob, SaveJobAs and
		/// OpenJob.
		/// </summary>
		private string _newFileName = string.Empty;
		/// <summary>
		/// Remote subfolder chosen in a dialog and written to the job's BCCData.SubFolder.
		/// </summary>
		private string _newFileSubDir = string.Empty;
		/// <summary>
		/// Set by ShowTalmeRaProjectDialog for jobs that already have an attachment, and consumed
		/// and cleared by DeleteOldFile.
		/// </summary>
		private string _oldFileName = string.Empty;
		/// <summary>
		/// Static like _currentCommand. RouteCommand sets it, the step methods advance it, and
		/// AbortCommand resets it to None.
		/// </summary>
		static TalmeRaCommandInputState _inputState = TalmeRaCommandInputState.None;
		/// <summary>
		/// Extension that the database save dialogs use for job files.
		/// </summary>
		private readonly string _mmdl = ".mmdl";

		/// <summary>
		/// States that GetNextCommandStep and ProcessSaveInputState dispatch on. RouteCommand picks
		/// the first state for each command.
		/// </summary>
		internal enum TalmeRaCommandInputState
		{
			None,
			ShowTalmeRaProjectDialog,
			UpdateProjectInfo,
			Save,
			ShowTemplateSelectorDialog,
			ShowTalmeRaFileOpenDialog,
			OpenFile,
			TalmeRaUnavailable,
			ShowTalmeRaPDFSaveDialog
		}
	}
}
