using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    public partial class EmployeeManagerBC
    {
        /// <summary>
        /// The facility's employees who have the skill.
        /// </summary>
        public IEnumerable<Employee> GetSkilledEmployeeByFacilityId(Guid facilityId, Guid skillId)
        {
            return GetAllItems(typeof(Facility), facilityId).OfType<Employee>()
                .Where(employee => employee.EmployeeSkills.Any(skill => skill.SkillId == skillId)).ToList();
        }
    }
}
