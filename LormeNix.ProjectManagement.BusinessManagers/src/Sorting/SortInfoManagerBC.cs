using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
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
        /// <summary>
        /// The sort information of the children of the type under the parent entity, with items and
        /// sets where asked.
        /// </summary>
        public static IEnumerable<SortInfo> GetSortInfoForChildrenOfEntity(long parentDbId, Type parentType, Type childType, bool includeItemsAndSets)
        {
            return (IEnumerable<SortInfo>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SortInfoBC.CustomFunction.GetSortInfoForChildrenOfEntity, typeof(SortInfo), parentDbId, parentType, childType, includeItemsAndSets);
        }

        /// <summary>
        /// Stores the sort information; the broken rules of a failure are given back.
        /// </summary>
        public static IList<BrokenRule> SaveSortInfo(IEnumerable<SortInfo> sortInfo)
        {
            return (IList<BrokenRule>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SortInfoBC.CustomFunction.SaveSortInfo, typeof(SortInfo), sortInfo);
        }

        /// <summary>
        /// Deletes the sort information; the broken rules of a failure are given back.
        /// </summary>
        public static IList<BrokenRule> DeleteSortInfo(IEnumerable<SortInfo> sortInfo)
        {
            return (IList<BrokenRule>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SortInfoBC.CustomFunction.DeleteSortInfo, typeof(SortInfo), sortInfo);
        }
    }
}
