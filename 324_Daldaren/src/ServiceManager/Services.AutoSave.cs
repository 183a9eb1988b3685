using System;
using System.Diagnostics;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The autosave of the open jobs, done in the program's idle time (part 020's main frame asks
    /// for it on each idle pass and shows the time to the next), and the plain close of a job.
    /// </summary>
    public partial class Services
    {
        private readonly Stopwatch autoSaveClock = Stopwatch.StartNew();

        /// <summary>
        /// The open jobs' portals that changed since their last autosave copy.
        /// </summary>
        private IJobPortalEx[] JobsReadyForAutoSave()
        {
            return openedJobs.Select(job => (job.ViewRouter as IViewRouterEx)?.JobPortal)
                .Where(portal => portal != null && portal.AutoSaveReady)
                .Distinct()
                .ToArray();
        }

        private static bool AutoSaveOn
        {
            get { return ProgramSettings.SaveProperties == null || ProgramSettings.SaveProperties.AutoSave; }
        }

        private static int AutoSaveIntervalSeconds
        {
            get { return (ProgramSettings.SaveProperties?.AutoSaveIntervalMinutes ?? 10) * 60; }
        }

        /// <summary>
        /// When the autosave is on, its interval has passed and the program is idle, writes the
        /// autosave copy of each changed job (a copy written clears its job's readiness) and starts
        /// the interval again.
        /// </summary>
        public void OnIdleProcessing()
        {
            if (!AutoSaveOn || autoSaveClock.Elapsed.TotalSeconds < AutoSaveIntervalSeconds || GetIdleTime() == 0)
                return;
            foreach (IJobPortalEx portal in JobsReadyForAutoSave())
            {
                if (SaveJobBackup(portal))
                    portal.AutoSaveReady = false;
            }
            autoSaveClock.Restart();
        }

        /// <summary>
        /// The seconds to the next autosave (negative when it is overdue), or int.MaxValue when the
        /// autosave is off or no job changed; an overdue autosave is held up (isAutosaveImportant)
        /// while the program is busy.
        /// </summary>
        public int GetAutoSaveTime(out bool isAutosaveImportant)
        {
            isAutosaveImportant = false;
            if (!AutoSaveOn || JobsReadyForAutoSave().Length == 0)
                return int.MaxValue;
            int remaining = AutoSaveIntervalSeconds - (int)autoSaveClock.Elapsed.TotalSeconds;
            isAutosaveImportant = remaining <= 0 && GetIdleTime() == 0;
            return remaining;
        }

        public void CloseJob(string appID, string fileName)
        {
            CloseJob(appID, fileName, new CloseJobOptions());
        }
    }
}
