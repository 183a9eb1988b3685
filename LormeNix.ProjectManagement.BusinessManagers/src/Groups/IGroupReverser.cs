using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// Reverses a structure's group: its members in the opposite order (the projects screens,
    /// part 182, reverse a structure's delivery and production groups with it).
    /// </summary>
    public interface IGroupReverser
    {
        void ReverseStructureGroup(Group group);
    }
}
