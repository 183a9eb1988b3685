// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether the sloped step of a step floor stays unoffered (part 331): unless the licence
        /// holds it.
        /// </summary>
        public static bool DisableSlopedStepFeature
        {
            get { return !IsLicensed(0, "SlopedStepFeature"); }
        }
    }
}
