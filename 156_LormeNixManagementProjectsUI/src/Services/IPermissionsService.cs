/*
 * Answers, as a single yes-or-no check, whether a project-management permission grants a requested
 * privilege.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

    public interface IPermissionsService
    {
        bool HasPermission(ProjectManagementPermission permission, Privilege requestedPrivilege);
    }
}
