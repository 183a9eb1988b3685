using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Employee Data of a Company Profile.
    /// </summary>
    public interface IEmployeeDataVerificationService
    {
        #region PublicMethods

        /// <summary>
        /// Verifies the data of the sales person.
        /// </summary>
        /// <param name="orderTransactionData">The order transaction data being verified.</param>
        /// <param name="projectFacility">The facility being used.</param>
        /// <param name="salesPerson">The employee that is the sales person.</param>
        /// <param name="companyDetails">The company profile block details that the sales person is tied to.</param>
        /// <returns>Result.ValidDataResult if the data is valid, Result.InvalidDataResult() otherwise.</returns>
        Result VerifySalesPersonData(OrderTransactionData orderTransactionData, Facility projectFacility, ref Employee salesPerson, CompanyProfileBlockDetails companyDetails);

        /// <summary>
		/// Determines whether or not an employee is and active and accessible employee.
		/// </summary>
		/// <param name="employee">The employee being checked.</param>
		/// <param name="skills">The list of skills.</param>
		/// <returns>True if an employee is an active and accessible, false otherwise.</returns>
        bool IsEmployeeValid(Employee employee, IEnumerable<ApplicationSelectionListItem> skills);

        #endregion PublicMethods
    }
}
