/*
 * Drives the file commands step by step: GetNextCommandStep builds the next CommandStep from
 * inputState, and CommandStepUserResults takes the user's answer and moves inputState on. While a
 * dynamic command is active, both calls go to it instead. New jobs and imports pass through the
 * template selector before CreateNewJob or ImportFile runs. Importers that support async import
 * run in ImportFile_Async, and CommandStepUserResult_AsyncImportFile finishes their work. The rest
 * keeps the recently opened jobs list, opens files through standalone importers and registers
 * those importers, with importingJob, openingNewJob and importInfo shared across these steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LormeNix.BCCExternalControls;
using LormeNix.BCCExternalControls.View;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Productivity;
using LormeNix.Common.UI;
using LormeNix.Common.UI.MaterialList;
using LormeNix.Common.UI.Ordering;
using LormeNix.DevEx.Structure;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.UI;
using LormeNix.Integration.Nimbus.UI;
using LormeNix.Persistence.Utilities;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.UI;
using LormeNix.Settings;
using LormeNix.Structure.Integration;
using LormeNix.Utilities.Configuration;
using Daldaren.EntityManager;
using Daldaren.FileImporters.UFP.Global;
using Daldaren.Interfaces;
using Daldaren.JobNavigation;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ActivationKeyAccess;
using Daldaren.ServiceInterfaces.ApplicationUI;
using Daldaren.ServiceInterfaces.BCC;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.ServiceInterfaces.Model;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DebugTools;
using Daldaren.Truss;
using IImporter = Daldaren.Interfaces.IImporter;
using ProgressBarIncrementor = Daldaren.Interfaces.ProgressBarIncrementor;
using Strings = Daldaren.LocalizedStrings.Strings;
using IBCCJobInfoProperties = Daldaren.Shared.DisplayProperties.IBCCJobInfoProperties;

namespace Daldaren.UI.LocalCommandHandlers;

public partial class FileCommandHandler : LocalCommandHandlerBase, ICommandHandler, IUserInput, IReflectionIdentity, IFileCommandHandler
{
	/// <summary>
	/// Checks the supplier, viewer and MiveLor flags in that order, and the first true flag decides
	/// the name, so a supplier that is also a viewer gets the supplier product name.
	/// </summary>
	private Strings.ID GetProductName()
	{
		if (SecurityChecker.IsSupplier)
		{
			return Strings.ID.IdsLormeNixPCapsProductName;
		}
		if (SecurityChecker.IsViewerApplication)
		{
			return Strings.ID.IdsLormeNixViewerProductName;
		}
		if (SecurityChecker.IsMiveLor)
		{
			return Strings.ID.IdsLormeNixMiveLorProductName;
		}
		return Strings.ID.IdsLormeNixPCAppsProductName;
	}

	public override CommandStep GetNextCommandStep()
	{
		// An active dynamic command owns the whole step sequence, and this handler's own
		// inputState is left untouched.
		if (currentDynamicCommand.HasValue)
		{
			return dynamicCommands[currentDynamicCommand.Value].GetNextCommandStep();
		}
		CommandStep commandStep = new CommandStep();
		switch (inputState)
		{
		case InputState.DoTemplateSelector:
			if (!SecurityChecker.DisableHomePageFeature)
			{
				// With the home page enabled an import opens the template selector; it imports right
				// away only when no selector grid is shown, else after the selector's result.
				if (importingJob)
				{
					// The state is set before the grid is built so that the user's answer comes
					// back through the DoTemplateSelectorResults case.
					inputState = InputState.DoTemplateSelectorResults;
					Program.Services.TemplateSelectorPropertyGrid(commandStep, displayOnly: false, _facilityID);
					// A null ModalGridStyle means no dialog was produced and no user answer will
					// follow, so the import has to run now.
					if (commandStep.ModalGridStyle == null)
					{
						ImportFile();
					}
					break;
				}
				// With the home page enabled and nothing to import, the job is created at once
				// without a selector and the command ends.
				CreateNewJob(commandStep, mainFrame, modelID, structureId, _jobName);
				inputState = InputState.Done;
				break;
			}
			if (SecurityChecker.DisableHomePageFeature)
			{
				inputState = InputState.DoTemplateSelectorResults;
				if (LormeNix.DisplayProperties.ProgramSettings.GeneralProperties.ShowTemplateSelectorOnNewJobStart)
				{
					Program.Services.TemplateSelectorPropertyGrid(commandStep, displayOnly: false, _facilityID);
				}
				else
				{
					// The template comes from program settings and its result is applied within
					// this same call, as if the user had confirmed the selector.
					SchemeTemplateManager.SetSelectedTemplateFromProgramSettings(commandStep);
					CommandStepUserResults(commandStep);
				}
				if (commandStep.ModalGridStyle == null && importingJob)
				{
					ImportFile();
				}
				else if (commandStep.ModalGridStyle != null)
				{
					commandStep.ModalGridStyle.ManagerHandlesCancel = true;
				}
			}
			break;
		case InputState.DoImport:
			// An async step's result is collected later in the DoImport case of
			// CommandStepUserResults; synchronous importers finish inside ImportFile.
			if (importInfo.fileImporter != null && importInfo.fileImporter.SupportsAsyncImport)
			{
				commandStep.AsynchronousStep = new AsyncStep(ImportFile_Async);
				commandStep.AsynchronousStep.CommandTitle = Strings.Text(Strings.ID.IdsImport) + "...";
			}
			else
			{
				ImportFile();
			}
			break;
		case InputState.ShowReleaseNotes:
			OpenPDFFile(commandStep, releaseNotesLocation);
			commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
			inputState = InputState.Done;
			break;
		case InputState.ShowDesignScope:
			OpenPDFFile(commandStep, designScopeLocation);
			commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
			inputState = InputState.Done;
			break;
		case InputState.ShowErrorMessage:
			// A prepared error step, when one exists, replaces the blank step; it is marked
			// complete and the command is then aborted.
			if (errorMessageStep != null)
			{
				commandStep = errorMessageStep;
			}
			commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
			AbortCommand();
			break;
		case InputState.SelectLibraryToOpen:
			// The library dialog's answer is handled by the SelectLibraryToOpen case of
			// CommandStepUserResults.
			commandStep.ModalGridStyle = GetTrussLibraryDialog(true);
			break;
		}
		return commandStep;
	}

	/// <summary>
	/// Returns true in every handled and unhandled state, so callers cannot use the result to tell
	/// success from failure.
	/// </summary>
	public override bool CommandStepUserResults(CommandStep step)
	{
		if (currentDynamicCommand.HasValue)
		{
			return dynamicCommands[currentDynamicCommand.Value].CommandStepUserResults(step);
		}
		switch (inputState)
		{
		case InputState.DoTemplateSelectorResults:
			// The template result is applied only when the step's buttons are anything other than
			// ShowOKCancel; otherwise the state is left as it is.
			if (step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
			{
				if (importingJob || openingNewJob)
				{
					if (importingJob)
					{
						// Moving to DoImport makes the next GetNextCommandStep run the import,
						// either synchronously or through the async step.
						inputState = InputState.DoImport;
					}
					else if (openingNewJob)
					{
						openingNewJob = false;
					}
					// The display-only call can change the buttons again, so they are checked once
					// more before the job template is initialized.
					Program.Services.TemplateSelectorPropertyGrid(step, displayOnly: true);
					if (step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
					{
						Program.Services.InitializeJobTemplate(mainFrame.ActiveViewRouter.JobPortal(), null);
					}
					// The buttons are reset to None after the result is applied.
					step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.None;
				}
				else
				{
					Program.Services.TemplateSelectorPropertyGrid(step, displayOnly: true);
					_facilityID = Program.Services.CurrentFacilityID;
					mainFrame.Cursor = Cursors.WaitCursor;
					// A name ending in .xml, compared without regard to case, becomes a job
					// created from that file, which is saved, opened into views and added to the
					// recent list; any other name goes through CreateNewJob.
					if (_jobName.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
					{
						try
						{
							IViewRouter viewRouter = Program.Services.CreateJob(mainFrame.UniqueAppID, _jobName);
							Program.Services.SaveJob(viewRouter.JobPortal());
							mainFrame.NewJobLoaded(viewRouter);
							BaseView value = mainFrame.OpenViewsIntoJob(viewRouter);
							AddToRecentlyOpenedJobNames(mainFrame, value.ViewRouter);
						}
						catch (Exception ex)
						{
							// The exception is caught and shown here, so the cursor reset after
							// this block still runs when job creation fails.
							MessageBox.Show($"Failed to create job from {_jobName}.\n{ex.Message}");
						}
					}
					else
					{
						CreateNewJob(step, mainFrame, modelID, structureId, _jobName);
					}
					mainFrame.Cursor = Cursors.Default;
					step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.None;
				}
			}
			break;
		case InputState.DoImport:
			// The import is finalized only when an async step exists and was not cancelled;
			// inputState becomes Done in either case.
			if (step.AsynchronousStep != null && !step.AsynchronousStep.Cancelled)
			{
				CommandStepUserResult_AsyncImportFile(step, ((Form)mainFrame).ActiveMdiChild as BaseView);
			}
			inputState = InputState.Done;
			break;
		case InputState.SelectLibraryToOpen:
		{
			HandleTrussLibraryDialogResults(step, out var theApplicationUIType, out var sourceJobPath, out var facilityID);
			// The library job is opened with the first entry of standaloneImporters, in that
			// dictionary's enumeration order.
			OpenLibraryJob(theApplicationUIType, sourceJobPath, facilityID, standaloneImporters.Values.First());
			inputState = InputState.Done;
			break;
		}
		}
		return true;
	}

	internal void CreateNewJob(CommandStep step, MainFrame mainFrame, Guid? modelID, Guid? structureId, string jobName)
	{
		NewJobOptions newJobOptions = new NewJobOptions(jobName, mainFrame.UniqueAppID, JobApplicationStyle.StructureWithStructurePortal);
		if (modelID.HasValue)
		{
			newJobOptions.ModelID = modelID.Value;
		}
		newJobOptions.EngineeringJobFile = engineeringJobFile;
		newJobOptions.FacilityId = _facilityID;
		if (!SecurityChecker.HideFeaturesUnderConsideration)
		{
			// Worked cases: a non-import always uses the scheme template; an import uses it only
			// when the buttons are not ShowOKCancel.
			newJobOptions.UseSchemeTemplate = ((!importingJob) ? true : (step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.ShowOKCancel));
		}
		else
		{
			// With those features hidden, only the button rule decides, for imports and
			// non-imports alike.
			newJobOptions.UseSchemeTemplate = step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.ShowOKCancel;
		}
		NewJob(newJobOptions, mainFrame, structureId);
		if (LormeNix.DisplayProperties.ProgramSettings.GeneralProperties.ShowJobPropertiesOnNewJobStart)
		{
			// The command registered under this fixed GUID runs only when the app portal finds it
			// for the UI-active view router.
			Guid commandGuid = new Guid("CBC95C01-A745-4492-BEB3-3788077CC6A7");
			IViewRouter uIActiveViewRouter = this.mainFrame.UIActiveViewRouter;
			if (Program.AppPortal.TryGetCommandFromGuid(commandGuid, uIActiveViewRouter, out var theCommand))
			{
				Program.AppPortal.DoCommand(theCommand, uIActiveViewRouter);
			}
		}
	}

	/// <summary>
	/// Runs the import on the calling thread, with the cursor saved and AutoSave turned off until
	/// the import ends, and both restored afterwards.
	/// </summary>
	private void ImportFile()
	{
		Cursor cursor = mainFrame.Cursor;
		mainFrame.Cursor = Cursors.WaitCursor;
		StatusListener.UpdateStatus("Importing File");
		bool autoSave = LormeNix.DisplayProperties.ProgramSettings.SaveProperties.AutoSave;
		LormeNix.DisplayProperties.ProgramSettings.SaveProperties.AutoSave = false;
		BaseView baseView = ((Form)mainFrame).ActiveMdiChild as BaseView;
		if (importInfo.fileImporter != null)
		{
			// The importer is invoked by method name through SecurityChecker; only a boxed true
			// counts as success, and a null or non-bool result takes the failure branch.
			object obj = SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("ImportFile", importInfo.fileImporter, importInfo.jobName, baseView.ViewRouter.JobPortal(), new ReportProgressArgs());
			if (obj is bool && (bool)obj)
			{
				Program.Services.FinalizeFileImport(baseView.ViewRouter.JobPortal());
				// Importers that implement IFileImporterEx get AfterFileImport after
				// FinalizeFileImport and before the job is saved.
				if (importInfo.fileImporter is IFileImporterEx)
				{
					((IFileImporterEx)(object)importInfo.fileImporter).AfterFileImport(baseView.ViewRouter.JobPortal());
				}
				Program.Services.SaveJob(baseView.ViewRouter.JobPortal());
				inputState = InputState.Done;
			}
			else
			{
				// The importer's own error text is shown when it has any; blank or whitespace-only
				// text falls back to the generic import-failed message.
				string text = importInfo.fileImporter.GetLastError();
				if (string.IsNullOrWhiteSpace(text))
				{
					text = Strings.Text(Strings.ID.IdsImportFailedMsg);
				}
				MessageBox.Show(text, Strings.Text(Strings.ID.IdsImportFailed), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		LormeNix.DisplayProperties.ProgramSettings.SaveProperties.AutoSave = autoSave;
		// importingJob is cleared on success and on failure, but inputState changes only on
		// success.
		importingJob = false;
		mainFrame.Cursor = cursor;
	}

	/// <summary>
	/// Runs as the async step's work; cursor changes go through InvokeIfRequired so they reach the
	/// frame on its own thread.
	/// </summary>
	private object ImportFile_Async(AsyncStepArgs args)
	{
		Cursor cursor = mainFrame.Cursor;
		((Control)mainFrame).InvokeIfRequired(delegate(Control c)
		{
			c.Cursor = Cursors.WaitCursor;
		});
		// Stays false when there is no importer, which CommandStepUserResult_AsyncImportFile reads
		// as failure.
		object result = false;
		try
		{
			StatusListener.UpdateStatus("Importing File");
			BaseView baseView = ((Form)mainFrame).ActiveMdiChild as BaseView;
			if (importInfo.fileImporter != null)
			{
				// Passes the step's progress reporter and cancellation token to the importer when
				// args is given, and default progress args otherwise.
				ReportProgressArgs args2 = ((args != null) ? new ReportProgressArgs(args.Progress, args.Token) : new ReportProgressArgs());
				result = SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("ImportFile", importInfo.fileImporter, importInfo.jobName, baseView.ViewRouter.JobPortal(), args2);
			}
			importingJob = false;
		}
		finally
		{
			((Control)mainFrame).InvokeIfRequired(delegate(Control c)
			{
				c.Cursor = cursor;
			});
		}
		return result;
	}

	private void CommandStepUserResult_AsyncImportFile(CommandStep step, BaseView view)
	{
		// Success needs a boxed true Result and a non-null view; a cancelled step, a null step or
		// a missing view falls through to the error message.
		if (step?.AsynchronousStep?.Result is bool flag && flag && view != null)
		{
			Program.Services.FinalizeFileImport(view.ViewRouter.JobPortal());
			if (importInfo.fileImporter is IFileImporterEx)
			{
				((IFileImporterEx)(object)importInfo.fileImporter).AfterFileImport(view.ViewRouter.JobPortal());
			}
			Program.Services.SaveJob(view.ViewRouter.JobPortal());
			inputState = InputState.Done;
		}
		else
		{
			string text = importInfo.fileImporter.GetLastError();
			if (string.IsNullOrWhiteSpace(text))
			{
				text = Strings.Text(Strings.ID.IdsImportFailedMsg);
			}
			MessageBox.Show(text, Strings.Text(Strings.ID.IdsImportFailed), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		// importingJob is cleared whatever the outcome, matching ImportFile.
		importingJob = false;
	}

	/// <summary>
	/// Returns true only when the entry at that position has a StructureID that is neither null nor
	/// Guid.Empty; a position past the end returns false with mruObj left null.
	/// </summary>
	public static bool IsManagementJob(int position, out MruObject mruObj)
	{
		bool result = false;
		mruObj = null;
		if (position >= ApplicationFrame.UISettings.MRUJobNames.Length)
		{
			return false;
		}
		mruObj = ApplicationFrame.UISettings.MRUJobNames[position];
		if (mruObj != null && mruObj.StructureID.HasValue && mruObj.StructureID != Guid.Empty)
		{
			result = true;
		}
		return result;
	}

	public static void AddToRecentlyOpenedJobNames(MainFrame mainFrame, IViewRouter vwr)
	{
		// Jobs whose path contains the BCC upload root get a display name built from the cloud
		// service text and the job's location, builder, project, subfolder and file name.
		string fileName = vwr.FullName;
		if (mainFrame.FileCommandHandler.BCCServices != null)
		{
			string uploadRoot = mainFrame.FileCommandHandler.BCCServices.UploadRoot;
			if (fileName.IndexOf(uploadRoot) >= 0)
			{
				IBCCJobInfoProperties bCCJobInfoProperties = vwr.JobPortalEx().Job.BCCJobInfoProperties;
				string arg = bCCJobInfoProperties.ContainedProperties.LocationName + "\\";
				// A builder name equal to the default builder text becomes an empty segment:
				// location L, default builder, project P, empty subfolder and file a.xml give
				// \L\\P\a.xml after the service text.
				string arg2 = ((bCCJobInfoProperties.ContainedProperties.BuilderName == Strings.Text(Strings.ID.IdsDefaultBuilderName)) ? string.Empty : bCCJobInfoProperties.ContainedProperties.BuilderName) + "\\";
				string arg3 = bCCJobInfoProperties.ContainedProperties.ProjectName + "\\";
				string subFolder = vwr.JobPortalEx().Job.TemplateInstance.BCCData.SubFolder;
				if (subFolder != string.Empty)
				{
					// A non-empty subfolder loses its first three characters and gains a trailing
					// backslash.
					subFolder = subFolder.Substring(3);
					subFolder += "\\";
				}
				string arg4 = vwr.FullName.Split('\\').Last();
				string arg5 = "\\" + arg + arg2 + arg3 + subFolder + arg4;
				fileName = Strings.Text(Strings.ID.IdsBCAdvantageCloudService) + arg5;
			}
		}
		List<MruObject> list = new List<MruObject>();
		IBCCModelData bCCModelData = null;
		if (vwr.JobPortalEx().Job.TemplateInstance != null && vwr.JobPortalEx().Job.TemplateInstance.BCCData != null)
		{
			bCCModelData = vwr.JobPortalEx().Job.TemplateInstance.BCCData;
		}
		// The job is added only when it has no BCC data, its BCC_Organization is 0 or 3, or it has
		// a non-empty MaterialListAttachmentID.
		if (bCCModelData == null || (bCCModelData != null && (bCCModelData.BCC_Organization == 0 || bCCModelData.BCC_Organization == 3)) || (bCCModelData != null && bCCModelData.BCC_Organization != 0 && bCCModelData.BCC_Organization != 3 && !string.IsNullOrEmpty(bCCModelData.MaterialListAttachmentID)))
		{
			Guid? facilityID = vwr.JobPortalEx().Job.FacilityID;
			Guid? structureId = vwr.JobPortalEx().Job.StructureId;
			// BCC_Project is stored with the entry only when BCC data exists.
			MruObject item = ((bCCModelData == null) ? new MruObject(fileName, facilityID, structureId) : new MruObject(fileName, facilityID, structureId, bCCModelData.BCC_Project));
			list.Add(item);
		}
		List<MruObject> list2 = new List<MruObject>();
		MruObject[] mRUJobNames = ApplicationFrame.UISettings.MRUJobNames;
		foreach (MruObject item2 in mRUJobNames)
		{
			list2.Add(item2);
		}
		// The new entry goes first, then the old entries whose JobLocation matches no entry
		// already in the list, compared without case, so a reopened job moves to the top and old
		// duplicates collapse into one.
		foreach (MruObject item3 in list2)
		{
			bool flag = false;
			foreach (MruObject item4 in list)
			{
				if (string.Compare(item4.JobLocation, item3.JobLocation, ignoreCase: true) == 0)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				list.Add(item3);
			}
		}
		// When the list has more than ten entries, only the last one is dropped.
		if (list.Count > 10)
		{
			list.RemoveAt(list.Count - 1);
		}
		ApplicationFrame.UISettings.MRUJobNames = list.ToArray();
		// Flags the stored list as changed so the change can be picked up elsewhere.
		MRUJobNamesChanged = true;
	}

	/// <summary>
	/// Copies the array around the removed slot: with a length of 5 and index 2, items 0 and 1 stay
	/// in place and items 3 and 4 move to slots 2 and 3; index must be a valid position in a
	/// non-empty array.
	/// </summary>
	public static MruObject[] RemoveFromArrayAt(MruObject[] source, int index)
	{
		MruObject[] array = new MruObject[source.Length - 1];
		if (index > 0)
		{
			Array.Copy(source, 0, array, 0, index);
		}
		if (index < source.Length - 1)
		{
			Array.Copy(source, index + 1, array, index, source.Length - index - 1);
		}
		return array;
	}

	public JobOpenedHandler GetJobOpenedHandler => Services_JobOpened;

	public IViewRouter CreateNewJob(NewJobOptions jobOptions)
	{
		return Program.Services.NewJob(jobOptions);
	}

	public void CloseApplication()
	{
		mainFrame.StartCommand(20);
	}

	public string FileName => lastHandledFileName;

	public bool HasValidJobOpen()
	{
		// True only when there is an active view router and it returns a job portal.
		return mainFrame.ActiveViewRouter?.JobPortal() != null;
	}

	private void OnOpenWithStandaloneImporter(object sender, EventArgs e, IStandaloneFileImporter importer)
	{
		mainFrame.CommandUI.CloseBackstage();
		// The clicked item's Tag must be an MRUBackstageItem; its FileLocation is the file that
		// gets opened.
		MRUBackstageItem mRUBackstageItem = (MRUBackstageItem)((BaseItem)sender).Tag;
		OpenStandaloneFile(mRUBackstageItem.FileLocation, importer);
	}

	private IViewRouter OpenStandaloneFile(string name, IStandaloneFileImporter importer)
	{
		IViewRouter viewRouter = null;
		Cursor.Current = Cursors.WaitCursor;
		((Control)mainFrame).Refresh();
		// A name that fails the length check opens nothing and returns null.
		if (FileInfoWrapper.CheckFileNameLength(name))
		{
			lastHandledFileName = name;
			// Services_JobOpened is subscribed only for the duration of this open and unsubscribed
			// afterwards, even when the open fails.
			JobOpenedHandler value = Services_JobOpened;
			Program.Services.JobOpened += value;
			OpenJobOptions jobOptions = importer.JobOptions;
			// The model and structure IDs come from the pending new-job state, which
			// ClearNewJobProperties resets after the open.
			jobOptions.ModelID = modelID;
			jobOptions.StructureId = structureId;
			jobOptions.JobStyle = JobApplicationStyle.OpenJob;
			viewRouter = Program.Services.OpenJob(new ProgressBarIncrementor(100, 10), mainFrame.UniqueAppID, name, jobOptions);
			if (viewRouter != null)
			{
				StatusListener.UpdateStatus("Creating View");
				mainFrame.OpenViewsIntoJob(viewRouter);
				AddToRecentlyOpenedJobNames(mainFrame, viewRouter);
				if (ApplicationSettings.IsReviewingEngineer && viewRouter.JobPortalEx() is IJobPortalEx jobPortalEx && (jobPortalEx.Job.SealsExtraInfoFileExists(out var value2) || CommandLineArgs.Instance.HasValidPNumberFileArgument(out value2)))
				{
					(jobPortalEx.Managers.FindManager(typeof(ITrussDesignManager)) as ITrussDesignManager)?.UpdatesForReviewingEngineer(jobPortalEx, value2);
				}
				Dictionary<string, string> options = new Dictionary<string, string>();
				// Command-line options are gathered only when this file is the job named on the
				// command line: first in the name= form, then in the bare form if that form
				// matched nothing.
				if (name == CommandLineArgs.Instance.GetFullyQualifiedJobName())
				{
					foreach (string item in importer.CommandLineArgs)
					{
						string argName = item + "=";
						if (CommandLineArgs.Instance.CheckForArgument(argName.ToLower(), out var argValue))
						{
							options.Add(item, argValue);
						}
					}
					if (!options.Any())
					{
						foreach (string item2 in importer.CommandLineArgs)
						{
							if (CommandLineArgs.Instance.CheckForArgument(item2.ToLower(), out var argValue2))
							{
								options.Add(item2, argValue2);
							}
						}
					}
				}
				// The importer gets the view after opening, with an empty options map when no
				// arguments matched.
				importer.UpdateViewAfterOpen(viewRouter as IViewRouterEx, options);
				Cursor.Current = null;
			}
			Program.Services.JobOpened -= value;
			ClearNewJobProperties();
		}
		return viewRouter;
	}

	/// <summary>
	/// Shows an open dialog limited to the importer's extensions: a description D with extensions
	/// abc and def gives the filter D (*.abc;*.def)|*.abc;*.def. Returns false on every path.
	/// </summary>
	private bool Route_StandaloneFile(IStandaloneFileImporter importer)
	{
		OpenJobDialog openJobDialog = new OpenJobDialog(Program.Services.DBEnvironment);
		openJobDialog.Title = Strings.Text(Strings.ID.IdsCommandOpenFile).Replace("&", string.Empty);
		List<string> list = new List<string>();
		foreach (string fileExtension in ((IImporter)importer).SupportedFileExtensions)
		{
			list.Add($"*.{fileExtension}");
		}
		string text = string.Join(";", list);
		openJobDialog.Filter = $"{((IImporter)importer).FileTypeDescription} ({text})|{text}";
		openJobDialog.CurrentFolder = base.LastFolderViewed;
		openJobDialog.ShowDialogEx(mainFrame);
		// The dialog's last folder is remembered even when the user cancels.
		if (!string.IsNullOrWhiteSpace(openJobDialog.CurrentFolder))
		{
			lastFolderViewed = openJobDialog.CurrentFolder;
		}
		if (openJobDialog.DialogResult == DialogResult.OK)
		{
			mainFrame.RuntimeTimerReset();
			foreach (string job in openJobDialog.JobList)
			{
				// Each selected job is opened under the name that OpenJob_HandleSpecialJobNames
				// produces, and only when that call returns true.
				if (OpenJob_HandleSpecialJobNames(job, out var name))
				{
					OpenStandaloneFile(name, importer);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gives each licensed standalone importer its own command number: with 100 on entry, the first
	/// importer gets 101, the second 102, and the counter ends at 103.
	/// </summary>
	private void AddStandaloneImporters(ref int curCommandNumber)
	{
		curCommandNumber++;
		HashSet<string> hashSet = new HashSet<string>();
		foreach (IFileImporter fileImporter in Program.Services.InteropServices.FileImporters)
		{
			// Non-standalone importers are skipped, and so are IFileImporterEx importers that are
			// not licensed.
			if (!(fileImporter is IStandaloneFileImporter value) || (fileImporter is IFileImporterEx fileImporterEx && !fileImporterEx.IsLicensed))
			{
				continue;
			}
			// Only importers flagged IsFileMenuNavCommand get a file menu command, but every
			// importer that passes the filter is stored in standaloneImporters under its command
			// number.
			if (value.IsFileMenuNavCommand)
			{
				Command command = new Command(new CommandDefinition(curCommandNumber, value.CommandName.ToString(), value.FileHandlerID, value.CommandName, value.IconName), ViewType.AllViews, MenuCategories.FileMenu, BarCategories.FileBar, 0, 0);
				FileMenuNavigationCommand.SubCommands.Add(command);
			}
			standaloneImporters.Add(curCommandNumber, value);
			string extension = string.Empty;
			try
			{
				foreach (string ownedExtension in value.OwnedExtensions)
				{
					extension = ownedExtension;
					hashSet.Add(ownedExtension);
				}
			}
			catch
			{
				throw new Exception("The extension \"" + extension + "\" is already used by a different importer.");
			}
			curCommandNumber++;
		}
	}
}
