// Part of LormeNix.Daldaren.Security, which no part of the suite holds; written from its callers
// (part 182's library ribbon group) with only the members they use. Every check answers from the
// suite's licensing library.
using LormeNixLicensing;

namespace LormeNix.Daldaren.Security
{
    /// <summary>
    /// The licence options the projects screens show their truss library commands by.
    /// </summary>
    public static class SecurityChecker
    {
        /// <summary>
        /// Asks the licensing library, without a warning to the user, for the option; true only
        /// when the library grants it.
        /// </summary>
        private static bool IsLicensed(string name)
        {
            int hash = 0;
            return AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(new LicenseArgs(0), name, ref hash) != 0;
        }

        /// <summary>
        /// Whether the licence holds the TalmeRa structure export.
        /// </summary>
        public static bool IsLicensedForTalmeRaStructure
        {
            get { return IsLicensed(nameof(IsLicensedForTalmeRaStructure)); }
        }

        /// <summary>
        /// Whether the licence holds the functions that run without a window (headless).
        /// </summary>
        public static bool IsLicensedForHeadlessFunctionality
        {
            get { return IsLicensed(nameof(IsLicensedForHeadlessFunctionality)); }
        }

        /// <summary>
        /// Whether the licence holds the alternate truss design.
        /// </summary>
        public static bool IsAlternateTrussDesignLicensed
        {
            get { return IsLicensed(nameof(IsAlternateTrussDesignLicensed)); }
        }
    }
}
