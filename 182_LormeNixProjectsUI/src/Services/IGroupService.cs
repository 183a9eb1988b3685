/*
 * Adds the items associated with the given group items to a selection list. It uses a mapping from
 * Guid to item associations and an always, never or prompt option for moving associated items.
 */
using System.Collections;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
    public interface IGroupService
    {
        void AddAssociatedItemsToSelected(Group group, IEnumerable<GroupItemModel> items, IList selectedGroupItems, Dictionary<System.Guid, IList<ItemsAssociation>> itemsAssociationMappings, AlwaysNeverPromptOption moveAssociatedItemsOption);
    }
}
