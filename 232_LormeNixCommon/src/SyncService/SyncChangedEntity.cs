using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;

namespace LormeNix.Common.SyncService
{
    /// <summary>
    /// Sync ChangedEntity.
    /// </summary>
    public class SyncChangedEntity : ChangedEntity
    {
        private DeletedEntityType _deletedEntityType;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncChangedEntity" /> class.
        /// </summary>
        /// <param name="parentId">Parent id.</param>
        /// <param name="childsId">Childs id.</param>
        /// <param name="childType">Type of the child.</param>
        /// <param name="status">Changed status.</param>
        public SyncChangedEntity(Guid parentId, IEnumerable<Guid> childsId, string childType, ChangedStatus status) :
            base(parentId, childsId, childType, status)
        {
        }

        /// <summary>
        /// Compared in HasEqualContents and mixed into GetHashCode, so two changes that differ only
        /// in deletion type are not equal.
        /// </summary>
        internal DeletedEntityType DeletedEntityType { get => _deletedEntityType; set => _deletedEntityType = value; }

        /// <summary>
        /// Determines whether this instance contians equal contents.
        /// </summary>
        /// <param name="changedEntity">The changed entity.</param>
        /// <returns></returns>
        protected override bool HasEqualContents(ChangedEntity changedEntity)
        {
            // The direct cast throws InvalidCastException if the other entity is a plain
            // ChangedEntity and not a SyncChangedEntity.
            var syncChangedEntity = (SyncChangedEntity)changedEntity;
            return _deletedEntityType == syncChangedEntity._deletedEntityType && base.HasEqualContents(changedEntity);
        }


        /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            // Mixes the base hash with hash*33 (for example 2 gives 66) before the XOR. Overflow
            // wraps silently in an unchecked context.
            return ((hash << 5) + hash) ^ _deletedEntityType.GetHashCode();
        }
    }
}
