namespace Daldaren.UI.LocalCommandHandlers
{
   using LormeNix.DisplayProperties;
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Security.Cryptography;
   using LormeNix.Infrastructure.Common.Data;
   using Daldaren.BusinessObjects;
   using Daldaren.Configuration;
   using Daldaren.Engineering.FileManagement;
   using Daldaren.Integration.Nimbus;
   using Daldaren.Integration.Nimbus.UI;
   using Daldaren.Interfaces;
   using Daldaren.Security;
   using Daldaren.Utilities;
   using System.Windows.Forms;
   using Daldaren.Shared;
   using Daldaren.Shared.DisplayProperties;
   using Daldaren.EntityManager;
   using LormeNix.Settings;
   using Daldaren.BusinessObjects.Data;
   using LormeNix.Infrastructure.Helpers.Finishing;
   using LormeNix.Common.EntityManager;
   using LormeNix.Infrastructure.Helpers;
   using LormenixLogging = LormeNix.Foundation.Utilities.LormenixLogging;
   using System.Windows;
   using Daldaren.Materials;
   using Daldaren.ServiceInterfaces;
   using Daldaren.ServiceInterfaces.ExternalFile;
   using Daldaren.ServiceInterfaces.ApplicationUI;
   using Daldaren.ServiceInterfaces.ApplicationVersioning;
   using Daldaren.SuiteHelpers;
   using LormeNix.Common;
   using LormeNix.Infrastructure.InfrastructureConstants;
   using Daldaren.WebAPIAccess;
   using LormeNix.Foundation.Units;
   using Daldaren.ServiceInterfaces.DrawingID;
   using Daldaren.Shared.Infrastructure;
   using LormeNix.Foundation.Core;
   using LormeNix.Structure.Integration;
   using LormeNix.DisplayProperties.BusinessEntities;
   using LormeNix.DisplayProperties.Helpers;

   /// <summary>
   /// Control Handling for all file Related Commands.
   /// </summary>
   public partial class FileCommandHandler : LocalCommandHandlerBase, IFileCommandHandler
   {
      #region Fields

      /// <summary>
      /// The standalone file importers currently installed
      /// </summary>
      private Dictionary<int, IStandaloneFileImporter> standaloneImporters = new Dictionary<int, IStandaloneFileImporter>();

      /// <summary>
      /// The import commands currently installed.
      /// </summary>
      private Dictionary<int, BaseCommand> dynamicCommands = new Dictionary<int, BaseCommand>();

      /// <summary>
      /// The currently running dynamic command.
      /// </summary>
      private System.Nullable<int> currentDynamicCommand;

      /// <summary>
      /// The mainframe being controlled
      /// </summary>
      private MainFrame mainFrame;

      /// <summary>
      /// The state that tracks where we are in receiving input
      /// </summary>
      private InputState inputState;

      /// <summary>
      /// A step that for our error message
      /// </summary>
      private CommandStep errorMessageStep;

      /// <summary>
      /// Any Model Mirror Commands
      /// </summary>
      private ArrayList mirrorCommands = new ArrayList();

      /// <summary>
      /// The name of the job that we are opening.
      /// used when a job is opened from the Truss Management system.
      /// </summary>
      internal string remoteJobName;

      /// <summary>
      /// Are we opening a new job
      /// </summary>
      internal bool openingNewJob;

      /// <summary>
      /// The name of the job being opened or created
      /// </summary>
      private string _jobName;

      /// <summary>
      /// Holds the model corresponding to job being opened
      /// </summary>
      private Guid? modelID;

      /// <summary>
      /// The structure id of the job being opened.
      /// </summary>
      internal Guid? structureId;

      /// <summary>
      /// Full path to eng file job
      /// </summary>
      internal string engineeringJobFile;

      /// <summary>
      /// Set on Open to spin up a view after the job is opened instead of the main view
      /// </summary>
      private ViewType? viewToOpen;

      /// <summary>
      /// The id of the entity to View, only for specific views like moment tables.
      /// </summary>
      private Guid? idOfEntToView;

      /// <summary>
      /// The String Literal for the File Name Parameter
      /// </summary>
      private const string ParamFileName = "FileName";

