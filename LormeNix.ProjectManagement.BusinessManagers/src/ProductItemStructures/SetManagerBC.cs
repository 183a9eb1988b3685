using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of sets.
    /// </summary>
    public partial class SetManagerBC : RootEntityManagerBC<Set, SetManagerBC>
    {
        protected override bool Realize(Set entity)
        {
            return true;
        }

        /// <summary>
        /// The items of a set.
        /// </summary>
        public EntityCollection<Item> GetItems(Set set)
        {
            return set.GetItems();
        }
    }
}
