namespace LormeNix.Infrastructure.LogonComponent.UI
{
    /// <summary>
    /// The logon screen's format, as the security settings' PasswordRequestParameter1 holds it.
    /// </summary>
    public enum PasswordScreenFormat
    {
        Regular,
        TermsOfUse
    }

    /// <summary>
    /// Whose terms of use the logon screen shows, as PasswordRequestParameter2 holds it.
    /// </summary>
    public enum PasswordScreenRegion
    {
        Australia,
        NewZealand
    }
}
