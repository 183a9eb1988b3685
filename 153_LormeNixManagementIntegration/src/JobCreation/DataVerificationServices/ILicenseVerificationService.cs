using LormeNix.ManagementApp.Interfaces;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service for checking to see if the AutoLoginService has the correct license
    /// and to see if the AMI Web Service Account has the correct permissions.
    /// </summary>
    public interface ILicenseVerificationService
    {
        #region PublicMethods

        /// <summary>
        /// Verifies the license.
        /// </summary>
        /// <returns>Result.ValidDataResult if license configuration is valid, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyCreateJobLicense();

        #endregion PublicMethods
    }
}
