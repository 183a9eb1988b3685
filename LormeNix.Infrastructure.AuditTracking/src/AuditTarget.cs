using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The entity an audit's records are about when it is not the entity audited (a tracking
    /// point's owner, the scheduling screens of part 183): a proxy of that entity.
    /// </summary>
    public sealed class AuditTarget
    {
        public AuditTarget(BusinessEntityProxy entity)
        {
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
        }

        /// <summary>The entity the records are about.</summary>
        public BusinessEntityProxy Entity { get; }

        public override string ToString()
        {
            return Entity.ToString();
        }
    }

    /// <summary>
    /// What an audit keeps of a business entity it names: its type, id and database id, and its
    /// text, taken when the proxy is made.
    /// </summary>
    public sealed class BusinessEntityProxy
    {
        private BusinessEntityProxy(BaseEntity entity)
        {
            EntityType = entity.GetType();
            Id = entity.Id;
            DatabaseId = entity.DatabaseId;
            Text = entity.ToString();
        }

        public Type EntityType { get; }

        public Guid Id { get; }

        public long? DatabaseId { get; }

        public string Text { get; }

        /// <summary>
        /// A proxy of the entity; null for no entity, and, unless <paramref name="evenIfNotStored"/>,
        /// for an entity with no stored record (no database id).
        /// </summary>
        public static BusinessEntityProxy CreateProxy(BaseEntity entity, bool evenIfNotStored)
        {
            if (entity == null || (!evenIfNotStored && !entity.DatabaseId.HasValue))
            {
                return null;
            }

            return new BusinessEntityProxy(entity);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
