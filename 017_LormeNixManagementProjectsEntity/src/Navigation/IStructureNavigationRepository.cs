/*
 * Declares an attachments path lookup and a Guid lookup for a structure keyed by its long database
 * id.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
	using System;

	public interface IStructureNavigationRepository
	{
		string GetAttachmentsPath(long databaseId);

		Guid GetStructureIdFromDatabaseId(long databaseId);
	}
}
