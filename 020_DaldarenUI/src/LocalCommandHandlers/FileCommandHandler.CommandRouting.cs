/*
 * Routes the local file, job, portal, print, help and view commands of the main window to the
 * handler code that carries them out, and implements the save paths they lead to.
 * RouteLocalCommand resets the shared inputState, adjusts the command ID for preview mode, blocks
 * new-job commands when a style change needs a restart, and then switches on the ID. Some cases
 * finish at once, while others only set inputState so that more user input is collected. The name,
 * model and structure fields cleared by the new-job cases are read later by NewJobUICommand. The
 * three save routines work on the job behind the active view, and they coordinate exporters that
 * replace the normal save, retries after a failed save, mirroring, and upload of the BCC model
 * data.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.UpdateChecker;
using LormeNix.DevEx.Structure;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Integration.ApiResponses;
using LormeNix.Infrastructure.Integration.ApiResponses.Job;
using LormeNix.Infrastructure.Integration.ApiResponses.Model;
using LormeNix.Infrastructure.ManagerBC.Structure;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.UI;
using LormeNix.Integration.Nimbus;
using LormeNix.Integration.Nimbus.Habitat;
using LormeNix.Integration.Nimbus.UI.Projects;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModelApp.Interfaces.Nimbus;
using LormeNix.ModelApp.Interfaces.Nimbus.Projects.Structure;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.UI.MainWindow;
using LormeNix.Utilities.Configuration;
using LormeNix.WebAPIAccess;
using Daldaren.BCSoftware.Security.LogOn.InfrastructureAPI;
using Daldaren.BCSoftware.SuperGrid.Panels;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.RegData;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteApplicationsComponents;
using Daldaren.SuiteApplicationsComponents.DataPersistence;
using Daldaren.SuiteApplicationsComponents.MainContainerComponents;
using Daldaren.SuiteApplicationsComponents.PanelDisplay;
using Daldaren.SuiteDataDLL;
using static Daldaren.SuiteHelpers.ModelPersistence;
using Daldaren.SuiteHelpers.SettingsDialogs;
using Daldaren.SuiteHelpers.XmlSerialization;
using Daldaren.UI.Controls;
using DaldaRen.UI.WPF.Nimbus;
using DaldaRen.UI.WPF.Nimbus.Panels;
using DaldaRen.UI.WPF.Nimbus.Panels.Structures;
using DaldaRen.UI.WPF.Nimbus.Structures;
using DaldaRen.UI.WPF.Nimbus.UI;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Windows.Interop;
using static Daldaren.Interfaces.IViewRouter;
using static Daldaren.ManagerBC.Interfaces.IResourceManager;
using static Daldaren.SuiteApplicationsComponents.DataPersistence.BaseDataPersistence;
using static Daldaren.SuiteApplicationsComponents.DataPersistence.JobDataPersistence;
using static Daldaren.SuiteApplicationsComponents.DataPersistence.JobDataPersistence.ModelDataQueryParameters;
using static Daldaren.SuiteApplicationsComponents.MainContainerComponents.MainFrame;
using static Daldaren.SuiteApplicationsComponents.PanelDisplay.FormattedPageSetupViewModel;
using static System.Net.Mime.MediaTypeNames;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI.LocalCommandHandlers
{
    public partial class FileCommandHandler : LocalCommandHandlerBase, ICommandHandler, IUserInput, IReflectionIdentity, Daldaren.ServiceInterfaces.ApplicationUI.IFileCommandHandler
    {
        #region Command Routing

        private bool RouteLocalCommand(Command command, ViewType viewType)
        {
            // Reset first so that only the cases that set another state make the method return
            // true; a value left over from an earlier command would otherwise ask for input that
            // this command never needs.
            inputState = InputState.Done;
            // Work on a field copy of the base class's last folder, because the save dialogs take
            // it by ref and may move it to wherever the user browses.
            lastFolderViewed = base.LastFolderViewed;

            // The numeric command ID is cast straight to the LocalCommands enum; an ID with no
            // matching case falls through the switch and changes nothing.
            LocalCommands localCommandID = (LocalCommands)(command.CommandID);

            // Check if the user was in preview mode to
            // redirect the save request to Save As.
            if (localCommandID == LocalCommands.SaveJob && mainFrame.ActiveViewRouter?.JobPortalEx()?.PreviewMode == true)
            {
                // A job opened in preview mode is saved through Save As, so the redirected ID
                // reaches the SaveJobAs case below instead of Route_SaveJob.
                localCommandID = LocalCommands.SaveJobAs;
            }

            // Check if the user is trying to create a job with incompatible styles
            if (localCommandID == LocalCommands.NewJob || localCommandID == LocalCommands.NewFile ||
                localCommandID == LocalCommands.NewJobFromTemplate)
            {
                // When the check fails, errorMessageStep carries the message. The method returns
                // true before the wait cursor is set, so no dialog opens and the cursor is
                // untouched.
                if (CheckJobDesignStyleChangeRequiresRestart(out errorMessageStep))
                {
                    inputState = InputState.ShowErrorMessage;
                    return true;
                }
            }

            // The previous cursor is kept so it can be put back after the switch, whichever case
            // ran.
            Cursor oldCursor = mainFrame.Cursor;
            mainFrame.Cursor = Cursors.WaitCursor;
            // The help client is created for every command, though only the help cases call it;
            // the using block disposes of it when the switch ends.
            using (LormeNix.Foundation.OnlineHelpClient.OnlineHelpClient helpManager = new LormeNix.Foundation.OnlineHelpClient.OnlineHelpClient(LormeNixProductInformation.Instance.UpdateURL))
            {

                switch (localCommandID)
                {
                    case LocalCommands.NewJobFromTemplate:
                        // The template name must be the first parameter on the command's stack;
                        // PopOne removes it, so it cannot be read again.
                        string template = command.Parameters.PopOne().Value.ToString();
                        Program.Services.SetCurrentTemplate(_facilityID, template);

                        // Clear the job name, model and structure so that NewJobUICommand, which
                        // reads these fields later, never picks up values from an earlier job.
                        _jobName = string.Empty;
                        modelID = null;
                        structureId = null;

                        // NOW get the job name
                        if (ShowSaveJobDialog(localCommandID, mainFrame, ref lastFolderViewed, out _jobName))
                        {
                            // Only an accepted dialog moves on to template selection; on cancel
                            // inputState stays Done and the method returns false.
                            lastHandledFileName = _jobName;
                            inputState = InputState.DoTemplateSelector;
                        }
                        break;
                    case LocalCommands.NewFile:
                    case LocalCommands.NewJob:
                        // Same reset as the template path, but no template is set, so the user
                        // picks one in the template-selector step.
                        _jobName = string.Empty;
                        modelID = null;
                        structureId = null;
                        // First show the SaveJobDialog
                        if (ShowSaveJobDialog(localCommandID, mainFrame, ref lastFolderViewed, out _jobName))
                        {
                            lastHandledFileName = _jobName;
                            inputState = InputState.DoTemplateSelector;
                        }

                        break;
                    case LocalCommands.NewJobUICommand:

                        // Reached after the template-selector step has filled modelID, structureId
                        // and _jobName; it needs both a creation template read from the database
                        // and a job name before a job can start.
                        IModelTemplate modelTemplate = null;

                        // Read the template data associated with this model from the database
                        if (modelID != null)
                        {
                            modelTemplate = Daldaren.SuiteHelpers.ModelPersistence.PersistenceAPI.ReadCreationData(modelID.Value);
                        }

                        // Start a new job
                        if (modelTemplate != null && _jobName != string.Empty)
                        {
                            // The job starts with the default JobApplicationStyle and the frame's
                            // unique application ID; model, template and engineering job file are
                            // added to the options after that.
                            NewJobOptions options = new NewJobOptions(_jobName, mainFrame.UniqueAppID, default(JobApplicationStyle));

                            if (modelID != null)
                            {
                                options.ModelID = modelID.Value;
                            }

                            options.ModelTemplate = modelTemplate;
                            options.EngineeringJobFile = engineeringJobFile;

                            NewJob(options, mainFrame, structureId);

                            // Leaving here keeps inputState at Done, so the method returns false
                            // and the input sequence ends.
                            break; // Now exit, all done with this command
                        }

                        // Otherwise trigger an exit without win states changes
                        inputState = InputState.DoTemplateSelector;

                        break;
                    case LocalCommands.PortalLogin:
                        PortalLogin(string.Empty);
                        break;
                    case LocalCommands.PortalCheckoutJob:
                        PortalCheckoutJob();
                        break;
                    case LocalCommands.PortalCheckinJob:
                    case LocalCommands.PortalSaveToPortal:
                        // Check-in and save-to-portal share one routine; the bool tells them
                        // apart, being true only for check-in.
                        PortalCheckinJob(mainFrame.ActiveViewRouter, localCommandID == LocalCommands.PortalCheckinJob);
                        break;
                    case LocalCommands.OpenJob:
                        // False marks a normal open; the OpenAutoSaveCommand case passes true to
                        // the same routine.
                        Route_OpenJobParameters(command, false);
                        break;
                    case LocalCommands.OpenManagementJob:
                        OpenManagementJob();
                        break;
                    case LocalCommands.OpenJobUICommand:
                        // remoteJobName is a field set outside this method; the job opens with the
                        // default application style.
                        OpenJob(remoteJobName, default(JobApplicationStyle));
                        break;
                    case LocalCommands.OpenNewJobUICommand:
                        OpenNewJob(remoteJobName);
                        break;
                    case LocalCommands.OpenTrussLibrary:
                        // No library is opened here; the state asks for a library to be picked in
                        // a later input step.
                        inputState = InputState.SelectLibraryToOpen;
                        break;
                    case LocalCommands.ImportTrussLibrary:
                        ImportTrussLibrary();
                        break;
                    case LocalCommands.ExportTrussLibrary:
                        ExportTrussLibrary();
                        break;
                    case LocalCommands.SaveJob:
                        Route_SaveJob();
                        break;
                    case LocalCommands.AutoSaveJob:
                        Route_AutoSaveJob();
                        break;
                    case LocalCommands.OpenAutoSaveCommand:
                        Route_OpenJobParameters(command, true);
                        break;
                    case LocalCommands.SaveJobAs:
                        Route_SaveJobAs(command);
                        break;
                    case LocalCommands.SaveAsNewJob:
                        Route_SaveAsNewJob();
                        break;
                    case LocalCommands.SaveAsInteropFormat:
                        SaveAsInteropFormatRouteCommand();
                        break;
                    case LocalCommands.SaveView:
                        Route_SaveView();
                        break;
                    case LocalCommands.Convert2020ToSE:
                        // The command names and the target styles are paired as written:
                        // Convert2020ToSE converts to Composite, ConvertSETo2020 to NonComposite.
                        ConvertToJobStyle(JobApplicationStyle.Composite);                        
                        break;
                    case LocalCommands.ConvertSETo2020:
                        ConvertToJobStyle(JobApplicationStyle.NonComposite);                       
                        break;
                    case LocalCommands.PrintLayout:
                        // Printing is skipped when no view router is active; the print case uses
                        // UIActiveViewRouter while other cases use ActiveViewRouter.
                        IViewRouter viewRouter = mainFrame.UIActiveViewRouter;
                        if (viewRouter != null)
                        {
                            IJobPortalEx jobPortalPrint = viewRouter.JobPortalEx();

                            // Make sure we can print at this time
                            jobPortalPrint.Managers.ManagerMaterialList.RefreshMaterialLists();

                            // create the print session
                            PrintSessionForm printForm = new PrintSessionForm(viewRouter.GetPrintingBuffer());
                            // The form is built from the router's printing buffer, after the
                            // material lists are refreshed, and its status line shows the job's
                            // full name.
                            printForm.SetPrintSessionStatusInfo(viewRouter.FullName);

                            // display the form
                            printForm.ShowDialog(viewRouter.View as BaseView);

                            // The page layout edited in the modal form is stored on the job before
                            // the form is disposed, so the layout is read while the form still
                            // exists.
                            jobPortalPrint.SavePrintLayoutProperties(printForm.LayoutPagePrimitives);
                            printForm.Dispose();

                            // Refresh display
                            viewRouter.UpdateViewedEntity(viewRouter.ViewedEntity);
                        }
                        break;
                    case LocalCommands.HelpContents:
                        // Both branches open a URL from the localized strings through the shell;
                        // the IsMiveLor flag chooses which site opens.
                        if (SecurityChecker.IsMiveLor)
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.SupportBCWebSiteURL));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.LormeNixWebSiteURL));
                        }
                        break;
                    case LocalCommands.HelpIndex:
                        // A new, empty Form serves as the parent for the help index window, which
                        // uses the frame's help namespace.
                        Help.ShowHelpIndex(new Form(), mainFrame.HelpProvider.HelpNamespace);
                        break;
                    case LocalCommands.HelpLicenseTrussFramer:

                        ViewLicenseAgreement frmDisplayLicense = new ViewLicenseAgreement(Brand.TrussFramer);
                        frmDisplayLicense.ShowDialog();

                        break;

                    case LocalCommands.HelpContactSupport:
                        // The icon is loaded only under IsMiveLor; otherwise null is passed to the
                        // image conversion.
                        Icon frmIco = null;
                        if (SecurityChecker.IsMiveLor)
                        {
                            frmIco = ImageArchiveCustom.GetCommonIcon("app.ico");
                        }
                        TechnicalSupportDialogViewModel viewModel = new TechnicalSupportDialogViewModel();
                        // The view model is set up per vertical before the dialog is built from
                        // it.
                        SetUpTechnicalSupportForVerticals(viewModel);
                        TechnicalSupportDialog form = new TechnicalSupportDialog(viewModel, ImageHelper.DrawingIconToImageSource(frmIco));
                        // The dialog is a WPF window, so WindowInteropHelper sets the WinForms
                        // main frame handle as its owner before ShowDialog.
                        WindowInteropHelper wndHelper = new WindowInteropHelper(form);
                        wndHelper.Owner = mainFrame.Handle;
                        form.ShowDialog();
                        break;

                    case LocalCommands.HelpSoftwareIdeas:
                        System.Diagnostics.Process.Start(Strings.Text(Strings.ID.IdeaSoftwareEnhancementURL));
                        break;
                    case LocalCommands.EventLogViewer:

                        // The event log viewer opens only when IsSystemTrace and IsMiveLor are
                        // both true; otherwise the command does nothing.
                        if (SecurityChecker.IsSystemTrace && SecurityChecker.IsMiveLor)
                        {
                            JobEventLogViewer eventLogViewerForm = new JobEventLogViewer(mainFrame);
                            eventLogViewerForm.ShowDialog();
                        }

                        break;
                    case LocalCommands.AboutDaldaRen:
                        Views.AboutDaldaRen frmAboutDaldaRen = new Views.AboutDaldaRen();
                        frmAboutDaldaRen.ShowDialog();
                        break;
                    case LocalCommands.HelpNewFeatureVideos:
                        if (SecurityChecker.IsMiveLor)
                        {
                            // Under IsMiveLor the help client builds an authorized link from the
                            // localized URL and the product dataset cast to a byte; the other
                            // branch opens a plain public URL. The next three help cases follow
                            // the same pattern.
                            System.Diagnostics.Process.Start(helpManager.GetAuthorizedSupportLink(Strings.Text(Strings.ID.NewFeaturesURL), (byte)LormeNixProductInformation.Instance.Dataset));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.NewIntegratedTrussDesignFeatures));
                        }
                        break;

                    case LocalCommands.HelpSAPPHIRETechnicalResources:
                        if (SecurityChecker.IsMiveLor)
                        {
                            System.Diagnostics.Process.Start(helpManager.GetAuthorizedSupportLink(Strings.Text(Strings.ID.TechnicalResourcesURL), (byte)LormeNixProductInformation.Instance.Dataset));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.LormeNixWebSiteURL));
                        }
                        break;

                    case LocalCommands.GettingStarted:
                        if (SecurityChecker.IsMiveLor)
                        {
                            System.Diagnostics.Process.Start(helpManager.GetAuthorizedSupportLink(Strings.Text(Strings.ID.GettingStartedURL), (byte)LormeNixProductInformation.Instance.Dataset));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.GettingStartedWebSiteURL));
                        }
                        break;
                    case LocalCommands.NewIntegratedTrussDesignFeatures:
                        if (SecurityChecker.IsMiveLor)
                        {
                            System.Diagnostics.Process.Start(helpManager.GetAuthorizedSupportLink(Strings.Text(Strings.ID.NewIntegratedTrussDesignFeaturesURL), (byte)LormeNixProductInformation.Instance.Dataset));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.NewIntegratedTrussDesignFeatures));
                        }
                        break;

                    case LocalCommands.HelpReleaseNotes:
                        if (SecurityChecker.IsMiveLor)
                        {
                            System.Diagnostics.Process.Start(helpManager.GetAuthorizedSupportLink(Strings.Text(Strings.ID.ReleaseNotesURL), (byte)LormeNixProductInformation.Instance.Dataset));
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Strings.Text(Strings.ID.LatestReleasesNotesUrl));
                        }
                        break;
                    case LocalCommands.HelpCheckForUpdates:

                        {
                            // Options keep their defaults unless the app is the viewer, or the
                            // product ID equals the supplier product ID.
                            UpdateCheckOptions options = new UpdateCheckOptions();

                            if (SecurityChecker.IsViewerApplication)
                            {
                                options.Product = Strings.Text(Strings.ID.TrussViewer_Executable);
                                options.ProductDisplayName = Strings.Text(Strings.ID.TrussViewer_Name);
                                // The viewer checks for updates without user settings and under
                                // its own executable and display names.
                                options.UtilizesUserSettings = false;
                            }
                            else
                            {
                                if (LormeNixProductInformation.Instance.ProductId == SecurityChecker.SupplierProductID)
                                {
                                    // Supplier
                                    options.Product = Strings.Text(Strings.ID.TrussSimulator_Executable);
                                    options.ProductDisplayName = Strings.Text(Strings.ID.SUPPLIER_LN_IMAGE);
                                }
                            }

                            // The update check runs with the main frame handle as owner for any
                            // windows it shows.
                            UpdateChecker.RunManualUpdateCheck(mainFrame.Handle, options);

                        }
                        break;

                    case LocalCommands.HelpDesignScope:
                        inputState = InputState.ShowDesignScope;
                        break;
                    case LocalCommands.CloseView:
                        if (mainFrame.ActiveView != null)
                        {
                            // A DrawingView is removed from its dockable container before it
                            // closes; other view types only close.
                            if (mainFrame.ActiveView is DrawingView)
                            {
                                mainFrame.VisibilityManager.RemoveViewsDockableContainer(mainFrame.ActiveView as DrawingView);
                            }
                            mainFrame.ActiveView.Close();
                        }
                        break;
                    case LocalCommands.CustomizeRibbons:
                        {
                            // The ribbon customization event is raised with this handler as sender
                            // and empty event arguments.
                            mainFrame.CommandUI.OnCustomizeRibbon(this, new EventArgs());
                        }

                        break;
                    case LocalCommands.PlaceHolder:
                        break;
                }
            }
            // The cursor is put back only after the whole switch, so any dialog shown inside a
            // case opens while the wait cursor is set.
            mainFrame.Cursor = oldCursor;

            // True means a case left a pending input state, such as DoTemplateSelector or
            // SelectLibraryToOpen, for the caller to handle.
            return inputState != InputState.Done;
        }

        private void Route_AutoSaveJob()
        {
            // Autosave follows the normal save path, but it writes a backup and skips the steps
            // that follow a successful save.
            Route_SaveJob(true);
        }

        /// <summary>
        /// Works only when the active MDI child is a BaseView with a view router; otherwise it
        /// returns without doing anything.
        /// </summary>
        private void Route_SaveJob(bool autosave = false)
        {
            string diffFolderPath = null;

            if (mainFrame.ActiveMdiChild != null)
            {
                BaseView gridView = mainFrame.ActiveMdiChild as BaseView;

                if (gridView != null && gridView.ViewRouter != null)
                {
                    if (ProgramSettings.TalmeRaProperties.TalmeRaActive
                        && gridView.ViewRouter.InDraftMode)
                    {
                        // While TalmeRa is active, a job in draft mode is never saved; the user
                        // sees the draft-mode message and the method stops.
                        DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High, Strings.Text(Strings.ID.DraftModeMessage),
                           string.Empty, CommandStep.MessageSettings.MessageButtons.OK, Strings.Text(Strings.ID.DraftModeMessage).ToString());
                        return;
                    }
                    if (ProgramSettings.TalmeRaProperties.TalmeRaActive
                        && !ProgramSettings.TalmeRaProperties.TalmeRaAvailable )
                    {
                        // When TalmeRa is active but not available, a local copy is written under
                        // the BCC upload root; if that succeeds the normal save is skipped.
                        if (mainFrame.TalmeRaCommandHandler.SaveLocalCopy(gridView, mainFrame.FileCommandHandler.BCCServices.UploadRoot))
                        {
                            return;
                        }                        
                    }

                    IJob job = gridView.ViewRouter.JobPortalEx().Job;                    

                    // The sync runs only when BCC data exists, its stored ticket number is not
                    // zero, and the job has a ticket object.
                    if (job.TemplateInstance.BCCData != null
                        && job.TemplateInstance.BCCData.BCC_DesignServiceTicket != 0
                        && job.BCCJobInfoProperties.DesignServiceTicket != null)
                    {
                        // Keep the stored design service ticket status in step with the job's ticket
                        string storedStatus = job.TemplateInstance.BCCData.BCC_DesignServiceTicketStatus;
                        string ticketStatus = job.BCCJobInfoProperties.DesignServiceTicket.DesignStatus;
                        if (storedStatus != ticketStatus)
                        {
                            // Make the stored ticket status match the job's current ticket design
                            // status before the save.
                            job.TemplateInstance.BCCData.BCC_DesignServiceTicketStatus = job.BCCJobInfoProperties.DesignServiceTicket.DesignStatus;
                        }
                    }

                    IBCCModelData bcclocal = job.TemplateInstance.BCCData;
                    // Stays true unless the BCC data carries a material-list attachment and the
                    // job name differs from the original file name.
                    bool nameMatch = true;
                    if (bcclocal != null)
                    {
                        // The comparison ignores case, so "Barn" and "barn" match, and the save
                        // goes on as normal.
                        if (!job.Name.Equals(bcclocal.OriginalFileName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (!string.IsNullOrWhiteSpace(bcclocal.MaterialListAttachmentID))
                            {
                                // A renamed job with an attachment is not saved at all, because
                                // the save loop and the follow-up steps both need nameMatch; the
                                // message box appears only when TalmeRa is active.
                                nameMatch = false;
                                if (ProgramSettings.TalmeRaProperties.TalmeRaActive)
                                {
                                    if (!string.IsNullOrWhiteSpace(bcclocal.OriginalFileName))
                                    {
                                        MessageBox.Show(string.Format(Strings.Text(Strings.ID.TalmeRa_OriginalFileDiffers), bcclocal.OriginalFileName), Strings.Text(Strings.ID.caption_TalmeRa), MessageBoxButtons.OK);
                                    }
                                    else
                                    {
                                        MessageBox.Show(Strings.Text(Strings.ID.TalmeRa_OriginalFileMissing), Strings.Text(Strings.ID.caption_TalmeRa), MessageBoxButtons.OK);
                                    }
                                }
                            }
                        }
                    }

                    bool goodContent = true;
                    // The body returns on the first pass, so the loop acts as a single check:
                    // contents that are not fit to save end the method with no save and no
                    // message.
                    while (!job.IsContentsOkToSave())
                    {
                        return;
                    }

                    // Each pass tries one save. A failure shows Retry/Cancel, Retry starts the
                    // loop again, and success or Cancel leaves it. With nameMatch false the loop
                    // is skipped.
                    while (nameMatch)
                    {
                        bool alternateExporter = false;

                        // Exporters are searched again on every retry; the first one that
                        // supersedes saving, is licensed and can handle the job does the save in
                        // place of the normal one.
                        foreach (IFileExporter exporter in Program.Services.InteropServices.FileExporters)
                        {
                            if (exporter is IExporterSupersedesSave expSaveOverride)
                            {
                                IFileExporterEx exEx = exporter as IFileExporterEx;
                                // An exporter without IFileExporterEx has no license flag, so it
                                // is treated as licensed.
                                if (exEx == null || exEx.IsLicensed)
                                {
                                    if (expSaveOverride.CanHandleJob(gridView.ViewRouter.JobPortal(), out diffFolderPath))
                                    {
                                        alternateExporter = true;
                                        IJobPortalEx jobPortal = gridView.ViewRouter.JobPortalEx();
                                        // The false argument passes a flag to the exporter. The
                                        // exporter's result decides success, and it writes to the
                                        // folder path returned by CanHandleJob.
                                        goodContent = expSaveOverride.ExportFile(diffFolderPath, jobPortal, false);
                                        break;
                                    }
                                }
                            }

                        }

                        if (!alternateExporter)
                        {
                            if (!autosave)
                            {
                                // A normal save writes the job; autosave writes a backup through
                                // SaveJobBackup.
                                goodContent = Program.Services.SaveJob(gridView.ViewRouter.JobPortal());
                            }
                            else
                            {
                                goodContent = Program.Services.SaveJobBackup(gridView.ViewRouter.JobPortal());
                            }
                        }

                        // The message box is shown only when goodContent is false, because the ||
                        // stops at a true result.
                        if (goodContent || MessageBox.Show(Strings.Text(Strings.ID.UnableToSaveJobToServer),
                                    Strings.Text(Strings.ID.JobSaveFailure), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            break;
                        }
                    }

                    // Follow-up steps run only after a real, successful, non-autosave save of a
                    // job whose name still matches its BCC original.
                    if (goodContent && nameMatch && !autosave)
                    {
                        // Add this job to the recently opened jobs list
                        AddToRecentlyOpenedJobNames(mainFrame, gridView.ViewRouter);
                        // An empty old path tells the mirror step that the job kept its location,
                        // which is a plain Save.
                        TriggerDoMirror(string.Empty, gridView.ViewRouter.JobPortal(), SaveType.Save);
                        if (ProgramSettings.TalmeRaProperties.TalmeRaActive && BCCServices != null && bcclocal != null)
                        {
                            // The BCC file is uploaded only when TalmeRa is active and both
                            // services and BCC data exist. On upload failure nothing more happens;
                            // on success the modified TalmeRa properties are pushed under the
                            // router's name.
                            if (!TalmeRaCommandsHelper.UploadBCCFile(gridView, bcclocal, BCCServices, mainFrame, WarnedFiles, gridView.ViewRouter.FullName))
                            {
                                return;
                            }
                            else
                            {
                                gridView.ViewRouter.JobPortalEx().Job.BCCJobInfoProperties.ContainedProperties.PushModifedTalmeRaProperties(gridView.ViewRouter.Name);
                            }
                        }
                    }
                }
            }
        }

        private void Route_SaveJobAs(Command saveAsCommand)
        {
            string saveAsNewName = null;
            // PopAll takes every parameter off the command; if several carry the file name, the
            // last one wins, and with none the name stays null.
            foreach (UserCommandParameter parm in saveAsCommand.Parameters.PopAll())
            {
                if (parm.Name == ParamFileName)
                {
                    saveAsNewName = parm.Value.ToString();
                }
            }

            // The job is taken from the router active for the current command, not from the active
            // MDI child as Route_SaveJob does.
            IJobPortalEx jobPortal = Program.AppPortal.CurrentCommandActiveViewRouter.JobPortalEx();
            IBCCModelData bcclocal = jobPortal.Job.TemplateInstance.BCCData;

            if (!SecurityChecker.IsLicensedForTalmeRaStructure)
            {
                // Without a TalmeRa structure license the job's TalmeRa data is cleared before any
                // copy is written, so it never reaches the new file.
                jobPortal.Job.BCCJobInfoProperties.ClearTalmeRaData();
			}

            // A job whose BCC data has a material-list attachment is saved as a copy without that
            // data, so the new file is not tied to the BCC record.
            if (bcclocal != null && !string.IsNullOrWhiteSpace(bcclocal.MaterialListAttachmentID))
            {
                // BCCData is detached and the full path is captured before SaveAs, which may
                // change the portal's name and location.
                jobPortal.Job.TemplateInstance.BCCData = null;
                string folderPath = jobPortal.FullName;

                ClearBCCProperties(jobPortal);

                // The first flag is true only in this BCC-detaching branch; the other branch
                // passes false with the same remaining arguments.
                if (!SaveAs(mainFrame, ref lastFolderViewed, true, true, true, saveAsNewName))
                {
                    // Restore
                    jobPortal.Job.TemplateInstance.BCCData = bcclocal;
                    // If Save As fails, the detached BCC data is restored and the job info
                    // properties are written back to the template instance, as ClearBCCProperties
                    // had reset them.
                    jobPortal.Job.TemplateInstance.SavePropertiesType(jobPortal.Job.BCCJobInfoProperties as LormeNix.DisplayProperties.DisplayPropertiesBase);
                }

                // DeleteOldFile receives the path from before the save and the main frame.
                DeleteOldFile(folderPath, mainFrame);
            }
            else
            {
                SaveAs(mainFrame, ref lastFolderViewed, false, true, true, saveAsNewName);
            }
        }

        private void Route_SaveAsNewJob()
        {
            // Assumes the active MDI child is a BaseView; the job name without its extension seeds
            // the dialog, so "Barn.job" becomes "Barn".
            IJobPortal jobPortal = (mainFrame.ActiveMdiChild as BaseView).ViewRouter.JobPortal();

            string startingName = Path.GetFileNameWithoutExtension(jobPortal.Name);

            JobNavigation.SaveAsNewJobDialog dlg = new JobNavigation.SaveAsNewJobDialog(Program.Services.DBEnvironment, startingName);

            // Removes the menu accelerator ampersands from the command's caption before using it
            // as the dialog title, so "&Save" would show as "Save".
            dlg.Title = Strings.Text(Strings.ID.cmdFileSaveAsNewJob).Replace("&", string.Empty);
            dlg.JobName = startingName;

            // The old path is kept before the save moves the job, because mirroring and old-file
            // deletion need it afterwards.
            string oldJobPath = jobPortal.FullName;

            dlg.CurrentFolder = this.DefaultOpenJobLocation;

            dlg.ShowDialogEx(mainFrame);

            if (dlg.DialogResult == DialogResult.OK)
            {
                // Only the OK result continues; any other result leaves the job untouched.
                Cursor.Current = Cursors.WaitCursor;
                BaseView gridView = mainFrame.ActiveMdiChild as BaseView;
                IJobPortal jobToSave = gridView.ViewRouter.JobPortal();

                string newLongJobPath = dlg.JobPath;

                // check that the jobpath exists
                string jobPathOnly = Path.GetDirectoryName(newLongJobPath);
                if (!Directory.Exists(jobPathOnly))
                {
                    // If a file already has the folder's path, the folder cannot be created, so a
                    // message is shown and nothing is saved.
                    if (File.Exists(jobPathOnly))
                    {
                        DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High, Strings.Text(Strings.ID.UnableToSaveJobAtRootDirectory),
                            Strings.Text(Strings.ID.SaveAs), CommandStep.MessageSettings.MessageButtons.OK,
                            CommandStep.MessageSettings.MessageForm.MessageBox, Strings.ID.UnableToSaveJobAtRootDirectory.ToString());

                        return;
                    }

                    Directory.CreateDirectory(jobPathOnly);
                }

                // The save takes place only when the path passes the length check; when it fails
                // no message is shown here.
                if (JobNavigation.FileInfoWrapper.CheckFileNameLength(newLongJobPath))
                {

                    // This resaves the file in the new format and at the new location
                    IJobPortalEx newJobPortal = Program.AppPortal.CurrentCommandActiveViewRouter.JobPortalEx();

                    IBCCModelData bcclocal = newJobPortal.Job.TemplateInstance.BCCData;
                    if (bcclocal != null && !string.IsNullOrWhiteSpace(bcclocal.MaterialListAttachmentID))
                    {
                        // As in Save As, BCC properties are cleared only when a material-list
                        // attachment exists, so the new job is not tied to it.
                        ClearBCCProperties(newJobPortal);
                    }

                    bool saveSucceeded = Program.Services.SaveJobAs(jobToSave, newLongJobPath);
                    if (saveSucceeded)
                    {
                        if (gridView != null)
                        {
                            // After a successful save the frame is told the job name changed and
                            // the UI commands are updated.
                            mainFrame.JobNameChanged(gridView.ViewRouter);
                        }

                        mainFrame.UpdateUICommands();

                        // Mirroring gets the old path and the SaveAs type so it can tell a move
                        // from a plain save; the old file is deleted only after the save
                        // succeeded.
                        TriggerDoMirror(oldJobPath, newJobPortal, SaveType.SaveAs);
                        DeleteOldFile(oldJobPath, mainFrame);

                    }

                    AddToRecentlyOpenedJobNames(mainFrame, gridView.ViewRouter);

                }
            }
        }

        #endregion Command Routing
    }
}
