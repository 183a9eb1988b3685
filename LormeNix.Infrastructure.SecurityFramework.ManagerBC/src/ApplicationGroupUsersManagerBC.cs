using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    /// <summary>
    /// The manager controller of the users of application groups.
    /// </summary>
    public class ApplicationGroupUsersManagerBC : RootEntityManagerBC<ApplicationGroupUsers, ApplicationGroupUsersManagerBC>
    {
        protected override bool Realize(ApplicationGroupUsers entity)
        {
            return true;
        }
    }
}
