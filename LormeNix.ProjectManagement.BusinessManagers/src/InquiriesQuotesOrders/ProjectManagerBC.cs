using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of projects, which the management common UI (part 150) reads a
    /// project through.
    /// </summary>
    public partial class ProjectManagerBC : RootEntityManagerBC<Project, ProjectManagerBC>, IProjectManagerBC
    {
        protected override bool Realize(Project entity)
        {
            return true;
        }
    }
}
