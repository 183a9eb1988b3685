/*
 * Keeps a per-job record of the mask last saved for each view, in a static dictionary keyed by job
 * path that lives as long as the process. Setting replaces an entry, getting looks it up, and
 * ClearJobInfo drops a whole job.
 */
using MacroHelpers.UserTest;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Collections.Generic;

namespace MacroHelpers.Helpers
{
    public static class VisibilityHelper
    {
        private static Dictionary<string, List<JobSwitchInfo>> savedInfo = new Dictionary<string, List<JobSwitchInfo>>();

        public static Mask GetSwitchMaskForJob(string jobPath, ViewType view)
        {
            if (savedInfo.ContainsKey(jobPath))
            {
                foreach (var switchInfo in savedInfo[jobPath])
                {
                    if (switchInfo.ViewType == view)
                    {
                        return switchInfo.Mask;
                    }
                }
            }

            // Sentinel returned when the job has no entry for this view.
            return (Mask)(-1);
        }

        public static void SetSwitchMaskForJob(string jobPath, ViewType view, Mask mask)
        {
            List<JobSwitchInfo> switches;
            if (savedInfo.ContainsKey(jobPath))
            {
                switches = savedInfo[jobPath];
            }
            else
            {
                switches = new List<JobSwitchInfo>();
                savedInfo[jobPath] = switches;
            }

            // Removing any earlier entry for the view keeps at most one entry per view, so the
            // lookup's first match is the latest mask.
            for (int i = 0; i < switches.Count; i++)
            {
                if (switches[i].ViewType == view)
                {
                    switches.RemoveAt(i);
                    break;
                }
            }

            switches.Add(new JobSwitchInfo(view, mask, jobPath));
        }

        /// <summary>
        /// Forgets every saved view mask for the job; unknown paths are ignored.
        /// </summary>
        public static void ClearJobInfo(string jobPath)
        {
            if (savedInfo.ContainsKey(jobPath))
            {
                savedInfo.Remove(jobPath);
            }
        }
    }
}
