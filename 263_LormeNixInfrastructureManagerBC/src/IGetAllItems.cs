using System;
using System.Collections;

namespace LormeNix.Infrastructure.ManagerBC
{
	/// <summary>
	/// Callers may pass parentDatabaseId as null; it is optional alongside the Guid parentId.
	/// </summary>
	public interface IGetAllItems
	{
		/// <summary>
        /// A method used to Get a collection of all Items for the given parent type.
        /// </summary>
        IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null);
	}
}
