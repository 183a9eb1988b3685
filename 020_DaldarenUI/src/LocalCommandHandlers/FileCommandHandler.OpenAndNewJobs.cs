/*
 * Opens, creates and converts jobs for the main frame, and imports or exports truss libraries.
 * Most open paths share the same pattern: show a wait cursor and check the file name length. They
 * subscribe Services_JobOpened only around the service call, then open views into the returned
 * router and add it to the recent-job list. The OpenJob overload with a conversion style first
 * resolves three values from the install type and the file: the job style, whether to retain the
 * truss-integration job, and whether the job starts with unsaved changes. The fields modelID,
 * structureId and engineeringJobFile are set by callers such as OpenManagementJob before OpenJob
 * copies them into the open options, and ClearNewJobProperties resets them afterwards.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Services;
using LormeNix.DisplayProperties;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.Settings;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.JobNavigation;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ApplicationUI;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.TrussLibraries;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace Daldaren.UI.LocalCommandHandlers
{
	public partial class FileCommandHandler : LocalCommandHandlerBase, ICommandHandler, IUserInput, IReflectionIdentity, IFileCommandHandler
	{
		/// <summary>
		/// Exchanges the contents of two paths through a temporary name built from path1 plus the
		/// current tick count, e.g. "C:\a.mdl" with ticks 123 gives "C:\a.mdl123.tmp". Identical
		/// paths are left alone and report true; any exception from a move makes the result false.
		/// </summary>
		public static bool SwapModelFiles(string path1, string path2)
		{
			bool result = true;
			try
			{
				if (path1 != path2)
				{
					// The tick suffix makes a collision with an existing file unlikely, and the
					// existence check below keeps path1 from being moved onto a file that is
					// already there.
					string text = path1 + DateTime.Now.Ticks.ToString() + ".tmp";
					if (!File.Exists(text))
					{
						File.Move(path1, text);
						File.Move(path2, path1);
						File.Move(text, path2);
						result = true;
					}
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Opens a crash or autosave copy under the original job's path, so the opened job keeps
		/// its original name.
		/// </summary>
		private IViewRouter OpenJobFromCrashOrAutosave(string originalJobPath, string openFilePath)
		{
			// The original file is unlocked first because the swap below has to move it.
			if (Daldaren.Shared.FileUtilities.FileLockUtil.IsFileLocked(originalJobPath))
			{
				Daldaren.Shared.FileUtilities.FileLockUtil.UnlockFile(originalJobPath);
			}
			if (openFilePath == originalJobPath)
			{
				return this.OpenJob(originalJobPath, JobApplicationStyle.Reinforcing, null);
			}
			IViewRouter viewRouter = null;
			// The recovery file is swapped into the original path, opened there, and then swapped
			// back, which restores both files to their own names on disk. If the first swap fails,
			// nothing is opened and null is returned.
			if (FileCommandHandler.SwapModelFiles(originalJobPath, openFilePath))
			{
				viewRouter = this.OpenJob(originalJobPath, JobApplicationStyle.Reinforcing, null);
				FileCommandHandler.SwapModelFiles(originalJobPath, openFilePath);
				IJobPortalEx jobPortalEx = viewRouter?.JobPortalEx();
				if (jobPortalEx != null)
				{
					// The tracking manager is told the job changed, because the content just
					// loaded is not what the original file now holds.
					global::Daldaren.ServiceInterfaces.JobStorage.JobUtils.NotifyJobTrackingManagerOnJobChanged(jobPortalEx);
				}
			}
			return viewRouter;
		}
		/// <summary>
		/// Returns an empty string unless the management accessor is available and the job-number
		/// property has a non-null value. The result comes from the property's ToString, not from
		/// Value itself.
		/// </summary>
		private string GetManagementJobReference(System.Guid structureID, System.Guid facilityID)
		{
			string result = string.Empty;
			if (ManagementBusinessObjectAccessor.IsAvailable)
			{
				ManagementBusinessObjectAccessor.BusinessObjectProperty businessObjectProperty = (ManagementBusinessObjectAccessor.BusinessObjectProperty)ManagementBusinessObjectAccessor.GetBusinessObjectPropertyValue(structureID, facilityID, ManagementBusinessObjectAccessor.JobNumberXMLQueryParameters);
				if (businessObjectProperty != null && businessObjectProperty.Value != null)
				{
					result = businessObjectProperty.ToString();
				}
			}
			return result;
		}
		/// <summary>
		/// Lets the user pick a management entity, resolves its model file by database id and opens
		/// it as a reinforcing job. The search id is persisted whether or not an entity was chosen.
		/// </summary>
		internal void OpenManagementJob()
		{
			SuiteDialogService suiteDialogService = new SuiteDialogService();
			ManagementIntegrationProperties programSetting = Program.Services.GetProgramSetting<ManagementIntegrationProperties>();
			// The dialog is seeded with the last saved search so the user resumes where they left
			// off.
			IMultiContextSelectionDialogResult multiContextSelectionDialogResult = suiteDialogService.ShowMultiContextSelectionDialog(programSetting.LastSearchId);
			if (multiContextSelectionDialogResult.HasSelectedEntity)
			{
				long value = multiContextSelectionDialogResult.SelectedEntity.DatabaseId.Value;
				System.Guid modelId = default(System.Guid);
				// remoteJobName, modelID and structureId are stored on the handler because OpenJob
				// reads modelID and structureId from these fields into its options.
				this.remoteJobName = ModelRetrievalAPI.GetModelPathByOwnerId(value, ref modelId).FilePath;
				this.modelID = modelId;
				this.structureId = multiContextSelectionDialogResult.SelectedEntity.Id;
				// Must run after structureId is assigned, since SetEngineeringJobFile reads it.
				this.SetEngineeringJobFile();
				if (this.OpenJob(this.remoteJobName, JobApplicationStyle.Reinforcing, null) == null)
				{
					System.Windows.Forms.MessageBox.Show(LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ERROR_LST_OPENING_MODEL));
				}
			}
			System.Nullable<System.Guid> lastSearchId = programSetting.LastSearchId;
			System.Nullable<System.Guid> lastSearchId2 = multiContextSelectionDialogResult.LastSearchId;
			// Compares the two nullable ids: equal when both are null, or when both have the same
			// value. The setting is written back only when they differ, which avoids a needless
			// settings save.
			if (!(lastSearchId.HasValue == lastSearchId2.HasValue && (!lastSearchId.HasValue || lastSearchId.GetValueOrDefault() == lastSearchId2.GetValueOrDefault())))
			{
				programSetting.LastSearchId = multiContextSelectionDialogResult.LastSearchId;
				Program.Services.SetProgramSetting<ManagementIntegrationProperties>(programSetting);
			}
		}
		/// <summary>
		/// Leaves engineeringJobFile untouched when the management API cannot be created or no
		/// structure id is set.
		/// </summary>
		private void SetEngineeringJobFile()
		{
			IManagementModelAPI managementModelAPI = LormeNix.ManagementApp.Interfaces.ManagementAPIFactory.Create<IManagementModelAPI>();
			if (managementModelAPI != null && this.structureId.HasValue)
			{
				DirectoryPath engineeringJobFilePath = managementModelAPI.GetEngineeringJobFilePath(this.structureId.Value);
				this.engineeringJobFile = engineeringJobFilePath.FilePath;
			}
		}
		/// <summary>
		/// Non-legacy files pass straight through. Legacy models need the user to answer Yes to a
		/// high-priority conversion warning; any other answer returns false.
		/// </summary>
		private bool OpenNonTrussIntegrationJob(string jobFilePath)
		{
			if (global::Daldaren.ServiceInterfaces.JobStorage.JobUtils.IsLegacyModel(jobFilePath, null))
			{
				string text = string.Format("{0}", Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.WARNING_CONVERT_NONTI_TO_TI_READY));
				Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel level = Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.High;
				string text2 = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.CONVERT_NONTI_TO_TI_READY);
				CommandStep.MessageSettings.MessageButtons? messageButtons2 = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(level, text, text2, CommandStep.MessageSettings.MessageButtons.YesNo, Daldaren.LocalizedStrings.Strings.ID.WARNING_CONVERT_NONTI_TO_TI_READY.ToString());
				if (messageButtons2 == CommandStep.MessageSettings.MessageButtons.Yes)
				{
					return true;
				}
				return false;
			}
			return true;
		}
		/// <summary>
		/// Decides from the job file's stored style whether an integration install can open it.
		/// MaterialEstimation opens without retaining the truss-integration job, and FeedbackLoop
		/// opens retaining it. Any other style returns false, which makes OpenJob give up; in that
		/// case retainTrussIntegrationJob stays null.
		/// </summary>
		private bool OpenJobWithIntegrationInstall(string jobFilePath, out System.Nullable<bool> retainTrussIntegrationJob, out System.Nullable<JobApplicationStyle> jobStyle)
		{
			retainTrussIntegrationJob = default(System.Nullable<bool>);
			jobStyle = new System.Nullable<JobApplicationStyle>(global::Daldaren.ServiceInterfaces.JobStorage.JobUtils.GetJobStyle(jobFilePath));
			if (jobStyle.GetValueOrDefault() == JobApplicationStyle.MaterialEstimation)
			{
				retainTrussIntegrationJob = new System.Nullable<bool>(false);
				return true;
			}
			if (jobStyle.GetValueOrDefault() == JobApplicationStyle.FeedbackLoop)
			{
				retainTrussIntegrationJob = new System.Nullable<bool>(true);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Matches the file extension without its dot against each importer's owned extensions and
		/// returns the first match, or null. For example, "plan.ifc" is checked as "ifc", and a
		/// name with no extension is checked as an empty string.
		/// </summary>
		internal IStandaloneFileImporter FindValidFileImporter(string name)
		{
			string text = System.IO.Path.GetExtension(name);
			text = text.Length > 0 ? text.Substring(1) : text;
			foreach (IStandaloneFileImporter current in this.standaloneImporters.Values)
			{
				if (current.OwnedExtensions.Contains(text))
				{
					return current;
				}
			}
			return null;
		}
		/// <summary>
		/// Resolves the open options from the install type, hands standalone formats to their
		/// importer, and otherwise opens the file through the services. Returns null when any check
		/// fails or the open fails.
		/// </summary>
		internal IViewRouter OpenJob(string name, JobApplicationStyle conversionJobStyle = JobApplicationStyle.Reinforcing, string engineeringJobFile = null)
		{
			System.Nullable<bool> retainTrussIntegrationJob;
			retainTrussIntegrationJob = default(System.Nullable<bool>);
			System.Nullable<bool> hasUnsavedChanges;
			hasUnsavedChanges = default(System.Nullable<bool>);
			System.Nullable<JobApplicationStyle> jobApplicationStyle;
			jobApplicationStyle = default(System.Nullable<JobApplicationStyle>);
			if (ApplicationSettings.ApplicationSupportsTrussIntegration || ApplicationSettings.IsViewerApplication)
			{
				// In the Reinforcing configuration the file's own style decides the options. Other
				// configurations of an integration or viewer install always open as FeedbackLoop,
				// retaining the integration job, with no unsaved changes.
				if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Reinforcing))
				{
					if (!this.OpenJobWithIntegrationInstall(name, out retainTrussIntegrationJob, out jobApplicationStyle))
					{
						IViewRouter result = null;
						return result;
					}
					hasUnsavedChanges = new System.Nullable<bool>(false);
					// A conversion applies only when the requested style carries the
					// MaterialEstimation flag and differs from the file's style.
					// jobApplicationStyle has a value here because OpenJobWithIntegrationInstall
					// returned true.
					if (conversionJobStyle.HasFlag(JobApplicationStyle.MaterialEstimation) && conversionJobStyle != jobApplicationStyle.Value)
					{
						if (conversionJobStyle == JobApplicationStyle.MaterialEstimation)
						{
							// For a conversion to exactly MaterialEstimation, the model is first
							// copied beside itself with the truss definition extension,
							// overwriting any existing copy. A failed copy shows an error and
							// aborts the open.
							string destinationFileName = System.IO.Path.ChangeExtension(name, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TRUSS_DEF_FILE_EXT));
							try
							{
								System.IO.File.Copy(name, destinationFileName, true);
							}
							catch
							{
								System.Windows.Forms.MessageBox.Show(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ERROR_CANT_COPY_MODEL_TO_TI));
								IViewRouter result = null;
								return result;
							}
						}
						retainTrussIntegrationJob = new System.Nullable<bool>(false);
						// A converted job is marked unsaved so the new style is written on the
						// next save, and the given engineering job file replaces the stored one.
						hasUnsavedChanges = new System.Nullable<bool>(true);
						jobApplicationStyle = new System.Nullable<JobApplicationStyle>(conversionJobStyle);
						this.engineeringJobFile = engineeringJobFile;
					}
				}
				else
				{
					jobApplicationStyle = new System.Nullable<JobApplicationStyle>(JobApplicationStyle.FeedbackLoop);
					retainTrussIntegrationJob = new System.Nullable<bool>(true);
					hasUnsavedChanges = new System.Nullable<bool>(false);
				}
			}
			else if (!global::Daldaren.ServiceInterfaces.JobStorage.JobUtils.OpenJobWithNonIntegrationInstall(name, ref hasUnsavedChanges, ref retainTrussIntegrationJob, ref jobApplicationStyle))
			{
				IViewRouter result = null;
				return result;
			}
			// Uses the same extension rule as FindValidFileImporter. A matching importer takes
			// over entirely, bypassing the job-style check and the job open below.
			string text = System.IO.Path.GetExtension(name);
			text = text.Length > 0 ? text.Substring(1) : text;
			foreach (IStandaloneFileImporter current in this.standaloneImporters.Values)
			{
				if (current.OwnedExtensions.Contains(text))
				{
					return this.OpenStandaloneFile(name, current);
				}
			}
			IViewRouter result2;
			// No resolved style means there is nothing to open.
			if (!jobApplicationStyle.HasValue)
			{
				result2 = null;
				return result2;
			}
			result2 = null;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			this.mainFrame.Refresh();
			// Names that fail the length check return null without subscribing or clearing the
			// new-job properties.
			if (global::Daldaren.JobNavigation.FileInfoWrapper.CheckFileNameLength(name))
			{
				// The JobOpened handler is attached only for this call, so NewJobLoaded runs for
				// jobs opened here and not for other opens.
				JobOpenedHandler value = new JobOpenedHandler(this.Services_JobOpened);
				Program.Services.JobOpened += value;
				OpenJobOptions openJobOptions = new OpenJobOptions();
				openJobOptions.ModelID = this.modelID;
				openJobOptions.StructureId = this.structureId;
				openJobOptions.EngineeringJobFile = this.engineeringJobFile;
				openJobOptions.ViewToOpen = this.viewToOpen;
				openJobOptions.RetainTrussIntegrationJob = retainTrussIntegrationJob;
				openJobOptions.HasUnsavedChanges = hasUnsavedChanges;
				openJobOptions.JobStyle = jobApplicationStyle.Value;
				string path = System.IO.Path.Combine(ConfigPathInfo.ProgramPath, "CrashReportDetails.txt");
				// When a non-empty crash report file exists under the Fusion configuration, the
				// open's failure dialog is turned off.
				if (System.IO.File.Exists(path) && !string.IsNullOrEmpty(System.IO.File.ReadAllText(path)) && Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Fusion))
				{
					openJobOptions.IsFailureDialogEnabled = false;
				}
				result2 = Program.Services.OpenJob(new ProgressBarIncrementor(100, 10), this.mainFrame.UniqueAppID, name, openJobOptions);
				if (result2 != null)
				{
					Daldaren.Shared.DebugTools.StatusListener.UpdateStatus("Creating View");
					this.mainFrame.OpenViewsIntoJob(result2);
					AddToRecentlyOpenedJobNames(this.mainFrame, result2);
					// After opening, the view moves to a specific entity when idOfEntToView is
					// set. The entity is searched with the true flag passed to FindChildEntity,
					// and a missing entity leaves the view as it is.
					if (this.idOfEntToView.HasValue)
					{
						IEntity entity = result2.JobPortalEx().Job.Entities.FindChildEntity(this.idOfEntToView.Value, true);
						if (entity != null)
						{
							result2.UpdateViewedEntity(entity);
						}
					}
					System.Windows.Forms.Cursor.Current = null;
				}
				Program.Services.JobOpened -= value;
				// The per-open fields are cleared after every attempted open, successful or not,
				// so they do not leak into the next one.
				this.ClearNewJobProperties();
			}
			return result2;
		}
		/// <summary>
		/// Creates a job from an XML file while applying the length check to the model name. An
		/// XmlException shows its message; any other exception yields null silently.
		/// UpdateBCCFileMetadata runs even when the length check fails.
		/// </summary>
		internal IViewRouter OpenJob(string xmlName, string mdlName)
		{
			IViewRouter viewRouter = null;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			this.mainFrame.Refresh();
			if (global::Daldaren.JobNavigation.FileInfoWrapper.CheckFileNameLength(mdlName))
			{
				JobOpenedHandler value = new JobOpenedHandler(this.Services_JobOpened);
				Program.Services.JobOpened += value;
				try
				{
					viewRouter = Program.Services.CreateJob(this.mainFrame.UniqueAppID, xmlName);
				}
				catch (System.Xml.XmlException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
					viewRouter = null;
				}
				catch (System.Exception)
				{
					viewRouter = null;
				}
				if (viewRouter != null)
				{
					Daldaren.Shared.DebugTools.StatusListener.UpdateStatus("Creating View");
					this.mainFrame.OpenViewsIntoJob(viewRouter);
					AddToRecentlyOpenedJobNames(this.mainFrame, viewRouter);
					System.Windows.Forms.Cursor.Current = null;
				}
				Program.Services.JobOpened -= value;
			}
			this.UpdateBCCFileMetadata();
			return viewRouter;
		}
		/// <summary>
		/// Opens a file as a brand-new job. It switches the handler to the template selector state
		/// and sets openingNewJob, so later input steps treat the job as new.
		/// </summary>
		internal bool OpenNewJob(string name)
		{
			bool result = false;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			this.mainFrame.Refresh();
			if (global::Daldaren.JobNavigation.FileInfoWrapper.CheckFileNameLength(name))
			{
				JobOpenedHandler value = new JobOpenedHandler(this.Services_JobOpened);
				Program.Services.JobOpened += value;
				IViewRouter viewRouter = Program.Services.OpenJob(this.mainFrame.UniqueAppID, name);
				if (viewRouter != null)
				{
					System.Windows.Forms.Cursor.Current = null;
					this.mainFrame.NewJobLoaded(viewRouter);
					this.inputState = FileCommandHandler.InputState.DoTemplateSelector;
					BaseView baseView = this.mainFrame.OpenViewsIntoJob(viewRouter);
					AddToRecentlyOpenedJobNames(this.mainFrame, baseView.ViewRouter);
					// The opened view is activated only when it is not already the active one.
					if (this.mainFrame.ActiveView != baseView)
					{
						baseView.ActivateView();
					}
					this.openingNewJob = true;
					result = true;
				}
				Program.Services.JobOpened -= value;
			}
			return result;
		}
		private void Services_JobOpened(IViewRouter viewRouter)
		{
			if (viewRouter != null)
			{
				this.mainFrame.NewJobLoaded(viewRouter);
			}
		}
		/// <summary>
		/// Asks for a new job name and creates the job with delayed substitution. Returns false
		/// when the dialog is cancelled, the name is too long, or creation fails.
		/// </summary>
		private bool NewJobForImport(string jobName)
		{
			bool result = true;
			SaveJobDialog saveJobDialog = new SaveJobDialog(Program.Services.DBEnvironment, jobName, Program.Services.GetOpenedJobPaths(this.mainFrame.UniqueAppID));
			// The ampersand is stripped because the localized menu text carries an accelerator
			// marker that does not belong in a dialog title.
			saveJobDialog.Title = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DLG_NEW).Replace("&", string.Empty);
			saveJobDialog.Filter = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DLG_JOB_FILTER);
			saveJobDialog.Mode = JobDialogMode.New;
			saveJobDialog.CurrentFolder = base.LastFolderViewed;
			saveJobDialog.ShowDialogEx(this.mainFrame);
			if (saveJobDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// The runtime timer is reset only after the user confirms the dialog.
				this.mainFrame.RuntimeTimerReset();
				base.lastFolderViewed = saveJobDialog.CurrentFolder;
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				this.mainFrame.Refresh();
				if (!global::Daldaren.JobNavigation.FileInfoWrapper.CheckFileNameLength(saveJobDialog.JobName))
				{
					result = false;
				}
				else
				{
					result = this.NewJob(saveJobDialog.JobName, true);
					saveJobDialog.CurrentFolder = base.LastFolderViewed;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Creates a reinforcing-style job for the current structureId. The new-job properties are
		/// cleared on both success and failure.
		/// </summary>
		private bool NewJob(string jobName, bool delaySubstitution)
		{
			bool result = true;
			NewJobOptions newJobOptions = new NewJobOptions(jobName, this.mainFrame.UniqueAppID, JobApplicationStyle.Reinforcing);
			newJobOptions.StructureId = this.structureId;
			newJobOptions.DelaySubstitution = delaySubstitution;
			IViewRouter viewRouter = Program.Services.NewJob(newJobOptions);
			if (viewRouter != null)
			{
				System.Windows.Forms.Cursor.Current = null;
				this.mainFrame.NewJobLoaded(viewRouter);
				this.inputState = FileCommandHandler.InputState.DoTemplateSelector;
				BaseView baseView = this.mainFrame.OpenViewsIntoJob(viewRouter);
				AddToRecentlyOpenedJobNames(this.mainFrame, baseView.ViewRouter);
			}
			else
			{
				result = false;
			}
			this.ClearNewJobProperties();
			return result;
		}
		/// <summary>
		/// Unlike the other overload, this saves the new job right away. It adds the job to the
		/// recent list only when no BCC services are attached, and it ends the input sequence when
		/// creation fails.
		/// </summary>
		private void NewJob(NewJobOptions options, MainFrame mainFrame, System.Nullable<System.Guid> structureId)
		{
			mainFrame.Cursor = Cursors.WaitCursor;
			options.StructureId = structureId;
			IViewRouter viewRouter = Program.Services.NewJob(options);
			if (viewRouter != null)
			{
				Program.Services.SaveJob(viewRouter.JobPortal());
				mainFrame.NewJobLoaded(viewRouter);
				BaseView baseView = mainFrame.OpenViewsIntoJob(viewRouter);
				if (mainFrame.FileCommandHandler.BCCServices == null)
				{
					AddToRecentlyOpenedJobNames(mainFrame, baseView.ViewRouter);
				}
			}
			else
			{
				this.inputState = FileCommandHandler.InputState.Done;
			}
			this.ClearNewJobProperties();
			mainFrame.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Compares the integration choice implied by the masked-features setting with the one the
		/// application is running with. When they differ, it ends input and fills the step with a
		/// high-priority OK warning, returning true. The check is skipped outside Reinforcing, when
		/// the command line overrides the new-job style, when the setting is missing, or when truss
		/// integration is unsupported.
		/// </summary>
		private bool CheckJobDesignStyleChangeRequiresRestart(out CommandStep step)
		{
			bool result = false;
			step = new CommandStep();
			if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Reinforcing) && !StructureMaskedFeaturesLender.DoesCommandLineOverrideNewJobStyle())
			{
				MaskedFeaturesCollectionSettings programSetting = global::LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting<MaskedFeaturesCollectionSettings>();
				if (programSetting != null && ApplicationSettings.ApplicationSupportsTrussIntegration)
				{
					// New jobs should use integration exactly when the NewJobUsesIntegration
					// feature is not masked.
					bool flag = !programSetting.IsFeatureMasked(StructureMaskedFeaturesLender.NewJobUsesIntegration);
					if (ApplicationSettings.NewJobsUseTrussIntegration != flag)
					{
						this.inputState = FileCommandHandler.InputState.Done;
						string text = Strings.Text(Strings.ID.WARNING_NEW_INTEGRATION_STATUS);
						string text2 = Strings.Text(Strings.ID.YES_NO_NEW_INTEGRATION_STATUS);
						step.UserMessage.SetMessage(Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.High, text, text2, CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.WARNING_NEW_INTEGRATION_STATUS.ToString());
						result = true;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Shows the new-job save dialog and returns the chosen job path. For the NewJob command
		/// there is no filter, and a path that is not an existing file becomes a folder holding a
		/// job file named after it. For example, "C:\Jobs\House" creates that folder and yields
		/// "C:\Jobs\House\House.mmdl". previousFolderPath is updated only on OK.
		/// </summary>
		internal static bool ShowSaveJobDialog(LocalCommands localCommand, MainFrame mainFrame, ref string previousFolderPath, out string jobName)
		{
			bool flag = localCommand == LocalCommands.NewJob;
			jobName = string.Empty;
			bool result = false;
			SaveJobDialog saveJobDialog = new SaveJobDialog(Program.Services.DBEnvironment, jobName, Program.Services.GetOpenedJobPaths(mainFrame.UniqueAppID));
			saveJobDialog.Mode = JobDialogMode.New;
			saveJobDialog.CurrentFolder = previousFolderPath;
			if (flag)
			{
				saveJobDialog.Filter = "";
				saveJobDialog.Title = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DLG_NEW_NON_INTEGRATION);
			}
			else
			{
				saveJobDialog.Filter = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DLG_JOB_FILTER);
				saveJobDialog.Title = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DLG_NEW);
			}
			if (saveJobDialog.ShowDialogEx(mainFrame) == System.Windows.Forms.DialogResult.OK)
			{
				if (flag && !File.Exists(saveJobDialog.JobName))
				{
					string fileName = System.IO.Path.GetFileName(saveJobDialog.JobName);
					if (!Directory.Exists(saveJobDialog.JobName))
					{
						Directory.CreateDirectory(saveJobDialog.JobName);
					}
					jobName = System.IO.Path.Combine(saveJobDialog.JobName, fileName + ".mmdl");
				}
				else
				{
					jobName = saveJobDialog.JobName;
				}
				previousFolderPath = saveJobDialog.CurrentFolder;
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Converts the active job's style by saving it, closing its primary view and reopening the
		/// file with the new style. It does nothing unless a job is open, the target has the
		/// MaterialEstimation flag, and the target differs from the job's current style.
		/// </summary>
		internal void ConvertToJobStyle(JobApplicationStyle convertedJobStyle)
		{
			if (this.mainFrame?.ActiveViewRouter?.JobPortal() != null)
			{
				BaseView activeView = this.mainFrame.ActiveView;
				IJobPortalEx jobPortalEx = activeView.ViewRouter.JobPortalEx();
				if (jobPortalEx != null && convertedJobStyle.HasFlag(JobApplicationStyle.MaterialEstimation) && jobPortalEx.Job.JobStyle != convertedJobStyle)
				{
					// The engineering job file and full name are read before the view is closed,
					// because the job portal is not used again after Close.
					string engineeringJobFile = jobPortalEx.Job.EngineeringJobFile;
					BaseView baseView = activeView;
					// Only the primary job file view is closed. When the active view is a
					// secondary one, the primary view is looked up among the job's subscribed
					// views, and the conversion stops if none is found.
					if (!activeView.IsPrimaryJobFileView)
					{
						baseView = jobPortalEx.SubscribedViews.Select((IViewRouterEx vr) => (BaseView)vr.View).Where((BaseView v) => v.IsPrimaryJobFileView).FirstOrDefault<BaseView>();
					}
					if (baseView != null)
					{
						string fullName = jobPortalEx.FullName;
						if (jobPortalEx.HasUnsavedChanges)
						{
							// Unsaved changes are saved first so the reopened file contains them.
							Program.Services.SaveJob(jobPortalEx);
						}
						if (baseView is DrawingView)
						{
							this.mainFrame.VisibilityManager.RemoveViewsDockableContainer(baseView as DrawingView);
						}
						baseView.Close();
						this.OpenJob(fullName, convertedJobStyle, engineeringJobFile);
					}
				}
			}
		}
		/// <summary>
		/// Imports a chosen library file into the current facility, using the file name without its
		/// extension as the library name; for example, "Roofs.lsu" imports as "Roofs". Returns
		/// false if the dialog is cancelled.
		/// </summary>
		public bool ImportTrussLibrary()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = "*.lsu|*LSU",
				Multiselect = false,
				Title = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.IMPORT_LIB),
				InitialDirectory = LormeNix.Configuration.ConfigLibrary.GetCurrentConfigurationData("Jobs")
			};
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.lastHandledFileName = openFileDialog.FileName;
				TrussLibraryUtility trussLibraryUtility = new TrussLibraryUtility(Program.Services.CurrentFacilityID);
				string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(this.lastHandledFileName);
				ProgressBarIncrementor progressBarUpdater = new ProgressBarIncrementor(100, 1);
				trussLibraryUtility.ImportLibraryTrussFile(this.lastHandledFileName, true, fileNameWithoutExtension, progressBarUpdater, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STATUS_IMPORT_FILE));
				progressBarUpdater.Finished();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Lets the user pick a library, with external libraries disabled, and then a target
		/// folder, and exports the library's truss files there. The utility is built for the
		/// facility id returned by the picker, not for the current facility. Cancelling either
		/// dialog returns false.
		/// </summary>
		public bool ExportTrussLibrary()
		{
			bool allowExternalLibrary = false;
			IViewRouter activeViewRouter = this.mainFrame.ActiveViewRouter;
			string libraryName;
			System.Guid id;
			string externalLibraryPath;
			IJobPortalEx jobPortalEx;
			if (activeViewRouter == null)
			{
				jobPortalEx = null;
			}
			else
			{
				jobPortalEx = activeViewRouter.JobPortalEx();
			}
			if (this.OpenTrussLibraryDialog(allowExternalLibrary, jobPortalEx, out libraryName, out externalLibraryPath, out id))
			{
				TrussLibraryUtility trussLibraryUtility = new TrussLibraryUtility(id);
				string path = string.Empty;
				LormeNix.Foundation.UI.Controls.DirectoryBrowser directoryBrowser = new LormeNix.Foundation.UI.Controls.DirectoryBrowser
				{
					ShowNewFolderButton = true,
					RootFolder = LormeNix.Configuration.ConfigLibrary.GetCurrentConfigurationData("Jobs")
				};
				if (directoryBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					path = directoryBrowser.SelectedPath;
					ProgressBarIncrementor progressBarUpdater = new ProgressBarIncrementor(100, 1);
					trussLibraryUtility.ExportLibraryTrussFiles(libraryName, path, progressBarUpdater, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STATUS_EXPORT_FILES));
					progressBarUpdater.Finished();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Builds the library selection form. When the active job has truss library settings, the
		/// form is initialised with that job's external library and selected library and its
		/// use-libraries choice. The extended creation panel appears only when external libraries
		/// are allowed and a job is open.
		/// </summary>
		private Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle GetTrussLibraryDialog(bool allowExternalLibrary)
		{
			IViewRouter activeViewRouter = this.mainFrame.ActiveViewRouter;
			IJobPortalEx jobPortalEx;
			if (activeViewRouter == null)
			{
				jobPortalEx = null;
			}
			else
			{
				jobPortalEx = activeViewRouter.JobPortalEx();
			}
			IJobPortalEx jobPortalEx2 = jobPortalEx;
			TrussLibraryDialogDisplayArgs trussLibraryDialogDisplayArgs = TrussLibraryDialogDisplayArgs.Default;
			bool useLibraries = false;
			Daldaren.ServiceManager.TrussDesignEngine.Properties.TrussLibrariesJobSettings trussLibrariesJobSettings = (jobPortalEx2 != null) ? jobPortalEx2.Job?.CreatePropertiesType<global::Daldaren.ServiceManager.TrussDesignEngine.Properties.DisplayTrussLibrariesJobSettings>()?.ContainedProperties : null;
			if (trussLibrariesJobSettings != null)
			{
				trussLibraryDialogDisplayArgs = TrussLibraryDialogDisplayArgs.InitializeWithDefaultLibrary(trussLibrariesJobSettings.ExternalLibraryAbsoluteFileName, trussLibrariesJobSettings.SelectedTrussLibrary);
				useLibraries = trussLibrariesJobSettings.UseLibraries;
			}
			TrussLibraryUtility trussLibraryUtility = new TrussLibraryUtility(Program.Services.CurrentFacilityID);
			trussLibraryDialogDisplayArgs.ShowExtendedCreationPanel = (allowExternalLibrary && jobPortalEx2 != null);
			trussLibraryDialogDisplayArgs.SaveAsScheme = false;
			trussLibraryDialogDisplayArgs.UseLibraries = useLibraries;
			trussLibraryDialogDisplayArgs.ShowNewLibraryOption = false;
			trussLibraryDialogDisplayArgs.ShowSaveSchemeCheckbox = true;
			trussLibraryDialogDisplayArgs.ShowUtilizeLibraryCheckbox = true;
			trussLibraryDialogDisplayArgs.HideExternalLibraryTab = !allowExternalLibrary;
			return trussLibraryUtility.GetLibrarySelectDialogForm(trussLibraryDialogDisplayArgs);
		}
		/// <summary>
		/// Reads the library choice back from the step's modal grid. The out values stay empty,
		/// with an empty facility id, when the grid is missing or the utility does not accept the
		/// results.
		/// </summary>
		private void HandleTrussLibraryDialogResults(Daldaren.Shared.CommandStep step, out string libraryName, out string externalLibraryPath, out System.Guid facilityID)
		{
			libraryName = string.Empty;
			externalLibraryPath = string.Empty;
			facilityID = System.Guid.Empty;
			IViewRouter activeViewRouter = this.mainFrame.ActiveViewRouter;
			IJobPortalEx jobPortalEx;
			if (activeViewRouter == null)
			{
				jobPortalEx = null;
			}
			else
			{
				jobPortalEx = activeViewRouter.JobPortalEx();
			}
			IJobPortalEx jobPortalEx2 = jobPortalEx;
			TrussLibraryUtility trussLibraryUtility = new TrussLibraryUtility(Program.Services.CurrentFacilityID);
			TrussLibraryDialogDisplayArgs trussLibraryDialogDisplayArgs = TrussLibraryDialogDisplayArgs.Default;
			Daldaren.ServiceManager.TrussLibraries.DisplayTrussLibraryLayoutProperties displayTrussLibraryLayoutProperties;
			if (step.ModalGridStyle == null)
			{
				displayTrussLibraryLayoutProperties = null;
			}
			else
			{
				displayTrussLibraryLayoutProperties = (step.ModalGridStyle.Properties as Daldaren.ServiceManager.TrussLibraries.DisplayTrussLibraryLayoutProperties);
			}
			Daldaren.ServiceManager.TrussLibraries.DisplayTrussLibraryLayoutProperties displayTrussLibraryLayoutProperties2 = displayTrussLibraryLayoutProperties;
			if (displayTrussLibraryLayoutProperties2 != null && trussLibraryUtility.HandleLibrarySelectDialogReslts(ref trussLibraryDialogDisplayArgs, displayTrussLibraryLayoutProperties2, jobPortalEx2))
			{
				libraryName = trussLibraryDialogDisplayArgs.SelectedLibraryName;
				externalLibraryPath = trussLibraryDialogDisplayArgs.ExternalLibraryPath;
				facilityID = trussLibraryDialogDisplayArgs.FacilityID;
				// A library that cannot be edited only produces a low-priority notice; the out
				// values keep the selection regardless.
				if (!trussLibraryUtility.IsValidTrussLibraryForEditing(libraryName, trussLibraryDialogDisplayArgs.FacilityID))
				{
					string text = string.Format("{0}", Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.STATUS_LIB_FILE_MISSING));
					Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel level = Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Low;
					string text2 = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DESC_MODAL_LIB_FILE_MISSING);
					Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(level, text, text2, CommandStep.MessageSettings.MessageButtons.OK, Daldaren.LocalizedStrings.Strings.ID.STATUS_LIB_FILE_MISSING.ToString());
				}
				else if (trussLibraryDialogDisplayArgs.UseLibraries && jobPortalEx2 != null)
				{
					// The chosen library is locked only when libraries are in use and a job is
					// open.
					TrussLibraryUtility.LockTrussLibrary(libraryName, externalLibraryPath);
				}
			}
		}
	}
}
