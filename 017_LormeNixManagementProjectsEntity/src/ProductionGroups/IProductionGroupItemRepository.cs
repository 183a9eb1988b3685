/*
 * Declares operations on items within production groups. An item can be added with a quantity and
 * order, moved to another group, removed, or reordered inside its group. The structure's loose
 * items can also be listed.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Batching;
	using LormeNix.Management.Projects.EntityFramework.Models.Items;

	public interface IProductionGroupItemRepository
	{
		ProductionGroupItemModel AddItemToGroup(
			ItemModel item,
			ProductionGroupModel group,
			int quantity,
			int order);

		IEnumerable<ItemModel> GetLooseItemsForStructure(
			long structureDatabaseId);

		void MoveGroupItemToNewGroup(
			ProductionGroupItemModel groupItem,
			ProductionGroupModel newGroup);

		void RemoveItemFromGroup(
			ProductionGroupItemModel groupItem);

		/// <summary>
		/// Takes both the new and previous index plus a collection of dropped indexes, so the
		/// caller must supply the item's position before and after the move.
		/// </summary>
		void MoveGroupItemOrderWithinGroup(
			ProductionGroupItemModel groupItemModel,
			int newIndex,
			int previousIndex,
			IEnumerable<long> droppedIndexes);
	}
}
