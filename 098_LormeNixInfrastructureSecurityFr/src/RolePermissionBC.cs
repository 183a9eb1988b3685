/*
 * Keeps role permission privileges in step with changes to user permission privileges on secured
 * objects. ConfigureRolePermissionForNewObjects passes removed entries one at a time to
 * DeletePermissionForAllRoles, which hands them to the RolePermissionDAC. Added entries for a
 * specific object copy each role's type-wide privilege onto that object. Both methods can also be
 * called by enum through ExecuteCustomFunction, which checks the enum type and the parameters
 * before casting and dispatching.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
    public class RolePermissionBC : ChildEntityBC<RolePermissionPrivilege>
	{

        #region Public Functions

        /// <summary>
        /// Only entries with Removed status are acted on; each must carry a
        /// UserPermissionPrivilege, or the cast throws InvalidCastException. Returns null when no
        /// entry is deleted.
        /// </summary>
        public IEnumerable<BrokenRule> DeletePermissionForAllRoles(IEnumerable<ChangedEntity> userPermissionPrivilegeChanges)
        {
            List<BrokenRule> brokenRules = null;
            foreach (ChangedEntity changedEntity in userPermissionPrivilegeChanges)
            {
                if (changedEntity.Status == ChangedStatus.Removed)
                {
					// DAC must be a RolePermissionDAC here, or this cast throws
					// InvalidCastException.
					var tiDAC = (RolePermissionDAC)DAC;
                    IEnumerable<BrokenRule> rules = tiDAC.DeletePermissionForAllRoles((UserPermissionPrivilege)changedEntity.Entity);
                    // The list is made on the first removed entry even when the DAC gives no
                    // rules, so one removed entry with no rules yields an empty list rather than
                    // null.
                    if (brokenRules == null)
                        brokenRules = new List<BrokenRule>();
                    if (rules != null)
                        brokenRules.AddRange(rules);
                }
            }
            return brokenRules;    
        }

        /// <summary>
        /// Brings the roles in line with the user permission privileges just saved for secured
        /// objects: an object that was secured gives each role that holds the permission of its type
        /// the same privilege on the object; one that is no longer secured loses its role
        /// privileges. Gives the rules broken (none where all were saved).
        /// </summary>
        public IEnumerable<BrokenRule> ConfigureRolePermissionForNewObjects(IEnumerable<ChangedEntity> userPermissionPrivilegeChanges)
        {
            var brokenRules = new List<BrokenRule>();
            foreach (ChangedEntity changedEntity in userPermissionPrivilegeChanges)
            {
                // The as operator gives null for an entity that is not a PermissionPrivilege, so
                // such an added entry is skipped instead of throwing.
                var privilege = changedEntity.Entity as PermissionPrivilege;
                if (changedEntity.Status == ChangedStatus.Removed)
                {
                    // The ?? covers the null that DeletePermissionForAllRoles returns when nothing
                    // is deleted.
                    brokenRules.AddRange(DeletePermissionForAllRoles(new[] { changedEntity }) ?? new BrokenRule[0]);
                }
                else if (changedEntity.Status == ChangedStatus.Added && privilege != null && privilege.DynamicEntityId.HasValue)
                {
                    // Only this permission's role privileges that apply to the whole type (no
                    // DynamicEntityId) and grant something (Privilege not 0) are copied, and
                    // ToList finishes the query before any Insert runs. For example, if role R
                    // holds privilege 3 on permission P and object X is added, R gets a new
                    // privilege 3 on P for X, inserted under R.
                    foreach (RolePermissionPrivilege rolePrivilege in GetByParent(typeof(PermissionEntity), privilege.PermissionEntityId).OfType<RolePermissionPrivilege>()
                        .Where(rp => !rp.DynamicEntityId.HasValue && rp.Privilege != 0).ToList())
                    {
                        var objectPrivilege = new RolePermissionPrivilege(Guid.NewGuid(), rolePrivilege.Privilege, rolePrivilege.PermissionEntityId, rolePrivilege.RoleId, SqlBinary.Null, privilege.DynamicEntityId);
                        brokenRules.AddRange(Insert(objectPrivilege, typeof(Role), rolePrivilege.RoleId));
                    }
                }
            }

            // The list is empty, never null, when nothing broke.
            return brokenRules;
        }

        #endregion
        #region CustomFunctions
        public enum CustomFunction
        {
            DeletePermissionForAllRoles =0,
            ConfigureRolePermissionForNewObjects
        }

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
                case CustomFunction.DeletePermissionForAllRoles:
                    // Each case checks for an IEnumerable<ChangedEntity> before parameters[0] is
                    // cast.
                    VerifyParameters<IEnumerable<ChangedEntity>>(customFunction, parameters);
                    result = DeletePermissionForAllRoles((IEnumerable<ChangedEntity>)parameters[0]);
                    break;
                case CustomFunction.ConfigureRolePermissionForNewObjects:
                    VerifyParameters<IEnumerable<ChangedEntity>>(customFunction, parameters);
                    result = ConfigureRolePermissionForNewObjects((IEnumerable<ChangedEntity>)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }
        #endregion

    }
}
