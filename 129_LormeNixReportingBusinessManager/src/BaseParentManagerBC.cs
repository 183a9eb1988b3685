using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Base implementation of 'IDataTransferManager'.
    /// This helps reducing the overhead of creating DataTransferManager required to support entities being transferable.
    /// 
    /// This class implements 'IDataTransferManager' for RootEntityManagerBC  (an entity that can exist alone)
    /// </summary>
    /// <typeparam name="TEntity">the type of the entity for which that manager is defined for</typeparam>
    /// <typeparam name="TManagerBC">the type of the common mananger for that type of entity. Entity type are usually strongly related to a common manager but there are some occurances where non-common manager are used but shoud be rare. A team should come up with guidelines on that.</typeparam>
    public abstract class BaseParentManagerBC<TEntity, TManagerBC> : RootEntityManagerBC<TEntity, TManagerBC>, IDataTransferManager
        where TEntity : BaseEntity
        where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new()
    {
        /// <summary>
        /// Collection of the fields to ignore when comparing the source and target entity objects.
        /// </summary>
        public abstract HashSet<string> ComparisonFieldsToIgnore
        {
            // Derived managers list the property names that differences between source and target
            // must not flag.
            get;
        }

        /// <summary>
        /// Returns a list of all available items available for the specific entity type.
        /// </summary>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="availableEntities">Collection of entities currently being transferred.</param>
        /// <returns>List of all items available in the database.</returns>
        public abstract List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities);

        /// <summary>
        /// Creates the entity that will be saved at the transfer target, based on the entity being copied.
        /// </summary>
        /// <param name="id">The identifier of the entity to save.</param>
        /// <param name="copyEntity">The entity being copied.</param>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="transferParameter">The transfer parameter, which holds details of the Target.</param>
        /// <returns>The entity to save.</returns>
        public abstract IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, Helpers.TransferTargetInfo transferParameter);

        /// <summary>
        /// Retrieve the full name of the entity for display purposes.
        /// This method that does the work. There is another similar method that will be called with an additional parameter identifying if the operation will be performed sorting order.
        /// That method is called FormattedEntityDisplayName.
        /// </summary>
        /// <param name="entity">The entity used to build the formatted string.</param>
        /// <param name="displayNameFormat">The format of the string.</param>
        /// <param name="parameters">The parameters used to build the display name.</param>
        /// <remarks>This operation builds a container string with placeholders, then takes the corresponding ReportingEntityDescriptor and use them as ordered replacement for the placeholders.</remarks>
        public abstract void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<Helpers.ReportingEntityDescriptor> parameters);

        /// <summary>
        /// Create an object of the appropriate data mover type based on an entity's transfer settings.
        /// </summary>
        /// <param name="entity">The entity being transferred.</param>
        /// <param name="availableEntities">Collection of entities currently being transferred.</param>
        /// <returns>The reporting entity data transfer data mover type.</returns>
        /// <remarks>If this method returns null, the data mover for that object cannot be transferred.</remarks>
        public abstract Helpers.TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities);

        /// <summary>
        /// Populate an entity in memory from the specified node.
        /// </summary>
        /// <param name="node">xml node to load the transferred entity from</param>
        /// <param name="entity">the entity to load</param>
        /// <returns>true if the operation is successful</returns>
        public virtual bool PopulateEntity(XmlNode node, IDataMoverIntegration entity)
        {
            // This uses the section/node name and checks for a specific LocalName this allows reuse of any node containing the transfer details for 
            // an entity with LocalName 'Entity'
            return entity != null && node != null && node.LocalName == "Entity" && node.HasChildNodes && entity.LoadXml(node.FirstChild);
        }

        /// <summary>
        /// Builds a cache indexed by an identifier from a Parent entity.  This would be used in the sorting mechanisms
        /// </summary>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="availableEntities">Collection of entities currently being transferred.</param>
        /// <returns>The dictionary that caches the parent identifier.</returns>
        public virtual object BuildParentIdCache(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities)
        {
            // Null means no parent cache exists; sorting code must handle that.
            return null;
        }

        /// <summary>
        /// Reduce the collection of items to a list of items that need to appear within a specific Transfer Target, given a corresponding transfer parameter.
        /// </summary>
        /// <param name="unfilteredItems">The collection of items available for transfer.</param>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="transferParameter">The transfer parameter, which holds details of the Target.</param>
        /// <returns>A collection of items that need to appear within a specific Transfer Target.</returns>
        public virtual List<IDataMoverIntegration> FilterItems(IEnumerable<IDataMoverIntegration> unfilteredItems, TransactionManager transactionManager, Helpers.TransferTargetInfo transferParameter)
        {
            // A null sequence yields a new empty list, never null.
            if (unfilteredItems != null)
            {
                // The base keeps every item; derived managers narrow the list for a specific
                // target.
                return new List<IDataMoverIntegration>(unfilteredItems);
            }
            return new List<IDataMoverIntegration>();
        }

        /// <summary>
        /// Provide a collection of items contained by this entity.
        /// </summary>
        /// <param name="entity">The parent being checked.</param>
        /// <param name="availableEntities">Collection of entities currently being transferred.</param>
        /// <returns>If no items are contained by this entity, returns null.</returns>
        public virtual IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities)
        {
            // Null, not an empty list, means the entity contains nothing.
            return null;
        }

        /// <summary>
        /// Compare the item's name to other items of the same parent to determine if a name is unique.
        /// </summary>
        /// <param name="transactionManager">The transaction manager to use</param>
        /// <param name="entity">The entity to check name</param>
        /// <param name="parentEntity">The parent for the entity.</param>
        /// <param name="transferTarget">The target information where to check.</param>
        /// <returns>True if the name is unique within the parent group</returns>
        public virtual bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, Helpers.TransferTargetInfo transferTarget)
        {
            // The base accepts every name as unique.
            return true;
        }

        /// <summary>
        /// Retrieve the collection of items that represent the outermost parents.
        /// </summary>
        /// <param name="availableItems">collection of child items that may or may not contain the necessary parent to this collection</param>
        /// <returns>A list of all parent items to this collection</returns>
        public virtual List<IDataMoverIntegration> DefineRootItems(IEnumerable<IDataMoverIntegration> availableItems)
        {
            // For root entities every item counts as a root; a null input gives an empty list.
            if (availableItems != null)
            {
                return new List<IDataMoverIntegration>(availableItems);
            }
            return new List<IDataMoverIntegration>();
        }

        /// <summary>
        /// Returns the display format and parameters for a parent entity to allow sorting
        /// </summary>
        /// <param name="entity">The entity used to build the formatted string.</param>
        /// <param name="displayNameFormat">The format of the string.</param>
        /// <param name="parameters">The parameters used to build the display name.</param>
        public virtual void FormattedEntityDisplayName(IDataMoverIntegration entity, out string displayNameFormat, out IList<Helpers.ReportingEntityDescriptor> parameters)
        {
            // By default the sortable display name is the same as the full display name.
            FormattedEntityDisplayFullName(entity, out displayNameFormat, out parameters);
        }

        /// <summary>
        /// Update the identifiers of the current entity to reflect children entities being transfered.
        /// </summary>
        /// <param name="entity">The entity being updated.</param>
        /// <param name="availableEntityIds">The identifiers of entities that have been copied.</param>
        /// <param name="entityMapping">Mapping of the source entities to updated entities.</param>
        /// <remarks>This operation does not persist the changes.</remarks>
        public virtual void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, Helpers.DataTransferEntityMapping entityMapping, Helpers.TransferTargetInfo transferParameter)
        {
        }

        /// <summary>
        /// Provides all dependant entities for a specific entity.
        /// </summary>
        /// <param name="entity">The entity being checked for dependencies.</param>
        /// <param name="availableEntities">Collection of entities that have dependencies on this entity.</param>
        /// <returns>EntityAssociations that contains all dependencies for this entity.</returns>
        public virtual Helpers.EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities)
        {
            // Null means the entity has no dependencies.
            return null;
        }

        /// <summary>
        /// Removes children from an entity when moving/deleting entities
        /// </summary>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="entity">The entity to process</param>
        /// <param name="entitiesToIgnore">The entities not to process</param>
        /// <param name="updatedEntity">Out parameter retruning the entity that has been processed. IsDirty indicates wether changes are required in the entity</param>
        /// <returns>Set of ChangedEntity containing associated children changes</returns>
        public virtual IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, Helpers.DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
        {
            // Null for both the out value and the result means nothing was removed or changed.
            updatedEntity = null;
            return null;
        }

        /// <summary>
        /// Creates a new instance of the entity, the actual value of the entity being created is the result of the call to the standard LoadXml method.
        /// </summary>
        /// <param name="node">The xml node containing the data used to seed the object.</param>
        /// <returns>The object created with the specified Xml.</returns>
        public virtual IDataMoverIntegration CreateAndPopulateReportingEntity(XmlNode node)
        {
            // This uses the section/node name and checks for a specific LocalName this allows reuse of any node containing the transfer details for 
            // an entity with LocalName 'Entity'
            IDataMoverIntegration newEntity = (IDataMoverIntegration)Activator.CreateInstance(typeof(TEntity));

            // The instance is created before the node is checked, so a null or wrong node still
            // builds a TEntity, which is then dropped. TEntity needs a public parameterless
            // constructor and must implement IDataMoverIntegration.
            if (!PopulateEntity(node, newEntity))
            {
                return null;
            }
            // Only an instance that LoadXml filled successfully is returned; on any failure the
            // result is null.
            return newEntity;

        }

        /// <summary>
        /// Saves the data to Xml.
        /// </summary>
        /// <param name="writer">The writer used to save the data.</param>
        /// <param name="transferEntity">the reporting entity instance to save</param>
        public virtual void SaveReportingEntityToXml(XmlWriter writer, IDataMoverIntegration transferEntity)
        {
            if (writer != null && transferEntity != null)
            {
                // Save the <Entity type='GetType.Name'></Entity>
                // 'SaveToXml' actually saves the data between the starting and ending tags.
                writer.WriteStartElement("Entity");
                // Only the short type name is written, without namespace or assembly.
                writer.WriteAttributeString("TypeName", transferEntity.GetType().Name);
                // SaveToXml must write exactly one child element, because PopulateEntity reads
                // only FirstChild.
                transferEntity.SaveToXml(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Merges changes from one entity to another if they are the same entity type and other specific properties match.
        /// </summary>
        /// <param name="updateEntity">Entity being updated.</param>
        /// <param name="mergeEntity">Reference entity containing the changed data.</param>
        /// <param name="copyTimeStamp">Whether we need to copy over the Time stamp</param>
        /// <returns>Returns true if an update happens.</returns>
        public virtual bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
        {
            // Check that we should be trying to merge entities
            bool isUpdated = false;
            // Entities of different runtime types are never merged.
            if (updateEntity != null && mergeEntity != null && updateEntity.GetType() == mergeEntity.GetType())
            {
                // Timestamp
                if (copyTimeStamp)
                {
                    // In the base, the timestamp is the only merged field, so the result is true
                    // only when copyTimeStamp is set.
                    updateEntity.EntityTimeStamp = mergeEntity.EntityTimeStamp;
                    isUpdated = true;
                }
            }
            return isUpdated;
        }

        /// <summary>
        /// Whether a copy operation is allowed for the entity
        /// </summary>
        /// <returns>Can copy or not</returns>
        public virtual bool IsCopyAllowed(IDataMoverIntegration entity, Helpers.DataTransferEntities availableEntities)
        {
            // The base allows copying every entity.
            return true;
        }

        /// <summary>
        /// Whether an entity can be displayed in the hierarchical tree or in dependencies of another entity
        /// </summary>
        /// <returns>True if the entity can be displayed, false otherwise</returns>
        public virtual bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, Helpers.DataTransferEntities availableEntities)
        {
            // The base shows every entity.
            return true;
        }

        /// <summary>
        /// Sort changes that will be made as part of the copy/move into the desired order
        /// </summary>
        /// <param name="changes">List of changes which needs to be sorted</param>
        public virtual void SortDataTransferChanges(List<Helpers.TransferItemChange> changes)
        {
        }

        /// <summary>
        /// Retrieve a reporting entity from the specified database.
        /// </summary>
        /// <param name="transactionManager">The transaction manager being used.</param>
        /// <param name="availableEntities">Collection of entities currently being transferred.</param>
        /// <returns>Returns a reporting entity or a list of reporting entities.</returns>
        protected List<IDataMoverIntegration> RetrieveEntities(TransactionManager transactionManager, Helpers.DataTransferEntities availableEntities)
        {
            List<IDataMoverIntegration> entities;

            // Entities already loaded for this type are reused, so the store is read at most once
            // per type for each DataTransferEntities instance.
            if (!availableEntities.TryFindTransferEntities(typeof(TEntity), out entities))
            {

                // The retrieved list is recorded under typeof(TEntity) so later calls for the same
                // type reuse it.
                entities = RetrieveAllItems(transactionManager, availableEntities);
                availableEntities.AddEntities(entities, typeof(TEntity));
            }

            return entities;
        }
    }
}
