/*
 * Loads a Structure job portal for a file and keeps it in a process-wide cache, so repeated
 * requests can skip reopening the job. GetModel asks the shared FileInfoCache for the file's
 * entry. That entry is null when the file is missing, and its data is cleared when the file's last
 * write time has changed. Only when the entry has no data is the job opened through the services
 * layer, its portal stored in the entry and the job closed again. ResetJobCache clears an entry
 * and flags the file so the next open bypasses the job-opening cache. The instance's StructureID
 * is passed when opening and written onto a cached portal's job.
 */
using System.Runtime.CompilerServices;
using Daldaren.Interfaces;
using System;
using Daldaren;
using System.Collections.Generic;
using System.IO;
using Daldaren.ServiceInterfaces;

[assembly:InternalsVisibleTo("ReportingTestSuite")] 

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    [System.Diagnostics.DebuggerNonUserCode]
    class ModelCreator : IModelCreator
    {
        /// <summary>
        /// This field is static, so the cache and its portals are shared by every ModelCreator
        /// instance.
        /// </summary>
        static FileInfoCache<IJobPortalEx> jobPortalCache = new FileInfoCache<IJobPortalEx>();
        /// <summary>
        /// Holds the file names flagged by ResetJobCache, stored as passed in; each flag is used up
        /// by the next GetModel call that actually reopens that file.
        /// </summary>
        static HashSet<string> jobsToResetCache = new HashSet<string>();
        Guid? structureID;

        /// <summary>
        /// This is used to force the IJobPortalEx to be reloaded from disk and therefore have the new
        /// path of the independent Structure job for the conversion to be successful.
        /// </summary>
        public void ResetJobCache(string fileName)
        {
            // Clearing Data makes the next GetModel call reopen the job instead of reusing the
            // cached portal; a missing file yields a null entry, so there is nothing to clear.
            var data = jobPortalCache.Get(fileName);
            if (data != null)
            {
                data.Data = null;
            }

            jobsToResetCache.Add(fileName);
        }

        public IJobPortalEx GetModel(string fileName)
        {
            //If the xml file has already been opened and read in, use the cached version to save opening it up time.
            FileInfo<IJobPortalEx> fileCache = jobPortalCache.Get(fileName);

            if (fileCache == null)
            {
                throw new FileNotFoundException(String.Format("File '{0}' does not exist", fileName));
            }

            // Example: a second call for an unchanged file finds Data set and returns the same
            // portal without opening the job. If the file is written in between, the cache clears
            // Data, so translate stays true.
            bool translate = true;
            if (fileCache.Data != null)
            {
                translate = false;
                // The cached portal is shared, so its job's StructureId is overwritten with this
                // instance's value, and another instance with a different ID will overwrite it
                // again.
                if (fileCache.Data.Job.StructureId != this.StructureID)
                {
                    fileCache.Data.Job.StructureId = this.StructureID;
                }
            }

            if (translate)
            {
                using (OfsOutputDataProvider.CreateTimingMessage("Opening Job: " + fileName))
                {
                    bool allowCaching = true;
                    // The reset flag is removed once used, so only the first reopen after
                    // ResetJobCache skips the job-opening cache.
                    if (jobsToResetCache.Contains(fileName))
                    {
                        allowCaching = false;
                        jobsToResetCache.Remove(fileName);
                    }

                    OpenJobOptions openOptions = new OpenJobOptions()
                    {
                        IsMaterialSubstitutionEnabled = false,
                        StructureId = this.StructureID,
                        IsLockFileIgnored = true,
                        UseCacheForJobOpening = allowCaching,
                        JobStyle = Daldaren.ServiceInterfaces.JobStorage.JobUtils.GetJobStyle(fileName)
                    };

                    IServices services = ServicesFactory.Services(null);
                    IViewRouter viewRouter = services.OpenJob("LormeNix.Structure.Reporting.Panel.OfsOutputDataProvider", fileName, openOptions);
                    // The portal is read from the view router before CloseJob is called with the
                    // same caller name and file.
                    fileCache.Data = viewRouter.JobPortalEx();
                    
                    CloseJobOptions closeOptions = new CloseJobOptions();
                    closeOptions.IsLockFileIgnored = true;
                    closeOptions.SuppressEngineNotifications = true;

                    services.CloseJob("LormeNix.Structure.Reporting.Panel.OfsOutputDataProvider", fileName, closeOptions);
                }
            }

            return fileCache.Data;
        }

        public Nullable<Guid> StructureID
        {
            get { return structureID; }
            set { structureID = value; }
        }
    }
}
