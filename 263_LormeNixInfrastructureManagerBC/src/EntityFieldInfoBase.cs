/*
 * Abstract base for descriptions of a parent-child field. Subclasses supply the parent and child
 * type data, the relation type and the per-id lookup and edit operations. The base caches whether
 * the child type is a root entity and holds a DoNotRefresh flag. IEntityFieldInfo.Value is routed
 * to the protected GetValue, so each subclass chooses what it exposes.
 */
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Infrastructure.ManagerBC
{
    public abstract class EntityFieldInfoBase : IEntityFieldInfo
    {
        private bool _doNotRefresh;
        private readonly Lazy<bool> _isRootEntity;

        internal EntityFieldInfoBase()
        {
            // The root check runs once, on the first read of ChildIsRootEntity, and its result is
            // reused after that. It calls the abstract ChildType, so a subclass must have its
            // child type ready before anything reads the flag.
            _isRootEntity = new Lazy<bool>(() => ManagerBCHelper.IsRootEntity(ChildType));
        }

        public abstract Type ParentType { get; }

        public abstract Guid ParentId { get; }

        public abstract long? ParentDatabaseId { get; }

        public abstract Type ChildType { get; }

        public abstract EntityRelationType EntityRelationType { get; }

        public bool ChildIsRootEntity
        {
            get
            {
                return _isRootEntity.Value;
            }
        }

        /// <summary>
        /// The flag is only stored here; nothing in this class reads it.
        /// </summary>
        public bool DoNotRefresh
        {
            get
            {
                return _doNotRefresh;
            }
            set
            {
                _doNotRefresh = value;
            }
        }

        public abstract GetUpdateInformationRequest CreateUpdateInformationRequest();

        public abstract bool HasEntityId(Guid id);

        public abstract BaseEntity? GetValueWithId(Guid id);

        public abstract void UpdateValue(BaseEntity entity);

        public abstract void RemoveValueWithId(Guid id);

        public abstract bool Contains(Guid id);

        object IEntityFieldInfo.Value
        {
            get { return GetValue(); }
        }

        protected abstract object GetValue();
    }
}
