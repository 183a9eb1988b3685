using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
    /// Defines a provider of company profiles.
    /// </summary>
    public interface ICompanyProfileDataProvider
    {
        #region PublicMethods

        /// <summary>
        /// Returns the active customer from the database.
        /// </summary>
        /// <param name="orderTransactionData">The order transaction data that defines what customers to get.</param>
        /// <param name="projectFacility">The facility of the customer to get.</param>
        /// <returns>The active customer found.</returns>
        CompanyProfile GetActiveCustomer(OrderTransactionData orderTransactionData, Facility projectFacility);

        #endregion PublicMethods
    }
}
