/*
 * Loads one project with its order transactions, their structures and categories, and their linked
 * order transactions. It then fills each structure's tracking points with a separate query before
 * passing the transactions to the navigation repository to set history flags. A second query
 * returns active structure tracking point configurations, sorted by group order and then by item
 * order. Every query uses AsNoTracking, so the returned entities are detached and this context
 * will not save edits made to them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectOverview
{
    public class ProjectOverviewRepository : BaseRepository<ProjectOverviewDataContext>, IProjectOverviewRepository
    {
        public ProjectOverviewRepository(ProjectOverviewDataContext dataContext) : base(dataContext)
        {
        }

        public ProjectModel GetProjectByDatabaseId(long databaseId)
        {
            // First throws InvalidOperationException when no project has the id. Because the query
            // is not tracked, the tracking point lists assigned later are plain property sets on
            // detached objects.
            ProjectModel projectModel = DataContext.Projects
                .AsNoTracking()
                .Include(x => x.OrderTransactions.Select(y => y.Structures.Select(z => z.Category)))
                .Include(x => x.OrderTransactions.Select(y => y.LinkedOrderTransactions))
                .First(x => x.DatabaseId == databaseId);

            foreach (OrderTransactionModel orderTransaction in projectModel.OrderTransactions)
            {
                foreach (StructureModel structure in orderTransaction.Structures)
                {
                    // This issues one database query per structure, so cost grows with the number
                    // of structures in the project.
                    FillStructureTrackingPointData(structure);
                }
            }

            // Runs after the tracking points are filled, and receives the same order transaction
            // collection that is returned.
            OrderTransactionNavagationNodeRepository.SetIsHistory(projectModel.OrderTransactions);

            return projectModel;
        }

        public IEnumerable<ConfigureTrackingPointModel> GetStructureTrackingPointConfigurations()
        {
            return DataContext.ConfigureTrackingPoints
                .Where(x => x.IsActive && x.TrackingPointGroup.BusinessObjectType == (short)Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure)
                .OrderBy(x => x.TrackingPointGroup.ListOrder).ThenBy(x => x.ListOrder)
                .AsNoTracking()
                .ToList();
        }

        #region Private Helper Methods

        /// <summary>
        /// Retrieves tracking point data that pretains to the given structure.
        /// </summary>
        private void FillStructureTrackingPointData(StructureModel structure)
        {
            structure.TrackingPoints = DataContext.TrackingPoints
                .Include(x => x.ConfigureTrackingPoint)
                .Where(x => x.OwnerTypeByte == (byte)Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure && x.OwnerDatabaseId == structure.DatabaseId)
                .OrderBy(x => x.ConfigureTrackingPoint.TrackingPointGroup.ListOrder).ThenBy(x => x.ConfigureTrackingPoint.ListOrder)
                .AsNoTracking()
                .ToList();
        }

        #endregion
    }
}
