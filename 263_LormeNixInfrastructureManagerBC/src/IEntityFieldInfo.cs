/*
 * Describes one field that links a parent entity to a child value. It exposes the parent's type,
 * Guid and optional database id, the child type and relation kind, and the raw value. It also has
 * members to find, read, replace or remove an entity by id and to build an update-information
 * request.
 */
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IEntityFieldInfo
    {
        Type ParentType { get; }
        Guid ParentId { get; }
        long? ParentDatabaseId { get; }
        Type ChildType { get; }
        bool ChildIsRootEntity { get; }
        bool DoNotRefresh { get; set; }
        EntityRelationType EntityRelationType { get; }
        object Value { get; }

        bool HasEntityId(Guid id);
        BaseEntity GetValueWithId(Guid id);
        void UpdateValue(BaseEntity entity);
        void RemoveValueWithId(Guid id);
        GetUpdateInformationRequest CreateUpdateInformationRequest();
        bool Contains(Guid id);
    }
}
