using System;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
    /// Defines a provide of employee objects.
    /// </summary>
    public interface IEmployeeDataProvider
    {
        #region PublicMethods

        /// <summary>
        /// Returns the employee that is the sales person of the project.
        /// </summary>
        /// <param name="customer">The customer that has a sales person associated.</param>
        /// <param name="companyDetails">The specific company profile details to get the sales person from.</param>
        /// <returns>Th employee that is the sales person of the project.</returns>
        Employee GetSalesPerson(CompanyProfile customer, CompanyProfileBlockDetails companyDetails);

        /// <summary>
        /// Gets a refreshed employee by its id.
        /// </summary>
        /// <param name="employeeId">The id of the employee to get.</param>
        /// <returns>A refreshed employee fetched from the database.</returns>
        Employee GetRefreshedEmployee(Guid employeeId);

        #endregion PublicMethods
    }
}
