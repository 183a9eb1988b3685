using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
	/// <summary>
	/// Configuration Blocks, on their own, are descriptors. Their details are in block element tables. This
	/// is the main configuration block bussines service.
	/// </summary>
	public interface IConfigurationBlockElementBC : IBusinessController, ISupportsDataContext
	{
        
		/// <summary>
		/// Inserts a database record for an element type such as Bevels or SplitLines. This
		/// function is used to add new elements or copy elements from a different configuration block.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <param name="parentBlock">The parent block.</param>
		/// <returns>Returns a list of the brokenRules, if any occurred, during
		/// the insert.</returns>
		IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock);

		/// <summary>
		/// Deletes all the entities that are attached to a block.
		/// All of the element type entitities are deleted. Then the configuration
		/// block is deleted.
		/// </summary>
        /// <param name="block">The block.</param>
		/// <returns>Returns a list of the brokenRules, if any occurred, during
		/// the delete.</returns>
        IList<BrokenRule> Delete(IConfigurationBlock block);



        /// <summary>
        /// Merges the elements of source into destination. The result lists broken rules, with an
        /// empty list meaning success.
        /// </summary>
        IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination);

        /// <summary>
        /// Public hook to the InsertUpdateDelete logic.
        /// </summary>
        /// <param name="insertedEntities"></param>
        /// <param name="updatedEntities"></param>
        /// <param name="deletedEntities"></param>
        /// <returns></returns>
        IList<BrokenRule> Merge(IList<BaseEntity> insertedEntities, IList<BaseEntity> updatedEntities, IList<BaseEntity> deletedEntities);

        /// <summary>
        /// Have we custom validation that needs done?
        /// </summary>
        IList<BrokenRule> ValidateForDatabaseDelete(IConfigurationBlock block);

        /// <summary>
        /// Have we custom validation that needs done?
        /// </summary>
        IList<BrokenRule> ValidateForDatabaseInsert(IConfigurationBlock block);

	}
}
