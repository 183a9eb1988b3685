using System;
using LormeNix.Infrastructure.Helpers;
using LormeNixLicensing;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Abstraction for reducing duplicated code in determining license information.
    /// </summary>
    public static class NALicenseUtils
    {
        /// <summary>
        /// Gets an indication of whether the current session has licensing authority to use
        /// the Repair Tool features.
        /// </summary>
        public static bool IsLicensedForRepair
        {
            get
            {
                // Each check starts from a zero seed. The licensing call may replace it with the
                // value used to verify its result.
                int seed = 0;
                return IsLicensed(3405, "Truss Repair Tool Tier I", ref seed);
            }
        }

        /// <summary>
        /// Gets an indication of whether the current session has licensing authority to use
        /// the Repair Tool Level 2 features.
        /// </summary>
        public static bool IsLicensedForTier2Repair
        {
            get
            {
                int seed = 0;
                return IsLicensed(3410, "Truss Repair Tool Tier II", ref seed);
            }
        }

        /// <summary>
        /// Gets an indication of whether the current session has licensing authority to use
        /// the Repair Tool Level 3 features.
        /// </summary>
        public static bool IsLicensedForTier3Repair
        {
            get
            {
                int seed = 0;
                return IsLicensed(3415, "Truss Repair Tool Tier III", ref seed);
            }
        }

        /// <summary>
        /// Gets an indication of whether the current session has licensing authority to use
        /// the Repair Tool Level 4 features.
        /// </summary>
        public static bool IsLicensedForTier4Repair
        {
            get
            {
                int seed = 0;
                return IsLicensed(3420, "Truss Repair Tool Tier IV", ref seed);
            }
        }

        /// <summary>
        /// Checks the user's licensing data to determine authority for the specificied license.
        /// </summary>
        /// <param name="id">The license enumeration value used for validation.</param>
        /// <param name="name">The name of the license used for validation.</param>
        /// <param name="seed">The check value seed used for validation.</param>
        /// <returns>True if the user's licensing data allows access; False otherwise.</returns>
        private static bool IsLicensed(int id, string name, ref int seed)
        {
            // Even a nonzero result is not taken on its own as a grant.
            long lv = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(
                SuiteLicenseHelper.CreateLicenseArgs(id), name, ref seed);

            // Access is granted only when the returned value is nonzero and equals the first
            // number that Random produces from the seed returned by the call. Any other value
            // means not licensed.
            int nd = new Random(seed).Next();

            return lv != 0 && (nd == lv);
        }
    }
}
