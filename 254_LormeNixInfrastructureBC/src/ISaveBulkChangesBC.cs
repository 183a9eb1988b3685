using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// This interface provides BC status hooks around bulk insert, update and delete operations.
	/// This provides experience similar to the experience when trying to insert/update/delete a given entity.
	/// </summary>
	public interface ISaveBulkChangesBC
	{
		/// <summary>
		/// Insert a collection of entities in bulk.
		/// </summary>
		/// <param name="entities">Entities being inserted.</param>
		/// <param name="entityParentInfoCollection">The parent information for the entities being inserted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection);
		/// <summary>
		/// Query called before inserting the entities into the database.
		/// </summary>
		/// <param name="entities">Collection of entities being inserted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities);
		/// <summary>
		/// Query called after inserting entities in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being inserted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities);
		/// <summary>
		/// Query to validate the entities being inserted in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being inserted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities);
		/// <summary>
		/// Query to validate the entities being inserted with their parent in the database.
		/// </summary>
		/// <param name="entities"></param>
		/// <param name="entityParentInfoCollection"></param>
		/// <returns></returns>
		IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities,
			EntityParentInfo[] entityParentInfoCollection);
		/// <summary>
		/// Update entities in bulk.
		/// </summary>
		/// <param name="entities">Entities being updated.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> Update(BaseEntity[] entities);
		/// <summary>
		/// Query called before updating an entities into the database.
		/// </summary>
		/// <param name="entities">Collection of entities being updated.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities);
		/// <summary>
		/// Query called after updating entities in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being updated.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities);
		/// <summary>
		/// Query to validate the entities being updated in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being updated.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities);
		/// <summary>
		/// Delete entities in bulk.
		/// </summary>
		/// <param name="entities">Entities being deleted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> Delete(BaseEntity[] entities);
		/// <summary>
		/// Query called before deleting an entities into the database.
		/// </summary>
		/// <param name="entities">Collection of entities being deleted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities);
		/// <summary>
		/// Query called after deleting entities in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being deleted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities);
		/// <summary>
		/// Query to validate the entities being deleted in the database.
		/// </summary>
		/// <param name="entities">Collection of entities being deleted.</param>
		/// <returns>Collection of broken rules.</returns>
		IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities);
	}
}
