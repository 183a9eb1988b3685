/*
 * Fetches a single item navigation node by its Guid from the navigation data context.
 */
using System;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
    public sealed class ItemNavigationNodeRepository : BaseRepository<NavigationDataContext>, IItemNavigationNodeRepository
    {
        public ItemNavigationNodeRepository(NavigationDataContext context) : base(context)
        {
        }

        public IItemNavigationNode GetItemNavigationNode(Guid id)
        {
            // Returns null when no node has that id; if several match, the first one the database
            // returns is taken.
            return DataContext.ItemNavigationNodes.FirstOrDefault(x => x.Id == id);
        }
    }
}
