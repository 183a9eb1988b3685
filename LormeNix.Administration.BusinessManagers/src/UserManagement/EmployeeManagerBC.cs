using System;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The manager controller of employees.
    /// </summary>
    public class EmployeeManagerBC : RootEntityManagerBC<Employee, EmployeeManagerBC>
    {
        protected override bool Realize(Employee entity)
        {
            return true;
        }

        /// <summary>
        /// The employee of a user (the employee controller reads his id); null where he has none.
        /// </summary>
        public Employee GetEmployeeByUserId(Guid userId)
        {
            Guid? employeeId = TransactionManager.DefaultInstance.ExecuteCustomFunction<Guid?, Employee>(EmployeeBC.CustomFunction.GetEmployeeIdByUserId, userId);
            return employeeId == null ? null : Get(employeeId.Value);
        }
    }
}
