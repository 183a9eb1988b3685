using System;
using System.Collections.Generic;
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
            IEnumerable<BrokenRule> brokenRules = null;
            foreach (ChangedEntity changedEntity in userPermissionPrivilegeChanges)
            {
                if (changedEntity.Status == ChangedStatus.Removed)
                {
					// DAC is cast to RolePermissionDAC, so this component must be built with that
					// data access type.
					var tiDAC = (RolePermissionDAC)DAC;
                    brokenRules = tiDAC.DeletePermissionForAllRoles((UserPermissionPrivilege)changedEntity.Entity);
                }
            }
            return brokenRules;    
        }

        #endregion
        #region CustomFunctions
        /// <summary>
        /// Callers pass these values to ExecuteCustomFunction. The explicit zero keeps the value
        /// stable if more members are added.
        /// </summary>
        public enum CustomFunction
        {
            DeletePermissionForAllRoles =0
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
                case CustomFunction.DeletePermissionForAllRoles:
                    // Checks that parameters[0] is a change list before the cast below.
                    VerifyParameters<IEnumerable<ChangedEntity>>(customFunction, parameters);
                    result = DeletePermissionForAllRoles((IEnumerable<ChangedEntity>)parameters[0]);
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
