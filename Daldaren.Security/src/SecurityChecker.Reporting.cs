// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether the licence lets reports show a maker's product's LormeNix equivalent (part 186's
        /// connector, plan view and costing reports): asked of the licence like the other checks.
        /// </summary>
        public static bool IsLicensedForLormeNixEquivalentProduct
        {
            get { return IsLicensed(0, nameof(IsLicensedForLormeNixEquivalentProduct)); }
        }
    }
}
