using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
    /// <summary>
    /// Child-entity component for permissions granted to users. Operations are reached by name
    /// through ExecuteCustomFunction.
    /// </summary>
    public class UserPermissionPrivilegeBC : ChildEntityBC<UserPermissionPrivilege>
    {

        #region Public Functions


        /// <summary>
        /// Gets all dynamic owner ids of the permission.
        /// </summary>
        /// <param name="permissionId">The permission id.</param>
        public IEnumerable<Guid> GetAllDynamicOwnerIdsOfPermission(Guid permissionId)
        {
            IEnumerable<Guid> dynamicOwnerIds = null;
            // DAC must be a UserPermissionPrivilegeDAC, or this cast throws.
            var drpDAC = (UserPermissionPrivilegeDAC)DAC;
            dynamicOwnerIds = drpDAC.GetAllDynamicOwnerIdsOfPermission(permissionId);
           
            return dynamicOwnerIds;
        }

        /// <summary>
        /// Saves the user permission privileges.
        /// </summary>
        /// <param name="userPermissionPrivilegeChanges">The user permission privilege changes.</param>
        public IEnumerable<BrokenRule> SaveUserPermissionPrivileges(IEnumerable<ChangedEntity> userPermissionPrivilegeChanges)
        {
            IEnumerable<BrokenRule> brokenRules = null;

            // New entries are inserted under their own parent type and id. Deleted entries remove
            // the permission for all users, not just one. Any other status is ignored. The rules of
            // all entries are returned together; the method returns null when no entry is new or
            // deleted.
            foreach (ChangedEntity changedEntity in userPermissionPrivilegeChanges)
            {
                if (changedEntity.Status == ChangedStatus.Added)
                {
                    brokenRules = (brokenRules ?? new BrokenRule[0]).Concat(Insert(changedEntity.Entity, changedEntity.ParentType, changedEntity.ParentId)).ToList();
                }
                else if (changedEntity.Status == ChangedStatus.Removed)
                {
                    var drpDAC = (UserPermissionPrivilegeDAC)DAC;
                    // A deleted entry must carry a UserPermissionPrivilege, or the cast throws.
                    brokenRules = (brokenRules ?? new BrokenRule[0]).Concat(drpDAC.DeletePermissionForAllUsers((UserPermissionPrivilege)changedEntity.Entity)).ToList();
                }
            }

            return brokenRules;
        }
        /// <summary>
        /// Saves the user permission privileges of several entities at once, as
        /// <see cref="SaveUserPermissionPrivileges"/> does for one, and gives the rules that any of
        /// them broke (none where all were saved).
        /// </summary>
        public IEnumerable<BrokenRule> UpdateAllPermissionPrivilegeListByEntityList(IEnumerable<ChangedEntity> userPermissionPrivilegeChanges)
        {
            var brokenRules = new List<BrokenRule>();
            foreach (ChangedEntity changedEntity in userPermissionPrivilegeChanges)
            {
                brokenRules.AddRange(SaveUserPermissionPrivileges(new[] { changedEntity }) ?? new BrokenRule[0]);
            }

            return brokenRules;
        }

        /// <summary>
        /// Gets the effective user permissions.
        /// </summary>
        /// <param name="userId">The user id.</param>
        private IEnumerable<PermissionPrivilege> GetEffectiveUserPermissions(Guid userId)
        {
            // The data layer can return the same permission more than once, so the result is
            // reduced to distinct privileges before it is returned.
            IEnumerable<PermissionPrivilege> permissionPrivileges = ((UserPermissionPrivilegeDAC)DAC).GetEffectiveUserPermissions(userId);
            return PermissionPrivilegeBC.GetDistinctPermissionPrivileges(permissionPrivileges);
            
        }


        #endregion

        #region CustomFunctions
        /// <summary>
        /// No explicit values are given, so the members are numbered by position from 0. Reordering
        /// them changes any stored or transmitted numeric value.
        /// </summary>
        public enum CustomFunction
        {
            SaveUserPermissionPrivileges,
            GetEffectiveUserPermissions,
            GetAllDynamicOwnerIdsOfPermission,
            UpdateAllPermissionPrivilegeListByEntityList
        }

        /// <summary>
        /// Verifies that the enum passed in belongs to this class before casting, so a value from
        /// another component's enum is rejected.
        /// </summary>
        public override object ExecuteCustomFunction(System.Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {

            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetAllDynamicOwnerIdsOfPermission:
                    // Checks that parameters[0] is a Guid before it is unboxed.
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetAllDynamicOwnerIdsOfPermission((Guid)parameters[0]);
                    break;
                case CustomFunction.SaveUserPermissionPrivileges:
                    VerifyParameters<IEnumerable<ChangedEntity>>(customFunction, parameters);
                    result = SaveUserPermissionPrivileges((IEnumerable<ChangedEntity>)parameters[0]);
                    break;
                case CustomFunction.GetEffectiveUserPermissions:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetEffectiveUserPermissions((Guid)parameters[0]);
                    break;
                case CustomFunction.UpdateAllPermissionPrivilegeListByEntityList:
                    VerifyParameters<IEnumerable<ChangedEntity>>(customFunction, parameters);
                    result = UpdateAllPermissionPrivilegeListByEntityList((IEnumerable<ChangedEntity>)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Not reachable through ExecuteCustomFunction. The as cast yields null for another DAC
        /// type, which then throws NullReferenceException.
        /// </summary>
        public IDictionary<Guid, IList<Guid>> GetAllDynamicPermissionsOwnerIds()
        {
            return (DAC as UserPermissionPrivilegeDAC).GetAllDynamicPermissionsOwnerIds();
        }
    }
}