      /// <summary>
      /// The String Literal for the Template Name Parameter
      /// </summary>
      public const string ParamTemplateName = "TemplateName";

      /// <summary>
      /// The commands that live in the cmmandBar for navigating each individual menu
      /// </summary>
      private Command fileMenuNavigationCommand;

      /// <summary>
      /// The help menu of the QAT commandbar
      /// </summary>
      private Command helpMenuNavigationCommand;

      /// <summary>
      /// The additional resources menu of the QAT commandbar
      /// </summary>
      private Command additionalResourcesMenuNavigationCommand;

      /// <summary>
      /// The license menu of the QAT commandbar
      /// </summary>
      private Command licenseMenuNavigationCommand;

      /// <summary>
      /// The last file handled
      /// </summary>
      private string lastHandledFileName = null;

      /// <summary>
      /// MRU Backstage Item List.
      /// </summary>
      private List<MRUBackstageItem> MRUBackstageItemList = null;

      /// <summary>
      /// Holds the FileImportDetails
      /// </summary>
      private FileImportDetails importInfo;

      /// <summary>
      /// Indicates if we are importing a job.
      /// </summary>
      private bool importingJob;

      /// <summary>
      /// Full path to release notes document
      /// </summary>
      private string releaseNotesLocation = Path.Combine(ConfigPathInfo.ProgramPath, "Help\\Release Notes-New Features.pdf");

      /// <summary>
      /// Full path to design scope document
      /// </summary>
      private string designScopeLocation = Path.Combine(ConfigPathInfo.ProgramPath, "Help\\MSUG-001 Design Scope.pdf");

      /// <summary>
      /// Keeps track of the files warned about being not supported
      /// </summary>
      private HashSet<string> warnedFiles;

      /// <summary>
      /// Holds the Id of the facility for the current organization selected.
      /// </summary>
      private Guid _facilityID = Guid.Empty;

      #endregion fields

      #region properties

      /// <summary>
      /// Gets the WarnedFiles
      /// </summary>
      /// <value>
      /// The warned files.
      /// </value>
      /// <remarks>
      /// This property stores the warned files.
      /// </remarks>
      public HashSet<string> WarnedFiles
      {
         get
         {
            // The set is created on first use, so callers never get null.
            if (warnedFiles == null)
            {
               warnedFiles = new HashSet<string>();
            }

            return warnedFiles;
         }
      }

      #endregion properties

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="FileCommandHandler"/> class.
      /// </summary>
      /// <param name="frame">The frame being controlled.</param>
      public FileCommandHandler(MainFrame frame)
      {
         this.mainFrame = frame;
         this._jobName = string.Empty;
         // lastFolderViewed is declared elsewhere in this partial class. It starts at the default
         // job location.
         this.lastFolderViewed = this.DefaultOpenJobLocation;
      }

      #endregion Constructor

      #region Public Methods

      /// <summary>
      /// Clears Properties for the import process.
      /// </summary>
      public void ClearNewJobProperties()
      {
         // This resets everything SetNewJobProperties sets except _facilityID, which keeps the
         // last facility that was found.
         this._jobName = string.Empty;
         this.modelID = null;
         this.structureId = null;
         this.engineeringJobFile = string.Empty;
         this.viewToOpen = null;
         this.idOfEntToView = null;
      }

