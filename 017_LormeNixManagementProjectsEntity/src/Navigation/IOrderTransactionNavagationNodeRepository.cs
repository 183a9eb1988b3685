/*
 * Declares reads of active order transaction navigation nodes and of an owner's attachments path.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

	public interface IOrderTransactionNavagationNodeRepository
	{
		IEnumerable<IOrderTransactionNavigationNode> GetAllActiveOrderTransactions();

		/// <summary>
		/// Takes a long owner id rather than a Guid and returns the path as a string.
		/// </summary>
		string GetAttachmentsPath(long ownerId);
	}
}
