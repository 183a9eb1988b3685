using System;
using System.Collections.Generic;
using LormeNix.Settings;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's job: what the crash recovery reads of it (its file, name, ids and
    /// style) and the portals that show it. Only these members are written so far.
    /// </summary>
    public class JobBase
    {
        private readonly List<JobPortal> jobPortals = new List<JobPortal>();

        public Guid ID { get; set; }

        public string Name { get; set; }

        /// <summary>The job's file; a reload of the same file moves it aside first.</summary>
        public string FullPath { get; set; }

        public Guid? StructureId { get; set; }

        public JobApplicationStyle JobStyle { get; set; }

        /// <summary>The portals that have the job open.</summary>
        public IList<JobPortal> JobPortals => jobPortals;
    }

    /// <summary>
    /// A job of the structure program (the kind the crash recovery reloads).
    /// </summary>
    public class Job : JobBase
    {
    }
}
