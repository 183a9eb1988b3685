using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The manager controller of a group's items, as the model import and the management
    /// integration (parts 182, 153) register it; no caller reads a member of the contract yet.
    /// </summary>
    public interface IGroupItemManagerBC
    {
    }

    /// <summary>
    /// The manager controller of group items, over part 180's group item controller.
    /// </summary>
    public class GroupItemManagerBC : ChildEntityManagerBC<GroupItem, GroupItemManagerBC>, IGroupItemManagerBC
    {
        protected override bool Realize(GroupItem entity)
        {
            return true;
        }
    }
}
