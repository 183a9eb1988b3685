using LormeNix.ManagementApp.Interfaces;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service to Verify the Web Service Account  event.
    /// </summary>
    public interface ILoginVerificationService
    {
        #region PublicMethods

        /// <summary>
        /// Verifies that the Web Service Account logs in successfully.
        /// </summary>
        /// <returns>Result.ValidDataResult if login is successful, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyLogin();

        #endregion PublicMethods
    }
}
