using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Holds the cache of all ProxyJobs used in the given report.
    /// </summary>
    public class ProxyJobCache
    {
        /// <summary>
        /// Keyed by reference id. The dictionary has no locking.
        /// </summary>
        Dictionary<Guid, IJob> cache = new Dictionary<Guid, IJob>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProxyJobCache()
        {

        }

        /// <summary>
        /// Adds a job to the cache.
        /// </summary>
        /// <param name="referenceId">Guid, referenceId, for the entry in the cache.</param>
        /// <param name="job">Ijob, a ProxyJob from OFS.</param>
        public void AddJob(Guid referenceId, IJob job)
        {
            // Dictionary.Add throws on a duplicate reference id, so each id may be added only once
            // until Clear is called.
            cache.Add(referenceId, job);
        }

        /// <summary>
        /// Gets a job from the cache.
        /// </summary>
        public IJob GetJob(Guid referenceId)
        {
            // A missing id returns null rather than throwing.
            if (cache.ContainsKey(referenceId))
            {
                return cache[referenceId];
            }
            return null;
        }

        /// <summary>
        /// Clears the ProxyJobCache
        /// </summary>
        public void Clear()
        {
            cache.Clear();
        }
    }
}
