using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessLogic.Sorting;

namespace LormeNix.ProjectManagement.BusinessManagers.Sorting
{
    /// <summary>
    /// The manager of sort information (which is no entity), over the sort information controller.
    /// </summary>
    public static class SortInfoManagerBC
    {
        /// <summary>
        /// The sort information of a project, with its items and sets where asked.
        /// </summary>
        public static IEnumerable<SortInfo> GetSortInfoForProject(long projectDbId, bool includeItemsAndSets)
        {
            return (IEnumerable<SortInfo>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SortInfoBC.CustomFunction.GetSortInfoForProject, typeof(SortInfo), projectDbId, includeItemsAndSets);
        }
    }
}
