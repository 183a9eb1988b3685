/*
 * Returns the current user's privilege for a project management permission at a facility by
 * passing both straight to ProjectsController.GetCurrentUserPrivilege.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Projects.UI.Services
{
    public sealed class UserPrivilegeService : IUserPrivilegeService
    {
        public Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Facility facility)
        {
            return ProjectsController.GetCurrentUserPrivilege(permission, facility);
        }
    }
}
