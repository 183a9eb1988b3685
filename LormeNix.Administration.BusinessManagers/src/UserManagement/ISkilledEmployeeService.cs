using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// Finds the employees who have a skill (sales persons and the like), as the admin, projects and
    /// scheduling screens (parts 135, 182, 183) are handed it.
    /// </summary>
    public interface ISkilledEmployeeService
    {
        IEnumerable<Employee> GetSkilledEmployeesFromOrganization(IOrganization organization, Guid skillId);

        IEnumerable<Employee> GetSalesPersonsByFacility(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility,
            LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.SalesDeliveryArea salesDeliveryArea);

        IEnumerable<LormeNix.Common.BusinessEntities.IdValuePair> GetSalesPersonIdValuePairsByFacility(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility,
            LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.SalesDeliveryArea salesDeliveryArea);
    }
}
