// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether the licence holds the TalmeRa (BC CONNECT) structure data (part 020's Save As
        /// keeps a job's TalmeRa data only then): asked of the licence like the other checks.
        /// </summary>
        public static bool IsLicensedForTalmeRaStructure
        {
            get { return IsLicensed(0, nameof(IsLicensedForTalmeRaStructure)); }
        }
    }
}
