namespace LormeNix.Infrastructure.ManagerBC
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using LormeNix.Infrastructure.Entity;

    #endregion // Using Directives

    /// <summary>
    /// Transaction Manager Service.
    /// </summary>
    public interface ITransactionManagerService
    {
        /// <summary>
        /// Returns a specific entity.
        /// </summary>
        /// <param name="entityTypeName">The type of entity (2020 and higher only).</param>
        /// <param name="entityId">Identity value of the entity to return.</param>
        /// <param name="databaseId">Database Id value, only passed for 2020 and higher.</param>
        /// <returns>Requested entity.</returns>
        BaseEntity Get(IDataContext context, String entityTypeName, Guid entityId, Int64? databaseId = null);

        /// <summary>
        /// Returns zero or more entities given their parent.
        /// </summary>
        /// <param name="entityTypeName">Type of entity.</param>
        /// <param name="parentTypeName">Parent type.</param>
        /// <param name="parentId">Parent value.</param>
        /// <param name="parentDatabaseId">Database Id of the parent, only passed for 2020 and higher.</param>
        /// <returns>Zero or more entities.</returns>
        BaseEntity[] GetByParent(IDataContext context, String entityTypeName, String parentTypeName, Guid parentId, Int64? parentDatabaseId = null);

        /// <summary>
        /// Returns an array of entities' Ids given their parent.
        /// </summary>
        /// <param name="entityType">Type of entity.</param>
        /// <param name="parentTypeName">Parent type.</param>
        /// <param name="parentId">Parent value.</param>
        /// <param name="parentDatabaseId">Database Id of the parent, only passed for 2020 and higher.</param>
        /// <returns>Zero or more entities.</returns>
        Guid[] GetIdsByParent(IDataContext context, String entityType, String parentTypeName, Guid parentId, Int64? parentDatabaseId = null);

        /// <summary>
        /// Saves changes to the passed entities.
        /// </summary>
        /// <param name="changes">Entities to be saved.</param>
        /// <returns>Result of the save.</returns>
        SaveResult Save(IDataContext context, ChangedEntity[] changes);

        /// <summary>
        /// Saves changes to the passed entities.
        /// </summary>
        /// <param name="changes">Entities to be saved.</param>
        /// <param name="entityOrNonEntityBCName">Entity BusinessComponent name.</param>
        /// <param name="customFunction">The custom function to be executed.</param>
        /// <param name="param">Arguments that are to be sent to the customfunction.</param>
        /// <returns>Result of the save.</returns>
        SaveResult CustomSave(IDataContext context, ChangedEntity[] changes, String entityOrNonEntityBCName, Enum customFunction, Object[] param);

        /// <summary>
        /// Executes a method in a Non-Entity BC using an enum.
        /// </summary>
        /// <param name="isSupportTransaction">true if the method should be executed in the scope of a transaction</param>
        /// <param name="entityBCType">Entity/NonEntity BusinessComponent name.</param>
        /// <param name="customFunction">The function (as an enum) to be executed.</param>
        /// <param name="parameters">Array of parameters for the function.</param>
        /// <returns>Object returned by the function.</returns>
        Object ExecuteMethodInNonEntityBC(IDataContext context, Boolean isSupportTransaction, String entityBCType, Enum customFunction, Object[] parameters);

        /// <summary>
        /// Executes a custom function in the Entity BC using an enum.
        /// </summary>
        /// <param name="customFunction">The function (as an enum) to be executed.</param>
        /// <param name="entityType">Entity Type with which the BC is tagged.</param>
        /// <param name="parameters">Array of parameters for the function.</param>
        /// <returns>Object returned by the function.</returns>
        Object ExecuteCustomFunction(IDataContext context, Enum customFunction, String entityType, Object[] parameters);

        /// <summary>
        /// Executes a custom function in the Entity BC using an enum.
        /// </summary>
        /// <param name="customFunction">The function (as an enum) to be executed.</param>
        /// <param name="entityType">Entity Type with which the BC is tagged.</param>
        /// <param name="parameters">Array of parameters for the function.</param>
        /// <returns>Object returned by the function.</returns>
        Object ExecuteCustomFunctionWithTransaction(IDataContext context, Enum customFunction, String entityType, Object[] parameters);

        /// <summary>
        /// Returns the Current DateTime in the server.
        /// </summary>
        /// <returns>The Current DateTime in the server.</returns>
        DateTime GetDateTimeInServer(IDataContext context);

        /// <summary>
        /// Sees if an entity is deleted or not.
        /// </summary>
        /// <param name="entity">Entity to be checked for deleted.</param>
        /// <returns>True if the entity is deleted.</returns>
        Boolean IsEntityDeleted(IDataContext context, BaseEntity entity);

        /// <summary>
        /// Returns whether an Entity's Name / Auth. No are unique
        /// </summary>
        /// <param name="entity">Entity to be checked for uniqueness.</param>
        /// <returns>True if the entity is unique, false otherwise.</returns>
        Boolean IsEntityUnique(IDataContext context, BaseEntity entity);

        /// <summary>
        /// Return the list of all referenced entities.
        /// </summary>
        List<Object> GetReferencedEntitiesForMoving(IDataContext context, BaseEntity entityBeingMoved, BaseEntity newLocation);

        /// <summary>
        /// Returns all the entities that are part of the current master container.
        /// </summary>
        /// <param name="masterContainer">The current master container</param>
        /// <param name="masterContainerTypeName">The master container type name</param>
        /// <returns>A list of all the entities, which are part of the current master container</returns>
        Object GetEntitiesByMasterContainerId(IDataContext context, BaseEntity masterContainer, String masterContainerTypeName);

        /// <summary>
        /// Gets updated information for reference entities in MemoryMap.
        /// </summary>
        /// <param name="request">Named queries.</param>
        GetUpdateInformationResponse GetUpdateInformation(IDataContext context, GetUpdateInformationRequest request);

        /// <summary>
        /// Gets all entities of a particular type.
        /// </summary>
        /// <param name="entityTypeName">Type of the entity.</param>
        /// <returns>List of all entities.</returns>
        IList GetAllItems(IDataContext context, String entityTypeName, String parentTypeName, Guid parentId, Int64? parentDatabaseId = null);

        /// <summary>
        /// Saves all the limits and security checks for collaboration for the passed in entities.
        /// </summary>
        /// <param name="context">The data context.</param>
        /// <param name="changes">The changes to be saved.</param>
        /// <param name="entityTypeName">The Entity type.</param>
        /// <param name="customFunction">The Custom function to be executed.</param>
        /// <param name="parameters">The Parameters to be sent to the Custom function.</param>
        /// <returns>The result of the save.</returns>
        SaveResult CustomValidateAndSave(IDataContext context, ChangedEntity[] changes, String entityTypeName, Enum customFunction, Object[] parameters);

        /// <summary>
        /// Executes a method which does stuff to the TransactionManagerService instance itself.
        /// </summary>
        /// <typeparam name="T">The type of the result returned by the method.</typeparam>
        /// <param name="func">The method that should be called.</param>
        /// <returns>Whatever the method returned.</returns>
        T Execute<T>(Func<T> func);

        /// <summary>
        /// Executes a method in the context of a transaction, aborting the TransactionManagerService if the method throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of the result returned by the method.</typeparam>
        /// <param name="func">The method that should be called.</param>
        /// <returns>Whatever the method returned.</returns>
        T ExecuteWithTransaction<T>(Func<T> func, IDataContext context);

        /// <summary>
        /// Executes a method which takes an IDataContext as its argument.
        /// </summary>
        /// <typeparam name="T">The type of the result returned by the method.</typeparam>
        /// <param name="func">The method that should be called.</param>
        /// <returns>Whatever the method returned.</returns>
        T ExecuteWithTransactionUsingContext<T>(Func<IDataContext, T> func, IDataContext context);
    }
}
