/*
 * Declares a single lookup of an item navigation node by its Guid id.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
	using System;
	using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

	public interface IItemNavigationNodeRepository
	{
		IItemNavigationNode GetItemNavigationNode(Guid id);
	}
}
