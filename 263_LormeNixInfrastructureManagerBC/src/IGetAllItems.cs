using System;
using System.Collections;

namespace LormeNix.Infrastructure.ManagerBC
{
	/// <summary>
	/// Callers may pass parentDatabaseId as null; it is optional alongside the Guid parentId. With
	/// no parent type and id, all items are asked for.
	/// </summary>
	public interface IGetAllItems
	{
		/// <summary>
        /// A method used to Get a collection of all Items for the given parent type.
        /// </summary>
        IList GetAllItems(Type parentType = null, Guid parentId = default(Guid), long? parentDatabaseId = null);
	}
}
