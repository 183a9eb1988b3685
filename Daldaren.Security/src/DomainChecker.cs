using System;

namespace Daldaren.Security
{
    /// <summary>
    /// Whether the program runs on a machine of the suite maker's own network domain (its staff's
    /// machines; part 020 guards the cloud browser view's creation there with a warning).
    /// </summary>
    public static class DomainChecker
    {
        private const string LormeNixDomainName = "LORMENIX";

        /// <summary>
        /// Whether the user is signed in to the maker's domain.
        /// </summary>
        public static bool IsOnLormeNixDomain
        {
            get { return string.Equals(Environment.UserDomainName, LormeNixDomainName, StringComparison.OrdinalIgnoreCase); }
        }
    }
}
