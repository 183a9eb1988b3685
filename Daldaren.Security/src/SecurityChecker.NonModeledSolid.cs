// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether the application has the special access that shows a solid's stored design
        /// solution: only when the licensing library grants it.
        /// </summary>
        public static bool ApplicationSpecialOCMAccess
        {
            get { return IsLicensed(0, nameof(ApplicationSpecialOCMAccess)); }
        }
    }
}
