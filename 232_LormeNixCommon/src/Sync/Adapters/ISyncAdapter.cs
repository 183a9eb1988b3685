using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.Sync.Adapters
{
	/// <summary>
	/// Adapter that synchronizes changed entities
	/// </summary>
	public interface ISyncAdapter
	{
		/// <summary>
		/// Sync with the specified changed entity.
		/// </summary>
		/// <param name="changedEntity">Changed entity.</param>
		/// <returns><c>true</c>, if it was synced, <c>false</c> otherwise.</returns>
		bool Sync(ChangedEntity changedEntity);

		/// <summary>
		/// Get the specified entity id.
		/// </summary>
		/// <param name="id">Entity unique Identifier</param>
		/// <returns>The Entity</returns>
		object Get(Guid id);
	}
}
