namespace Daldaren.ServiceInterfaces.SearchAndView
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Shared;

    #endregion Usings

    /// <summary>
    /// Asks the provider to instead flatten the items (i.e., slone search rules).
    /// The default is to return the entity.
    /// </summary>
    public interface IModelDataFlattenableContainsEntitiesProvider : IModelDataContainsEntitiesProvider
    {
        /// <summary>
        /// Returns contained entities for a given model data group (data source)
        /// </summary>
        /// <param name="group">The model data group</param>
        /// <param name="flattenAssemblies">If true, then assemblies will automatically flatten
        /// their entities</param>
        /// <returns>Returns the collection of entities contained by this provider</returns>
        IEnumerable<IEntity> GetContainedEntities(ModelDataGroup group, bool flattenAssemblies);

        /// <summary>
        /// Returns contained entities for given model data group (data source) and a corresponding material instance used
        /// for data processing.
        /// </summary>
        /// <param name="group">The model data group</param>
        /// <returns>Returns the collection of entity map sections contained by this provider</returns>
        /// <param name="flattenAssemblies">If true, then assemblies will automatically flatten
        /// their entities</param>
        IEnumerable<Tuple<IEntity, ModelDataMaterial>> GetContainedEntityMap(ModelDataGroup group, bool flattenAssemblies);
    }
}
