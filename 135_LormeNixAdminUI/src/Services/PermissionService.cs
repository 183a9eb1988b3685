using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Shared;
using LormeNix.Common.UI.Services;
using LormeNix.Common.BusinessLogic;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using Role = LormeNix.Infrastructure.SecurityFramework.Entity.Role;
using Unity;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Builds selectable permission lists, opens permission, role and e-mail dialogs, and answers
    /// maintenance mode questions about users.
    /// </summary>
    public sealed class PermissionService : DialogService
    {
        /// <summary>
        /// Privileges of which at least one must be valid for a permission to be offered for selection.
        /// </summary>
        private const int GrantablePrivilegesMask = 4371;

        private readonly IUnityContainer _container;

        public PermissionService(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Returns true if the permission is supported by project groups.
        /// </summary>
        public static bool IsProjectGroupPermission(Guid permissionId)
        {
            // Only the two permission ids in _projectGroupPermissionIds count as project group
            // permissions.
            return _projectGroupPermissionIds.Any(x => x == permissionId);
        }

        /// <summary>
        /// Used to show the permission selection list dialog.
        /// </summary>
        public IEnumerable<PermissionSelectionDisplayModel> ShowPermissionSelectionListDialog()
        {
            var dialog = _container.Resolve<PermissionSelectionListView>();
            // A null AvailablePermissionIds is passed through unchanged;
            // GetAllPermissionsAsDisplayModels treats null as no license restriction.
            dialog.ViewModel.Initialize(ManagementLicenseManager.Instance.AvailablePermissionIds);
            dialog.Owner = FindActiveWindow();
            var result = dialog.ShowDialog();
            // A cancelled or closed dialog yields an empty list, never null, so callers can
            // enumerate without a check.
            return result != null && result.Value ?
                 dialog.ViewModel.SelectedItems.ToList() :
                 new List<PermissionSelectionDisplayModel>();
        }


        /// <summary>
        /// Used to show the role selection list dialog.
        /// </summary>
        public IEnumerable<Role> ShowRoleSelectionListDialog()
        {
            var dialog = _container.Resolve<RoleSelectionListWindow>();
            dialog.Owner = FindActiveWindow();
            var result = dialog.ShowDialog();
            return result != null && result.Value ?
                 dialog.ViewModel.SelectedItems.ToList() :
                 new List<Role>();
        }

        /// <summary>
        /// Used to show the add e-mail address dialog. The entered address is added to the registered e-mails.
        /// </summary>
        public bool ShowAddEmailDialog(ICollection<string> registeredEmails)
        {
            var dialog = _container.Resolve<AddEmailAddressWindow>();
            // The view model receives the same collection that is added to below, so it sees the
            // addresses already registered.
            dialog.ViewModel.RegisteredEmails = registeredEmails;
            dialog.Owner = FindActiveWindow();
            var result = dialog.ShowDialog();
            if (result != null && result.Value)
            {
                // The collection is changed only when the dialog was confirmed.
                registeredEmails.Add(dialog.ViewModel.EmailAddress);
            }
            return result != null && result.Value;
        }

        /// <summary>
        /// Returns true if the permission is facility depending.
        /// </summary>        
        public static bool IsFacilityPermission(PermissionEntity permissionEntity)
        {
            var isFacilityPermission = false;
            if (permissionEntity != null)
            {
                var permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permissionEntity.Id);
                // A permission is facility dependent when at least one valid facility id is
                // registered for it; an unregistered permission gives false.
                isFacilityPermission = permission?.ValidFacilitiesIds != null && permission.ValidFacilitiesIds.Any();
            }
            return isFacilityPermission;
        }

        /// <summary>
        /// Function to return a facility id if current permission is a facility depending
        /// </summary>
        public static Guid? GetQualifier(PermissionEntity permissionEntity, Guid facilitiesId)
        {
            Guid? qualifierId = null;
            if (permissionEntity != null)
            {

                var permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(permissionEntity.Id);
                if (permission?.ValidFacilitiesIds != null)
                {
                    // Returns facilitiesId itself when it is among the valid facilities, else
                    // null; each id is lifted to Guid? so that no match gives null rather than
                    // Guid.Empty.
                    qualifierId = permission.ValidFacilitiesIds.Where(qu => qu == facilitiesId).Select(qu => (Guid?)qu).FirstOrDefault();
                }
            }
            return qualifierId;


        }

        /// <summary>
        /// Function to return the permission privilege of the list that matches the permission, facility and dynamic owner
        /// </summary>
        public static PermissionPrivilege SearchingPermissionPrivilege(IList<PermissionPrivilege> targetList, PermissionEntity permissionEntity, Guid? facilitiesId, Guid? dynamicOwnerId)
        {
            PermissionPrivilege result = null;
            if (targetList != null && permissionEntity != null)
            {
                // With both ids given, both must match exactly.
                if (dynamicOwnerId.HasValue && facilitiesId.HasValue)
                {
                    result = targetList.FirstOrDefault(pp => (pp.PermissionEntityId.Equals(permissionEntity.Id) && (pp.FacilitiesId.HasValue && pp.FacilitiesId.Equals(facilitiesId)) && (pp.DynamicEntityId.HasValue && pp.DynamicEntityId.Equals(dynamicOwnerId))));
                }
                else
                {
                    // Otherwise a missing id on the search side matches only entries that also
                    // lack it, and a given id must match exactly.
                    result = targetList.FirstOrDefault(pp => (pp.PermissionEntityId.Equals(permissionEntity.Id) && ((!dynamicOwnerId.HasValue && !pp.DynamicEntityId.HasValue) || (pp.DynamicEntityId.HasValue && pp.DynamicEntityId.Equals(dynamicOwnerId))) && ((!facilitiesId.HasValue && !pp.FacilitiesId.HasValue) || (pp.FacilitiesId.HasValue && pp.FacilitiesId.Equals(facilitiesId)))));
                }
            }
            return result;
        }

        public IList<PermissionSelectionDisplayModel> GetAllPermissionsAsDisplayModels(bool useProjectGroups)
        {
            var permissionManager = ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>();
            var permissions = ManagementLicenseManager.Instance.AvailablePermissionIds != null ?
                              permissionManager.GetSpecifiedPermissionEntities(ManagementLicenseManager.Instance.AvailablePermissionIds) :
                              permissionManager.GetAllPermissionEntities();
            // The second OrderBy replaces the first ordering rather than refining it, so the list
            // is sorted by DisplayName and ties keep their functional area order.
            return ProcessPermissionsForDisplayModels(permissions, true, null, null, null, useProjectGroups).OrderBy(p => p.FunctionalAreaResourceKey).OrderBy(p => p.DisplayName).ToList();
        }

        /// <summary>
        /// functionalAreaResourceKeys and keyHeadersMapper are filled in place; they are used only
        /// when both are non-null and baseHeaders is given.
        /// </summary>
        public static List<PermissionSelectionDisplayModel> ProcessPermissionsForDisplayModels(IEnumerable<PermissionEntity> permissions, bool ignoreMaintenanceMode, List<string> functionalAreaResourceKeys,
            PermissionSelectionListHeaders baseHeaders, Dictionary<string, PermissionSelectionListHeaders> keyHeadersMapper, bool useProjectGroups)
        {
            var selectablePermissions = new List<PermissionSelectionDisplayModel>();
            var transactionStatusManager = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();
            foreach (var p in permissions)
            {
                var permissionDefinition = SecurityAPI.Instance.GetConsumerRegisteredPermission(p.Id);
                // The mask test keeps only permissions whose valid privileges share at least one
                // bit with GrantablePrivilegesMask.
                if (permissionDefinition != null && ((int)permissionDefinition.ValidPrivileges & GrantablePrivilegesMask) != 0) //only permissions that support Grant
                {
                    // With ignoreMaintenanceMode set, the system (maintenance mode) permission is
                    // left out of the list.
                    if (!ignoreMaintenanceMode || !SecurityAPI.Instance.IsSystemPermissionId(p.Id))
                    {
                        // Project group permissions are shown only when project groups are in use.
                        if (useProjectGroups || !IsProjectGroupPermission(p.Id))
                        {
                            // Headers are copied per permission so that replacing them below never
                            // changes baseHeaders.
                            var headers = baseHeaders == null ? null : new PermissionSelectionListHeaders(baseHeaders.NameHeader, baseHeaders.GroupNameHeader, baseHeaders.HideSpecificDynamicColumns);
                            if (!string.IsNullOrEmpty(permissionDefinition.EntityTypeName)) //this permission has need for dynamic privilege permission models
                            {

                                List<Guid> dynamicIds;
                                // For this permission the owners are the secure transaction
                                // statuses, read through the transaction status manager, instead
                                // of the general dynamic owner lookup.
                                if (permissionDefinition.PermissionID == _orderTransactionStatusesPermissionId)
                                {
                                    dynamicIds = new List<Guid>();
                                    foreach (var orderTransactionStatus in transactionStatusManager.GetAllItems().OfType<TransactionStatus>().ToList().Where(x => x.IsSecure))
                                    {
                                        // The Contains check keeps each status id once even when
                                        // GetAllItems returns it more than once.
                                        if (!dynamicIds.Contains(orderTransactionStatus.Id))
                                            dynamicIds.Add(orderTransactionStatus.Id);
                                    }
                                }
                                else
                                {
                                    dynamicIds = SecurityAPI.Instance.GetAllDynamicPrivilegeOwnersIdForPermission(
                                        permissionDefinition.EntityTypeName, true).ToList();
                                }

                                var dynamicManager = ManagerBCMapper.Instance.GetManagerBC(permissionDefinition.EntityTypeName) as ISecureEntitiesModelProvider;
                                // Entity types whose manager does not provide secure entity models
                                // contribute no entries.
                                if (dynamicManager != null)
                                {
                                    var model = dynamicManager.GetModelForSecureEntitiesDisplay(dynamicIds);

                                    // Manager headers replace the base ones only when both the
                                    // name and group name headers are non-blank.
                                    if (headers != null && !string.IsNullOrWhiteSpace(model.HeaderName) && !string.IsNullOrWhiteSpace(model.GroupHeaderName))
                                    {
                                        //the manager provided a column header for the name and group name that we can use instead of showing the baseHeaders (which are really 
                                        //here to just help the UI to display something nice if the manager doesn't need to change the column headers.
                                        //This is important to communicate to the user what they are selecting.
                                        headers = new PermissionSelectionListHeaders(model.HeaderName, model.GroupHeaderName, true);
                                    }

                                    foreach (var dynamicInfo in model.SecureEntities)
                                    {
                                        var selectableModel = new PermissionSelectionDisplayModel(permissionDefinition.PermissionID, dynamicInfo.Value.Name,
                                            dynamicInfo.Value.GroupName, dynamicInfo.Value.Description, permissionDefinition.FunctionalAreaResourceKey,
                                            dynamicInfo.Key, permissionDefinition.ValidPrivileges);

                                        // Contains relies on PermissionSelectionDisplayModel
                                        // equality to skip duplicates.
                                        if (!selectablePermissions.Contains(selectableModel))
                                        {
                                            selectablePermissions.Add(selectableModel);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var name = GlobalResources.GetString(permissionDefinition.PermissionResourceKey, CultureInfo.CurrentCulture);
                                // Falls back to the raw resource key so the entry never shows an
                                // empty name.
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = permissionDefinition.PermissionResourceKey;
                                }

                                var selectableModel = new PermissionSelectionDisplayModel(permissionDefinition.PermissionID, name, string.Empty, p.Description, permissionDefinition.FunctionalAreaResourceKey, null, permissionDefinition.ValidPrivileges);

                                if (!selectablePermissions.Contains(selectableModel))
                                {
                                    selectablePermissions.Add(selectableModel);
                                }
                            }

                            // Each functional area is mapped to the headers of its first
                            // permission; later permissions in the same area do not change them.
                            if (keyHeadersMapper != null && functionalAreaResourceKeys != null && headers != null && !functionalAreaResourceKeys.Contains(permissionDefinition.FunctionalAreaResourceKey))
                            {
                                functionalAreaResourceKeys.Add(permissionDefinition.FunctionalAreaResourceKey);
                                if (!keyHeadersMapper.Keys.Contains(permissionDefinition.FunctionalAreaResourceKey))
                                {
                                    keyHeadersMapper.Add(permissionDefinition.FunctionalAreaResourceKey, headers);
                                }
                            }
                        }
                    }
                }
            }

            return selectablePermissions;
        }

        /// <summary>
        /// Used to determine if the given user has the maintenance mode permission granted.
        /// </summary>
        /// <param name="user">user to check agains.</param>
        public bool DoesUserPermissionHaveMaintenanceModePermission(User user)
        {
            // Only permissions granted directly to the user are checked here; roles are not.
            return user.UserPermissionPrivileges.Any(upp => upp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId);
        }

        /// <summary>
        /// Used to determine if the given user's role has the maintenance mode permission granted.
        /// </summary>
        /// <param name="user">User to check against.</param>
        public bool DoesUserRoleContainMaintenanceModePermission(User user)
        {
            var rmbc = ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>();
            // Each role is read by id through the role manager; a null result from Get would throw
            // here.
            return user.AssignedRoles.Select(userRole => rmbc.Get(userRole.RoleId)).Any(role => role.RolePermissions.Any(rp => rp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId));
        }

        /// <summary>
        /// Used to determine if the given user has the maintenance mode permission granted.
        /// If the user's permission failed to be granted explicitly, we check the roles to see if it has
        /// been granted there.
        /// </summary>
        public bool DoesUserHaveMaintenanceModePermission(User user)
        {
            // Direct grants are checked first, so role lookups happen only when the user lacks a
            // direct grant.
            return DoesUserPermissionHaveMaintenanceModePermission(user) || DoesUserRoleContainMaintenanceModePermission(user);
        }

        /// <summary>
        /// Determine if OTHER users (other than the modified user) have the maint. mode permission granted explicitly.
        /// </summary>
        /// <param name="otherUsers">Users modified during this manage permissions session</param>
        public bool DoesOtherUserHaveMaintenanceModePermission(IEnumerable<Guid> userIdsToExclude, out List<User> otherUsers)
        {
            var userManager = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            var allUsers = userManager.GetAllUsersInSystem();
            // Inactive users and the excluded ids are skipped; otherUsers is always set, empty
            // when none qualify.
            otherUsers = allUsers.Where(user => !userIdsToExclude.Contains(user.Id) && user.IsActive && DoesUserHaveMaintenanceModePermission(user)).ToList();

            return otherUsers.Any();
        }

        public void DisplayUsersHaveMaintenanceModePermission(IEnumerable<User> usersHaveMaintenanceModePermission)
        {
            if (usersHaveMaintenanceModePermission != null && usersHaveMaintenanceModePermission.Any())
            {
                var usersBuilder = new StringBuilder();

                // The leading blank line starts the name list on its own line in the message.
                usersBuilder.AppendLine();

                foreach (var user in usersHaveMaintenanceModePermission)
                {
                    usersBuilder.AppendLine(user.FullName);
                }

                // The user list is inserted into the resource text through string.Format.
                MessageBoxEx.ShowInformationMessage(string.Format(LormeNix.Administration.Resources.Resource.Permission_MaintenanceMode_CanRemove, usersBuilder), MessageBoxEx.MessageBoxExButton.OK);
            }
        }

        /// <summary>
        /// Copy of just some of the permissions engaged for operation of Project Groups. 
        /// This is used so that you cannot view these permissions (ViewLog, Adjustments) when the functionality isn't seleted.
        /// </summary>
        private static readonly List<Guid> _projectGroupPermissionIds = new List<Guid>()
            {
                //View Log
                new Guid("5262656E-359A-4E4B-B68F-FF2A02EBEEE4"),
                //Adjustment
                new Guid("9085E3AE-F4B6-46af-B1BC-54DBB3E5B8C1")
            };

        /// <summary>
        /// The Order Transaction Statuses permission is currently what we've based the lazy loaded technology to avoid Controls view models from using >25MB for all SecureDynamicEntities in the system.
        /// </summary>
        private static readonly Guid _orderTransactionStatusesPermissionId = new Guid("0122b572-fbe7-4967-bd49-07ad49e025e1");
    }
}
