using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    /// <summary>
    /// The manager controller of application groups.
    /// </summary>
    public class ApplicationGroupManagerBC : RootEntityManagerBC<ApplicationGroup, ApplicationGroupManagerBC>
    {
        protected override bool Realize(ApplicationGroup entity)
        {
            return true;
        }
    }
}
