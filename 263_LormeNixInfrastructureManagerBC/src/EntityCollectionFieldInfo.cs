/*
 * Describes one collection-valued field of a parent entity: the parent's type and ids, the child
 * type, a writable list of child entities and an optional filter. From an optional
 * AssociateChildrenAttribute it decides whether the relation is a plain child, many-to-many or
 * ordered many-to-many. The lookup and edit methods read and change the wrapped list directly, by
 * entity Id. CreateUpdateInformationRequest packs the list's entities of the child type, together
 * with the parent data, relation type, filter and attribute, into a GetUpdateInformationRequest.
 * Each of the three shorter constructors forwards to the seven-argument one, which does the
 * checks.
 */
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
// Both namespaces above hold a NotNull attribute; the suite's own is meant here.
using NotNullAttribute = LormeNix.Infrastructure.Common.NotNullAttribute;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class EntityCollectionFieldInfo : EntityFieldInfoBase
    {
        private readonly Guid _parentId;
        private readonly long? _parentDatabaseId;
        private readonly Type _parentType;
        private readonly Type _childType;
        /// <summary>
        /// Not readonly, unlike the other fields, because the internal Filter setter can replace it
        /// after construction.
        /// </summary>
        private Func<BaseEntity, bool> _filter;
        /// <summary>
        /// This is the caller's list itself, and UpdateValue and RemoveValueWithId change it in
        /// place.
        /// </summary>
        private readonly IList _entityCollection;
        private readonly AssociateChildrenAttribute _associateChildrenAttribute;
        private readonly EntityRelationType _entityRelationType;

        /// <summary>
        /// Passes null for both the attribute and the filter, so the relation is always Child.
        /// </summary>
        internal EntityCollectionFieldInfo([NotNull]
        Type parentType, Guid parentId, long? parentDatabaseId, Type childType, IList entityCollection)
            : this(parentType, parentId, parentDatabaseId, childType, entityCollection, null, null)
        {
        }

        /// <summary>
        /// Takes an attribute but no filter; the attribute only takes effect when the child type is
        /// a root entity.
        /// </summary>
        internal EntityCollectionFieldInfo([NotNull]
        Type parentType, Guid parentId, long? parentDatabaseId, Type childType, IList entityCollection, [NotNull]AssociateChildrenAttribute attr)
            : this(parentType, parentId, parentDatabaseId, childType, entityCollection, attr, null)
        {
        }

        /// <summary>
        /// Takes a filter but no attribute, so the relation is always Child.
        /// </summary>
        internal EntityCollectionFieldInfo([NotNull]
        Type parentType, Guid parentId, long? parentDatabaseId, Type childType, IList entityCollection, Func<BaseEntity, bool>? filter)
            : this(parentType, parentId, parentDatabaseId, childType, entityCollection, null, filter)
        {
        }

        internal EntityCollectionFieldInfo([NotNull]
        Type parentType, Guid parentId, long? parentDatabaseId, Type childType, IList entityCollection, AssociateChildrenAttribute attr,
            Func<BaseEntity, bool>? filter)
        {
            // The list must exist and be writable, because UpdateValue and RemoveValueWithId
            // change it.
            if (entityCollection is null)
            {
                throw new ArgumentNullException(nameof(entityCollection));
            }

            if (entityCollection.IsReadOnly)
            {
                throw new ArgumentException("Argument 'entityCollection' can't be read only.");
            }

            _childType = childType;
            _entityCollection = entityCollection;
            _parentType = parentType;
            _parentId = parentId;
            _parentDatabaseId = parentDatabaseId;
            _filter = filter;

            // Reading ChildIsRootEntity here triggers the base class's lazy check on ChildType, so
            // _childType must already be set above this line.
            if (attr != null && ChildIsRootEntity)
            {
                _associateChildrenAttribute = attr;
                // A blank OrderFieldName means an unordered many-to-many relation; otherwise the relation
                // is ordered.
                _entityRelationType = string.IsNullOrWhiteSpace(attr.OrderFieldName) ? EntityRelationType.ManyToManyRelation : EntityRelationType.OrderedManyToManyRelation;
            }
            else
            {
                // A missing attribute or a non-root child always gives Child, and the attribute is
                // then not kept.
                _entityRelationType = EntityRelationType.Child;
            }
        }

        public override EntityRelationType EntityRelationType
        {
            get
            {
                return _entityRelationType;
            }
        }

        public override Type ParentType
        {
            get { return _parentType; }
        }

        public override Guid ParentId
        {
            get { return _parentId; }
        }

        public override long? ParentDatabaseId
        {
            get { return _parentDatabaseId; }
        }

        public override Type ChildType
        {
            get { return _childType; }
        }

        public IList EntityCollection
        {
            get { return _entityCollection; }
        }

        /// <summary>
        /// May be null; it is passed unchanged into the update request.
        /// </summary>
        public Func<BaseEntity, bool>? Filter
        {
            get { return _filter; }
            internal set { _filter = value; }
        }

        public AssociateChildrenAttribute AssociateChildrenAttribute
        {
            get { return _associateChildrenAttribute; }
        }

        public override GetUpdateInformationRequest CreateUpdateInformationRequest()
        {
            // Items that are not of ChildType are left out of the request. Cast still throws, once
            // enumerated, on any item that is not a BaseEntity.
            var entities = EntityCollection.Cast<BaseEntity>().Where(entity => ChildType.IsInstanceOfType(entity));
            
            GetUpdateInformationRequest request = new GetUpdateInformationRequest(entities, ChildType, 
                ManagerBCHelper.IsRootEntity(ChildType), ParentType, ParentId, _parentDatabaseId, EntityRelationType, Filter, AssociateChildrenAttribute);

            return request;
        }

        public override bool HasEntityId(Guid id)
        {
            // A linear scan that casts each item to BaseEntity.
            foreach (BaseEntity entity in _entityCollection)
            {
                if (entity.Id == id)
                {
                    return true;
                }
            }

            return false;
        }

        public override BaseEntity? GetValueWithId(Guid id)
        {
            // Returns the first item with the id, or null when none has it.
            return _entityCollection.Cast<BaseEntity>().FirstOrDefault(entity => entity.Id == id);
        }

        public override void UpdateValue(BaseEntity entity)
        {
            // Appends without looking for an existing item with the same Id, so adding one entity
            // twice leaves two entries.
            _entityCollection.Add(entity);
        }

        public override void RemoveValueWithId(Guid id)
        {
            // Walks from the end and removes only the last item with the id; for example, with ids
            // [A, B, A], removing A leaves [A, B].
            for (int i = _entityCollection.Count - 1; i >= 0; i--)
            {
                if ((((BaseEntity)_entityCollection[i])).Id == id)
                {
                    _entityCollection.RemoveAt(i);
                    break;
                }
            }
        }

        public override bool Contains(Guid id)
        {
            // Gives the same answer as HasEntityId, through LINQ.
            return _entityCollection.Cast<BaseEntity>().Any(entity => entity.Id == id);
        }

        protected override object GetValue()
        {
            // The value seen through IEntityFieldInfo.Value is the wrapped list itself.
            return EntityCollection;
        }
    }
}