      /// <summary>
      /// Set properties to be used in import process.
      /// </summary>
      /// <param name="jobName">The job name.</param>
      /// <param name="jobID">The job ID.</param>
      /// <param name="_structureId">The structure ID.</param>
      /// <param name="engineeringJobFile">The engineering job file.</param>
      /// <param name="viewToOpen">The view to open.</param>
      /// <param name="idOfEntToView">The id of the entity to view.</param>
      public void SetNewJobProperties(string jobName, Guid? jobID, Guid? _structureId, string engineeringJobFile, ViewType? viewToOpen, Guid? idOfEntToView)
      {
         this._jobName = jobName;
         this.modelID = jobID;
         this.structureId = _structureId;
         this.engineeringJobFile = engineeringJobFile;
         this.viewToOpen = viewToOpen;
         this.idOfEntToView = idOfEntToView;

         // The facility is looked up only when the management objects are available and a
         // structure ID is given. Otherwise _facilityID keeps its previous value.
         if (ManagementBusinessObjectAccessor.IsAvailable && structureId != null)
         {
            // The first facility's ID is passed to the query. First() throws if AllFacilities is
            // empty.
            var lormenixOrg = Daldaren.SuiteHelpers.Facilities.AllFacilities.First().Id;
            var orgName = ManagementBusinessObjectAccessor.GetBusinessObjectPropertyValue((Guid)structureId, lormenixOrg, ManagementBusinessObjectAccessor.ManufacturingFacilityXMLQueryParameters);
            if (orgName != null)
            {
               string orgNameStr = orgName.ToString();
               // Facilities are matched by exact name, and the last match wins. If no name
               // matches, the previous facility ID is kept.
               foreach (var facility in Daldaren.SuiteHelpers.Facilities.AllFacilities)
               {
                  if (facility.Name == orgNameStr)
                  {
                     _facilityID = facility.Id;
                  }
               }
            }
         }
      }

      #endregion Public Methods

      #region ICommandHandler Members

      /// <summary>
      /// Is this Command Handler Responsible for the Command Sent
      /// </summary>
      /// <param name="commandID">The Command ID</param>
      /// <returns>true if it's one of ours.</returns>
      public override bool IsMyCommand(int commandID)
      {
         // Model mirror commands are checked before the installed importers and dynamic commands,
         // so a mirror command ID always wins over an importer or dynamic command with the same
         // ID.
         if (RenreRioIsMyCommand(commandID))
         {
            return true;
         }

         // Standalone importers and dynamic commands are installed at run time with their own IDs,
         // so they are looked up here before the fixed LocalCommands list is tried.
         if (standaloneImporters.ContainsKey(commandID) ||
             dynamicCommands.ContainsKey(commandID))
         {
            return true;
         }

         // The ID is cast to LocalCommands even when it is not a defined value; such IDs reach the
         // default branch and return false.
         switch ((LocalCommands)commandID)
         {
            case LocalCommands.FileMenu:
            case LocalCommands.NewJobUICommand:
            case LocalCommands.SaveJob:
            case LocalCommands.AutoSaveJob:
            case LocalCommands.SaveAsNewJob:
            case LocalCommands.SaveAsInteropFormat:
            case LocalCommands.SaveView:
            case LocalCommands.Convert2020ToSE:
            case LocalCommands.ConvertSETo2020:
            case LocalCommands.OpenJob:
            case LocalCommands.OpenManagementJob:
            case LocalCommands.OpenJobUICommand:
            case LocalCommands.OpenNewJobUICommand:
            case LocalCommands.OpenAutoSaveCommand:
            case LocalCommands.PrintLayout:
            case LocalCommands.CloseView:
            case LocalCommands.ExitApp:
            case LocalCommands.OpenTrussLibrary:
            case LocalCommands.ImportTrussLibrary:
            case LocalCommands.ExportTrussLibrary:
            case LocalCommands.PortalLogin:
            case LocalCommands.PortalCheckoutJob:
            case LocalCommands.PortalCheckinJob:
            case LocalCommands.PortalSaveToPortal:
            case LocalCommands.HelpMenu:
            case LocalCommands.HelpContents:
            case LocalCommands.HelpIndex:
            case LocalCommands.AboutDaldaRen:
            case LocalCommands.GettingStarted:
            case LocalCommands.NewIntegratedTrussDesignFeatures:
            case LocalCommands.HelpAdditionalResourcesMenu:
            case LocalCommands.HelpReleaseNotes:
            case LocalCommands.HelpDesignScope:
            case LocalCommands.HelpNewFeatureVideos:
            case LocalCommands.HelpCheckForUpdates:
            case LocalCommands.HelpSAPPHIRETechnicalResources:
            case LocalCommands.HelpLicenseMenu:
            case LocalCommands.HelpLicenseTrussFramer:
            case LocalCommands.HelpSoftwareIdeas:
            case LocalCommands.HelpContactSupport:
            case LocalCommands.EventLogViewer:
            case LocalCommands.CustomizeRibbons:
            case LocalCommands.PlaceHolder:
            case LocalCommands.RenreRioNoCommand:
               {
                  return true;
               }
            // These four commands belong to this handler only while TalmeRa is not active, so
            // with TalmeRa on they fall to another handler or to none.
            case LocalCommands.NewFile:
            case LocalCommands.NewJob:
            case LocalCommands.NewJobFromTemplate:
            case LocalCommands.SaveJobAs:
               // for talmera projects do not allow the creation of new files or saving job as another name. 
               return !ProgramSettings.TalmeRaProperties.TalmeRaActive;

            default:
               return false;
         }
      }
      /// <summary>
      /// GetCommandLicense
      /// </summary>
      /// <param name="commandID"></param>
      /// <returns></returns>
      public override LicenseCategory GetCommandLicense(int commandID)
      {
         // Commands not listed here fall back to the base class license. SaveJobAs, the new job
         // commands, the convert commands and several help items take that path, not the Base
         // license.
         switch ((LocalCommands)commandID)
         {
            case LocalCommands.FileMenu:
            case LocalCommands.SaveJob:
            case LocalCommands.AutoSaveJob:
            case LocalCommands.OpenJob:
            case LocalCommands.OpenManagementJob:
            case LocalCommands.OpenAutoSaveCommand:
            case LocalCommands.PrintLayout:
            case LocalCommands.CloseView:
            case LocalCommands.ExitApp:
            case LocalCommands.OpenTrussLibrary:
            case LocalCommands.ImportTrussLibrary:
            case LocalCommands.ExportTrussLibrary:
            case LocalCommands.PortalLogin:
            case LocalCommands.PortalCheckoutJob:
            case LocalCommands.PortalCheckinJob:
            case LocalCommands.PortalNoCommand:
            case LocalCommands.HelpMenu:
            case LocalCommands.HelpContents:
            case LocalCommands.AboutDaldaRen:
            case LocalCommands.GettingStarted:
            case LocalCommands.NewIntegratedTrussDesignFeatures:
            case LocalCommands.HelpReleaseNotes:
            case LocalCommands.HelpDesignScope:
            case LocalCommands.HelpLicenseMenu:
            case LocalCommands.HelpLicenseTrussFramer:
            case LocalCommands.HelpSoftwareIdeas:
            case LocalCommands.HelpContactSupport:
            case LocalCommands.EventLogViewer:
               {
                  return LicenseCategory.Base;
               }

            default:
               return base.GetCommandLicense(commandID);
         }
      }

