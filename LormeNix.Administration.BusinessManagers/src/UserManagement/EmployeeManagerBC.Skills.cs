using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    public partial class EmployeeManagerBC
    {
        /// <summary>
        /// The facility's employees who have the skill, each as its id and full name.
        /// </summary>
        public IEnumerable<IdValuePair> GetSkilledEmployeeByFacilityId(Guid facilityId, Guid skillId)
        {
            return GetAllItems(typeof(Facility), facilityId).OfType<Employee>()
                .Where(employee => employee.EmployeeSkills.Any(skill => skill.SkillId == skillId))
                .Select(employee => new IdValuePair(employee.Id, employee.FullName)).ToList();
        }
    }
}
