///@cond INTERNAL
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Configuration
{
    /// <summary>
    /// Trusted is 0, so any unset field of this type means Windows authentication.
    /// </summary>
    public enum DatabaseConnectionSecurity
    {
        /// <summary>
        /// Use Windows Authentication by specifying the Integrated Security=SSPI parameter instead of providing a user ID and password.
        /// </summary>
        [LocDisplayName(Strings.ID.DatabaseConnectionSecurity_Trusted)]
        Trusted = 0,
        /// <summary>
        /// Use the User ID and Password parameters to provide the SQL Server login account name and password.
        /// </summary>
        [LocDisplayName(Strings.ID.DatabaseConnectionSecurity_SQL)]
        SQL = 1,
    }
}
///@endcond INTERNAL
