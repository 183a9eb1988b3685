// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether features still under consideration stay hidden: unless the licence holds them.
        /// </summary>
        public static bool HideFeaturesUnderConsideration
        {
            get { return !IsFeaturesUnderConsiderationLicensed; }
        }
    }
}
