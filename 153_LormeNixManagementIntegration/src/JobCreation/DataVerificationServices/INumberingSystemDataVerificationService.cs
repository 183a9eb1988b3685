using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Number System Data of a project.
    /// </summary>
    public interface INumberingSystemDataVerificationService
    {
        #region PublicMethods

        /// <summary>
			/// Verifies the data of the a Numbering System given a Numbering System Start commands.
			/// </summary>
			/// <param name="orderTransactionData">The order transaction data being verified.</param>
            /// <param name="transactionStatusBlockDetail">The transaction status block detail being verified.</param>
			/// <param name="projectNumberingSystem">The project numbering system being verified.</param>
			/// <param name="orderNumberingSystem">The order numbering system being verified.</param>
			/// <param name="structureNumberingSystem">The structure numbering system being verified.</param>
        /// <returns>Result.ValidDataResult if data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyNumberSystemData(OrderTransactionData orderTransactionData, TransactionStatusBlockDetail transactionStatusBlockDetail, NumberingSystem projectNumberingSystem, NumberingSystem orderNumberingSystem, NumberingSystem structureNumberingSystem);

        #endregion PublicMethods
    }
}
