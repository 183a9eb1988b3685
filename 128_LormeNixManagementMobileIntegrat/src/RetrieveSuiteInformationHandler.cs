/*
 * Returns suite information and, when license info is available, the customer number, name and
 * whether the mobile admin license passes its check. Without a management license nothing is
 * filled in beyond the license error; without license info only SuiteInformation is set.
 */
using System;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNixLicensing;
using LormeNix.Infrastructure.Helpers;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveSuiteInformationHandler : BaseMobileHandler<SuiteInformationQuery, SuiteInformationResult>
    {
        /// <summary>
        /// License number checked by TestAdminLicense.
        /// </summary>
        private readonly int _adminLicense = 3003;
        
        protected override SuiteInformationResult ProcessMessage(SuiteInformationQuery message)
        {
            SuiteInformationResult result = new SuiteInformationResult();
            
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(result);
            if (managementAPI != null)
            {
                result.SuiteInformation = managementAPI.GetSuiteInformation();
                ILicenseInfo licenseInfo = AlmedexLicensing.GetLicenseInfo();
                if (licenseInfo != null)
                {
                    result.CustomerNumber = licenseInfo.CustomerNumber;
                    result.CustomerName = licenseInfo.CustomerName;
                    result.IsLicensedForMobileAdmin = TestAdminLicense();
                }
            }

            return result;
        }
        
        private bool TestAdminLicense()
        {
            int errorCode = 0;
            var licenseArgs = SuiteLicenseHelper.CreateLicenseArgs(_adminLicense);
            long value = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(licenseArgs, String.Empty, ref errorCode);
            // The check passes only when the returned value is non-zero and equals the first
            // number from a Random seeded with the error code that the check wrote back.
            return value !=0 && value == new Random(errorCode).Next();
        }
    }
}
