// Part of LormeNix.ProductionShared.OutputSecurity, which no part of the suite holds; written from its
// callers with only the members they use.
using LormeNix.ProductionShared.OutputSecurity.Enums;
using LormeNixLicensing;

namespace LormeNix.ProductionShared.OutputSecurity
{
    /// <summary>Whether this machine is licensed to write an output.</summary>
    public static class SecurityChecker
    {
        /// <summary>
        /// Asks the suite's licensing library for the output's licence, without a warning to the
        /// user; true only when the library grants it.
        /// </summary>
        public static bool ValidateApplicationLicense(OutputLicense license)
        {
            int hash = 0;
            return AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(new LicenseArgs((int)license), license.ToString(), ref hash) != 0;
        }
    }
}
