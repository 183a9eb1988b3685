using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Saves entity changes in bulk, one operation per array of entities.
    /// </summary>
    public interface ISaveBulkChangesDAC<TEntity> where TEntity : BaseEntity
    {
        #region Methods

        /// <summary>
        ///  Inserts the given collections of entities into the database.
        /// </summary>
        /// <param name="entities">
        ///  Collection of enitites to be inserted.
        /// </param>
        /// <param name="entityParentInfoCollection">
        ///  Collection of entity information.
        /// </param>
        void Insert(TEntity[] entities, EntityParentInfo[] entityParentInfoCollection);

        /// <summary>
        ///  Updates the given collection of entities in the database and returns a bool value indicating if any changes are made.
        /// </summary>
        /// <param name="entities">
        ///  Collection of entities to be updated.
        /// </param>
        /// <param name="conflictingEntities">
        ///  Collection of entities conflicting while saving.
        /// </param>
        /// <returns>
        ///  A true vlaue indicating progress.
        /// </returns>
        bool Update(TEntity[] entities, out IList<TEntity> conflictingEntities);

        /// <summary>
        ///  Deletes the given collection of entities from the database and returns a bool value indicating if any changes are made.
        /// </summary>
        /// <param name="entities">
        ///  Collection of entities to be deleted
        /// </param>
        /// <returns>
        ///  A true vlaue indicating progress.
        /// </returns>
        bool Delete(TEntity[] entities);
        #endregion
    }
}