      /// <summary>
      /// Update the ClueItems Associated with Each Command
      /// </summary>
      /// <param name="cmd">The Associated Command</param>
      /// <param name="args">Additional arguments used in deciding state</param>
      public override void UpdateUIClues(Command cmd, IUICommandArgs args)
      {
        // The order of the checks here matches the order in IsMyCommand, so a command's state is
        // set by the same branch that will route it.
        if (RenreRioIsMyCommand(cmd.CommandID))
        {
            RenreRioUpdateUIClues(cmd);
            return;
        }

        if (standaloneImporters.ContainsKey(cmd.CommandID))
        {
            // A peripheral view frame never shows the standalone importers. In the main frame they
            // are disabled only while an OpenSeat or Explorer view is active.
            if (this.mainFrame.IsPeripheralViewFrame)
            {
               cmd.Visible = cmd.Enabled = false;
            }
            else
            {
               cmd.Enabled = (mainFrame.ActiveView == null) ||
                  ((mainFrame.ActiveView.ViewType != ViewType.OpenSeat) && (mainFrame.ActiveView.ViewType != ViewType.ExplorerViewType));
            }
            return;
        }

        if (dynamicCommands.ContainsKey(cmd.CommandID))
        {
            // A dynamic command sets its own UI state; this handler does not change it afterwards.
            dynamicCommands[cmd.CommandID].UpdateUIClues(cmd, args);
            return;
        }

        // so we don't enable the save/convert cmds on every non drawing view
        bool viewingJob = this.mainFrame.ActiveView != null && this.mainFrame.ActiveViewRouter?.JobPortal() != null;

        // command coming from the job tree
        bool jobTreeEdit =
            viewingJob &&
            (this.mainFrame.ActiveView.ViewType == ViewType.JobTree) &&
            ((int)cmd.MenuCategory == (int)LocalCategories.FileJobTree);

        // ANDing the active view type with the command's view mask gives the view type back only
        // when that type is in the mask. For example, a view type of 4 and a mask of 6 give 4,
        // which matches, while a mask of 2 gives 0, which does not. This expression calls
        // JobPortal() on ActiveViewRouter only when a job is being viewed.
        bool viewingDrawingView =
            viewingJob &&
            ((ViewType)((long)this.mainFrame.ActiveView.ViewType & (long)cmd.CommandView) == this.mainFrame.ActiveView.ViewType) &&
            this.mainFrame.ActiveViewRouter.JobPortal().SelectedHasValidViewForDrawing(this.mainFrame.ActiveView.ViewType);

        switch ((LocalCommands)cmd.CommandID)
        {
            case LocalCommands.FileMenu:
            case LocalCommands.ExitApp:
              {
                    cmd.Enabled = true;
                    break;
              }
           case LocalCommands.SaveJob:
           case LocalCommands.AutoSaveJob:
           case LocalCommands.OpenAutoSaveCommand:

           {
                  // A TalmeRa job that is ready for optimization or has been cancelled never
                  // enables save, auto-save or open auto-save, whatever view is active.
                  if (this.mainFrame.ActiveViewRouter != null &&
                      this.mainFrame.ActiveViewRouter.JobPortal() != null &&
                      this.mainFrame.ActiveViewRouter.JobPortal().TalmeRaJobReadyForOptimizationOrCancelled)
                  {
                     cmd.Enabled = false;
                  }
                  else
                  {
                     this.EnableIfViewingJob(cmd, viewingJob, jobTreeEdit);
                  }
                 
                  break;
        }
           case LocalCommands.SaveJobAs:
           {
                  // File.Exists returns false for a null path, so when there is no router or the
                  // job has no file on disk, the command is hidden as well as disabled.
                  if (!File.Exists(this.mainFrame.ActiveViewRouter?.FullName))
                  {
                     cmd.Visible = cmd.Enabled = false;
                     break;
                  }

                  this.EnableIfViewingJob(cmd, viewingJob, jobTreeEdit);
                  break;
           }
           case LocalCommands.SaveAsNewJob:
           case LocalCommands.SaveAsInteropFormat:
              {
                 if (!File.Exists(this.mainFrame.ActiveViewRouter?.FullName))
                 {
                    cmd.Visible = cmd.Enabled = false;
                    break;
                 }

                 this.EnableIfViewingJob(cmd, viewingJob, jobTreeEdit);
                 break;
              }
           case LocalCommands.Convert2020ToSE:
           {
              this.EnableIfViewingJob(cmd, viewingJob, jobTreeEdit, isConvertCommand: true);
              break;
           }
           case LocalCommands.ConvertSETo2020:
              // While option grouping is on, SE to 2020 conversion is hidden. Convert2020ToSE does
              // not check this.
              if (this.IsOptionGroupingEnabled)
              {
                 cmd.Visible = cmd.Enabled = false;
              }
              else
              {
                 this.EnableIfViewingJob(cmd, viewingJob, jobTreeEdit, isConvertCommand: true);
              }

              break;

            case LocalCommands.CloseView:
            {
                    // From the job tree context menu, Close View is enabled only when the selected
                    // item has a view that can be drawn. An edit from the job tree never enables
                    // it.
                    cmd.Enabled =
                       (this.mainFrame.ActiveView != null) &&
                       !jobTreeEdit &&
                       (((int)cmd.MenuCategory != (int)LocalCategories.JobTreeContextMenu) ||
                       viewingDrawingView);
                    break;
            }

            case LocalCommands.SaveView:
            {
                    cmd.Enabled = this.mainFrame.ActiveView != null;
                    break;
            }

            case LocalCommands.PrintLayout:
            {
                  // The view type must share at least one bit with ViewType.AllViews, or Print Layout
                  // is hidden.
                  if ((this.mainFrame.ActiveView != null) &&
                    (((long)this.mainFrame.ActiveView.ViewType & (long)(ViewType.AllViews)) > 0))
                  {
                     // For a supplier in an Elevation view, Print Layout is hidden when there is
                     // no router or the current container is a wall.
                     if (this.mainFrame.ActiveView.ViewType == ViewType.Elevation &&
                         Daldaren.Security.SecurityChecker.IsSupplier)
                     {
                        if (this.mainFrame.ActiveViewRouter == null ||
                            this.mainFrame.ActiveViewRouter.CurrentContainer is ICommonWall)
                        {
                           cmd.Visible = cmd.Enabled = false;
                        }
                        else
                        {
                           cmd.Visible = cmd.Enabled = true;
                        }
                     }
                     else
                     {
                     cmd.Visible = cmd.Enabled = true;
                  }
                  }
                  else
                  {
                     cmd.Visible = cmd.Enabled = false;
                  }

                  break;
            }

            case LocalCommands.NewJobFromTemplate:
            {
              // The template list comes from the facility found by SetNewJobProperties. Until that
              // runs, _facilityID is Guid.Empty.
              List<string> templates = Program.Services.GetAvailableTemplates(_facilityID);

              cmd.Definition.Parameters[ParamTemplateName].StandardValues = templates;

              // The first template becomes the default parameter. With no templates,
              // FirstOrDefault gives null.
              cmd.DefaultParamString = CommandParameterConverter.FormatParamString(ParamTemplateName, templates.FirstOrDefault<string>());
              break;
           }
           case LocalCommands.NewFile:
            case LocalCommands.NewJob:
            case LocalCommands.NewJobUICommand:
            case LocalCommands.OpenJob:
            case LocalCommands.OpenManagementJob:
            case LocalCommands.OpenJobUICommand:
            case LocalCommands.OpenNewJobUICommand:
            case LocalCommands.OpenTrussLibrary:
            case LocalCommands.ImportTrussLibrary:
            case LocalCommands.ExportTrussLibrary:
            {
               if (this.mainFrame.IsPeripheralViewFrame)
               {
                  cmd.Visible = cmd.Enabled = false;
               }
               else
               {
                  cmd.Enabled = (this.mainFrame.ActiveView == null) ||
                     ((this.mainFrame.ActiveView.ViewType != ViewType.OpenSeat) && (this.mainFrame.ActiveView.ViewType != ViewType.ExplorerViewType));
               }

               break;
            }

            case LocalCommands.HelpMenu:
            case LocalCommands.HelpContents:
            case LocalCommands.HelpIndex:
            case LocalCommands.AboutDaldaRen:
            case LocalCommands.GettingStarted:
            case LocalCommands.NewIntegratedTrussDesignFeatures:
            case LocalCommands.HelpAdditionalResourcesMenu:
            case LocalCommands.HelpReleaseNotes:
            case LocalCommands.HelpDesignScope:
            case LocalCommands.HelpNewFeatureVideos:
            case LocalCommands.HelpCheckForUpdates:
            case LocalCommands.HelpSAPPHIRETechnicalResources:
            case LocalCommands.HelpLicenseMenu:
            case LocalCommands.HelpContactSupport:
            case LocalCommands.CustomizeRibbons:
            {
               cmd.Enabled = true;
               break;
            }

            case LocalCommands.EventLogViewer:
            {
                    cmd.Enabled = SecurityChecker.IsSystemTrace && SecurityChecker.IsMiveLor;
                    break;
            }

            case LocalCommands.PlaceHolder:
            {
                    cmd.Enabled = cmd.Visible = true;
                    break;
            }

            case LocalCommands.PortalLogin:
            case LocalCommands.PortalCheckoutJob:
            case LocalCommands.PortalCheckinJob:
            case LocalCommands.PortalSaveToPortal:
            case LocalCommands.PortalNoCommand:
            {
                    // When portal integration is off, every portal command is hidden and disabled,
                    // and the other checks are skipped.
                    bool used = ProgramSettings.SaveProperties.UsePortalIntegration;
                    cmd.Enabled = cmd.Visible = used;

                    if (cmd.Visible)
                    {
                     cmd.Enabled =
                        this.mainFrame.ActiveView == null ||
                        ((this.mainFrame.ActiveView.ViewType != ViewType.OpenSeat) && (this.mainFrame.ActiveView.ViewType !=  ViewType.ExplorerViewType));
                    // Each of the checks below narrows cmd.Enabled only while it is still true, so
                    // a command that is already disabled is never turned back on.
                    if (cmd.Enabled && ((LocalCommands)cmd.CommandID == LocalCommands.PortalCheckinJob))
                        {
                         // Check-in needs a job that came from a portal, which means a non-empty
                         // originating portal ID. Save to Portal needs the opposite, so at most
                         // one of the two is enabled for a given job.
                         cmd.Enabled = this.HasValidJobOpen() &&
                            !string.IsNullOrEmpty(this.mainFrame.ActiveViewRouter.JobPortal().OriginatingPortal.OriginatingPortalID);
                        }

                        if (cmd.Enabled && ((LocalCommands)cmd.CommandID == LocalCommands.PortalSaveToPortal))
                        {
                         cmd.Enabled = this.HasValidJobOpen() &&
                            string.IsNullOrEmpty(this.mainFrame.ActiveViewRouter.JobPortal().OriginatingPortal.OriginatingPortalID);
                        }

                        if (cmd.Enabled && ((LocalCommands)cmd.CommandID == LocalCommands.PortalCheckoutJob))
                        {
                           // Checkout is enabled only after a portal login has taken place.
                           cmd.Enabled = this.PortalServices != null && this.PortalServices.HasLoggedIn;
                        }

                        if (cmd.Enabled && ((LocalCommands)cmd.CommandID == LocalCommands.PortalSaveToPortal))
                        {
                           if (Program.Services.IsViewerApplication)
                           {
                              cmd.Enabled = false;
                           }

                     // Disable if TalmeRa optimized job
                     if (this.mainFrame.ActiveViewRouter.JobPortal().TalmeRaJobReadyForOptimizationOrCancelled)
                     {
                        cmd.Enabled = false;
                     }
                  }
                    }

                    break;
            }
        }
    }

