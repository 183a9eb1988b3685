using System.Collections;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Walks the entities a search found (part 283's exports take <c>GetAllEntitiesOfType</c>'s
    /// result so: <c>while (e.MoveNext()) ... e.Current</c>).
    /// </summary>
    public interface IEntityEnumerator : IEnumerator
    {
        new IEntity Current { get; }
    }

    /// <summary>
    /// The enumerator over an entity collection: it walks the entities the collection held when it
    /// was made, so that the walk is not upset when the caller changes the collection.
    /// </summary>
    public class EntityEnumerator : IEntityEnumerator
    {
        private readonly List<IEntity> entities = new List<IEntity>();
        private int index = -1;

        public EntityEnumerator(IEnumerable<IEntity> entities)
        {
            if (entities != null)
                this.entities.AddRange(entities);
        }

        public IEntity Current
        {
            get
            {
                if (index < 0 || index >= entities.Count)
                    throw new System.InvalidOperationException("The enumerator is not on an entity.");
                return entities[index];
            }
        }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (index < entities.Count)
                index++;
            return index < entities.Count;
        }

        public void Reset()
        {
            index = -1;
        }
    }

    public partial class EntityCollection
    {
        /// <summary>
        /// A search's result taken as an enumerator over its entities.
        /// </summary>
        public static implicit operator EntityEnumerator(EntityCollection collection)
        {
            return collection == null ? null : new EntityEnumerator(collection);
        }
    }
}
