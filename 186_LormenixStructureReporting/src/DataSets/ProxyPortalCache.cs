/*
 * Keeps opened job portals keyed by job reference ID, so each reference is opened through
 * ReferencesManager at most once until Clear is called. Later calls return the stored portal and
 * ignore the portal argument, and Clear makes the next call open the portal again.
 */
using System;
using System.Collections.Generic;
using Daldaren.EntityManager.References;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class ProxyPortalCache
    {
        Dictionary<Guid, IJobPortalEx> cache;

        public ProxyPortalCache()
        {
            cache = new Dictionary<Guid, IJobPortalEx>();
        }

        public IJobPortalEx GetJobPortal(JobReferenceEntity jobReference, IJobPortalEx portal)
        {
            if (cache.ContainsKey(jobReference.ID))
            {
                return cache[jobReference.ID];
            }
            // Whatever portal the manager hands back is stored, so a later call with the same ID
            // returns it without opening it again.
            IJobPortalEx jobPortal = OpenJobPortal(jobReference, portal);
            cache.Add(jobReference.ID, jobPortal);

            return jobPortal;
        }

        private IJobPortalEx OpenJobPortal(JobReferenceEntity jobReference, IJobPortalEx portal)
        {
            IJobPortalEx jobPortal = null;
            ReferencesManager.GetReferenceJobPortal(portal, jobReference, out jobPortal);
            return jobPortal;
        }

        public void Clear()
        {
            this.cache.Clear();
        }
    }
}
