/*
 * NewInstance returns the portal's existing manager, or null for a null portal, while
 * CreateInstance builds a new manager on each call.
 */
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.Assistant
{
    public class UDLRManagerFactory
    {
        public static IUDLRManager NewInstance(IJobPortalEx jobPortal)
        {
            return jobPortal != null ? (IUDLRManager)jobPortal.GetUDLRManagerInstance() : null;
        }

        [System.Obsolete("To be used internally by framework only", false)]
        public IUDLRManager CreateInstance(IJobPortalEx jobPortal)
        {
            return new UDLRManager(jobPortal);
        }
    }
}
