namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    /// <summary>
    /// One personnel detail of a transaction or structure (a person assigned to a role), as the
    /// personnel detail builders make it from the audit manager and the overviews list it.
    /// </summary>
    public class PersonnelDetailWrapper
    {
    }
}
