#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Daldaren.Shared;
using System.Windows.Forms;
using Daldaren.Interfaces;
using DevComponents.DotNetBar;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

using LormeNix.Engineering;
using LormeNix.Security;
using LormeNix.Graphics;
using LormeNix.Settings;
using LormeNix.Materials;
using LormeNix.Nails;
using Daldaren.UI.Controls;
using LormeNix.NailReports;
using Daldaren.UI.DockForms;
using LormeNix.ManagementApp.Interfaces.Structures;
using LormeNix.ManagementApp.Interfaces.Common;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.Interfaces;
using Daldaren.SuiteHelpers;
using System.Windows.Forms.Integration;
using System.Windows.Controls;
using LormeNix.Types.Objects;
using Daldaren.Utilities;
using LormeNix.Forte.Services.WideviewIntegration;
using System.IO.Compression;
using Daldaren.ServiceInterfaces;
using LormeNix.Osaw;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.ExternalFile;
using LormeNix.Infrastructure.ProductInfo;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using Daldaren.Security;

using OfsFrame = Daldaren;
using Daldaren.Geometry;
using static Daldaren.ServiceInterfaces.ViewRouterExtensions;
using LormeNix.Persistence.Utilities;
using LormeNix.TalmeRa.WebIntegration;
using Daldaren.LocalizedStrings;
using Application = System.Windows.Forms.Application;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;
#endregion

namespace Daldaren.UI.LocalCommandHandlers
{
	// Daldaren.Configuration (a namespace) hides the configuration enum here.
	using Configuration = LormeNix.Settings.Configuration;

  public partial class FileCommandHandler : LocalCommandHandlerBase, ICommandHandler, IUserInput, IReflectionIdentity, Daldaren.ServiceInterfaces.ApplicationUI.IFileCommandHandler
  {
    #region Members
    // Save designation for "View As..." dialog.
    private static int lastSavedViewAsFilterIndex = 1;
    #endregion

    #region IUserInput and IReflectionIdentity - Implements(IUserInput, IReflectionIdentity)
    /// <summary>
    /// Pairs an importer with the job name it should create; both fields are public and
    /// unvalidated, so a default instance holds nulls.
    /// </summary>
    public struct FileImportDetails
    {
      public IFileImporter fileImporter;
      public string jobName;
    }

    private enum InputState
    {
      Done = 0,
      DoTemplateSelector = 1,
      DoTemplateSelectorResults = 2,
      CreateJob = 3,
      DoImport = 4,
      ShowReleaseNotes = 5,
      ShowDefectNotes = 6,
      ShowDesignScope = 7,
      ShowErrorMessage = 8,
      SelectLibraryToOpen = 9,
    }

    /// <summary>
    /// Selects what MRUJobOpenCommand does with a recent-job path: pass it to the open-file
    /// command, or only make its folder the next browse location.
    /// </summary>
    private enum MRUOpenMode
    {
      OpenFile = 0,
      BrowseFolder = 1,
    }
    #endregion

    #region Command Routing Execution
    #region MIRRORS
    /// <summary>
    /// Static, so every handler shares one cached MRU list; GetMRUBackstageItems rebuilds it only
    /// while this is true and then clears it.
    /// </summary>
    private static bool MRUJobNamesChanged = true;

    /// <summary>
    /// This routine RenreRioAddCommands will take a look at the current list of commands in the Assembly
    /// and any ICommand detected that has an interface of IRenreRioEx with a valid image of 
    /// IRenreRioEx.ModelImage, it will execute a added command on the NavigationPanel ToolPart.
    /// </summary>
    /// <returns>Current Command index of max value (recommend not doing anything with it!)</returns>
    public int RenreRioAddCommands()
    {
      // Without a main frame no commands are built; the returned value is the largest
      // LocalCommands value, so callers still get an index past every fixed command.
      if (mainFrame == null)
      {
        //if we don't have a mainFrame reference, bail out.
        return System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<int>((LocalCommands[])System.Enum.GetValues(typeof(LocalCommands))));
      }

      // Mirror command IDs are numbered upward from RenreRioNoCommand, so the Nth accepted
      // mirror gets base + N. DoMirror relies on this to map an ID back to its mirrorCommands
      // slot.
      int MIR_NoCommandIndex = (int)LocalCommands.RenreRioNoCommand;

