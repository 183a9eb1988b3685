using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Copies of every stored application group, to edit without touching the cached ones until saved.
        /// </summary>
        public List<ApplicationGroup> CloneGroups()
        {
            return GetAllItems().Cast<ApplicationGroup>().Select(group => (ApplicationGroup)group.Clone()).ToList();
        }
    }
}
