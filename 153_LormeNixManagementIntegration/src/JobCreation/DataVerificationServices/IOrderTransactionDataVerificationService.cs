using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Order Transaction Data and its sub classes.
    /// </summary>
    public interface IOrderTransactionDataVerificationService
    {
        #region PublicMethods

        /// <summary>
		/// Verifies the data of the Order.
		/// </summary>
		/// <param name="orderTransactionData">The pertinent data needed to create an order transaction.</param>
		/// <param name="activeAccessibleFacilities">The list of all active and accessible facilities defined.</param>
		/// <returns>Result.ValidDataResult if order transaction data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyOrderTransactionData(OrderTransactionData orderTransactionData, IEnumerable<Facility> activeAccessibleFacilities);

        /// <summary>
        /// Verifies the otReference of the Order Transaction Data.
        /// </summary>
        /// <param name="otReference">The otReference of the Order Transaction Data.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="blockDetail">The TransactionStatusBlockDetail containing the reference.</param>
        /// <returns>Result.ValidDataResult if otReference is correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyTransactionReference(string otReference, OrderTransaction orderTransaction, TransactionStatusBlockDetail blockDetail);

        /// <summary>
        /// Verifies the purchase order number of an order transaction data.
        /// </summary>
        /// <param name="orderTransactionData">The order transaction data to be verified.</param>
        /// <param name="cpBlockDetails">The blocked details of the order transaction.</param>
        /// <returns>Result.ValidDataResult if purchase order number is correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyTransactionPurchaseOrderNumber(OrderTransactionData orderTransactionData, CompanyProfileBlockDetails cpBlockDetails);

        #endregion PublicMethods
    }
}
