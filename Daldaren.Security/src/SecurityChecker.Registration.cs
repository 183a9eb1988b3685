// Part of Daldaren.Security, which no part of the suite holds; written from its callers (part 020's
// command line and settings commands) with only the members they use.
using LormeNixLicensing;

namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether engineering review stays off (the reviewing engineer's mode is then only had with
        /// the -engineer switch): unless the licence holds it.
        /// </summary>
        public static bool DisableEngineeringReview
        {
            get { return !IsLicensed(0, "EngineeringReview"); }
        }

        /// <summary>
        /// The settings' reset of the activation: the licensing library drops the installed licence,
        /// so that the next start asks for an activation again.
        /// </summary>
        public static void ResetRegistration()
        {
            AlmedexLicensing.RemoveLicense();
        }
    }
}
