/*
 * License check for job creation that returns a new, empty Result, meaning success, on every call.
 */
using LormeNix.ManagementApp.Interfaces;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class LicenseVerificationService : ILicenseVerificationService
    {
        public Result VerifyCreateJobLicense()
        {
            return new Result();
        }
    }
}
