using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Interface that denotes a BC for a child entity. This interface is implemented by BCs for normal child entities, 
	/// but not BCs for entities that are associated with a master container. An example of a master container
	/// is Project, and a child entity of a master container would be WallPanel.
	/// </summary>
	public interface IChildEntityBC : IEntityBC
	{
		/// <summary>
		/// Retrieves all the children of an entity with the given parent information.
		/// </summary>
		/// <param name="parentType">The type of parent.</param>
		/// <param name="parentId">The id of the parent.</param>
		/// <param name="parentDatabaseId">The database ID of the parent (if the parent type has no keys within the strucutre).</param>
		/// <returns>An array of entity objects.</returns>
		BaseEntity[] GetByParent(Type parentType, Guid parentId, long? parentDatabaseId = null);
	}
}