      /// <summary>
      /// This method will enable the command if we are viewing a job
      /// </summary>
      /// <param name="cmd">The command to enable</param>
      /// <param name="viewingJob">do we have an open job</param>
      /// <param name="isJobTreeContextMenu">Is the command coming from the JobTree context menu?</param>
      /// <param name="isConvertCommand">Are parsing the convert command? If so, we need to know the job style</param>
      private void EnableIfViewingJob(Command cmd, bool viewingJob, bool isJobTreeContextMenu, bool isConvertCommand = false)
      {
         // The command starts hidden and disabled, and every path below that does not set it to
         // true leaves it hidden.
         cmd.Visible = cmd.Enabled = false;

         if (viewingJob &&
             this.mainFrame.ActiveViewRouter.JobPortal().SavingIsAllowed &&
             this.mainFrame.ActiveView.ViewType != ViewType.OpenSeat &&
             this.mainFrame.ActiveView.ViewType != ViewType.ExplorerViewType &&
             !isJobTreeContextMenu)
         {
            if (!isConvertCommand)
            {
               cmd.Visible = cmd.Enabled = true;
               return;
            }

            // The convert commands need the job style. A missing extended portal or job leaves the
            // command hidden.
            var jobPortal = this.mainFrame.ActiveViewRouter.JobPortalEx();
            if (jobPortal == null || jobPortal.Job == null)
            {
               return;
            }

            // A job is shown only the conversion away from its own style. Any other style shows
            // neither convert command.
            if (jobPortal.Job.JobStyle == JobApplicationStyle.NonComposite && cmd.CommandID == (int)LocalCommands.Convert2020ToSE)
            {
               // AP to SE
               cmd.Visible = cmd.Enabled = true;
            }
            else if (jobPortal.Job.JobStyle == JobApplicationStyle.Composite && cmd.CommandID == (int)LocalCommands.ConvertSETo2020)
            {
               // SE to AP
               cmd.Visible = cmd.Enabled = true;
            }
         }
      }

