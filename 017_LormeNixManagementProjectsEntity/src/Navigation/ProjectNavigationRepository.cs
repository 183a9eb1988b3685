using System;
using System.Collections.Generic;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Facility;
using LormeNix.ProjectManagement.BusinessEntities.Enums;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
    /// <summary>
    /// Reads project navigation nodes with their order transactions, structures, sync versions and
    /// plant assignments loaded together, and marks historic orders before returning any project.
    /// </summary>
    public sealed class ProjectNavigationRepository : BaseRepository<NavigationDataContext>, IProjectNavigationRepository
    {
        public ProjectNavigationRepository(NavigationDataContext context) : base (context)
        {
            
        }
        
        /// <summary>
        /// Only active projects are initially loaded from the database.
        /// </summary>
        /// <returns></returns>
        public ICollection<IProjectNavigationNode> GetAllActiveProjects( )
        {
            // The Include paths pull the whole order and structure tree in this one query. The
            // nested paths also load the levels above them, so a shorter path can be dropped
            // without losing data. A path dropped from all of them leaves that data unloaded when
            // the node is built.
            var activeProjectList = DataContext.ProjectNavigationNodes
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .Include(x => x.OrderTransactions.Select(y => y.Structures))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.SyncVersion)))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.FacilityReferences.Select(i => i.Facility))))
                .Where(x=>x.IsActive)
                .AsEnumerable()
                .Cast<IProjectNavigationNode>()
                .ToList();

            // Historic marking runs only after the list is materialised, because it works on the
            // loaded order transactions. An empty list returns an empty collection.
            foreach (var project in activeProjectList)
            {
                SetIsHistory(project);
            }
            return activeProjectList;
        }

        /// <summary>
        /// Get the attachments folder path for project identified by the datbase Id.
        /// </summary>
        /// <param name="databaseId"></param>
        /// <returns></returns>
        public string GetAttachmentsPath(long databaseId)
        {
            // No Include here, because only the attachment path is read.
            var parentNode = DataContext.ProjectNavigationNodes
                .FirstOrDefault(x => x.DatabaseId == databaseId);

            // If we don't have a project let's just get the homeless attachments folder via the null path.
            return parentNode?.AttachmentPath?.FullPath;
        }
        
        /// <summary>
        /// Get a project.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IProjectNavigationNode GetProjectNavigationNode(Guid id)
        {
            // FirstOrDefault yields null when no project matches. SetIsHistory passes that null
            // through to the caller.
            return SetIsHistory(DataContext.ProjectNavigationNodes
                .Include(x => x.Facility)
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .Include(x => x.OrderTransactions.Select(y => y.Structures))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.SyncVersion)))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.FacilityReferences.Select(i => i.Facility))))
                .Where(x => x.Id == id)
                .FirstOrDefault());
        }
        
        /// <summary>
        /// Get a project by it's order transaction Id.
        /// </summary>
        /// <param name="orderTransactionId">Legacy PackageEntity.</param>
        /// <returns></returns>
        public IProjectNavigationNode GetProjectNavigationNodeByOrderTransactionId(Guid orderTransactionId)
        {
            return SetIsHistory(DataContext.ProjectNavigationNodes
                .Include(x => x.Facility)                
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .Include(x => x.OrderTransactions.Select(y => y.Structures))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.SyncVersion)))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.FacilityReferences.Select(i => i.Facility))))
                .Where(x => x.OrderTransactions.Any(y => y.Id == orderTransactionId))
                .FirstOrDefault());
        }

        /// <summary>
        /// Called when fabricate publishes a job.
        /// </summary>
        /// <param name="structureId">Legacy PackageEntity.</param>
        /// <returns></returns>
        public IProjectNavigationNode GetProjectNavigationNodeByStructureId(Guid structureId)
        {
            return SetIsHistory(DataContext.ProjectNavigationNodes
                .Include(x => x.Facility)                
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .Include(x => x.OrderTransactions.Select(y => y.Structures))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.SyncVersion)))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.FacilityReferences.Select(i => i.Facility))))
                .Where(x => x.OrderTransactions.Any(y => y.Structures.Any(z => z.Id == structureId)))
                .FirstOrDefault());
        }
        
        /// <summary>
        /// Called when an item is setup to view or room list view.
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public IProjectNavigationNode GetProjectNavigationNodeByItemId(Guid itemId)
        {
            // The item is read in its own query first, and only its ParentDbId is used below. That
            // value matches a structure's DatabaseId, not its Guid Id.
            var item = DataContext.ItemNavigationNodes.FirstOrDefault(x => x.Id == itemId);
            if (item == null)
            {
                return null;
            }
            return SetIsHistory(DataContext.ProjectNavigationNodes
                .Include(x => x.Facility)
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .Include(x => x.OrderTransactions.Select(y => y.Structures))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.SyncVersion)))
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.FacilityReferences.Select(i => i.Facility))))
                // The top level structure in the Order Transaction references the same global package entity record as the item
                // so we are pulling items by the parent, i.e. top level, structures id. The Navigation item gets attached
                // to the NavigationParent object so we have to get it just in case we are offline.
                .Where(x => x.OrderTransactions.Any(y => y.Structures.Any(z => z.DatabaseId == item.ParentDbId)))
                .FirstOrDefault());
        }
        
        /// <summary>
        /// Marks historic order transactions on a loaded project and returns the same instance, so
        /// it can wrap a query result directly.
        /// </summary>
        private IProjectNavigationNode SetIsHistory(IProjectNavigationNode project)
        {
            // A missing project is returned as null rather than raising, which keeps every
            // lookup's not-found result null.
            if (project == null)
            {
                return null;
            }
            // The order transactions are reached through the node's Children, seen as a parent of
            // OrderTransactionModel. The shared marking logic then runs over all of them at once.
            OrderTransactionNavagationNodeRepository.SetIsHistory(((IParentNavigationNode<OrderTransactionModel>)project).Children);
            return project;
        }
    }
}
