/*
 * Declares opening the multi-family setup window and the project planner, with each call reporting
 * its outcome as a ResultInfo.
 */
using System.Collections.Generic;
using System.Windows;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public interface IMultiFamilyDashboardService
    {
        /// <summary>
        /// The Project comes back through an out parameter alongside the ResultInfo, so it is
        /// assigned even when the result is not a success.
        /// </summary>
        ResultInfo OpenSetUpWindow(out Project project);
        ResultInfo OpenProjectPlanner(Dialogs.MultiFamily.ProjectPlannerNode projectNode, List<Dialogs.MultiFamily.ProjectPlannerNode> projectPlannerNodes,
            bool creatingProject, Project project);
    }
}
