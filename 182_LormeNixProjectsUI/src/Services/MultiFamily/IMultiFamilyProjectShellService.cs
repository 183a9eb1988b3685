/*
 * Declares the same project planner and setup-window calls as the dashboard service, plus an
 * asynchronous reopen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public interface IMultiFamilyProjectShellService
    {
        ResultInfo OpenProjectPlanner(Dialogs.MultiFamily.ProjectPlannerNode projectNode, List<Dialogs.MultiFamily.ProjectPlannerNode> projectPlannerNodes,
            bool creatingProject, Project project);
        ResultInfo OpenSetUpWindow(out Project project);
        /// <summary>
        /// Returns a Task, so callers must await it to know when reopening has finished or whether
        /// it faulted.
        /// </summary>
        Task ReopenProjectPlanner(Project project);
    }
}
