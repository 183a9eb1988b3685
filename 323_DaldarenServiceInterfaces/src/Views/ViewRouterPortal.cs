using Daldaren.ServiceInterfaces;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The portal of the job a view router shows. The router contract is in Shared.dll (part 325),
    /// below the portal contracts, so the portal is read here: the program's view routers are
    /// IViewRouterEx, which hold it.
    /// </summary>
    public static class ViewRouterPortal
    {
        public static IJobPortalEx JobPortalEx(this IViewRouter viewRouter)
        {
            return (viewRouter as IViewRouterEx)?.JobPortal;
        }

        /// <summary>
        /// The job's full portal (the program saves the job and asks its save state through it).
        /// </summary>
        public static IJobPortalEx JobPortal(this IViewRouter viewRouter)
        {
            return viewRouter.JobPortalEx();
        }
    }
}
