using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// Finds the employees who have a skill, through the employees' manager.
    /// </summary>
    public class SkilledEmployeeService : ISkilledEmployeeService
    {
        private readonly EmployeeManagerBC _employeeManagerBC;

        public SkilledEmployeeService(EmployeeManagerBC employeeManagerBC)
        {
            _employeeManagerBC = employeeManagerBC;
        }

        /// <summary>
        /// The employees of the organization's facilities (the facility itself, or every facility
        /// below a business or company) who have the skill, by name.
        /// </summary>
        public IEnumerable<Employee> GetSkilledEmployeesFromOrganization(IOrganization organization, Guid skillId)
        {
            var employees = new List<Employee>();
            foreach (IOrganization facility in GetFacilities(organization))
            {
                employees.AddRange(_employeeManagerBC.GetAllItems(typeof(Facility), facility.Id).OfType<Employee>()
                    .Where(employee => employee.EmployeeSkills.Any(skill => skill.SkillId == skillId)));
            }

            return employees.OrderBy(employee => employee.FullName).ToList();
        }

        /// <summary>
        /// The ids and names of the facility's sales persons (employees with the sales skill), those
        /// of the sales delivery area given where one is (the sales persons' stored procedure).
        /// </summary>
        public IEnumerable<IdValuePair> GetSalesPersonIdValuePairsByFacility(Facility facility, SalesDeliveryArea salesDeliveryArea)
        {
            if (facility == null)
            {
                return Enumerable.Empty<IdValuePair>();
            }

            return (IEnumerable<IdValuePair>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SalesPersonBC.CustomFunction.GetSalesPersonDetails, typeof(SalesPerson), facility.Id, salesDeliveryArea?.Id)
                ?? Enumerable.Empty<IdValuePair>();
        }

        /// <summary>
        /// The facility's sales persons (of the sales delivery area given, where one is).
        /// </summary>
        public IEnumerable<Employee> GetSalesPersonsByFacility(Facility facility, SalesDeliveryArea salesDeliveryArea)
        {
            return GetSalesPersonIdValuePairsByFacility(facility, salesDeliveryArea)
                .Select(pair => _employeeManagerBC.Get(pair.Id))
                .Where(employee => employee != null)
                .ToList();
        }

        private static IEnumerable<IOrganization> GetFacilities(IOrganization organization)
        {
            if (organization == null)
            {
                yield break;
            }

            if (organization.IsFacility)
            {
                yield return organization;
                yield break;
            }

            foreach (IOrganization child in organization.ChildOrganizations ?? new List<IOrganization>())
            {
                foreach (IOrganization facility in GetFacilities(child))
                {
                    yield return facility;
                }
            }
        }
    }
}
