/*
 * Declares project navigation lookups. They cover the active projects, an attachments path by long
 * database id, and a single node found from a project, order transaction, structure or item Guid.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

	public interface IProjectNavigationRepository
	{
		/// <summary>
		/// Returns ICollection, so callers get a Count, unlike the IEnumerable results of the other
		/// list methods.
		/// </summary>
		ICollection<IProjectNavigationNode> GetAllActiveProjects();

		string GetAttachmentsPath(long databaseId);

		IProjectNavigationNode GetProjectNavigationNode(Guid id);

		IProjectNavigationNode GetProjectNavigationNodeByOrderTransactionId(Guid orderTransactionId);

		IProjectNavigationNode GetProjectNavigationNodeByStructureId(Guid structureId);

		IProjectNavigationNode GetProjectNavigationNodeByItemId(Guid itemId);
	}
}
