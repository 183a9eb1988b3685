/*
 * Verifies that the current user session can log in before a job is created by delegating to the
 * injected login locker and turning a failed login into an error Result.
 */
using LormeNix.ManagementApp.Interfaces;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class LoginVerificationService : ILoginVerificationService
    {
        #region Attributes

        private readonly ISyncLoginLocker _syncLoginLocker;

        #endregion

        #region Constructor

        public LoginVerificationService(ISyncLoginLocker syncLoginLocker)
        {
            _syncLoginLocker = syncLoginLocker;
        }

        #endregion

        /// <summary>
        /// Returns the empty success Result unless Login returns false.
        /// </summary>
        public Result VerifyLogin()
        {
            var result = new Result();

            // Make sure we can authenticate the current user session
            if (!_syncLoginLocker.Login())
            {
                result = ResultHelper.CreateErrorMessage(Administration.Resources.Resource.CreateJobPrototype_Error_ValidateUser);
            }

            return result;
        }

    }
}