      // Cleared before rebuilding so mirrorCommands indexes stay aligned with the IDs handed out
      // below.
      mirrorCommands.Clear();

      //Create the Model Mirror Parent Definition (this should be the only way to create a command group based on a shared interface ID)
      Command parentCmd = new Command(new CommandDefinition(MIR_NoCommandIndex, LocalCommands.RenreRioNoCommand.ToString(), new Guid("5FDC1C74-DB28-405F-8F54-0E449D2E509C"), (Enum)Strings.ID.RenreRioParenitemName, "Output.ico"),
                            ViewType.None, MenuCategories.Output, BarCategories.None, 0, 0);

      //Sort the mirrors by display name
      var sortedList = new System.Collections.Generic.List<IRenreRioEx>(System.Linq.Enumerable.Cast<IRenreRioEx>(System.Linq.Enumerable.Where(Program.Services.InteropServices.RenreRioManager.MirrorList, m => m is IRenreRioEx)));
      // Case-insensitive sort by display name; a mirror whose name getter throws compares as equal
      // instead of aborting the sort.
      sortedList.Sort((IRenreRioEx a, IRenreRioEx b) =>
      {
        try
        {
          return String.Compare(a.GetDisplayName, b.GetDisplayName, true);
        }
        catch
        {
          return 0;
        }
      }
      );

      //iterate the genuine RenreRioEx instances
      foreach (IRenreRioEx mirrorEx in sortedList)
      {
        try
        {
          string displayName = string.Empty;
          Icon icon = null;
          // Name and icon are read up front, so a mirror that throws here is skipped before it
          // takes an ID or a list slot.
          try
          {
            displayName = mirrorEx.GetDisplayName;
            icon = mirrorEx.GetIcon;
          }
          catch
          {
            //this will prevent 1 faulty RenreRioEx instance from throwing exceptions and
            //breaking ALL RenreRioEx instances from being mirrored
            continue;
          }
          // Only mirrors that support a button trigger and have a placement get a command; the
          // others take no ID, so numbering stays gap-free.
          if ((mirrorEx.SupportedTriggerTypes & RenreRioType.ActiveButtonCommand) != RenreRioType.None)
          {
            //only create a button trigger if the mirror location is set.
            if (mirrorEx.GetLocation != RenreRioPlacement.None)
            {
              // Incremented before use, so the first mirror gets base + 1 and base itself stays
              // the parent group's ID.
              MIR_NoCommandIndex++;
              //Create a new model mirror trigger command
              Command mirroredCmd = new Command(new CommandDefinition(MIR_NoCommandIndex, LocalCommands.RenreRioNoCommand.ToString() + MIR_NoCommandIndex.ToString(), mirrorEx.GetType().GUID,
                                                (Enum)Strings.ID.RenreRioNullString, ""),
                                                ViewType.None, MenuCategories.Output, BarCategories.All, 40, MIR_NoCommandIndex);

              mirroredCmd.EmbeddedImage = icon;
              mirroredCmd.AllowCommandToBeDisplayed = true;
              mirroredCmd.DisplayName = displayName;

              // The sub-command and mirrorCommands entry are added together so that ID base + k
              // always matches list index k - 1.
              parentCmd.SubCommands.Add(mirroredCmd);
              mirrorCommands.Add(mirrorEx);
            }
          }
        }
        catch
        { }
      }

      // parentCmd is always assigned above, so the group is always registered, even with no
      // sub-commands.
      if (parentCmd != null)
        this.AllValidCommands.Add(parentCmd);
      // With no qualifying mirrors this returns the base ID unchanged.
      return MIR_NoCommandIndex;
    }
    /// <summary>
    /// This routine will detect which model mirror has been triggered and will advise the 
    /// caught model mirror instance to service the trigger request.
    /// </summary>
    /// <param name="cmd">Command requesting trigger action</param>
    private void DoMirror(int cmd, IEnumerable<UserCommandParameter> optionalCommandParameters)
    {
      // Example: with base 500, command 503 selects mirrorCommands[1]. The material lists are
      // refreshed before the mirror runs.
      if (RenreRioIsMyCommand(cmd) && Program.AppPortal != null)
      {
        IJobPortalEx jobPortal = Program.AppPortal.CurrentCommandActiveViewRouter.JobPortalEx();
        IRenreRio mirror = (IRenreRio)mirrorCommands[cmd - LocalCommands.RenreRioNoCommand.GetHashCode() - 1];
        jobPortal.Managers.ManagerMaterialList.RefreshMaterialLists();
        var methodArgs = new List<object> { jobPortal };
        // The parameter list is added as a second argument only when non-empty, so mirrors called
        // without parameters get a single job-portal argument.
        if (optionalCommandParameters.Any())
        {
          methodArgs.Add(optionalCommandParameters);
        }
        SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("DoMirror", mirror, methodArgs.ToArray());
      }
    }

