namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// How users sign in, as SecuritySettings derives it from its unsecured and Windows
    /// authentication flags. None is no stored state: setting it changes nothing.
    /// </summary>
    public enum SecurityMode
    {
        None,
        Unsecured,
        Classic,
        Windows,
        UserDefined,
        // The modes the security settings (part 135) name that have none above, appended; then the names they read for modes above (Active Directory is Windows log-on, user name and password the classic one).
        ActiveDirectoryGroup,
        Mixed,
        Secured,
    }

    /// <summary>
    /// The status of a user's account as a logon session row stores it (the resource table of
    /// part 070 names these members).
    /// </summary>
    public enum UserAccountStatus : byte
    {
        Active,
        Inactive,
        Locked,
        PasswordChangeRequired
    }
}
