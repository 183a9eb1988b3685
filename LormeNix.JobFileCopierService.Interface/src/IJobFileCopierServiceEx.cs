using System.Collections.Generic;

namespace LormeNix.JobFileCopierService.Interface
{
    /// <summary>
    /// A JobFileCopier*.dll plug-in: when a job is saved under a new name, it copies the files that
    /// belong to the job beside the new file (parts 185 and 266 run every one they find). The truss
    /// counts by name may be null.
    /// </summary>
    public interface IJobFileCopierServiceEx
    {
        void SaveAsNewJob(string sourceFileName, string newFileName, Dictionary<string, int> trusses, bool copyEngineeringJobFiles);
    }
}
