/*
 * Static entry point that creates, finds, rekeys and removes the in-memory job containers held by
 * one shared JobManager. AddNewJob replaces any container with the same ID. Outside the viewer
 * application, GetJob also points the materials API at the job's facility.
 */
using System;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.JobManSettings;
using LormeNix.Settings;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.ModeledTruss;

namespace LormeNix.Engineering.JobManager
{
    public static class JobDAC
    {
        #region PrivateMembers_ClassVariables
        private static JobManager _jobManager;
        /// <summary>
        /// Created on first access and shared by every call on this class.
        /// </summary>
        private static JobManager Manager
        {
            get
            {
                if (_jobManager == null)
                {
                    _jobManager = new JobManager();
                }
                return _jobManager;
            }
        }
        #endregion

        #region PublicFunc

        /// <summary>
        /// Adds a new engineering job .
        /// </summary>
        /// <param name="jobSettingsContainer">The settings of the job.</param>
        /// <returns>A boolean value representing the success/failure of the job addition</returns>
        public static bool AddNewJob(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, IJob globalJob, JobCleanupInformation jobCleanupInformation)
        {
            // Returns false without changes when the settings ID is empty. An existing container
            // with that ID is removed first, because AddJob rejects duplicate IDs.
            bool successfulAddition = false;
            if (jobSettingsContainer.Id != Guid.Empty)
            {
                JobContainer jobContainer = Manager.GetJob(jobSettingsContainer.Id);
                if (jobContainer != null)
                {
                    //remove the job container if it already exists
                    Manager.RemoveJob(jobContainer);
                }

                //add a new JobContainer
                JobContainer newJobContainer;

                // Without a global job the second constructor is used, which builds its own
                // facility and does not register the invalidation handler.
                if(globalJob == null)
                {
                    newJobContainer = new JobContainer(jobSettingsContainer, jobCleanupInformation);
                }
                else
                {
                    newJobContainer = new JobContainer(jobSettingsContainer, globalJob, jobCleanupInformation);
                }


                if(newJobContainer != null)
                {
                    Manager.AddJob(newJobContainer);
                    successfulAddition = true;
                }
            }

            return successfulAddition;
        }
        #region Utility Functions
        /// <summary>
        /// False when no container has the ID or the removal fails.
        /// </summary>
        public static bool RemoveJob(Guid jobID)
        {
            JobContainer jobToRemove = Manager.GetJob(jobID);

            return jobToRemove != null && Manager.RemoveJob(jobToRemove);
        }

        /// <summary>
        /// Rekeys the existing container in place, so afterwards it is found only by the new ID.
        /// </summary>
        public static bool OnJobSaveAs(Guid formerJobId, Guid savedAsJobID)
        {
            JobContainer job = Manager.GetJob(formerJobId);

            if (job != null)
            {
                job.ID = savedAsJobID;
                return true;
            }

            return false;
        }  
        #endregion


        /// <summary>
        /// Gets the job based on the unique ID passed in.
        /// </summary>
        /// <param name="jobID">The unique ID for this job.</param>
        /// <returns>
        /// A Job object that is in memory for this active session
        /// </returns>
        public static JobContainer GetJob(Guid jobID)
        {
            JobContainer job = null;
            // An empty ID gives null without searching.
            if (jobID != Guid.Empty)
            {
                job = Manager.GetJob(jobID);
            }

            // Fetching a job also sets the materials API facility to the job's facility, falling
            // back to the first facility when its ID is not found; the viewer application skips
            // this.
            if (job != null && !ApplicationSettings.IsViewerApplication)
            {
                var facilities = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetFacilities();
                EngMaterialApi.Instance.Facility = facilities.FirstOrDefault(f => f.Id == ((IJob)job).FacilityId);
                if (EngMaterialApi.Instance.Facility == null)
                {
                    EngMaterialApi.Instance.Facility = facilities.FirstOrDefault();
                }
            }

            return job;
        }
        #endregion
    }
}
