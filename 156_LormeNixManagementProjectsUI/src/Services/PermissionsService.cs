/*
 * Answers whether the current user holds a requested privilege for a project-management permission
 * at the facility currently selected in navigation. It asks the security API for the user's
 * privilege there and tests the result bitwise.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using System;
    using LormeNix.Management.ApplicationFramework.Services;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.ProjectManagement.UI.Resources.Strings;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Services.Dialogs;

    public sealed class PermissionsService : IPermissionsService
    {
        private readonly INavigationSelectionService _selectionService;

        public PermissionsService(
            INavigationSelectionService selectionService)
        {
            _selectionService = selectionService;
        }

        public bool HasPermission(ProjectManagementPermission permission, Infrastructure.Entity.Privilege requestedPrivilege)
        {
            Guid facilityId = _selectionService.Facility.Id;

            var privilege = LormeNix.Common.SecurityLogic.SecurityLogicAPI.GetCurrentUserPrivilege(permission, facilityId);
            // HasFlag is true only when every bit of requestedPrivilege is set, and a zero value
            // always passes.
            return privilege.HasFlag(requestedPrivilege);
        }
    }
}
