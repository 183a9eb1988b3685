namespace Daldaren.ServiceInterfaces.SearchAndView
{
    #region Usings

    using System.Collections.Generic;
    using Shared;

    #endregion Usings

    /// <summary>
    /// An interface that defines a provider model data for that
    /// data to be processed and presented for a variety of purposes
    /// </summary>
    public interface IModelDataProvider : IEntity
    {
        /// <summary>
        /// Returns a collection of model data groups given a collection of entities
        /// </summary>
        /// <param name="viewType">The view type to return the supported model data groups for</param>
        /// <param name="viewedEntityID">The ID of the viewed entity</param>
        /// <returns>Returns a collection of model data groups given a collection of entities</returns>
        IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, System.Guid viewedEntityID);

        /// <summary>
        /// Updates the current collection of data this instance stores and manages
        /// to the given collection
        /// </summary>
        /// <param name="data">The new data to use</param>
        void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data);
    }

    /// <summary>
    /// A provider that names the kind of model data it returns, through ModelDataEntityTypeName, so
    /// that search users can tell providers apart. It still has to implement all of the
    /// IModelDataProvider members.
    /// </summary>
    public interface IModelDataProviderEntityTypeIdentifier : IModelDataProvider
    {
        /// <summary>
        /// Property to return an identifier to the Model Data search provider so that the user and
        /// developers can associate which types of model data is returned by this provider.
        /// </summary>
        string ModelDataEntityTypeName { get; }
    }

    /// <summary>
    /// Model data provider whose data is only available when licensed
    /// </summary>
    public interface ILicensedModelDataProvider : IModelDataProvider
    {
        /// <summary>
        /// Indicates whether the provider is licensed
        /// </summary>
        bool IsLicensed { get; }
    }

    /// <summary>
    /// Interface that identifies that a data provider contains zero or more 
    /// model data groups that are dependant upon selections in the model
    /// </summary>
    public interface IModelDataSelectionProvider : IModelDataComplexProvider
    {
        /// <summary>
        /// Returns the supported groups that are dependant upon the selected entities in the model
        /// </summary>
        IEnumerable<ModelDataGroup> GetSelectionSensitiveGroups(ViewType viewType, System.Guid viewedEntityID);
    }

    /// <summary>
    /// Interface that identities that a data provider provides data / provides associated ModelDataType properties
    /// (e.g., can provide data for a user-defined collection)
    /// </summary>
    public interface IModelDataSupplier : IModelDataProvider
    {
        /// <summary>
        /// Get the type for a given model data group
        /// </summary>
        /// <param name="group">The group that we want to get the type for</param>
        /// <param name="modelDataType">The model datatype for the given group</param>
        /// <returns>True if a given data type is found for the group, false otherwise</returns>
        bool GetModelDataType(ModelDataGroup group, out System.Type modelDataType);
    }

    /// <summary>
    /// Handler for a change of the model data page
    /// </summary>
    public delegate void ModelDataPageChangedHandler(object sender, ModelDataPageChangedEventArgs args);
}
