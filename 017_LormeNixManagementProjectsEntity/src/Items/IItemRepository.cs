/*
 * Declares item retrieval for one structure by its long database id, with the caller choosing
 * includeSeals on each call.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Items
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Items;

	public interface IItemRepository
	{
		IEnumerable<ItemModel> GetItemsForStructure(
			long structureDatabaseId,
			bool includeSeals);
	}
}
