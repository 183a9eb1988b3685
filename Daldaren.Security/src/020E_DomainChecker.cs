using System;
using System.Net.NetworkInformation;

namespace Daldaren.Security
{
    /// <summary>
    /// Whether the program runs inside the maker's own network (the in-house tools, such as the
    /// test recorder's licence button and the main frame's in-house menu, show only there).
    /// Written from its callers in part 020.
    /// </summary>
    public static class DomainChecker
    {
        private const string LormeNixDomainName = "LormeNix";

        /// <summary>
        /// True when the user logged on to the LormeNix domain, or the machine's DNS domain is
        /// the LormeNix one (its first label); false on any other machine, and when the domain
        /// cannot be read.
        /// </summary>
        public static bool IsOnLormeNixDomain
        {
            get
            {
                try
                {
                    if (string.Equals(Environment.UserDomainName, LormeNixDomainName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    string dnsDomain = IPGlobalProperties.GetIPGlobalProperties().DomainName ?? string.Empty;
                    string firstLabel = dnsDomain.Split('.')[0];
                    return string.Equals(firstLabel, LormeNixDomainName, StringComparison.OrdinalIgnoreCase);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