    /// <summary>
    /// This routine RenreRioIsMyCommand will see if the CommandID is a registered Mirror command
    /// by checking the Count against the static "RenreRioMinimumIndex" value
    /// </summary>
    /// <param name="commandID">Command ID from command request</param>
    /// <returns>True if this command request is for the mirror service</returns>
    private bool RenreRioIsMyCommand(int commandID)
    {
      // The range includes the base ID itself, so the parent group command also counts as a mirror
      // command here. Routing excludes it with a strict greater-than.
      if ((commandID >= LocalCommands.RenreRioNoCommand.GetHashCode()) && (commandID <= (LocalCommands.RenreRioNoCommand.GetHashCode() + mirrorCommands.Count)))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// This routine RenreRioUpdateUIClues marks mirror commands as enabled and visible
    /// only while there is an active view.
    /// </summary>
    /// <param name="cmd">Command ICommand information</param>
    private void RenreRioUpdateUIClues(Command cmd)
    {
      if (RenreRioIsMyCommand(cmd.CommandID))
      {
        // Mirror commands are hidden, not just disabled, while no view is active.
        cmd.Enabled = cmd.Visible = (mainFrame.ActiveView != null);
      }
    }

    /// <summary>
    /// This routine RenreRioRouteCommand will see if the command is above the RenreRioing base command.  IF so, 
    /// then it will invoke the DoMirror API
    /// </summary>
    /// <param name="commandID">Command id to test</param>
    /// <param name="viewType">ViewType of the command</param>
    /// <param name="optionalCommandParameters">Array of optional user parameters sent from VBA events for the IRenreRio</param>
    /// <returns>False always</returns>
    private bool RenreRioRouteCommand(int commandID, ViewType viewType, IEnumerable<UserCommandParameter> optionalCommandParameters)
    {

      // Strictly greater than base, so the parent group command never reaches DoMirror.
      if (commandID > LocalCommands.RenreRioNoCommand.GetHashCode())
      {
        //we have a mirror event that should be mapped to a mirror object.
        DoMirror(commandID, optionalCommandParameters);
      }
      // Always false, whether or not a mirror ran.
      return false;
    }
    #endregion
    #endregion
    #region Helpers
    public override string GetFriendlyName()
    {
      return Strings.Text((Strings.ID)1453);   // file
    }

    internal IBCCIntegrationService BCCServices
    {
      get { return ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService; }
    }
    /// <summary>
    /// Static cache shared by all handlers. If the type fails to load it stays null and the lookup
    /// runs again on the next access.
    /// </summary>
    private static IPortalIntegrationAddIn portalServices = null;

    private IPortalIntegrationAddIn PortalServices
    {
      get
      {
        if (portalServices == null)
        {
          // The add-in is loaded by name with throwOnError false, so a missing assembly makes
          // PortalServices null; callers must check for null.
          System.Type portalIntegrationAddin = System.Type.GetType("LormeNix.Portal.PortalIntegration,LormeNix.Portal.WebIntegration", false);
          if (portalIntegrationAddin != null)
          {
            portalServices = Activator.CreateInstance(portalIntegrationAddin) as IPortalIntegrationAddIn;
          }
        }
        return portalServices;
      }
    }

    private void PortalLogin(string url)
    {
      using (UI.Controls.PortalLoginForm loginForm = new UI.Controls.PortalLoginForm(mainFrame, url))
      {
        // The progress message and reset only happen when the dialog is confirmed; cancelling does
        // nothing.
        if (loginForm.ShowDialog() == DialogResult.OK)
        {
          AppMessageService.Publish_ProgressUpdate(100, Strings.Text((Strings.ID)21824));
          bool success = PortalServices.Login(loginForm.PortalAddress, loginForm.UserName, loginForm.Password);
          if (!success)
          {
            MessageBox.Show(string.Format(Strings.Text((Strings.ID)21823), loginForm.UserName), Strings.Text((Strings.ID)21822), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          AppMessageService.Publish_ProgressUpdate(-1, "");
          mainFrame.CommandUI.StatusBar.ResetCommandPromptToReady();
        }
      }
    }

    private void PortalCheckinJob(IViewRouter vwr, bool existingJob)
    {
      if (PortalServices == null || vwr?.JobPortal() == null || mainFrame.ActiveView == null)
        return;

      // Unsaved changes go through command 5 first, because the upload reads the saved file from
      // disk, not the in-memory job.
      if (vwr.JobPortalEx().HasUnsavedChanges)
      {
        RouteCommand(AllValidCommands.FindID(5), mainFrame.ActiveView.ViewType);
      }
      try
      {
        byte[] bytes = File.ReadAllBytes(vwr.FullName); //full path to saved project file
        // A known job must be checked in to the portal it came from, so the user is asked to log
        // in there when the current portal differs.
        if (existingJob && PortalServices.CurrentPortalURL != vwr.JobPortal().OriginatingPortal.OriginatingPortalID)
        {
          PortalLogin(vwr.JobPortal().OriginatingPortal.OriginatingPortalID);
        }
        else if (!existingJob)
        {
          // For a new job, whichever portal the user logs into becomes the job's originating
          // portal.
          if (!PortalServices.HasLoggedIn)
          {
            PortalLogin(string.Empty);
          }
          if (PortalServices.HasLoggedIn)
          {
            vwr.JobPortal().OriginatingPortal.OriginatingPortalID = PortalServices.CurrentPortalURL;
          }
        }
        // Re-checked after a possible login; if the login was cancelled or failed, the error
        // branch reports it.
        if (PortalServices.HasLoggedIn && PortalServices.CurrentPortalURL == vwr.JobPortal().OriginatingPortal.OriginatingPortalID)
        {
          int docId = vwr.JobPortal().OriginatingPortal.PortalDocumentID;
          if (!existingJob)
          {
            // -1 marks no selection, so a cancelled picker or a zero job ID skips the upload.
            docId = -1;
            PortalJobsForm portalSelector = new PortalJobsForm(PortalServices);
            if (portalSelector.ShowDialog(mainFrame) == DialogResult.OK && portalSelector.SelectedJobID != 0)
            {
              docId = portalSelector.SelectedJobID;
            }
          }

          if (docId != -1)
          {
            string comments = DisplayPropertiesBaseMessaging.ShowInputBox(Strings.Text(Strings.ID.PortalCommitMessageCaption),
                                                                          Strings.Text(Strings.ID.PortalCommitMessageText),
                                                                          string.Empty,
                                                                          256);
            AppMessageService.Publish_ProgressUpdate(100, string.Format(Strings.Text((Strings.ID)21826), vwr.Name));
            PortalServices.SaveDocumentData(docId, vwr.Name, comments, bytes);
            // Document ID 0 means the job has no portal link yet. After the first upload the ID is
            // found by matching file names without extension, case-insensitively. The first match
            // wins, and if none matches it stays 0.
            if (vwr.JobPortal().OriginatingPortal.PortalDocumentID == 0)
            {
              //update the local info document id
              string test = Path.GetFileNameWithoutExtension(vwr.Name).ToLower();
              Dictionary<int, string> jobDocs = PortalServices.GetDocumentsForJob(docId);
              foreach (var key in jobDocs.Keys)
              {
                if (jobDocs[key].ToLower() == test)
                {
                  vwr.JobPortal().OriginatingPortal.PortalDocumentID = key;
                  break;
                }
              }

            }
          }
        }
        else
        {
          MessageBox.Show(string.Format(Strings.Text((Strings.ID.PortalCheckInFailedMessage)), vwr.Name, vwr.JobPortal().OriginatingPortal.OriginatingPortalID),
                          Strings.Text(Strings.ID.PortalCheckInCaption), MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
      }
      catch (Exception exc)
      {
        string msg = string.Format(Strings.Text(Strings.ID.PortalCheckInFailedMessage), vwr.Name, vwr.JobPortal().OriginatingPortal.OriginatingPortalID);
        string extra = "\n\n" + exc.Message;
        MessageBox.Show(msg + extra,
                        Strings.Text(Strings.ID.PortalCheckInCaption), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Progress and status are reset on every path, including after an exception.
      AppMessageService.Publish_ProgressUpdate(-1, "");
      mainFrame.CommandUI.StatusBar.ResetCommandPromptToReady();
    }
    private void PortalCheckoutJob()
    {
      if (PortalServices == null)
        return;

      PortalJobsForm portalSelector = new PortalJobsForm(PortalServices);
      if (portalSelector.ShowDialog(mainFrame) == DialogResult.OK && portalSelector.SelectedDocumentID != 0)
      {
        AppMessageService.Publish_ProgressUpdate(100, string.Format(Strings.Text((Strings.ID)21825), portalSelector.SelectedDocumentName));
        byte[] bytes = PortalServices.GetDocumentData(portalSelector.SelectedDocumentID);
        AppMessageService.Publish_ProgressUpdate(-1, "");
        mainFrame.CommandUI.StatusBar.ResetCommandPromptToReady();
        // A null download is ignored silently, with no file saved and no message.
        if (bytes != null)
        {
          _jobName = portalSelector.SelectedDocumentName;
          // The save dialog overwrites _jobName through out; the value set on the previous line
          // only lasts until that call.
          if (FileCommandHandler.ShowSaveJobDialog(LocalCommands.NewFile, mainFrame, ref lastFolderViewed, out _jobName))
          {
            using (FileStream dest = System.IO.File.Create(_jobName))
            {
              dest.Write(bytes, 0, bytes.Length);
              dest.Close();
            }
            // The portal link is set after opening, so it only persists if the job is saved later.
            IViewRouter vwr = this.OpenJob(_jobName);
            if (vwr != null)
            {
              vwr.JobPortal().OriginatingPortal.PortalDocumentID = portalSelector.SelectedDocumentID;
              vwr.JobPortal().OriginatingPortal.OriginatingPortalID = PortalServices.CurrentPortalURL;
            }
          }

        }
      }
    }

    private void SaveAsInteropFormatRouteCommand()
    {
      // Assumes the active MDI child is a BaseView; when it is not, the cast gives null and the
      // next member access throws.
      IJobPortal jobPortal = ((((System.Windows.Forms.Form)mainFrame).ActiveMdiChild as BaseView)).ViewRouter.JobPortal();
      JobNavigation.SaveJobDialog saveJobDialog = new JobNavigation.SaveJobDialog(Program.Services.DBEnvironment, jobPortal.Name, Program.Services.GetOpenedJobPaths(mainFrame.UniqueAppID));
      saveJobDialog.Mode = JobNavigation.JobDialogMode.ExportTemplate;
      saveJobDialog.Title = Strings.Text(Strings.ID.FileImportFile).Replace("&", string.Empty);
      string filter = Strings.Text(Strings.ID.FileImportFilter);
      saveJobDialog.Filter = filter;
      saveJobDialog.CurrentFolder = LastFolderViewed;
      saveJobDialog.ShowDialogEx(mainFrame);
      // Export and folder update happen only on OK and a file name that passes the length check.
      if (saveJobDialog.DialogResult == System.Windows.Forms.DialogResult.OK && JobNavigation.FileInfoWrapper.CheckFileNameLength(saveJobDialog.JobName))
      {
        lastFolderViewed = saveJobDialog.CurrentFolder;
        Program.Services.SaveJobAsInteropFormat(jobPortal, saveJobDialog.JobName);
      }
    }
    #endregion

    #region BCBoost
    /// <summary>
    /// Clears the cloud IDs and pushes the cleared status into the job-info properties, then stores
    /// those properties on the template instance.
    /// </summary>
    private static void ClearBCCProperties(IJobPortalEx jobPortal)
    {
      if (jobPortal?.Job?.BCCJobInfoProperties != null)
      {
        Daldaren.Shared.DisplayProperties.IBCCJobInfoProperties properties = jobPortal.Job.BCCJobInfoProperties;
        // properties was already checked against null above, so this line only adds the template
        // and data checks.
        if (properties != null && jobPortal.Job.TemplateInstance != null && jobPortal.Job.TemplateInstance.BCCData != null)
        {
          IBCCModelData bccModelData = jobPortal.Job.TemplateInstance.BCCData;
          bccModelData.ClearIDs();
          properties.UpdateStatus(bccModelData.AttachmentID, bccModelData.MaterialListAttachmentID);
        }
        if (jobPortal.Job.TemplateInstance != null)
        {
          jobPortal.Job.TemplateInstance.SavePropertiesType(jobPortal.Job.BCCJobInfoProperties as LormeNix.DisplayProperties.DisplayPropertiesBase);
        }
      }
    }

    private static void DeleteOldFile(string oldJobName, MainFrame mainframe)
    {
      IBCCIntegrationService bccInterface = mainframe.FileCommandHandler.BCCServices;
      if (!string.IsNullOrWhiteSpace(oldJobName) && bccInterface != null)
      {
        // Only files under the cloud upload root are deleted, so a local job path passed in is
        // left untouched.
        if (File.Exists(oldJobName) && oldJobName.Contains(bccInterface.UploadRoot))
          File.Delete(oldJobName);
      }
    }

    private void UpdateBCCFileMetadata()
    {
      BaseView activeView = ((System.Windows.Forms.Form)mainFrame).ActiveMdiChild as BaseView;
      if (activeView != null)
      {
        // Assumes the job and template instance are present; only BCCData is null-checked.
        IBCCModelData bccData = activeView.ViewRouter.JobPortalEx().Job.TemplateInstance.BCCData;
        if (bccData != null)
        {
          //update the FileName so it has an updated path depending on what the file is or gets saved as.  
          //Should only be one FileName. Otherwise we would get parent-child segement views on the same view name.
          bccData.FileName = activeView.Name;
        }
      }
    }
    private void OnOpenTalmeRaProjectPage(object sender, EventArgs e)
    {
      MRUBackstageItem mostRecentUsedItem = (MRUBackstageItem)((BaseItem)sender).Tag;

      IBCCIntegrationService bccInterface = BCCServices;
      if (bccInterface != null)
      {
        bccInterface.GetProjectIdentifiers(mostRecentUsedItem.FileLocation);
      }
      else
        MessageBox.Show(Strings.Text(Strings.ID.BCCWebURLConfigMessage));
    }
    #endregion BCBoost

    /// <summary>
    /// Opens containing directory.  Launched by MRU menu.
    /// </summary>
    private void OnOpenMRUFolder(object sender, EventArgs e)
    {
      MRUBackstageItem mostRecentUsedItem = (MRUBackstageItem)((BaseItem)sender).Tag;
      MRUJobOpenCommand(mostRecentUsedItem.FileLocation, MRUOpenMode.BrowseFolder);
    }

    /// <summary>
    /// Opens the job of an MRU item.  Initiated by clicking on an MRU item
    /// </summary>
    private void OnOpenMRUJob(object sender, EventArgs e)
    {
      MRUBackstageItem mostRecentUsedItem = (MRUBackstageItem)((BaseItem)sender).Tag;
      MRUJobOpenCommand(mostRecentUsedItem.FileLocation);
    }
    /// <summary>
    /// Translates MRU menu item into a command
    /// </summary>
    /// <param name="mruItemFileLocation">Full path of MRU item</param>
    /// <param name="openMode">Default is to run With the .FileName parameter supplied</param>     
    private void MRUJobOpenCommand(string mruItemFileLocation, MRUOpenMode openMode = MRUOpenMode.OpenFile)
    {
      // The backstage is closed before the command starts so the open dialog is not hidden behind
      // it.
      mainFrame.CommandUI.CloseBackstage();
      
      Command command = AllValidCommands.FindID((int)LocalCommands.OpenJob);
      
      switch(openMode)
      {
        case MRUOpenMode.BrowseFolder:
          string directory = Path.GetDirectoryName(mruItemFileLocation);
          if (Directory.Exists(directory))
          {
            // Browse mode only sets the start folder; OpenFile then runs without a file name and
            // shows its dialog there. A missing folder leaves the previous location.
            lastFolderViewed = directory;
          }
          break;
        case MRUOpenMode.OpenFile:
          command.Parameters.Push(ParamFileName, mruItemFileLocation);
          break;        
      }
      mainFrame.StartCommand(command);
    }
    /// <summary>
    /// Opens a job from Management
    /// </summary>
    private void OnOpenMRUFromManagement(object sender, EventArgs e)
    {
      mainFrame.CommandUI.CloseBackstage();

      MRUBackstageItem mruItem = (MRUBackstageItem)((BaseItem)sender).Tag;

      // Always overwritten, so a recent job with no structure ID clears any earlier one.
      structureId = mruItem.MRUObject.StructureID;
      if (structureId.HasValue)
        SetEngineeringJobFile();

      OpenJob(mruItem.FileLocation);
    }

    private void OnOpenMRUFromTalmeRa(object sender, EventArgs e)
    {
      if (BCCServices == null)
      {
        MessageBox.Show(string.Format(Strings.Text(Strings.ID.BCCWebURLConfigMessage)), Strings.Text(Strings.ID.BCCOfflineMessage), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      this.mainFrame.CommandUI.CloseBackstage();
      // Lets the backstage close and the UI repaint before the blocking download.
      Application.DoEvents();

      ProgressBarIncrementor progressBarIncrementor = new ProgressBarIncrementor(1, 100);
      progressBarIncrementor.Increment("Downloading file...");

      MRUBackstageItem mruItem = (MRUBackstageItem)((BaseItem)sender).Tag;
      string s = mruItem.FileLocation;
      Int32 dordatixProjectID = mruItem.MRUObject.DordatixProjectID;

      string newType = Strings.Text(Strings.ID.BCCMRUUrl);
      // s is passed by ref and replaced with the local path of the download.
      TalmeRaCommandsHelper.DownloadBCCFile(ref s, newType, BCCServices, dordatixProjectID);
      
      progressBarIncrementor.Finished();

      if (Program.Services.JobExists(s))
      {
        OpenJob(s);
      }
      else
      {
        string fileName = Path.GetFileName(mruItem.FileLocation);
        string msg = string.Format(Strings.Text(Strings.ID.BCCDeletedProjectMessage), fileName);
        string caption = Strings.Text(Strings.ID.BCCDeletedProjectCaption);
        MessageBox.Show(msg, caption);
        // A job no longer found after the download is dropped from the saved recent list. The
        // cached list is not rebuilt here, since MRUJobNamesChanged is not set.
        if (ApplicationFrame.UISettings.MRUJobNames.Contains(mruItem.MRUObject))
        {
          ApplicationFrame.UISettings.MRUJobNames = RemoveFromArrayAt(ApplicationFrame.UISettings.MRUJobNames,
          Array.IndexOf(ApplicationFrame.UISettings.MRUJobNames, mruItem.MRUObject));
        }
      }
    }

    internal List<MRUBackstageItem> GetMRUBackstageItems()
    {
      IStructureModelReaderWriter rdr = null;
      if (MRUJobNamesChanged)
      {
        //create new MRU List to display
        MRUBackstageItemList = new List<MRUBackstageItem>();

        //iterate settings MRU list
        foreach (MruObject mruObject in ApplicationFrame.UISettings.MRUJobNames)
        {
          MRUBackstageItem mruItem = new MRUBackstageItem
          {
            MRUObject = mruObject,
            Events = new List<MRUBackstageEvent>()
          };

          // Local files get a folder action plus one open action. Cloud entries get a project page
          // and a download action. Entries matching neither have no actions and are left out.
          if (File.Exists(mruObject.JobLocation))
          {
            //probably only exists as a file on local drives, offline files or network file

            //Browse to file location
            MRUBackstageEvent backstageEvent = new MRUBackstageEvent()
            {
              Label = Strings.Text((Strings.ID)22509),  // Open File Location...
              ToolTip = Strings.Text((Strings.ID)22509),    // hover help message

              Style = eButtonStyle.Default,
              Handler = new EventHandler(OnOpenMRUFolder),
              ImageName = "standard.open.ico"
            };

            mruItem.Events.Add(backstageEvent);

            //if it is a management job, create the management job Reference
            if (mruObject.StructureID != null && mruObject.StructureID != System.Guid.Empty && ManagementBusinessObjectAccessor.IsAvailable)
            {
              // Assumes FacilityID has a value whenever StructureID is set; .Value throws
              // otherwise.
              string jobReference = this.GetManagementJobReference(mruObject.StructureID.Value, mruObject.FacilityID.Value);

              //Create a command event for this MRU item
              MRUBackstageEvent backstageEvent2 = new MRUBackstageEvent()
              {
                Label = string.Format("<h5>{0}</h5>", jobReference),
                Style = eButtonStyle.ImageAndText,
                Handler = new EventHandler(OnOpenMRUFromManagement),
                ImageName = "SapphireManagement.ico",
                ToolTip = jobReference   // hover help message
              };

              mruItem.Events.Add(backstageEvent2);
            }
            else
            {
              string ext = System.IO.Path.GetExtension(mruObject.JobLocation);
              // A path with no extension keeps the empty string, since there is no leading
              // character to remove.
              ext = ext.Length > 0 ? ext.Substring(1) : ext; // Remove the leading (.)
              foreach (KeyValuePair<int, IStandaloneFileImporter> standaloneImporterPair in standaloneImporters)
              {
                IStandaloneFileImporter standalone = standaloneImporterPair.Value;
                // Extensions are matched without the dot, for example "tmdl".
                if (standalone.IsMRUCommand && (standalone as IImporter).SupportedFileExtensions.Contains(ext))
                {
                  MRUBackstageEvent backstageEvent1 = new MRUBackstageEvent()
                  {
                    Handler = (object sender, EventArgs e) => this.OnOpenWithStandaloneImporter(sender, e, standalone),
                    ImageName = standalone.IconName,
                    Label = Strings.Text(standalone.CommandName),
                    Style = eButtonStyle.Default,
                    ToolTip = Strings.Text(standalone.CommandName)
                  };
                  mruItem.Events.Add(backstageEvent1);
                }
              }

              //Open job
              var jobName = System.IO.Path.GetFileNameWithoutExtension(mruObject.JobLocation);
              var directory = System.IO.Path.GetDirectoryName(mruObject.JobLocation);
              //remove user profile part of directory path
              string filter = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + Path.DirectorySeparatorChar;
              // Example: C:\Users\x\Jobs\A.ext with profile C:\Users\x shows as "Jobs".
              directory = directory.Replace(filter, string.Empty);

              MRUBackstageEvent backstageEvent2 = new MRUBackstageEvent()
              {
                Label = string.Format("<h5>{0}</h5>{1}", jobName, directory),
                Style = eButtonStyle.ImageAndText,
                Handler = new EventHandler(OnOpenMRUJob),
                ToolTip = mruObject.JobLocation  // hover help message
              };

              if (ProgramConfiguration.IsCurrentConfiguration(Configuration.PlanEngineer))
              {
                //Live models have darker icons and we want to see if we are dealing with one or not and show a different icon - issue #753181 and RQF-24176
                if (rdr is null)
                  rdr = Daldaren.SuiteHelpers.ModelPersistence.PersistenceAPI.CreateModelReaderWriter() as IStructureModelReaderWriter;//standard readerwriters will not change the models
                if (JobUtils.IsLegacyModel(mruObject.JobLocation, rdr))
                  backstageEvent2.ImageName = "app.ico";
                else if (ext == "tmdl")
                  backstageEvent2.ImageName = "tmdlFile.ico";
                else
                  backstageEvent2.ImageName = "StructureIntegratedDesign.ico";
              }
              else
              {
                backstageEvent2.ImageName = "app.ico";
              }

              mruItem.Events.Add(backstageEvent2);
            }
          } 
            
          else if (mruObject.JobLocation.Contains(Strings.Text(Strings.ID.BCCMRUUrl)))
          {
              string openPageText = Strings.Text(Strings.ID.BCCOpenProjectPageText);
              var jobName = System.IO.Path.GetFileNameWithoutExtension(mruObject.JobLocation);
              var directory = System.IO.Path.GetDirectoryName(mruObject.JobLocation);
              MRUBackstageEvent talmeRaProjectPage = new MRUBackstageEvent()
              {
                  Label = openPageText,
                  ToolTip = openPageText,
                  Style = eButtonStyle.Default,
                  Handler = new EventHandler(OnOpenTalmeRaProjectPage),
                  ImageName = "app.Dordatix.TalmeRa.ico",
              };

              mruItem.Events.Add(talmeRaProjectPage);

              MRUBackstageEvent backstageEvent2 = new MRUBackstageEvent()
              {
                  Label = string.Format("<h5>{0}</h5>{1}", jobName, directory),
                  Style = eButtonStyle.ImageAndText,
                  Handler = new EventHandler(OnOpenMRUFromTalmeRa),
                  ImageName = "app.Dordatix.MiveLor.ico",
                  ToolTip = mruObject.JobLocation    // hover help message                 
              };
              mruItem.Events.Add(backstageEvent2);
          }

          //only add if events were added
          if (mruItem.Events.Any())
          {
            MRUBackstageItemList.Add(mruItem);
          }
        }
      }
      // Cleared even when no rebuild ran, so the cached list is returned until something sets the
      // flag again.
      MRUJobNamesChanged = false;
      return MRUBackstageItemList;
    }
  }




}
