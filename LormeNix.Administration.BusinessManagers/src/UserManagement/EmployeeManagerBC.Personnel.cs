using System;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    public partial class EmployeeManagerBC
    {
        /// <summary>
        /// The employee of a person (the scheduling screens, part 183, find a chosen person's
        /// employee by his personnel id); null where the person is no employee.
        /// </summary>
        public Employee GetEmployeeByPersonnelId(Guid personnelId)
        {
            Guid employeeId = TransactionManager.DefaultInstance.ExecuteCustomFunction<Guid, Employee>(EmployeeBC.CustomFunction.GetEmployeeIdByPersonnelId, personnelId);
            return employeeId == Guid.Empty ? null : Get(employeeId);
        }
    }
}
