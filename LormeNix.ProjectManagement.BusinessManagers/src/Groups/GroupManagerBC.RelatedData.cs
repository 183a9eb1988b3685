using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessLogic.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The transaction and structure of each structure group a project group holds, as the project
    /// group screens (part 182) show them, read by the related group data controller (180).
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// The related data (transaction and structure references and names) of the structure
        /// groups the saved project group holds; none for a project group not saved yet.
        /// </summary>
        public IList<RelatedGroupData> GetRelatedGroupOnlyDataForProjectGroup(ProjectGroup projectGroup)
        {
            if (projectGroup == null || !projectGroup.DatabaseId.HasValue)
            {
                return new List<RelatedGroupData>();
            }

            return new TransactionManager(DAC.DataContext).ExecuteMethodInNonEntityBC<IList<RelatedGroupData>, RelatedGroupDataBC>(
                RelatedGroupDataBC.CustomFunction.GetRelatedGroupOnlyDataForProjectGroup, projectGroup);
        }
    }
}
