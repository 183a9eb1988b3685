/*
 * Moves job files between the local database folder and the integration service's upload root.
 * DownloadBCCFile rewrites a local job path so it sits under the upload root, finds the remote
 * file by name and downloads it to a temp folder, passing the new path back through jobName.
 * UploadBCCFile posts a job that already sits under the upload root straight away. Otherwise, when
 * access is granted, it re-saves the job (into a temp folder if it has a job attachment ID), then
 * either deletes the local copy or restores the attachment IDs. In both upload cases it then
 * creates and posts a material list and associates it with the job once.
 */
using LormeNix.TalmeRa.WebIntegration;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Persistence.Utilities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using ID = Daldaren.LocalizedStrings.Strings.ID;
using Daldaren.Reporting.BC.Connect;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI.Inspectors;
using Daldaren.UI.Properties;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI.LocalCommandHandlers
{
    internal static class TalmeRaCommandsHelper
    {
        public static bool DownloadBCCFile(ref string jobName, string _DB_, IBCCIntegrationService BCCService, int projectID)
        {
            // When the feature is switched on but the service cannot be reached, an error naming
            // the job is shown and false is returned with jobName left unchanged.
            if (ProgramSettings.TalmeRaProperties.TalmeRaActive && !ProgramSettings.TalmeRaProperties.TalmeRaAvailable)
            {
                MessageBox.Show(string.Format(Strings.Text(ID.DSGN_ID_ERROR_JOB) + " " + Strings.Text(ID.BCC_INTEGRATION_UNABLE_TO_ESTABLISH_CONNECTION2) + " " + Strings.Text(ID.MENU_ID_JOB_JOBPROP01), jobName), Strings.Text(ID.BCC_INTEGRATION_ERROR));
                return false;
            }
            else
            {
                // Keeps the original local path, because jobName is rewritten below and the folder
                // split must use the local path.
                string localJobLocation = jobName;
                // Swaps the database root prefix and its separator for the upload root. With _DB_
                // "C:\DB" and jobName "C:\DB\A\j.braveria", this gives "A\j.braveria", and then UploadRoot +
                // "A\j.braveria".
                jobName = jobName.Remove(0, _DB_.Length + 1);
                jobName = jobName.Insert(0, BCCService.UploadRoot);
                // With "C:\DB\A\j.braveria" this gives {"C:", "DB", "A", "j.braveria"}, so
                // folders[1] is "DB" and fileName is "j.braveria".
                string[] folders = localJobLocation.Split('\\');
                int locationID;
                string fileName = folders[folders.Length - 1];
                // If no location ID is found, jobName stays as the rewritten upload path and the
                // method still returns true.
                if (BCCService.GetLocationID(folders[1], projectID, out locationID))
                {
                    List<IFileData> files = BCCService.ListFiles(locationID, projectID, BCCAttachmentType.MiveLor);
                    // Stays -1 when no file name matches; if several names match, the last one
                    // wins; int.Parse throws on an Id that is not numeric.
                    int fileID = -1;
                    foreach (IFileData fd in files)
                        if (fd.Name == fileName)
                            fileID = int.Parse(fd.Id);
                    string folderPath = BCCService.CreateBRAVERIATempDirectoryPath(locationID, projectID);
                    // jobName is replaced by the value FileDownload returns, so the caller gets
                    // that value in place of the upload path.
                    jobName = BCCService.FileDownload(locationID, projectID, fileID, fileName, folderPath);
                }
                return true;
            }

        }

        /// <summary>
        /// Returns false when the job has neither attachment ID, when it has no location, when the
        /// service is unavailable, or when access is denied. WarnedFiles belongs to the caller and
        /// stops the denied-access warning from repeating for the same file.
        /// </summary>
        public static bool UploadBCCFile(BaseView view, IBCCModelData metadata, IBCCIntegrationService BCCServices, MainFrame mainFrame, HashSet<string> WarnedFiles, string fullName)
        {
            IJob job = view.ViewRouter.JobPortalEx().Job;
            int BCC_org_id = metadata.BCC_Organization;
            int BCC_builder_id = metadata.BCC_Builder;
            int BCC_project_id = metadata.BCC_Project;
            // Both IDs are kept in locals so they can be written into the new job's metadata after
            // SaveJobAs.
            string oldJobAttachmentID = metadata.AttachmentID;
            string oldMaterialListAttachmentID = metadata.MaterialListAttachmentID;
            bool result;
            if (string.IsNullOrWhiteSpace(oldJobAttachmentID) && string.IsNullOrWhiteSpace(oldMaterialListAttachmentID))
                return false;
            bool hasOldJobAttachmentID = !string.IsNullOrWhiteSpace(oldJobAttachmentID);
            // A case-insensitive substring test; any path that contains the upload root counts as
            // already uploaded.
            if (view.ViewRouter.FullName.IndexOf(BCCServices.UploadRoot, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                //File is already located on the upload path.
                BCCServices.CreateMaterialList(view.ViewRouter.JobPortal());
                BCCServices.PostToUploader(view.ViewRouter.JobPortal(), BCCAttachmentType.MiveLor, null, null, false);
                result = true;
                // The flag is set only when association succeeds, so a failed association is tried
                // again on the next upload.
                if (!job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus)
                {
                    if (BCCServices.AssociateMaterialList(view.ViewRouter.JobPortal()))
                        job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus = true;
                }
                return result;
            }
            else if (job.BCCJobInfoProperties.Location != null && ProgramSettings.TalmeRaProperties.TalmeRaAvailable)
            {
                if (BCCServices.HaveAccessTo(BCC_org_id, BCC_builder_id, BCC_project_id))
                {
                    string saveRunPath;
                    // A job with an attachment ID is saved under its own name in the temp
                    // directory; CreateDirectory does nothing if that directory exists. Otherwise
                    // the job is saved to its current path.
                    if (hasOldJobAttachmentID)
                    {
                        saveRunPath = BCCServices.CreateBRAVERIATempDirectoryPath(BCC_org_id, BCC_project_id);
                        Directory.CreateDirectory(saveRunPath);
                        saveRunPath = Path.Combine(saveRunPath, view.ViewRouter.Name);
                    }
                    else
                    {
                        saveRunPath = view.ViewRouter.FullName;
                    }
                    DialogResult isDeletedDialog = DialogResult.Cancel;
                    if (hasOldJobAttachmentID)
                    {
                        // The current path is dropped from the recent-jobs list because the job is
                        // about to move and may be deleted; only the first matching entry is
                        // removed.
                        int result2 = System.Array.FindIndex(ApplicationFrame.UISettings.MRUJobNames, (MruObject mruobj) => { return mruobj.JobLocation == view.ViewRouter.FullName; });
                        if (result2 >= 0)
                            ApplicationFrame.UISettings.MRUJobNames = FileCommandHandler.RemoveFromArrayAt(ApplicationFrame.UISettings.MRUJobNames, result2);

                        //Create a message box asking whether the user would like to keep a local copy of the job
                        isDeletedDialog = MessageBox.Show(Strings.Text(ID.BCC_INTEGRATION_ASK_TO_REMOVE_LOCAL_COPY), Strings.Text(ID.BCC_INTEGRATION_DELETE_LOCAL_COPY_TITLE), MessageBoxButtons.YesNo);
                        //metadata.AttachmentID in view.ViewRouter.Job.TemplateInstance.BCCData will cease to exist after we save with saveas
                        if (isDeletedDialog == DialogResult.No)
                        {
                            // Clears the IDs and saves at the old path before SaveJobAs, so the
                            // kept local copy no longer carries the attachment links.
                            metadata.MaterialListAttachmentID = string.Empty;
                            metadata.AttachmentID = string.Empty;
                            view.ViewRouter.JobPortalEx().Job.TemplateInstance.BCCData = metadata;
                            Program.Services.SaveJob(view.ViewRouter.JobPortal());
                        }
                        // Records the user's answer together with the async-upload setting and the
                        // job path.
                        BCCServices.LocalCopyResult("Delete Local Copy Dialog:", isDeletedDialog.ToString(), ProgramSettings.TalmeRaProperties.UseAsyncUpload, view.ViewRouter.FullName);
                    }

                    // If SaveJobAs fails, nothing is posted, but result is still set to true
                    // below.
                    if (Program.Services.SaveJobAs(view.ViewRouter.JobPortal(), saveRunPath))
                    {
                        //Always update the MainFrame, because if the job path was re-assigned the UI should be updated specifically the jobname in ribbonbar
                        mainFrame.JobNameChanged(view.ViewRouter);
                        mainFrame.UpdateUICommands();

                        //The metadata object will no longer exist after the SaveJobAs call above, and we will have a new Job
                        //The metadata in the new Job object does not have a jobAttachmentID in it's metadata.
                        //We will either need to re-assign the IDs that we kept track of above or delete the local copy
                        if (hasOldJobAttachmentID)
                        {
                            if (isDeletedDialog == DialogResult.Yes)
                            {
                                // Deletes the file at the caller's fullName, which is the path the
                                // job had before SaveJobAs.
                                File.Delete(fullName);
                            }
                            else
                            {
                                // Writes the IDs captured at the start into the new job's metadata
                                // and saves, so the relocated copy keeps its attachment links.
                                IBCCModelData newMetadata = view.ViewRouter.JobPortalEx().Job.TemplateInstance.BCCData;
                                newMetadata.MaterialListAttachmentID = oldMaterialListAttachmentID;
                                newMetadata.AttachmentID = oldJobAttachmentID;
                                Program.Services.SaveJob(view.ViewRouter.JobPortal());
                            }
                        }

                        BCCServices.CreateMaterialList(view.ViewRouter.JobPortal());
                        // A job that had an attachment ID is posted as MiveLor; one with only a
                        // material list ID is posted as MaterialList.
                        BCCAttachmentType postResult = (BCCAttachmentType)(hasOldJobAttachmentID ? BCCAttachmentType.MiveLor : BCCAttachmentType.MaterialList);
                        BCCServices.PostToUploader(view.ViewRouter.JobPortal(), postResult, null, null, false);
                        // The job is read again because SaveJobAs left the view with a new Job
                        // object, and the flag must be checked on that one.
                        job = view.ViewRouter.JobPortalEx().Job;
                        if (!job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus)
                        {
                            if (BCCServices.AssociateMaterialList(view.ViewRouter.JobPortal()))
                                job.BCCJobInfoProperties.ContainedProperties.DesignTicketAttatchmentStatus = true;
                        }
                    }
                    result = true;
                }
                else
                {
                    // Warns once per file name held in the set, then returns false on every call.
                    if (!WarnedFiles.Contains(fullName))
                    {
                        WarnedFiles.Add(fullName);
                        MessageBox.Show(Strings.Text(ID.BCC_INTEGRATION_BRAVERIA_ATTACHED_TO_REMOVED_COMPANY), Strings.Text(ID.BCC_INTEGRATION_REMOVED_COMPANY_ERROR_TITLE), MessageBoxButtons.OK);
                    }
                    result = false;
                }
            }
            else
            {
                // No location, or the service is unavailable: nothing is saved or posted.
                return false;
            }

            return result;
        }
    }
}
