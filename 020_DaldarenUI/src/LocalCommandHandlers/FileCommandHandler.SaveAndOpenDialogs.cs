using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Common.Geometry;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.IncidentReportClient;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Infrastructure.Entity.BusinessEntities;
using LormeNix.Infrastructure.Entity.BusinessEntities.Device;
using LormeNix.Infrastructure.Integration.Common.Directory;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.Persistence.Utilities;
using LormeNix.Infrastructure.UI;
using LormeNix.Materials.Common.Data;
using LormeNix.Materials.Common.LoadData;
using LormeNix.Materials.Common.UI;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModelApp.Special;
using LormeNix.ModelApp.UI;
using LormeNix.Reporting.BusinessEntities.Printing;
using LormeNix.Reporting.ReportEngine.DataTypes;
using LormeNix.Settings;
using LormeNix.Structure.Integration.LumberTakeOffs;
using LormeNix.StructuralApp.Calculations;
using LormeNix.UI.Application;
using LormeNix.UI.Application.Common;
using LormeNix.UI.Application.Views;
using LormeNix.UI.Common;
using LormeNix.Utilities.Configuration;
using Daldaren.Data;
using Daldaren.Data.DynamicCommands;
using Daldaren.Foundation.Shared.Utilities;
using Daldaren.Globals.Data;
using Daldaren.Globals.NavigationWindow;
using Daldaren.Globals.Utilities;
using Daldaren.Interfaces;
using Daldaren.JobNavigation;
using Daldaren.LocalizedStrings;
using Daldaren.LocalizedStrings.Helpers;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ApplicationUI;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI.BasicControls;
using Daldaren.UI.Controls;
using Daldaren.UI.LocalCommandHandlers.Dynamic;
using Daldaren.UI.SpecialDataTypes;
using Daldaren.UI.SpecialDataTypes.DaldarenEvents;
using ProgramConfiguration = Daldaren.Utilities.ProgramConfiguration;
using DaldarenControls.BasicControls;

namespace Daldaren.UI.LocalCommandHandlers
{
    public partial class FileCommandHandler : LocalCommandHandlerBase, ICommandHandler, IUserInput, IReflectionIdentity, IFileCommandHandler
    {
        /// <summary>
        /// Route_SaveView
        /// </summary>
        private void Route_SaveView()
        {
            var saveFileDialog = new SaveFileDialog();
            var activeView = mainFrame.ActiveMdiChild as BaseView;
            var jobPortal = activeView.ViewRouter.JobPortalEx();
            var job = jobPortal.Job;
            var info = job.CreatePropertiesType<DisplayDXFOutputProperties>();
            string fileFilterText = Strings.Text(Strings.ID.Filter_View_SaveBMP);
            Strings.ID PDFFiletype = Strings.ID.Files_PDFFiletype;

            if (jobPortal.CurrentView.ViewType == ViewType.Plan)
            {
                string fileType;
                Strings.ID filterID;
                // In the Daldaren configuration the seventh filter entry exports through either
                // the PDF tools exporter or the STL exporter, chosen by license options;
                // PDFFiletype is reassigned so that case 7 below builds the matching extension.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Daldaren))
                {
                    if (SecurityChecker.IsOptionSelected(LicenseCategory.BRANDING) ||
                        SecurityChecker.IsOptionSelected(LicenseCategory.CADD) ||
                        SecurityChecker.IsOptionSelected(LicenseCategory.MATERIALS_MODULE))
                    {
                        fileType = Strings.Text(Strings.ID.Files_PDFToolsFiletype);
                        filterID = Strings.ID.Filter_View_SavePDFToolsFilter;
                        PDFFiletype = Strings.ID.Files_PDFToolsFiletype;
                    }
                    else
                    {
                        fileType = Strings.Text(Strings.ID.Files_STLFiletype);
                        filterID = Strings.ID.Filter_View_SaveSTLFilter;
                        PDFFiletype = Strings.ID.Files_STLFiletype;
                    }
                }
                else
                {
                    fileType = Strings.Text(Strings.ID.Files_PDFFiletype);
                    filterID = Strings.ID.Filter_View_SavePDF;
                }
                // The extra filter entry is appended only when an exporter is registered for that
                // file type, so the dialog never offers a format that case 7 could not write.
                if (Program.Services.InteropServices.FileExporters.FindExporterForFile(fileType) != null)
                {
                    fileFilterText += Strings.Text(filterID);
                }
            }

            // Filter indexes are one-based and tied to the order of entries in the filter strings:
            // 1 DWG, 2 DXF, 3 BMP, 4 EMF, 5 JPG, 6 TIFF, 7 the optional PDF or STL entry.
            // Reordering the localized filter text breaks the switch below.
            saveFileDialog.Filter = fileFilterText;
            // The dialog reopens on the format chosen last time, which is stored back after the
            // dialog returns OK.
            saveFileDialog.FilterIndex = lastSavedViewAsFilterIndex;
            saveFileDialog.AddExtension = true;
            saveFileDialog.OverwritePrompt = true;

            // The overwrite prompt is turned off before the dialog opens when a DWG or DXF export
            // of an elevation or chord view in a multi-level job does not consolidate levels. The
            // check uses the remembered filter index, because the user's final choice is not known
            // until the dialog closes.
            if (!info.ConsolidateLevels)
            {
                if ((saveFileDialog.FilterIndex == 1) || (saveFileDialog.FilterIndex == 2))
                {
                    if ((activeView.ViewRouter.ViewType == ViewType.Elevation) ||
                        (activeView.ViewRouter.ViewType == ViewType.ChordView))
                    {
                        if (job.Levels.Count > 1)
                        {
                            saveFileDialog.OverwritePrompt = false;
                        }
                    }
                }
            }

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only an accepted dialog updates the remembered index; a cancelled dialog keeps the
            // previous choice.
            lastSavedViewAsFilterIndex = saveFileDialog.FilterIndex;
            var fileName = saveFileDialog.FileName;
            var drawingView = mainFrame.ActiveView as DrawingView;

            // The export needs a DrawingView, which can differ from the MDI child used above; when
            // the active view is not a DrawingView nothing is written.
            if ((fileName != null) && (drawingView != null))
            {
                ImageFormat bitmap = ImageFormat.Bmp;

                switch (saveFileDialog.FilterIndex)
                {
                    case 1:
                        // Path.ChangeExtension replaces whatever extension the user typed, so the
                        // file on disk always matches the selected filter. For example, "plan.txt"
                        // with filter 1 becomes "plan.dwg", assuming the localized filetype text
                        // is the bare extension.
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_DWGFiletype));
                        drawingView.SaveDXFDWG(new SaveAsDXFArgs(info, fileName));
                        break;

                    case 2:
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_DXFFiletype));
                        drawingView.SaveDXFDWG(new SaveAsDXFArgs(info, fileName));
                        break;

