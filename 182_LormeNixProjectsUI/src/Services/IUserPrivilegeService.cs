/*
 * Returns the current user's Privilege for a project management permission within a facility.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Projects.UI.Services
{
	public interface IUserPrivilegeService
	{
		Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Facility facility);
	}
}
