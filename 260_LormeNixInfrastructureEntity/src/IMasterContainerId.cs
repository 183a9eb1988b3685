using System;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Exposes the container id together with its nullable database identity, which may not be
	/// assigned yet.
	/// </summary>
	public interface IMasterContainerId
	{
		/// <summary>
		/// The Id of the MasterContainer which stores the contents of a facility database.
		/// </summary>
		Guid MasterContainerId { get; }

		/// <summary>
		/// The Database Identity value of the MasterContainer
		/// </summary>
		Nullable<Int64> MasterContainerDatabaseId { get; }
	}
}