      /// <summary>
      /// Get the flag that tells us if option grouping is on or off
      /// </summary>
      private bool IsOptionGroupingEnabled
      {
         get
         {
            bool isOptionGroupingOn = false;

            // When there is no router or the portal is not an IJobPortalEx, option grouping is
            // treated as off. A null Job is also treated as off.
            var jobPortal = this.mainFrame.ActiveViewRouter?.JobPortal() as IJobPortalEx;
            if (jobPortal != null && jobPortal.Job != null)
            {
               var container = jobPortal.Job.CreatePropertiesType<Daldaren.Shared.DisplayProperties.Grouping.DisplayTrussGroupingPropertiesContainer>().GetBaseProperties() as Daldaren.Shared.DisplayProperties.Grouping.TrussGroupingPropertiesContainer;
               if (container != null)
               {
                  isOptionGroupingOn = container.EnableOptionGrouping;
               }
            }

            return isOptionGroupingOn;
         }
      }
      #endregion ICommandHandler Members

      #region IUserInput Members

      /// <summary>
      /// returns the input modes this command handler supports. any commands that aren't listed will get dropped
      /// </summary>
      public override LormeNix.Settings.InputMode SupportedInputModes
      {
         get { return LormeNix.Settings.InputMode.AllInputModesSupported; }
      }

