using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// Reverses a group in memory (the caller saves it): the members of the group (items and
    /// banding packs) take their orders in the opposite sequence, and each banding pack among
    /// them is reversed the same way.
    /// </summary>
    public class GroupReverser : IGroupReverser
    {
        public void ReverseStructureGroup(Group group)
        {
            if (group?.GroupItems == null)
            {
                return;
            }

            List<IOrderable> members = group.GroupItems.OfType<IOrderable>().OrderBy(member => member.ItemOrder).ToList();
            List<int> orders = members.Select(member => member.ItemOrder).ToList();
            orders.Reverse();
            for (int index = 0; index < members.Count; index++)
            {
                members[index].ItemOrder = orders[index];
            }

            foreach (Group childGroup in group.GroupItems.OfType<Group>())
            {
                ReverseStructureGroup(childGroup);
            }
        }
    }
}
