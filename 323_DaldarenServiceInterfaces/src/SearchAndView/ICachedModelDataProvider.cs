namespace Daldaren.ServiceInterfaces.SearchAndView
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Shared;

    #endregion Usings

    /// <summary>
    /// A model data provider interface that provides a common method for getting all
    /// relevant data from a cache where it was previously stored instead of dynamically
    /// computing that data at runtime.
    /// </summary>
    public interface ICachedModelDataProvider : IEntity
    {
        /// <summary>
        /// Returns a collection of model data groups given a collection of entities
        /// </summary>
        /// <param name="viewType">The view type to return the supported model data groups for</param>
        /// <param name="viewedEntityID">The ID of the viewed entity</param>
        /// <returns>Returns a collection of model data groups given a collection of entities</returns>
        IEnumerable<ModelDataGroup> GetCachedSupportedGroups(ViewType viewType, Guid viewedEntityID);

        /// <summary>
        /// Returns a collection of model data given a group type
        /// </summary>
        /// <param name="groupType"></param>
        /// <returns></returns>
        IEnumerable<ModelData> GetCachedData(ModelDataGroup groupType);

        /// <summary>
        /// The cache of data may be outdated at this point - check to see if the cache should be regenerated.  
        /// This is usually called after Build command.
        /// </summary>
        /// <returns>True if the requires an update, false otherwise</returns>
        bool RequiresUpdate();
    }

    /// <summary>
    /// Model data provider that uses compiled (dynamic) bitmaps indicating model
    /// material layout rather than static images
    /// </summary>
    public interface IDynamicImageModelData
    {
        /// <summary>
        /// Generates a color-key image of the data to be displayed in the tabs above the material list
        /// </summary>
        /// <param name="data">Entity where the rows are derived</param>
        /// <returns>Color image</returns>
        System.Drawing.Image GetTabDisplayImage(IEnumerable<ModelData> data);
    }
}
