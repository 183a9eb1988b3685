using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// The base interface that all entity related BusinessControllers will implement.
	/// </summary> 
	public interface IEntityBC
	{
		/// <summary>
		/// Update business layer functionality
		/// </summary>
		/// <param name="entity">Entity to update.</param>
		/// <returns>List of BrokenRules.</returns>
		List<BrokenRule> Update(BaseEntity entity);
		/// <summary>
		/// Delete business layer functionality
		/// </summary>
		/// <param name="entity">Entity to delete.</param>
		/// <returns>List of BrokenRules.</returns>
		List<BrokenRule> Delete(BaseEntity entity);
		/// <summary>
		/// Insert business layer functionality.
		/// </summary>
		/// <param name="entity">Entity to insert.</param>
		/// <param name="parentType">The type of the entity's parent.</param>
		/// <param name="parentId">The parent's ID.</param>
		/// <param name="parentDatabaseId">The database ID of the parent (if the parent type has no keys within the strucutre).</param>
		/// <returns>List of BrokenRules.</returns>
		List<BrokenRule> Insert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId = null);
		/// <summary>
		/// Is entity unique.
		/// </summary>
		/// <param name="entity">Entity being checked</param>
		/// <returns>True if unique.</returns>
		bool IsEntityUnique(BaseEntity entity);
		/// <summary>
		/// Executes a BC custom function on an entity's BC.
		/// </summary>
		/// <param name="customFunction">Use the corresponding CustomFunction enumeration to specify which custom function.</param>
		/// <param name="parameters">Parameters required for the custom function.</param>
		/// <returns></returns>
		object ExecuteCustomFunction(Enum customFunction, object[] parameters);
		/// <summary>
		/// Gets the update information for an entity.
		/// </summary>
		/// <param name="request">Request parameters</param>
		/// <returns>Update information including timestamp.</returns>
		GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request);
		/// <summary>
		/// Create entities from a data reader.
		/// </summary>
		/// <param name="dataReader">Data reader</param>
		/// <returns>Collection of entities created.</returns>
		IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader);
	}
}
