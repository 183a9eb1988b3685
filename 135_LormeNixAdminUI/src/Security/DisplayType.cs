namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// The views that the security screens offer in their view pickers: the groups overview's
    /// (groups, the permissions they maintain, view or have active) and the user account's
    /// (passwords, administration).
    /// </summary>
    public enum DisplayType
    {
        View,
        MaintainPermission,
        ViewPermission,
        ActivePermission,
        Passwords,
        Administration
    }
}
