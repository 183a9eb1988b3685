namespace Daldaren.ServiceInterfaces.SearchAndView
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Shared;

    #endregion Usings

    /// <summary>
    /// A model data provider interface that provides the method for getting at contained entities
    /// </summary>
    public interface IModelDataContainsEntitiesProvider : IModelDataProvider
    {
        /// <summary>
        /// Returns contained entities for a given model data group (data source)
        /// </summary>
        /// <param name="group">The model data group</param>
        /// <returns>Returns the collection of entities contained by this provider</returns>
        IEnumerable<IEntity> GetContainedEntities(ModelDataGroup group);

        /// <summary>
        /// Returns contained entities for given model data group (data source) and a corresponding material instance used
        /// for data processing.
        /// </summary>
        /// <param name="group">The model data group</param>
        /// <returns>Returns the collection of entity map sections contained by this provider</returns>
        IEnumerable<Tuple<IEntity, ModelDataMaterial>> GetContainedEntityMap(ModelDataGroup group);
    }
}
