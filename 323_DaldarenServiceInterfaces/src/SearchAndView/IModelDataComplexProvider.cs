namespace Daldaren.ServiceInterfaces.SearchAndView
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Shared;

    #endregion Usings

    /// <summary>
    /// A model data provider interface that returns the ModelData.ID value for items returned
    /// in the collection.
    /// </summary>
    public interface IModelDataComplexProvider : IModelDataProvider
    {
        /// <summary>
        /// Returns a collection of model data IDs given a collection of entities
        /// </summary>
        /// <param name="group">The entity types to return the supported model data groups</param>
        /// <returns>Returns a collection of model data IDs given a collection of entities</returns>
        IEnumerable<Guid> GetModelDataIDs(ModelDataGroup group);
    }

    /// <summary>
    /// Complex model data that will flatten the assemblies (or not)
    /// </summary>
    public interface IModelDataFlattenableComplexProvider : IModelDataComplexProvider
    {
        /// <summary>
        /// Returns a collection of model data IDs given a collection of entities
        /// </summary>
        /// <param name="group">The entity types to return the supported model data groups</param>
        /// <param name="flattenAssemblies">If true, then assemblies will automatically flatten
        /// their entities</param>
        /// <returns>Returns a collection of model data IDs given a collection of entities</returns>
        IEnumerable<Guid> GetModelDataIDs(ModelDataGroup group, bool flattenAssemblies);
    }
}
