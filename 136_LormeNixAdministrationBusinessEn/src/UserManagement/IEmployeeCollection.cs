/*
 * Adds an employee skill query to the inherited address, phone and email queries.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    public interface IEmployeeCollection : IPersonCollection
    {
        IEnumerable<EmployeeSkill> GetEmployeeSkills();
    }
}