      private bool IsSupportedFileDragExtension(string filename)
      {
         // The extension check is case-insensitive. A name with no extension gives an empty string
         // and is not supported.
         string ext = System.IO.Path.GetExtension(filename).ToLower();
         if (ext == ".mmdl" || ext == ".ofs")
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Handles File Drag Drop Events.
      /// </summary>
      /// <param name="info">The Input Info</param>
      /// <returns></returns>
      public override bool InputEvent(UserInput info)
      {
         if (info.EventDetails == UserInput.InputEvent.FileDragDrop)
         {
            string file = ((UserInputFileDragDropEventArgs)info.EventArgs).FileName;

            // A dropped job file is opened as a job, and the event counts as handled only when
            // OpenJob returns a result that is not null.
            if (IsSupportedFileDragExtension(file))
            {
               return this.OpenJob(file, JobApplicationStyle.Undefined) != null;
            }
            else if (this.mainFrame.ActiveViewRouter != null)
            {
               var currentJobPortal = this.mainFrame.ActiveViewRouter.JobPortal();
               Program.Services.ImportFile(file, currentJobPortal);
            }
         }
         return false;
      }

      /// <summary>
      /// Respond to Abort Command
      /// </summary>
      /// <returns>true</returns>
      public override bool AbortCommand()
      {
         // Aborting resets the input state, clears the error step and stops any running dynamic
         // command. The call always returns true.
         this.inputState = InputState.Done;
         this.errorMessageStep = null;

         if (currentDynamicCommand != null)
         {
            // currentDynamicCommand is cleared after Abort so a later abort does not try to stop
            // the same command again.
            dynamicCommands[(int)currentDynamicCommand].Abort();
            currentDynamicCommand = null;
         }

         return true;
      }

      /// <summary>
      /// Route the Command
      /// </summary>
      /// <param name="command">The Command to Route</param>
      /// <param name="viewType">The view Type execute in if needed</param>
      /// <returns>true</returns>
      public override bool RouteCommand(Command command, ViewType viewType)
      {
         bool result;

         // The routing order matches IsMyCommand: model mirror first, then standalone importers,
         // then dynamic commands, then local commands.
         if (RenreRioIsMyCommand(command.CommandID))
         {
            result = RenreRioRouteCommand(command.CommandID, viewType, command.Parameters.PopAll());
         }
         else if (standaloneImporters.ContainsKey(command.CommandID))
         {
            result = Route_StandaloneFile(standaloneImporters[command.CommandID]);
         }
         else if (dynamicCommands.ContainsKey(command.CommandID))
         {
            // The ID is recorded before StartCommand so that AbortCommand can reach the running
            // command. It stays set until an abort clears it.
            currentDynamicCommand = command.CommandID;
            result = dynamicCommands[command.CommandID].StartCommand(viewType);
         }
         else
         {
            result = RouteLocalCommand(command, viewType);
         }

         return result;
      }
      #endregion // IUserInput Members
   }
}
