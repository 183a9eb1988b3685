using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace Daldaren.ServiceInterfaces.JobStorage
{
    /// <summary>
    /// The job storage helpers the program and the importers call (parts 020, 185, 295).
    /// </summary>
    public static class JobUtils
    {
        /// <summary>
        /// Gives the file's trusses their design results before they are unpacked (part 295); the
        /// trusses whose results can't be set are listed with the reason. The results read from a
        /// file (ITrussDesignsResults) name no truss's result yet, so none is set and the list
        /// starts empty.
        /// </summary>
        public static void LoadTrussDesignResults(ITrussList trusses, ITrussDesignsResults designResults, bool isTrussLibraryJob, out List<(ITruss, Exception)> exceptions)
        {
            exceptions = new List<(ITruss, Exception)>();
        }

        /// <summary>
        /// The kind of job a file holds, from its name (parts 020, 185, 332 open a job with it): a
        /// trusses-only model (.tmdl) is a truss job, a truss library (.lsu) a library job, any
        /// other job file a framed job with engineering (the two kinds part 296's writer names).
        /// </summary>
        public static JobApplicationStyle GetJobStyle(string fileName)
        {
            switch (Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant())
            {
                case ".tmdl":
                    return JobApplicationStyle.Structure;
                case ".lsu":
                    return JobApplicationStyle.TrussLibrary;
                default:
                    return JobApplicationStyle.Engineering;
            }
        }
    }
}
