using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The links of employees to user accounts, read through <see cref="UserEmployeeBC"/>.
    /// </summary>
    public static class UserEmployeeManagerBC
    {
        /// <summary>
        /// The id of the user account linked to the employee, or null when it has none.
        /// </summary>
        public static Guid? GetUserIdByEmployeeId(Guid employeeId)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(
                UserEmployeeBC.CustomFunction.GetUserIdByEmployeeId, employeeId);
        }

        /// <summary>
        /// The id of the default user account, or null when there is none.
        /// </summary>
        public static Guid? GetDefaultUsersId()
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(
                UserEmployeeBC.CustomFunction.GetDefaultUsersId);
        }

        /// <summary>
        /// Every user account, each with the employee linked to it (null where it has none).
        /// </summary>
        public static IEnumerable<UserEmployee> GetAllUserEmployeesByUserId()
        {
            var employeeManager = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
            return ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().GetAllUsersInSystem()
                .Select(user => new UserEmployee(user, employeeManager.GetEmployeeByUserId(user.Id))).ToList();
        }
    }
}