                    case 3:
                        bitmap = ImageFormat.Bmp;
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_BMPFiletype));
                        OutputImageFile(fileName, drawingView, bitmap);
                        break;

                    case 4:
                        bitmap = ImageFormat.Emf;
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_EMFFiletype));
                        OutputImageFile(fileName, drawingView, bitmap);
                        break;

                    case 5:
                        bitmap = ImageFormat.Jpeg;
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_JPGFiletype));
                        OutputImageFile(fileName, drawingView, bitmap);
                        break;

                    case 6:
                        bitmap = ImageFormat.Tiff;
                        fileName = Path.ChangeExtension(fileName, Strings.Text(Strings.ID.Files_TIFFFiletype));
                        OutputImageFile(fileName, drawingView, bitmap);
                        break;

                    case 7:
                        // The exporter is found from the file name after the extension change, so
                        // the extension text must be the one the exporter registers for.
                        fileName = Path.ChangeExtension(fileName, Strings.Text(PDFFiletype));
                        IFileExporter fileExporter = Program.Services.InteropServices.FileExporters.FindExporterForFile(fileName);
                        if (fileExporter != null)
                        {
                            if (fileExporter is IViewFileExporter)
                            {
                                // Exporters that implement IViewFileExporter go through the
                                // "ExportViewFile" component; every other exporter goes through
                                // "ExportFile". Both run behind the license-conditional access
                                // check.
                                SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("ExportViewFile", fileExporter, fileName, jobPortal);
                            }
                            else
                            {
                                SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("ExportFile", fileExporter, fileName, jobPortal);
                            }
                        }
                        break;
                }
            }
        }

        public override bool HasActiveCommand()
        {
            // A command is active while the handler waits for input or while a dynamic command is
            // still running.
            return ((inputState != InputState.Done) || currentDynamicCommand != null);
        }

        /// <summary>
        /// Sets up the tech support vertical specific settings; these are static for now but could be moved into a model.
        /// </summary>
        /// <param name="technicalSupportDialogVM">The Technical Support dialog's ViewModel</param>
        private void SetUpTechnicalSupportForVerticals(TechnicalSupportDialogViewModel technicalSupportDialogVM)
        {
            // The BC Framer branch takes precedence; when neither check holds, the view model
            // keeps whatever values it already had.
            if (SecurityChecker.IsMiveLor)
            {
                technicalSupportDialogVM.IntroductoryContactText = Strings.Text(Strings.ID.TechnicalSupport_CustomerSupportIntroductoryText);
                technicalSupportDialogVM.HoursOfOperation = Strings.Text(Strings.ID.TechnicalSupport_Operation1Hours);
                technicalSupportDialogVM.SupportRegion1RegionName = Strings.Text(Strings.ID.TechnicalSupport_BillRogersRegionName);
                technicalSupportDialogVM.SupportRegion1PhoneNumber = Strings.Text(Strings.ID.TechnicalSupport_Operation1Number);
                technicalSupportDialogVM.SupportRegion1FaxNumber = Strings.Text(Strings.ID.TechnicalSupport_Operation1Faxnumber);
                technicalSupportDialogVM.SupportRegion1Email = Strings.Text(Strings.ID.TechnicalSupport_DepartmentContact1);
                technicalSupportDialogVM.WebsiteDisplayText = Strings.Text(Strings.ID.TechnicalSupport_BCCWebsiteWithProtocol); ;
                technicalSupportDialogVM.SoftwareSupportDisplayText = Strings.Text(Strings.ID.TechnicalSupport_BCCSoftwareSupport);
                technicalSupportDialogVM.MailingAddress = Strings.Text(Strings.ID.TechnicalSupport_BCCMailingAddress);
                technicalSupportDialogVM.WebsiteHeaderText = Strings.Text(Strings.ID.TechnicalSupport_BCCWebsiteHeaderText);
                technicalSupportDialogVM.IsImageVisible = true;
                technicalSupportDialogVM.ImageMargin = new System.Windows.Thickness(0D, 5D, 5D, 0D);
                technicalSupportDialogVM.ImageWidthHeight = 20D;
            }
            else if (SecurityChecker.IsSupplier)
            {
                // The supplier layout shows no fax, so the field is cleared before the two support
                // regions are filled in.
                technicalSupportDialogVM.SupportRegion1FaxNumber = "";
                technicalSupportDialogVM.HoursOfOperation = Strings.Text(Strings.ID.TechnicalSupport_BCTHoursOfOperation);
                technicalSupportDialogVM.SupportRegion1PhoneNumber = Strings.Text(Strings.ID.TechnicalSupport_BCTSupport1PhoneNumber);
                technicalSupportDialogVM.SupportRegion1Email = Strings.Text(Strings.ID.TechnicalSupport_BCTDepartmentContact1);
                technicalSupportDialogVM.WebsiteDisplayText = Strings.Text(Strings.ID.TechnicalSupport_BCTWebsiteWithProtocol);

                // Add in an additional support region
                technicalSupportDialogVM.SupportRegion2PhoneNumber = Strings.Text(Strings.ID.TechnicalSupport_BCTSupport2PhoneNumber);
                technicalSupportDialogVM.SupportRegion2Email = Strings.Text(Strings.ID.TechnicalSupport_BCTDepartmentContact2);
                technicalSupportDialogVM.SupportRegion1RegionName = Strings.Text(Strings.ID.TechnicalSupport_BCTSupport1RegionName);
                technicalSupportDialogVM.SupportRegion2RegionName = Strings.Text(Strings.ID.TechnicalSupport_BCTSupport2RegionName);
            }
        }

        /// <summary>
        /// Create and save the image in the specified format to the specified file name
        /// </summary>
        /// <param name="fileName">string: Name of the file to be saved</param>
        /// <param name="drawView">DrawingView: Current view to be saved</param>
        /// <param name="frmt">ImageFormat: Format that the file should be saved in</param>
        private void OutputImageFile(string fileName, DrawingView drawView, ImageFormat frmt)
        {
            // FileMode.Create truncates an existing file. The stream is wrapped in using, so the
            // handle is released even if SaveImageToStream throws.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                drawView.SaveImageToStream(fileStream, frmt, ImageSize.Normal);
                fileStream.Close();
            }
        }

        internal bool SaveAs(MainFrame mainFrame, ref string lastFolderViewed, bool useLastFolderViewedIfValid, bool triggerRenreRio,
            bool addFileExporters, string preDefinedFileName = null)
        {
            bool bResult = false;

            // The job that is saved as comes from the router of the current command, not from the
            // mainFrame parameter.
            IJobPortal job = Program.AppPortal.CurrentCommandActiveViewRouter.JobPortalEx();

            string fullOldPath = job.FullName;

            #region Input File Extensions
            // These extensions are compared against lower-cased text without the leading dot.
            string supportedExtension = "mmdl";
            string jobExtension = "ofs";
            string autoSaveExtension = "sav";

            string importTypeInitialFilter =
                Strings.Text(Strings.ID.Filter_File_SaveAll); // Assume all tool file extensions are supported

            // This takes the text after the first " (*." in the localized filter up to the next
            // ")". For example, "Jobs (*.mmdl)|*.mmdl" yields "mmdl". If the filter lists several
            // patterns, the result is not a single extension, so the equality checks below fail
            // and the extension gate is skipped.
            string supportedExtensions = importTypeInitialFilter.Substring(importTypeInitialFilter.IndexOf(" (*.") + 4);

            supportedExtensions = supportedExtensions.Substring(0, supportedExtensions.IndexOf(")")).ToLower();

            #endregion

            string dialogFilter = importTypeInitialFilter; // Filter to use in save as dialog

            // the current file extension of the current file being saved as
            string currentExtension = Path.GetExtension(fullOldPath).ToLower();

            if (currentExtension.StartsWith("."))
            {
                currentExtension = currentExtension.Substring(1);
            }

            // If file extensions are NOT being added to the save as dialog and the
            // current filed being saved as doesn't exist (may have extensions that don't match mmdl, ofs or sav ext). 
            // then return
            if (!addFileExporters && (supportedExtensions == supportedExtension))
            {
                if ((currentExtension != supportedExtension) && (currentExtension != jobExtension) && (currentExtension != autoSaveExtension))
                {
                    return false;
                }
            }

            #region Output File Extensions

            // If file extensions are being added to the save as dialog (they are not added for read-only jobs)
            if (addFileExporters)
            {
                // list used to store appended file export options
                // we want to have ALL export/save options on one drop list to add the exporters
                List<KeyValuePair<string, string>> supportedSaveExtensions = new List<KeyValuePair<string, string>>();

                // Add the default exporter daldaren.mmdl (supportedExtension), ofs (jobExtension), sav (auto save) or none
                supportedSaveExtensions.Add(new KeyValuePair<string, string>(supportedExtensions, importTypeInitialFilter));

                // Go through list of file exporters
                foreach (IFileExporter op in Program.Services.InteropServices.FileExporters)
                {
                    // If the extension is not blank
                    if (!string.IsNullOrWhiteSpace(op.SupportedFileExtension))
                    {
                        // dialogFilter is reused here as a scratch value for each exporter's
                        // entry, and is always overwritten in one of the two branches below.
                        dialogFilter = string.Format("{0} (*.{1})|*.{1}", op.FileTypeDescription, op.SupportedFileExtension);

                        // Add the file export types to the list
                        supportedSaveExtensions.Add(new KeyValuePair<string, string>(op.SupportedFileExtension, dialogFilter));
                    }
                }

                // If the file being saved as doesn't match daldaren.mmdl/ofs or sav extensions (import/export file extensions)
                if ((supportedExtensions == supportedExtension) &&
                     (currentExtension != supportedExtension) &&
                     (currentExtension != jobExtension) &&
                     (currentExtension != autoSaveExtension))
                {
                    // when other save exporter's are enabled and supportedsave extensions are loaded
                    // if the current extension does not exist in the list return
                    if (!supportedSaveExtensions.Exists((kvp) => kvp.Key == currentExtension))
                    {
                        return false;
                    }

                    // If extension exists use the appropraite dialog filters to generate the 
                    // save as dialog (append all file export options) with the same file extension
                    // as the current file being saved as up front
                    dialogFilter = supportedSaveExtensions.Find((kvp) => kvp.Key == currentExtension).Value;
                }
                else // All export options on drop list
                {
                    dialogFilter = importTypeInitialFilter;

                    foreach (KeyValuePair<string, string> pair in supportedSaveExtensions)
                    {
                        // Entries equal to the default filter are skipped so the default is not
                        // listed twice; it stays first, which keeps filter index 1 the native
                        // format.
                        if (pair.Value != importTypeInitialFilter)
                        {
                            dialogFilter += "|" + pair.Value;
                        }
                    }
                }
            }
            #endregion

            // A caller-supplied name skips the dialog entirely and goes straight to saving or
            // exporting.
            string preDefinedSaveAsDialogJobName = preDefinedFileName;

            // if no file dialog name is being provided handle normally managing getting the file name
            if (string.IsNullOrWhiteSpace(preDefinedSaveAsDialogJobName))
            {
                string jobName = job.Name;

                if (currentExtension == autoSaveExtension)
                {
                    // Auto-save names carry the native extension before ".sav", so it is removed
                    // to suggest a plain job name.
                    jobName = jobName.Replace("." + supportedExtension, "").Trim();
                }

                // Paths of the jobs already open are passed to the dialog, presumably so it can
                // refuse them; the overload below also blocks names matching open views.
                SaveJobDialog dialog = new SaveJobDialog(Program.Services.DBEnvironment, jobName, Program.Services.GetOpenedJobPaths(mainFrame.UniqueAppID));
                // For read-only jobs, the Save As dialog should be in "save before" mode so the Read-Only attribute is not
                // inherited by the new file that will be created.
                dialog.Mode = JobDialogMode.SaveBefore;

                dialog.Title = Strings.Text(Strings.ID.Title_SaveJob).Replace("&", string.Empty);
                dialog.Filter = dialogFilter;
                FileInfo oldFile = new FileInfo(job.FullName);

                if (useLastFolderViewedIfValid)
                {
                    // The dialog starts in the last folder viewed, or else in the folder of the
                    // job being saved.
                    dialog.CurrentFolder = LastFolderViewed;
                }
                else
                {
                    dialog.CurrentFolder = oldFile.DirectoryName;
                }

                dialog.ShowDialogEx(mainFrame);

                if (dialog.DialogResult == DialogResult.OK)
                {
                    preDefinedSaveAsDialogJobName = dialog.JobName;
                    // Only an accepted dialog updates the caller's folder through the ref
                    // parameter.
                    lastFolderViewed = dialog.CurrentFolder;
                }
            }

            // An empty name, meaning a cancelled dialog, leaves bResult false.
            if (!string.IsNullOrWhiteSpace(preDefinedSaveAsDialogJobName))
            {
                mainFrame.RuntimeTimerReset();
                Cursor.Current = Cursors.WaitCursor;

                // Update the template instance's data
                IJobPortalEx jobPort = Program.AppPortal.CurrentCommandActiveViewRouter.JobPortalEx();
                IJob j = jobPort.Job;

                // Update data if the underlying job is a BCC job
                if (j.TemplateInstance.BCCData is not null)
                {
                    // Only a name ending in .mmdl replaces the recorded original file name. The
                    // design detail IDs are cleared for every new name, because the copy must not
                    // share them with the source job.
                    string newJobName = Path.GetFileName(preDefinedSaveAsDialogJobName);

                    if (newJobName.ToLower().EndsWith(".mmdl"))
                    {
                        j.TemplateInstance.BCCData.OriginalFileName = newJobName;
                    }

                    // clear the design details ids associated with the job
                    j.TemplateInstance.BCCData.ClearIDs();
                }

                // Names that fail the length check are dropped without a message, and the method
                // returns false.
                if (FileInfoWrapper.CheckFileNameLength(preDefinedSaveAsDialogJobName))
                {
                    // If an exporter claims the chosen extension, the job is exported rather than
                    // saved. bResult stays false in that case, so callers see an export as "not
                    // saved".
                    IFileExporter fileExporter = Program.Services.InteropServices.FileExporters.FindExporterForFile(preDefinedSaveAsDialogJobName);

                    if (fileExporter != null)
                    {
                        SecurityChecker.ExecuteConditionalLimitedOCMAccessComponent("ExportFile", fileExporter, preDefinedSaveAsDialogJobName,
                            jobPort);
                    }
                    else
                    {
                        BaseView activeView = mainFrame.ActiveMdiChild as BaseView;

                        if (activeView != null)
                        {
                            bResult = SaveAs(preDefinedSaveAsDialogJobName, fullOldPath, activeView, jobPort, triggerRenreRio);
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Save the job with the specified name.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="oldJobName">The old name.</param>
        /// <param name="view">The view.</param>
        /// <param name="job">The job.</param>
        internal bool SaveAs(string newName, string oldJobName, BaseView view, IJobPortal job, bool triggerRenreRio)
        {
            bool bResult = false;
            bool jobExists = false;

            // We need to check to see if the job being saved as is a file that is currently open; if so we cannot allow the save-as
            foreach (BaseView currentView in mainFrame.ChildViews)
            {
                // The comparison is case-insensitive on full paths and skips the view being saved,
                // so saving over its own file is allowed.
                if (currentView != view && string.Compare(currentView.ViewRouter.FullName, newName, true) == 0)
                {
                    jobExists = true;
                    break;
                }
            }

            if (jobExists)
            {
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Warning,
                    string.Format(Strings.Text(Strings.ID.Message_File_SaveFileLocked), newName), Strings.Text(Strings.ID.Caption_File_SaveFileLocked),
                    CommandStep.MessageSettings.MessageButtons.OK, CommandStep.MessageSettings.MessageForm.MessageBox,
                    Strings.ID.Message_File_SaveFileLocked.ToString());
            }
            else
            {
                bool modelSaved = true;

                // When the job contents fail validation, the method returns false before the retry
                // loop, and the recent-jobs list is not updated.
                if (view != null && view.ViewRouter != null && !view.ViewRouter.JobPortalEx().Job.IsContentsOkToSave())
                {
                    return false; // Did not save.
                }
                else
                {
                    // The save is retried until it succeeds or the user picks Cancel; the loop has
                    // no retry limit.
                    do
                    {
                        modelSaved = Program.Services.SaveJobAs(job, newName);
                    } while (!modelSaved && MessageBox.Show(Strings.Text(Strings.ID.Message_File_RetrySaveModel),
                                            Strings.Text(Strings.ID.Caption_File_RetrySaveModel),
                                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) != DialogResult.Cancel);
                }

                if (modelSaved)
                {
                    lastHandledFileName = newName;

                    // view is dereferenced without a null check from here on, even though the
                    // validation above allows a null view.
                    mainFrame.JobNameChanged(view.ViewRouter, true);
                    mainFrame.UpdateUICommands();

                    // Trigger do mirror
                    if (triggerRenreRio)
                    {
                        TriggerDoMirror(oldJobName, view.ViewRouter.JobPortal(), SaveType.SaveAs);
                    }

                    bResult = true;
                }

                // The job is added to the recent list even when the save failed and the user
                // cancelled.
                AddToRecentlyOpenedJobNames(mainFrame, view.ViewRouter);
            }

            return bResult;
        }

        internal void TriggerDoMirror(string oldJobName, IJobPortal jobPortal, SaveType sType)
        {
            // The mirror manager fills traceList with business-rule messages; a message box
            // appears only when at least one is returned.
            StringCollection traceList = new StringCollection();
            Program.Services.InteropServices.RenreRioManager.TriggerDoMirror(oldJobName, jobPortal, traceList, sType);

            if (traceList.Count > 0)
            {
                string infoBusinessRuleMessage = Strings.Text(Strings.ID.Message_File_JobSavedWithBusinessRules);

                foreach (string businessTrace in traceList)
                {
                    // Each trace is appended directly after the header text, with no separator
                    // before the first trace.
                    infoBusinessRuleMessage = infoBusinessRuleMessage + businessTrace + "\n";
                }

                MessageBox.Show(infoBusinessRuleMessage, Strings.Text(Strings.ID.Caption_File_BusinessRuleInformation));
            }
        }

        private void OpenPDFFile(CommandStep step, string fileLocation)
        {
            string warningText = string.Empty;
            string title = string.Empty;

            // A missing file picks its title and text from the current input state. Any other
            // state leaves both empty, and the form is still shown with empty text.
            if (!File.Exists(fileLocation))
            {
                if (inputState == InputState.ShowReleaseNotes)
                {
                    title = Strings.Text(Strings.ID.About_PDFReleaseNotes_Header);

                    if (SecurityChecker.IsMiveLor)
                    {
                        warningText = Strings.Text(Strings.ID.About_BCC_NoReleaseNotesText);
                    }
                    else
                    {
                        warningText = Strings.Text(Strings.ID.About_BCD_NoReleaseNotesText);
                    }
                }
                else if (inputState == InputState.ShowDesignScope)
                {
                    title = Strings.Text(Strings.ID.About_PDFDesignScope_Header);
                    warningText = Strings.Text(Strings.ID.About_NoDesignScopeText);
                }
                else if (inputState == InputState.ShowDefectNotes)
                {
                    title = Strings.Text(Strings.ID.About_PDFDefectNotes_Header);

                    if (SecurityChecker.IsMiveLor)
                    {
                        warningText = Strings.Text(Strings.ID.About_BCC_NoDefectNotesText);
                    }
                    else
                    {
                        warningText = Strings.Text(Strings.ID.About_BCD_NoDefectNotesText);
                    }
                }
            }
            else
            {
                try
                {
                    string file = fileLocation;
                    // Process.Start on a document path opens it with the shell-associated
                    // application.
                    Process.Start(file);
                }
                catch (System.ComponentModel.Win32Exception win32Exception)
                {
                    // Native error 1155 is ERROR_NO_ASSOCIATION, which is raised when no program
                    // is registered for PDF files. All other failures are ignored and leave the
                    // message empty.
                    if (win32Exception.NativeErrorCode == 1155)
                    {
                        title = Strings.Text(Strings.ID.About_NoDefaultPDFHandler_Header);
                        warningText = Strings.Text(Strings.ID.About_NoDefaultPDFHandler);
                    }
                }
                catch (Exception)
                {
                }
            }

            // The custom warning form is set on every path, including a successful open, where the
            // title and text stay empty.
            step.UserMessage.SetCustomWarningForm(warningText, title, "OK", string.Empty, WarningProperties.PriorityLevel.Message,
                "dont' show");
        }

        /// <summary>
        /// Route_OpenJobParameters
        /// </summary>
        /// <param name="openJobCommand">The command to process.</param>
        /// <param name="openAutoSaveCmd">
        /// True to open a jobs Auto Save file. This is used for Model App's Open Previous
        /// functionality.
        /// </param>
        /// <remarks>
        /// The Open Previous functionality is now treated the same as the Open Exising file.
        /// This allows the option to not see all the possible filters for opening jobs.
        /// </remarks>
        private void Route_OpenJobParameters(Command openJobCommand, bool openAutoSaveCmd = false)
        {
            string jobName = null;

            // Collect all parameters and update the command settings
            foreach (UserCommandParameter cpTemp in openJobCommand.Parameters.PopAll())
            {
                if (cpTemp.Name == ParamFileName)
                {
                    jobName = cpTemp.Value.ToString();
                }
            }

            if (!string.IsNullOrEmpty(jobName))
            {
                this.OpenJobAndUpdateFileName(jobName);

                this.UpdateBCCFileMetadata();
            }
            else
            {
                if (openAutoSaveCmd)
                {
                    // The previous job location argument is currently ignored by the auto-save
                    // restore form.
                    this.HandleOpenAutoSaveDialog(base.LastFolderViewed);
                }
                else
                {
                    this.HandleOpenJobDialog(base.LastFolderViewed);
                }
            }
        }

        /// <summary>
        /// This handles the opening and restoring of the jobs saved by Daldaren*
        /// </summary>
        /// <param name="previousJobLocation">The previous open job location</param>
        private void HandleOpenAutoSaveDialog(string previousJobLocation)
        {
            BaseView activeBaseView = mainFrame.ActiveMdiChild as BaseView;

            // The cast throws InvalidCastException when the active MDI child is not a BaseView,
            // whereas activeBaseView above is only set to null in that case.
            AutoSaveRestoreForm recoverJobsForm = new AutoSaveRestoreForm(ServicesFactory.Services(null), ((BaseView)mainFrame.ActiveMdiChild).ViewRouter.JobPortalEx(), activeBaseView);

            if (recoverJobsForm.ShowDialog() == DialogResult.OK)
            {
                if (recoverJobsForm.FileToOpen != null)
                {
                    // Entries whose files have disappeared since the form listed them are skipped.
                    foreach (string jobName in recoverJobsForm.FileToOpen)
                    {
                        if (File.Exists(jobName))
                        {
                            OpenJob(jobName,JobApplicationStyle.Undefined);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handle open job dialog
        /// </summary>
        /// <param name="previousJobLocation">
        /// The previous open job location; used to open the Job dialog in the current folder of
        /// the currently loaded job
        /// </param>
        /// <param name="openAutoSaveCmd">
        /// Is this the Model App's open previous command? Used to add a specific file filter and
        /// title to the Open File dialog
        /// </param>
        private void HandleOpenJobDialog(string previousJobLocation, bool openAutoSaveCmd = false)
        {
            OpenJobDialog dialog = new OpenJobDialog(Program.Services.DBEnvironment);
            dialog.Title = Strings.Text(Strings.ID.Title_OpenJob).Replace("&", string.Empty);

            string filterText = openAutoSaveCmd ? Strings.Text(Strings.ID.Filter_File_OpenAutoSave) : Strings.Text(Strings.ID.Filter_File_OpenAll);

            foreach (IFileImporter fileImporter in Program.Services.InteropServices.FileImporters)
            {
                string separator = "";
                string supportedExt = "";

                // Multiple extensions are joined with ";". For example, an importer with "xml" and
                // "txt" gives "*.xml;*.txt".
                foreach (string ext in fileImporter.SupportedFileExtensions)
                {
                    supportedExt += $"{separator}*.{ext}";
                    separator = ";";
                }

                filterText += $"|{fileImporter.FileTypeDescription} ({supportedExt})|{supportedExt}";
            }

            // The trailing "||" is appended after every importer entry has been added.
            dialog.Filter = filterText + "||";

            // An empty location falls back to the last folder; a null location is not empty and is
            // passed through to the dialog.
            if (previousJobLocation == string.Empty)
            {
                dialog.CurrentFolder = LastFolderViewed;
            }
            else
            {
                // initialize the dialog to the same folder as the currently loaded job
                dialog.CurrentFolder = previousJobLocation;
            }

            dialog.ShowDialogEx(mainFrame);

            // The folder is remembered even when the dialog is cancelled.
            if (!string.IsNullOrWhiteSpace(dialog.CurrentFolder))
            {
                lastFolderViewed = dialog.CurrentFolder;
            }

            if (dialog.DialogResult == DialogResult.OK)
            {
                mainFrame.RuntimeTimerReset();

                foreach (string jobName in dialog.JobList)
                {
                    IFileImporter fileImporter = Program.Services.InteropServices.FileImporters.FindImporterForFile(jobName);

                    if (fileImporter != null)
                    {
                        if (!fileImporter.CheckPreImportConditions(jobName))
                        {
                            string message = fileImporter.GetLastError();

                            if (message == "")
                            {
                                message = Strings.Text(Strings.ID.Message_File_PrePostImportOrExportFailed);
                            }

                            bool showMessage = true;

                            // A queued-job failure is recognised by comparing the error with the
                            // localized message text, and no message box is shown for it.
                            if(message == Strings.Text(Strings.ID.Message_XMLRepresentation_IsQueuedJob)) 
                            {
                                showMessage = false;
                            }

                            if (showMessage)
                            {
                                MessageBox.Show(message, Strings.Text(Strings.ID.Caption_Error), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            }

                        }
                        else
                        {
                            // always open at least one job from the import dialog, by setting file name to the initial job.

                            lastHandledFileName = jobName;

                            string newFileName = Path.GetFileNameWithoutExtension(jobName);

                            // Check and see if the file importer is a standalone importer and if so don't allow it to be imported as a job.
                            if (fileImporter as IStandaloneFileImporter is not null)
                            {
                                OpenStandaloneFile(jobName, (IStandaloneFileImporter)fileImporter);
                            }
                            else if (NewJobForImport(newFileName))
                            {
                                // Import state is stored and the next step is forced to the
                                // template selector, where the import presumably continues. With
                                // several selected files, later files overwrite importInfo.
                                importingJob = true;
                                importInfo.fileImporter = fileImporter;
                                importInfo.jobName = jobName;
                                inputState = InputState.DoTemplateSelector;
                                Program.AppPortal.ForceNextCommandStep(null);
                            }
                        }
                    }
                    else // Open file normally
                    {
                        OpenJobAndUpdateFileName(jobName);
                    }

                    // BCC metadata is updated for every selected file, whatever the outcome of its
                    // import or open.
                    UpdateBCCFileMetadata();
                }
            }
        }

        private void OpenJobAndUpdateFileName(string jobName)
        {
            OpenJob(jobName,JobApplicationStyle.Undefined);
            lastHandledFileName = jobName;
        }

        private bool OpenJob_HandleSpecialJobNames(string jobName, out string updatedJobName)
        {
            bool doNormalOpenJob = true;
            updatedJobName = jobName;

            // Opening a .sav (auto save) file or if the file doesn't exist. Create a new file and open so that no data is lost.
            if (jobName.ToLower().IndexOf(".sav", (jobName.Length - ".sav".Length)) > -1)
            {
                doNormalOpenJob = false;

                // Show the save as dialog for this autosaved job.
                string supportedExtension = jobName.Replace(".mmdl", "").Trim();

                SaveJobDialog dialog = new SaveJobDialog(Program.Services.DBEnvironment, supportedExtension,
                    Program.Services.GetOpenedJobPaths(mainFrame.UniqueAppID));
                // this is just like a normal SaveAs.
                dialog.Mode = JobDialogMode.SaveBefore;

                dialog.Title = Strings.Text(Strings.ID.Title_SaveJob).Replace("&", string.Empty);
                dialog.Filter = Strings.Text(Strings.ID.Filter_File_SaveAll);
                dialog.CurrentFolder = System.IO.Path.GetDirectoryName(supportedExtension);

                dialog.ShowDialogEx(mainFrame);

                if (dialog.DialogResult == DialogResult.OK)
                {
                    try
                    {
                        // The auto-save file is copied over the chosen name, replacing any
                        // existing file, and only that copy is opened. If the copy fails, the
                        // method returns false and nothing is opened.
                        System.IO.File.Copy(jobName, dialog.JobName, true);
                        updatedJobName = dialog.JobName;
                        doNormalOpenJob = true;
                    }
                    catch
                    {
                        // just fail to open the job, hopwfully return to the joblist stage.
                    }
                }
            }

            return doNormalOpenJob;
        }

        public void RestoreJobs()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Daldaren))
            {
                string jobName = "";
                // The details file lists the full paths of the affected jobs, separated by commas;
                // a path containing a comma is split in two.
                string incidentReportDetailsFile = Path.Combine(ExceptionReportGenerator.IncidentReportsDirectory, "CrashReportDetails.txt");
                bool incidentFileExists = true;

                try
                {
                    // The contents contain the full file path for the affected jobs.
                    if (File.Exists(incidentReportDetailsFile))
                    {
                        string jobsAffectedByCrash = File.ReadAllText(incidentReportDetailsFile);


                        if (string.IsNullOrEmpty(jobsAffectedByCrash) == false)
                        {
                            string askToRestoreMessage = Strings.Text(Strings.ID.Message_File_RestoreCrashedJobMessage);
                            askToRestoreMessage += Environment.NewLine + Environment.NewLine;
                            askToRestoreMessage += Strings.Text(Strings.ID.Message_File_RestoreCrashedJobList);

                            string warningTitle = Strings.Text(Strings.ID.Message_File_RestoreCrashedJobTitle);

                            var result = DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Warning, askToRestoreMessage, warningTitle, CommandStep.MessageSettings.MessageButtons.YesNo, warningTitle);

                            if (result == CommandStep.MessageSettings.MessageButtons.Yes)
                            {
                                string[] affectedJobs = jobsAffectedByCrash.Split(new[] { ',' });

                                foreach (string affectedJob in affectedJobs)
                                {
                                    // Job object, fullname
                                    IViewRouter view = null;
                                    string fullName = affectedJob;
                                    string jobToOpen = Path.GetFileName(affectedJob);

                                    // Check if we can restore the .cr.mmdl incident file from a crash
                                    jobName = Path.Combine(ExceptionReportGenerator.IncidentReportsDirectory, "~" + jobToOpen + ".cr.mmdl");
                                    incidentFileExists = File.Exists(jobName);

                                    if (incidentFileExists)
                                    {
                                        view = this.OpenJobFromCrashOrAutosave(fullName, jobName);
                                    }
                                    if (view == null)
                                    {
                                        // CR-201 - try see if we can find an autosave version that is newer
                                        jobName = Program.Services.GetAutoSaveJobPath(jobToOpen);
                                        if ((!string.IsNullOrWhiteSpace(jobName)) && File.Exists(jobName))
                                        {
                                            view = this.OpenJobFromCrashOrAutosave(fullName, jobName);
                                        }
                                        if (view == null)
                                        {
                                            // if everything else fails - and the original job is readable, open the original job
                                            jobName = fullName;
                                            if (File.Exists(jobName))
                                            {
                                                this.OpenJobFromCrashOrAutosave(fullName, jobName);
                                            }
                                        }
                                    }
                                    jobName = "";
                                }
                            }
                        }
                    }

                    // The details file is deleted even when the user declines, so the restore
                    // prompt appears once. An exception before this line skips the delete, and the
                    // prompt shows again at the next start.
                    File.Delete(incidentReportDetailsFile);
                }
                catch
                {
                    //Ignore this and continue regular non_crash, open view if needed
                }
            }
        }
    }
}
