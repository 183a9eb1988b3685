using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    /// <summary>
    /// The manager controller of roles.
    /// </summary>
    public class RoleManagerBC : RootEntityManagerBC<Role, RoleManagerBC>
    {
        protected override bool Realize(Role entity)
        {
            return true;
        }
    }
}
