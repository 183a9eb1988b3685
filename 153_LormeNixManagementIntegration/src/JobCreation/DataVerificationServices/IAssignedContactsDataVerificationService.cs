using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Company Profile Block Details of a Company Profile.
    /// </summary>
    public interface IAssignedContactsDataVerificationService
    {
        #region PublicMethods

        /// <summary>
        /// Verifies the data of the a Company Profile data.
        /// </summary>
        /// <param name="orderTransactionData">The order transaction data being verified.</param>
        /// <param name="customer">The customer being verified.</param>
        /// <returns>Result.ValidDataResult if data was correct, else a Result.InvalidDataResult().</returns>
        Result VerifyAssignedContactsData(OrderTransactionData orderTransactionData, CompanyProfile customer);

        #endregion PublicMethods
    }
}
