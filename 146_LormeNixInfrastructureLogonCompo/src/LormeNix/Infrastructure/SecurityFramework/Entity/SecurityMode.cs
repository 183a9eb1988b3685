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
        UserDefined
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
