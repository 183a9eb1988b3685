/*
 * Declares the licence check LicenseHelper delegates to, replaceable through its LicenseService
 * property.
 */
using LormeNixLicensing;

namespace LormeNix.Materials.Security
{
    public interface ILicenseService
    {
        bool IsFeatureEnabled(LicenseArgs licenseArgs, string appName, bool withWarning);
    }
}
