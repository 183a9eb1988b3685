using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Indicates this BC is a root entity BC, that is, it's entity doens't nest withing other entities. 
	/// Even PartAssignment is considered a root in the manufacturing database even though it requires a
	/// Panel parent.
	/// </summary>
	public interface IRootEntityBC : IEntityBC
	{
		/// <summary>
		/// Retrieved the ids of all entities corresponding to the parent information.
		/// </summary>
		/// <param name="parentType">Type of the parent.</param>
		/// <param name="parentId">Parent Id.</param>
		/// <param name="parentDatabaseId">Parent database identifier if the parent type doesn't have locator keys in its structure.</param>
		/// <returns></returns>
		Guid[] GetIdsByParent(Type parentType, Guid parentId, long? parentDatabaseId = null);
		/// <summary>
		/// Gets the entity with the specified parameters.
		/// </summary>
		/// <param name="id">The id of the entity.</param>
		/// <param name="databaseId">Database Id of the entity if the entity doesn't have user defined locator keys in its structure.</param>
		/// <returns></returns>
		BaseEntity Get(Guid id, long? databaseId = null);
		/// <summary>
		/// Gets all items from the specified parent for this entity type.
		/// </summary>
		/// <param name="parentType">Type of the parent.</param>
		/// <param name="parentId">Parent Id.</param>
		/// <param name="parentDatabaseId">Parent Database Id</param>
		/// <returns></returns>
		IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null);

		/// <summary>
		/// Inserts a new entity without parent information.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		List<BrokenRule> Insert(BaseEntity entity);

		/// <summary>
		/// Create a new entity with a given parent. This insert should be avoided if possible as it will
		/// query the database for the parent type!
		/// </summary>
		/// <param name="parent">The new entity's parent.</param>
		/// <returns></returns>
		BaseEntity CreateEntityByParent(BaseEntity parent);

		/// <summary>
		/// Called before an entity is moved to a new entity. This allows the BC of the entity being moved
		/// to return a list of entities of which it references and wants to have updated when the fitting
		/// is moved to a new location.
		/// </summary>
		/// <param name="entityBeingMoved"></param>
		/// <param name="newLocation"></param>
		/// <returns></returns>
		List<object> GetReferencedEntitiesForMoving(BaseEntity entityBeingMoved, BaseEntity newLocation);
	}
}
