using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The portal of the job a view router shows. The router contract is in Shared.dll (part 325),
    /// below the portal contracts, so the portal is read here: the program's view routers are
    /// IViewRouterEx, which hold it.
    /// </summary>
    public static class ViewRouterExtensions
    {
        public static IJobPortalEx JobPortalEx(this IViewRouter viewRouter)
        {
            return (viewRouter as IViewRouterEx)?.JobPortal;
        }

        public static IJobPortal JobPortal(this IViewRouter viewRouter)
        {
            return viewRouter.JobPortalEx();
        }
    }
}
