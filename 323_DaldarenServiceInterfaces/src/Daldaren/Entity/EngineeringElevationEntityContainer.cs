using System.Collections;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The entities an engineered member shows in its elevation view beside itself (its design
    /// entities), as a collection of entities: part 204's wood wall header hands its container out
    /// as the elevation view's additional entities and draws them.
    /// </summary>
    public abstract class EngineeringElevationEntityContainer : ICollection<IEntity>
    {
        /// <summary>The design entities the elevation shows.</summary>
        public abstract IList<IEntity> AllEntities { get; }

        public int Count
        {
            get { return AllEntities.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(IEntity item)
        {
            AllEntities.Add(item);
        }

        public void Clear()
        {
            AllEntities.Clear();
        }

        public bool Contains(IEntity item)
        {
            return AllEntities.Contains(item);
        }

        public void CopyTo(IEntity[] array, int arrayIndex)
        {
            AllEntities.CopyTo(array, arrayIndex);
        }

        public bool Remove(IEntity item)
        {
            return AllEntities.Remove(item);
        }

        public IEnumerator<IEntity> GetEnumerator()
        {
            return AllEntities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
