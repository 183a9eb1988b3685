using System;

namespace LormeNix.DatabaseBuilderAPI
{
    /// <summary>
    /// What a login may do with a database. A command runs only when every bit it needs is present,
    /// so a server administrator, who owns every database, holds the owner's bit too.
    /// </summary>
    [Flags]
    public enum DatabasePermissions
    {
        None = 0,
        DbOwner = 1,
        SysAdmin = DbOwner | 2,
    }
}
