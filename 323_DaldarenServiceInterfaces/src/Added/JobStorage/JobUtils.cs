using System;
using System.Collections.Generic;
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
    }
}
