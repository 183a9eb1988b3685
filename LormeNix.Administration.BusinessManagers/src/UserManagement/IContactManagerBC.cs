namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The contract under which the projects shell (part 182) registers the manager controller of
    /// contacts, <see cref="ContactManagerBC"/>; no member is called through it yet.
    /// </summary>
    public interface IContactManagerBC
    {
    }
}
