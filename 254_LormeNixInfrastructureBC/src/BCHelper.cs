using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
    public static class BCHelper
    {
        /// <summary>
        /// Retrieves a business controller based on its entity
        /// </summary>
        /// <typeparam name="TBC"></typeparam>
        /// <typeparam name="TEntity"></typeparam>
        /// <returns></returns>
        public static TBC GetBC<TBC, TEntity>(IDataContext context)
            where TBC : BaseBC
            where TEntity : BaseEntity
        {
            // The cast throws if the controller mapped for that entity name is not TBC.
            return (TBC)BCMapper.Instance.GetBC(context, typeof(TEntity).Name);
        }

        /// <summary>
        /// Sets the entity's Id.
        /// </summary>
        /// <param name="entity">The entity whose Id we are trying to set</param>
        /// <param name="id">The value of the Id we want to set</param>
        public static void SetId(BaseEntity entity, Guid id)
        {
            entity.Id = id;
        }

        /// <summary>
        /// This removes an entity from a given collection of entities.
        /// </summary>
        /// <param name="list">This is a list of entities.</param>
        /// <param name="entity">The entity to remove from the list of entities</param>
        public static void RemoveEntityFromCollection(System.Collections.IList list, BaseEntity entity)
        {
            // Matches by Id, not reference, and removes only the first match.
            for (int i = 0; i < list.Count; i++)
            {
                if (entity.Id == ((BaseEntity)list[i]).Id)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// This removes an entity from a given collection of entities.
        /// </summary>
        /// <param name="collection">This is a collection of entities, typically an EntityCollection</param>
        /// <param name="entity">The entity to remove from the list of entities</param>
        public static bool RemoveEntityFromCollection<T>(this System.Collections.ObjectModel.ObservableCollection<T> collection, T entity)
        { 
            // Unlike the list overload this uses the collection's own equality, not Id.
            if (collection == null || entity == null)
            {
                throw new ArgumentNullException("Collection and entity to remove can't be null!");
            }

            return collection.Remove(entity);
        }

        /// <summary>
        /// Provides a helper method to access the DACHelper.AddDeletedEntityRecord method
        /// </summary>
        /// <param name="deletedEntityId">Id of the deleted entity</param>
        /// <param name="deletedEntityParentId">Id of the parent entity whose collection had the child entity removed from it</param>
        public static void AddDeletedEntityRecord(IDataContext context, Guid deletedEntityId, Guid deletedEntityParentId)
        {
            DACHelper.AddDeletedEntityRecord(context, deletedEntityId, deletedEntityParentId);
        }
    }
}
